// Stand-in for the channel SDK's billing (carrier pay) service. No money can be taken here, so every
// order answers UNPAID and nothing is granted; only a test may set Paid to true.
using System;
using System.Collections.Generic;

namespace ChannelSdk
{
    public static class Billing
    {
        /// <summary>
        /// Whether orders are answered as paid. False unless a test sets it; never set by the game
        /// or the player.
        /// </summary>
        public static bool Paid = false;

        private static readonly List<string> orders = new List<string>();

        /// <summary>Every order asked for, as "item payCode paid|unpaid", oldest first.</summary>
        public static List<string> Orders
        {
            get { lock (orders) { return new List<string>(orders); } }
        }

        /// <summary>
        /// Asks to pay for an item with the carrier's pay code. onResult gets (paid, message).
        /// </summary>
        public static void Pay(string item, string payCode, Action<bool, string> onResult)
        {
            bool paid = Paid && !string.IsNullOrEmpty(item);
            string line = item + " " + (payCode ?? "-") + " " + (paid ? "paid" : "unpaid");
            lock (orders)
            {
                orders.Add(line);
            }
            SdkLog.Write("billing", line);

            if (onResult != null)
            {
                onResult(paid, paid ? "paid" : "payment not completed");
            }
        }
    }
}

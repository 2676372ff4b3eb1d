// Stand-in for the channel's analytics SDK (Umeng game analytics). Each report is one line, written
// to standard error as "[analytics] ..." and kept in memory for tests (Lines).
using System.Collections.Generic;
using System.Globalization;

namespace ChannelSdk
{
    public static class Analytics
    {
        private static readonly List<string> lines = new List<string>();

        /// <summary>Every report so far (without the "[analytics] " prefix), oldest first.</summary>
        public static List<string> Lines
        {
            get { lock (lines) { return new List<string>(lines); } }
        }

        /// <summary>A counted event.</summary>
        public static void Event(string eventId)
        {
            Record("event " + eventId);
        }

        /// <summary>A counted event with a value.</summary>
        public static void Event(string eventId, string value)
        {
            Record("event " + eventId + " " + value);
        }

        /// <summary>Virtual currency given to the player (item, number, value, source id).</summary>
        public static void Bonus(string item, int num, double price, int source)
        {
            Record("bonus " + item + " num=" + num + " price=" + Num(price) + " source=" + source);
        }

        /// <summary>An item used by the player.</summary>
        public static void Use(string item, int num, double price)
        {
            Record("use " + item + " num=" + num + " price=" + Num(price));
        }

        /// <summary>An item bought with virtual currency.</summary>
        public static void Buy(string item, int num, double price)
        {
            Record("buy " + item + " num=" + num + " price=" + Num(price));
        }

        /// <summary>Money paid for an item (cash in yuan, pay source, coins given).</summary>
        public static void Pay(double cash, int source, string item, double coin)
        {
            Record("pay " + item + " cash=" + Num(cash) + " source=" + source + " coin=" + Num(coin));
        }

        public static void StartLevel(string level)
        {
            Record("level start " + level);
        }

        public static void FinishLevel(string level)
        {
            Record("level finish " + level);
        }

        public static void FailLevel(string level)
        {
            Record("level fail " + level);
        }

        public static void SetUserLevel(int level)
        {
            Record("userlevel " + level);
        }

        private static string Num(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static void Record(string line)
        {
            lock (lines)
            {
                lines.Add(line);
            }
            SdkLog.Write("analytics", line);
        }
    }
}

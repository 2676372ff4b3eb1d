// Stand-in for the channel SDK's account service (the channel's sign-in). The sign-in always
// succeeds and answers at once.
using System;

namespace ChannelSdk
{
    public static class Account
    {
        /// <summary>Signs the player in to the channel and answers through onResult.</summary>
        public static void Login(Action<bool> onResult)
        {
            SdkLog.Write("account", "login: success");
            if (onResult != null)
            {
                onResult(true);
            }
        }
    }
}

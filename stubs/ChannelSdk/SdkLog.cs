// Stand-in for the channel SDK's native log output (logcat on the phone): writes the SDK's lines to
// standard error as "[tag] text".
using System;

namespace ChannelSdk
{
    internal static class SdkLog
    {
        internal static void Write(string tag, string text)
        {
            Console.Error.WriteLine("[" + tag + "] " + text);
        }
    }
}

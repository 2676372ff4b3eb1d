// Stand-in for the channel SDK's shell services: share, the channel's "more games" page, its exit
// and pause dialogs, and download-or-open of an app. Each call is recorded (Calls) and logged.
using System.Collections.Generic;

namespace ChannelSdk
{
    public static class Shell
    {
        private static readonly List<string> calls = new List<string>();

        /// <summary>Every call so far ("share", "moregames", "exit", "pause", "open URL").</summary>
        public static List<string> Calls
        {
            get { lock (calls) { return new List<string>(calls); } }
        }

        public static void Share()
        {
            Record("share");
        }

        public static void MoreGames()
        {
            Record("moregames");
        }

        /// <summary>
        /// The channel's exit dialog. No one is there to cancel it, so the exit is confirmed: true.
        /// </summary>
        public static bool Exit()
        {
            Record("exit");
            return true;
        }

        public static void Pause()
        {
            Record("pause");
        }

        /// <summary>
        /// Downloads the app at url, or opens it when installed. Nothing can be installed or opened
        /// here, so it answers false.
        /// </summary>
        public static bool DownloadOrOpen(string url)
        {
            Record("open " + url);
            return false;
        }

        private static void Record(string call)
        {
            lock (calls)
            {
                calls.Add(call);
            }
            SdkLog.Write("channel", call);
        }
    }
}

// Stand-in for the channel SDK's device information: device id, the SIM's carrier, the channel the
// build is for, and the app's version name.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ChannelSdk
{
    public static class Device
    {
        /// <summary>
        /// The channel (store) this build is for: environment variable PROGRAM_CHANNEL (an SDKPlatform name such
        /// as Migu), else XiaoMi, whose SDK asks for a sign-in.
        /// </summary>
        public static string Channel = Environment.GetEnvironmentVariable("PROGRAM_CHANNEL") ?? "XiaoMi";

        /// <summary>The SIM's carrier: China Mobile (pays through its MM billing).</summary>
        public static string Carrier = "ChinaMobile";

        /// <summary>The app's version name.</summary>
        public static string Version = "1.1.1";

        /// <summary>
        /// A stable id for this machine, 16 hex digits like an Android id, derived from the machine
        /// name so every run on the same machine gets the same id.
        /// </summary>
        public static string Id
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes("device:" + Environment.MachineName));
                    return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
                }
            }
        }
    }
}

// Stand-in for the maker's HP.SupportFramework.Common.Utilities.DebugLog, which can't be had.
// The environment variable DEBUGLOG names the log file.
namespace HP.SupportFramework.Common.Utilities
{
    using System;
    using System.IO;

    public static class DebugLog
    {
        public enum IndentType
        {
            None
        }

        /// <summary>
        /// True when DEBUGLOG names a file, read on each call.
        /// </summary>
        public static bool IsDebug
        {
            get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DEBUGLOG")); }
        }

        /// <summary>
        /// Appends the message to the DEBUGLOG file as one line.
        /// </summary>
        public static void LogDebugMessage(string message, IndentType indent)
        {
            File.AppendAllText(Environment.GetEnvironmentVariable("DEBUGLOG"), message + Environment.NewLine);
        }
    }
}

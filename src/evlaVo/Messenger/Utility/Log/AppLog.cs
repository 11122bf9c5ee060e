// Application log: one file a day under the user's local application data folder, plus Trace.
namespace evlaVo.Messenger.Utility.Log
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Threading;

    public static class AppLog
    {
        private static readonly object sync = new object();

        private static readonly string folder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelvinixMessenger", "Log");

        // Set from the feature policy; VChatInfo writes only while it is true.
        public static bool EnableVChatLogging { get; set; }

        public static void Debug(string format, params object[] args)
        {
            Write("DEBUG", format, args);
        }

        public static void Info(string format, params object[] args)
        {
            Write("INFO", format, args);
        }

        public static void Warn(string format, params object[] args)
        {
            Write("WARN", format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Write("ERROR", format, args);
        }

        public static void VChatInfo(string format, params object[] args)
        {
            if (EnableVChatLogging)
            {
                Write("VCHAT", format, args);
            }
        }

        private static void Write(string level, string format, object[] args)
        {
            string text = format ?? string.Empty;
            if (args != null && args.Length > 0)
            {
                try
                {
                    text = string.Format(CultureInfo.InvariantCulture, text, args);
                }
                catch (FormatException)
                {
                    text = text + " " + string.Join(", ", args);
                }
            }

            DateTime now = DateTime.Now;
            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}",
                now, Thread.CurrentThread.ManagedThreadId, level, text);
            Trace.WriteLine(line);
            lock (sync)
            {
                try
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, "SquareApi_" + now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log"),
                        line + Environment.NewLine);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}

// Usage statistics: one line per event in a daily file under the local application data folder.
namespace evlaVo.Messenger.Utility.Statistics
{
    using System;
    using System.Globalization;
    using System.IO;

    // What a statistics line counts; a chatbot invitation records the bot's user id.
    public enum AppStatisticsKey : long
    {
    }

    public static class AppStatistics
    {
        private static readonly object sync = new object();

        public static string GetStatisticsBaseDirectory()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelvinixMessenger", "Statistics");
        }

        // The file today's lines go to.
        public static string GetStatisticsFilename()
        {
            return "statistics_" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log";
        }

        public static void Write(AppStatisticsKey key, string value)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}", DateTime.Now, (long)key, value);
            lock (sync)
            {
                string folder = GetStatisticsBaseDirectory();
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, GetStatisticsFilename()), line + Environment.NewLine);
            }
        }
    }
}

// Emoticon folders and the download state of an emoticon set.
namespace evlaVo.Messenger.Utility.Emoticon
{
    using System;
    using System.IO;

    public enum FileDownloaderState
    {
        None,
        Downloading,
        DownloadCompleted
    }

    public static class EmoticonValueSet
    {
        // Sub folders of an unpacked emoticon set.
        public const string SMALL_PATH = "small";
        public const string LARGE_PATH = "large";
        public const string GROUP_PATH = "group";

        // Where emoticon archives are unpacked.
        public static readonly string EMOTICON_FOLDER_PATH =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelvinixMessenger", "Emoticon");

        // The emoticon sets of a platform, in the roaming application data.
        public static string GetRoamingPath(string platform)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelvinixMessenger", platform ?? string.Empty, "Emoticon");
        }

        // Temporary emoticon files of a platform.
        public static string GetTempPath(string platform)
        {
            return Path.Combine(Path.GetTempPath(), "SelvinixMessenger", platform ?? string.Empty, "Emoticon");
        }
    }
}

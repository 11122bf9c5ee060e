// Compression of chat texts (GZip, Base64) and of files (zip archives), with DotNetZip.
namespace evlaVo.Messenger.SquareApi.Util
{
    using System;
    using System.IO;
    using Ionic.Zip;
    using Ionic.Zlib;
    using evlaVo.Messenger.Utility.Log;
    using evlaVo.Messenger.Utility.Helper.StringRegex;

    public static class ZipHelper
    {
        // GZip-compresses the UTF-8 text and returns it as Base64.
        public static string ZipText(string text)
        {
            return Convert.ToBase64String(GZipStream.CompressString(text ?? string.Empty));
        }

        // Reverses ZipText; text that is not a zipped text is returned unchanged.
        public static string UnZipText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            try
            {
                return GZipStream.UncompressString(Convert.FromBase64String(text));
            }
            catch (Exception)
            {
                // Not Base64, or not GZip data.
                return text;
            }
        }

        // A chat message sent compressed (the compressed marker, then the zipped text) comes back
        // as its original text; any other message is returned unchanged.
        public static string UnZipMsg(string msg)
        {
            if (string.IsNullOrEmpty(RegexHelper.GetMsgCommand(msg)))
            {
                return msg;
            }

            return UnZipText(RegexHelper.GetOriginalMsg(msg));
        }

        // Extracts the archive into dirPath, overwriting files; false when it fails.
        public static bool Decompress(string zipFilePath, string dirPath)
        {
            try
            {
                using (ZipFile zip = ZipFile.Read(zipFilePath))
                {
                    zip.ExtractAll(dirPath, ExtractExistingFileAction.OverwriteSilently);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLog.Error("Decompress {0}: {1}", zipFilePath, ex);
                return false;
            }
        }

        // Zips the files of the statistics folder into a temporary archive named after the
        // statistics file; null when there is nothing to zip.
        public static string CompressAnalyticsFiles(DirectoryInfo folder, string statisticsFileName)
        {
            if (folder == null || !folder.Exists)
            {
                return null;
            }

            FileInfo[] files = folder.GetFiles();
            if (files.Length == 0)
            {
                return null;
            }

            string zipPath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(statisticsFileName) + ".zip");
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }

            using (ZipFile zip = new ZipFile())
            {
                foreach (FileInfo file in files)
                {
                    zip.AddFile(file.FullName, string.Empty);
                }

                zip.Save(zipPath);
            }

            return zipPath;
        }
    }
}

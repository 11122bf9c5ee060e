namespace evlaVo.Messenger.Utility
{
    using System;
    using System.IO;
    using System.Net;
    using evlaVo.Messenger.Utility.Log;

    public static class EmoticonHelper
    {
        // Downloads an emoticon file into downloadPath (a folder, or the file path itself);
        // false when the download fails.
        public static bool DownloadEmoticonDataAndMetaData(string url, string fileName, string downloadPath)
        {
            string target = Directory.Exists(downloadPath) ? Path.Combine(downloadPath, fileName) : downloadPath;
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(target));
                Directory.CreateDirectory(folder);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(target))
                {
                    input.CopyTo(output);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLog.Error("Emoticon download {0} -> {1}: {2}", url, target, ex.Message);
                return false;
            }
        }
    }
}

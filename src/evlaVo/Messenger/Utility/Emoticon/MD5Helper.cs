namespace evlaVo.Messenger.Utility.Emoticon
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    public static class MD5Helper
    {
        // The MD5 of the file's bytes, lower-case hex.
        public static string GetChecksum(string filePath)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(filePath))
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}

// Hash and time stamps of the streaming URL's authentication key.
namespace evlaVo.Messenger.Utility.Helper
{
    using System;
    using System.Globalization;
    using System.Security.Cryptography;
    using System.Text;

    public static class SecUtil
    {
        // SHA-256 of the UTF-8 text, lower-case hex.
        public static string GetHash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                StringBuilder builder = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    builder.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                }

                return builder.ToString();
            }
        }
    }

    public static class TimeUtil
    {
        // The current UTC time as yyyyMMddHHmmss.
        public static string GetTimestamp3()
        {
            return DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }
    }
}

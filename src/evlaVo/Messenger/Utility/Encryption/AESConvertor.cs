// AES-CBC (PKCS7) text encryption used for authorized HTTP request bodies.
namespace evlaVo.Messenger.Utility.Encryption
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public static class AESConvertor
    {
        // Encrypts the UTF-8 text with the key's UTF-8 bytes and the given IV; returns Base64.
        public static string AESEncode(string plainText, string key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;
                byte[] plain = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
            }
        }
    }
}

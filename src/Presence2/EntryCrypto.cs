// Password-based encryption of locally stored entries: AES-CBC with a SHA-256 key of the
// password and a random IV stored in front of the cipher text, all Base64.
namespace Presence2
{
    using System;
    using System.Globalization;
    using System.Security.Cryptography;
    using System.Text;

    public static class EntryCrypto
    {
        private static readonly Encoding strictUtf8 = new UTF8Encoding(false, true);

        // The value is encrypted as its invariant text.
        public static string Encrypt(object value, string password)
        {
            string plainText = Convert.ToString(value, CultureInfo.InvariantCulture);
            using (Aes aes = CreateAes(password))
            {
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    byte[] result = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        // Returns null when the text is not an entry encrypted with this password.
        public static string Decrypt(string cipherText, string password)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return null;
            }

            try
            {
                byte[] data = Convert.FromBase64String(cipherText);
                using (Aes aes = CreateAes(password))
                {
                    int ivLength = aes.BlockSize / 8;
                    if (data.Length <= ivLength)
                    {
                        return null;
                    }

                    byte[] iv = new byte[ivLength];
                    Buffer.BlockCopy(data, 0, iv, 0, ivLength);
                    aes.IV = iv;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        return strictUtf8.GetString(decryptor.TransformFinalBlock(data, ivLength, data.Length - ivLength));
                    }
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        private static Aes CreateAes(string password)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty));
            }

            return aes;
        }
    }
}

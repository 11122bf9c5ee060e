namespace Presence2
{
using System;
    using System.IO;
    using System.Text;
    using System.Security.Cryptography;

    internal class CryptoHelper
    {
        /// <summary>
        /// Converts a hex string to bytes
        /// </summary>
        /// <param name="hex">hex string to convert</param>
        /// <returns>Bytes of the hexadecimal string</returns>
        internal static byte[] HexToBytes(string hex)
        {
            // Null or empty input gives null, not an empty array, so callers must check for null.
            if (hex == null || hex.Length == 0)
            {
                return null;
            }

            // Odd length drops the last character, e.g. "0AF" gives one byte, 0x0A; a non-hex pair
            // makes int.Parse throw FormatException.
            byte[] buffer = new byte[hex.Length / 2];
            for (int i = 0; i < buffer.Length; i++)
            {
                // Each byte comes from one two-character pair, e.g. "0AFF" gives { 0x0A, 0xFF }.
                buffer[i] = (byte)int.Parse(hex.Substring(2 * i, 2), System.Globalization.NumberStyles.HexNumber);
            }

            return buffer;
        }

#region get key

#region get key

        /// <summary>
        /// Gets the first two thirds of the key material
        /// </summary>
        /// <param name="source">key material</param>
        /// <returns>The first two thirds of the bytes</returns>
        internal static byte[] FirstTwoThirds(byte[] source)
        {
            byte[] buffer = source;
            // Integer division rounds down: 48 bytes give 32, 50 bytes give 33.
            byte[] buffer2 = new byte[(buffer.Length * 2) / 3];
            Array.Copy(buffer, 0, buffer2, 0, (buffer.Length * 2) / 3);
            return buffer2;
        }

        /// <summary>
        /// Gets the third of the key material that starts at offset 32
        /// </summary>
        /// <param name="source">key material</param>
        /// <returns>A third of the bytes</returns>
        internal static byte[] CopyThirdSegment(byte[] source)
        {
            byte[] buffer = source;
            byte[] buffer2 = new byte[buffer.Length / 3];
            // The start is fixed at 32, not at two thirds of the length, so source must hold at
            // least 32 + Length/3 bytes. For 48 bytes this copies bytes 32 to 47, right after the
            // 32 bytes FirstTwoThirds returns.
            Array.Copy(buffer, 32, buffer2, 0, buffer.Length / 3);
            return buffer2;
        }

#endregion

#endregion

#region encryption and Decryption

#region byte data encrypted

        /// <summary>
        /// Using a key for the byte array encryption
        /// </summary>
        /// <param name="plainData">data to encrypt</param>
        /// <param name="key">encryption key</param>
        /// <param name="iv">Initialization vector</param>
        /// <returns>Encrypted byte array</returns>
        internal static byte[] EncryptAes(byte[] plainData, byte[] key, byte[] iv)
        {
            byte[] encrypted;
            using (RijndaelManaged rijndael = new RijndaelManaged())
            {
                rijndael.Mode = CipherMode.CBC;
                rijndael.Padding = PaddingMode.PKCS7;
                // Key must be 16, 24 or 32 bytes and IV 16 bytes, or these setters throw
                // CryptographicException.
                rijndael.Key = key;
                rijndael.IV = iv;

                ICryptoTransform encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plainData, 0, plainData.Length);
                        // FlushFinalBlock writes the PKCS7-padded last block, so the stream holds
                        // whole 16-byte blocks before ToArray: 20 plain bytes give 32, and 16 give
                        // 32 because a full padding block is added.
                        cryptoStream.FlushFinalBlock();
                        encrypted = memoryStream.ToArray();
                    }
                }
            }
            return encrypted;
        }

        /// <summary>
        /// Using a key for the byte array to decrypt
        /// </summary>
        /// <param name="cipherData">encrypted data</param>
        /// <param name="key">encryption key</param>
        /// <param name="iv">Initialization vector</param>
        /// <returns>Decrypted data</returns>
        internal static byte[] DecryptAes(byte[] cipherData, byte[] key, byte[] iv)
        {
            // Checks parameter
            if (cipherData == null || cipherData.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (key == null || key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (iv == null || iv.Length <= 0)
                throw new ArgumentNullException("IV");

            byte[] buffer = null;

            // Create an RijndaelManaged object with the specified key and IV.
            using (RijndaelManaged rijndael = new RijndaelManaged())
            {
                rijndael.Mode = CipherMode.CBC;
                rijndael.Padding = PaddingMode.PKCS7;
                rijndael.Key = key;
                rijndael.IV = iv;

                // Create a decrrytor to perform the stream transform.
                ICryptoTransform decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);

                // Create the streams used for decryption.
                using (MemoryStream memoryStream = new MemoryStream(cipherData))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        // Plaintext length is not known up front, so it is read in 1024-byte
                        // chunks and the buffer grows to the exact total.
                        int offset = 0;
                        while (true)
                        {
                            byte[] chunk = new byte[1024];
                            // A wrong key, IV or padding surfaces here as a
                            // CryptographicException, which is not caught.
                            int length = cryptoStream.Read(chunk, 0, chunk.Length);
                            if (length == 0)
                            {
                                break;
                            }

                            // If the ciphertext decrypts to zero bytes, buffer stays null and null
                            // is returned, not an empty array.
                            if (buffer == null)
                            {
                                buffer = new byte[length];
                            }
                            else
                            {
                                Array.Resize(ref buffer, offset + length);
                            }
                            Array.Copy(chunk, 0, buffer, offset, length);
                            offset += length;
                        }
                    }
                }
            }

            return buffer;
        }
        #endregion

#region string encrypted

        /// <summary>
        /// Encrypts a string using a password
        /// </summary>
        /// <param name="plainText">data to encrypt</param>
        /// <param name="password">encryption password</param>
        /// <returns>Encrypted string</returns>
        internal static string EncryptWithPassword(string plainText, string password)
        {
            RijndaelManaged rijndael = new RijndaelManaged();
            // UTF-16 bytes; DecryptWithPassword must decode with Encoding.Unicode to get the same
            // text back.
            System.Byte [] plainBytes = Encoding.Unicode.GetBytes (plainText);
            // The salt is the ASCII digits of the password length, e.g. a 6-character password
            // gives the salt "6". A null password throws here.
            System.Byte [] salt = Encoding.ASCII.GetBytes (password.Length.ToString ());
            String result = String.Empty;
            PasswordDeriveBytes deriveBytes = new PasswordDeriveBytes(password, salt);
            // GetBytes continues one derived stream, so the first 32 bytes are the key and the
            // next 16 the IV. The decrypt side must request them in the same order and sizes.
            ICryptoTransform encryptor = rijndael.CreateEncryptor(deriveBytes.GetBytes(32), deriveBytes.GetBytes(16));
            using (MemoryStream memoryStream = new MemoryStream())
            {
                CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                cryptoStream.FlushFinalBlock();
                Byte[] cipherBytes = memoryStream.ToArray();
                // Base64 output, which DecryptWithPassword expects as input.
                result = Convert.ToBase64String(cipherBytes);
            }

            return result;
        }

        /// <summary>
        /// Decrypts a string using a password
        /// </summary>
        /// <param name="cipherText">encrypted data</param>
        /// <param name="password">encryption password</param>
        /// <returns>Decrypted data</returns>
        internal static string DecryptWithPassword(string cipherText, string password)
        {
            RijndaelManaged rijndael = new RijndaelManaged();
            string result = String.Empty;
            Byte [] cipherBytes = Convert.FromBase64String (cipherText);
            System.Byte [] salt = Encoding.ASCII.GetBytes (password.Length.ToString ());
            PasswordDeriveBytes deriveBytes = new PasswordDeriveBytes(password, salt);
            ICryptoTransform decryptor = rijndael.CreateDecryptor(deriveBytes.GetBytes(32), deriveBytes.GetBytes(16));
            using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
            {
                CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
                // The plaintext is never longer than the padded ciphertext, so this buffer is
                // large enough.
                Byte[] plainBytes = new Byte[cipherBytes.Length];
                Int32 readCount = cryptoStream.Read(plainBytes, 0, plainBytes.Length);
                // Only readCount bytes are decoded, so the rest of the buffer is left out of the
                // result.
                result = Encoding.Unicode.GetString(plainBytes, 0, readCount);
            }

            return result;
        }
        #endregion
#endregion
    }
}

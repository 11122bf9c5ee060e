// String helpers: per-user encryption of stored texts and emoji removal for logs.
namespace evlaVo.Messenger.Utility
{
    using System.Text;
    using evlaVo.Messenger.Utility.Encryption;
    using Presence2;

    public static class StringExtensions
    {
        // Encrypts the text with the key (the application key when none is given).
        public static string ToSecureString(this string text, string key = null)
        {
            return text == null ? null : EntryCrypto.Encrypt(text, key ?? Key.EvlaVo);
        }

        // Reverses ToSecureString; empty when the text can't be decrypted with the key.
        public static string DecryptString(this string text, string key = null)
        {
            return EntryCrypto.Decrypt(text == null ? null : text.Trim(), key ?? Key.EvlaVo) ?? string.Empty;
        }

        // Drops surrogate pairs (emoji and other supplementary characters) and variation selectors.
        public static string RemoveEmoji(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder builder = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (!char.IsSurrogate(c) && c != '\uFE0F' && c != '\u200D')
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }
    }
}

namespace evlaVo.Messenger.Utility.Helper.Font
{
    using System;

    public static class FontUtility
    {
        // The default UI font of a language code ("KO", "JA", "ZH-CHS", ...).
        public static string DefaultFontName(string langCode)
        {
            string code = (langCode ?? string.Empty).ToUpperInvariant();
            if (code.StartsWith("KO", StringComparison.Ordinal))
            {
                return "Malgun Gothic";
            }

            if (code.StartsWith("JA", StringComparison.Ordinal))
            {
                return "Meiryo UI";
            }

            return code.StartsWith("ZH", StringComparison.Ordinal) ? "Microsoft YaHei" : "Segoe UI";
        }
    }
}

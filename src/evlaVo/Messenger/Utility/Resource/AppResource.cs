// UI language and the multilingual text tables (one per language, looked up by resource key).
namespace evlaVo.Messenger.Utility.Resource
{
    using System;
    using System.Collections.Concurrent;

    public static class AppResource
    {
        // Composite format: request class, path, web status, message.
        public const string httpRequestErrorMessage = "{0} {1} failed: {2} {3}";

        private static string langCode = "EN";

        public static readonly MultilingualTable MultilingualKo = new MultilingualTable();
        public static readonly MultilingualTable MultilingualEn = new MultilingualTable();
        public static readonly MultilingualTable MultilingualJa = new MultilingualTable();
        public static readonly MultilingualTable MultilingualZh = new MultilingualTable();

        // The UI language code, e.g. "KO", "EN", "JA", "ZH-CHS"; never null.
        public static string LangCode
        {
            get { return langCode; }
            set { langCode = string.IsNullOrEmpty(value) ? "EN" : value; }
        }

        // The table of the current language.
        public static MultilingualTable Multilingual
        {
            get
            {
                string code = LangCode.ToUpperInvariant();
                if (code.StartsWith("KO", StringComparison.Ordinal))
                {
                    return MultilingualKo;
                }

                if (code.StartsWith("JA", StringComparison.Ordinal))
                {
                    return MultilingualJa;
                }

                return code.StartsWith("ZH", StringComparison.Ordinal) ? MultilingualZh : MultilingualEn;
            }
        }
    }

    // Texts by key; a key with no text of its own reads as the key itself.
    public sealed class MultilingualTable
    {
        private readonly ConcurrentDictionary<string, string> texts = new ConcurrentDictionary<string, string>();

        public string this[string key]
        {
            get
            {
                string text;
                return key != null && texts.TryGetValue(key, out text) ? text : key;
            }

            set
            {
                texts[key] = value;
            }
        }
    }
}

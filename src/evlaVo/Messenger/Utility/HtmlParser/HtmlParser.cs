// Plain text of the HTML (rich text) chat messages.
namespace evlaVo.Messenger.Utility.HtmlParser
{
    using System.Text.RegularExpressions;
    using System.Web;

    public static class HtmlParser
    {
        private static readonly Regex lineBreakRegex = new Regex(@"<br\s*/?>|</p\s*>|</div\s*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex tagRegex = new Regex(@"<[^>]*>", RegexOptions.Compiled);

        // The text without tags; line breaks kept, entities left encoded.
        public static string GetPlainMessage(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            return tagRegex.Replace(lineBreakRegex.Replace(html, "\n"), string.Empty).TrimEnd('\n');
        }

        // The text without tags, entities decoded.
        public static string GetRemovedTagText(string html)
        {
            return string.IsNullOrEmpty(html) ? html : HttpUtility.HtmlDecode(GetPlainMessage(html));
        }
    }
}

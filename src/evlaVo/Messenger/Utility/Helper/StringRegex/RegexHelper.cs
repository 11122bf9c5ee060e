// Message text helpers. A chat text may start with a command marker (the compressed marker);
// the rest is the original message.
namespace evlaVo.Messenger.Utility.Helper.StringRegex
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Web;
    using Presence2;

    public static class RegexHelper
    {
        private static readonly Regex urlRegex = new Regex(@"\b(?:https?://|www\.)[^\s<>""']+", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex tagRegex = new Regex(@"<[^>]*>", RegexOptions.Compiled);
        private static readonly Regex specialCharRegex = new Regex(@"[^\p{L}\p{N}\s@._:-]", RegexOptions.Compiled);

        private static string CompressedMarker
        {
            get { return StringResources.ReadPrefixedString(159822); }
        }

        // The command marker the message starts with, or empty.
        public static string GetMsgCommand(string msg)
        {
            return msg != null && msg.StartsWith(CompressedMarker, StringComparison.Ordinal) ? CompressedMarker : string.Empty;
        }

        // The message without its command marker.
        public static string GetOriginalMsg(this string msg)
        {
            return msg == null ? null : msg.Substring(GetMsgCommand(msg).Length);
        }

        // The plain searchable text: no command marker, no markup, entities decoded; never null.
        public static string GetOriginalMsgForSearchKeyword(string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return string.Empty;
            }

            return HttpUtility.HtmlDecode(tagRegex.Replace(GetOriginalMsg(msg), string.Empty));
        }

        // Keeps letters, digits, white space and @ . _ : - only.
        public static string RemoveSpecialChars(string text)
        {
            return specialCharRegex.Replace(text, string.Empty);
        }

        // The first web address in the text, or empty. With withScheme a "www." address gets
        // "http://" in front so it can be requested.
        public static string GetUrl(string text, bool withScheme)
        {
            string url = GetUrls(text).FirstOrDefault() ?? string.Empty;
            if (withScheme && url.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
            {
                url = "http://" + url;
            }

            return url;
        }

        // Every web address in an outgoing chat text, in order.
        public static List<string> GetUrlsFromOutDirectionTextMessageForChatroom(string text)
        {
            return GetUrls(text).ToList();
        }

        private static IEnumerable<string> GetUrls(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Enumerable.Empty<string>();
            }

            return urlRegex.Matches(GetOriginalMsg(text)).Cast<Match>().Select(m => m.Value);
        }
    }
}

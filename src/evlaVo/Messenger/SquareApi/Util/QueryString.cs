/*
 * Joins a dictionary into a key=value query string separated by '&', expanding a sequence of longs
 * into one pair per element under the same key.
 */
namespace evlaVo.Messenger.SquareApi.Util
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public static class QueryString
    {
        public static string Get(IDictionary<string, object> queryParameters, bool needUrlEncoding = true)
        {
            // An empty dictionary yields an empty string, while a null dictionary or null value
            // throws; keys are never encoded, only values.
            if (queryParameters.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();

            foreach (var kv in queryParameters)
            {
                // With encoding on, {"id": new long[]{1,2}, "q": "a b"} gives id=1&id=2&q=a+b.
                if (kv.Value is IEnumerable<long>)
                {
                    foreach (long l in (IEnumerable<long>)kv.Value)
                    {
                        // left : ,right := (":key=value" + "&")
                        builder.AppendFormat(@"{0}={1}&", kv.Key, needUrlEncoding ? System.Web.HttpUtility.UrlEncode(l.ToString()) : l.ToString());
                    }
                }
                else
                {
                    // left : ,right := (":key=value" + "&")
                    builder.AppendFormat(@"{0}={1}&", kv.Key, needUrlEncoding ? System.Web.HttpUtility.UrlEncode(kv.Value.ToString()) : kv.Value.ToString());
                }
            }

            // query string remove '&' character from last.
            if (builder.Length > 0)
            {
                // Drops the trailing '&'; the length check covers a dictionary whose only entries
                // are empty long sequences, which append nothing.
                builder.Remove(builder.Length - 1, 1);
            }

            return builder.ToString();
        }
    }
}

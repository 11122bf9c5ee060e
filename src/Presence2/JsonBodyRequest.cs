/*
 * Sends an AUTHORIZE request whose body is built from the given token. It overrides response
 * handling to read the whole response stream as text. That text is then deserialized with Json.NET
 * into the aliased PlaceholderJsonEntry type and returned to the base class.
 */
using System.IO;
using System.Net;
using Newtonsoft.Json;
using GenericResponse = Presence2.PlaceholderJsonEntry;

namespace Presence2
{
    internal class JsonBodyRequest : ApiRequestBase<PostBodyRequest, GenericResponse>
    {
        internal JsonBodyRequest(string token)
        {
            this.Mode = RequestKind.AUTHORIZE;
            this.Request = new PostBodyRequest(token);
        }
        protected override GenericResponse DeserializeResponse(HttpWebResponse response)
        {
            GenericResponse result = null;

            using (Stream ms = response.GetResponseStream())
            {
                var responseResult = string.Empty;
                using (var sr = new StreamReader(ms))
                {
                    responseResult = sr.ReadToEnd();
                }
                // Deserialization happens after the reader is disposed, on the text it already
                // read in full.
                result = JsonConvert.DeserializeObject<GenericResponse>(responseResult);
            }

            return result;
        }
    }
}

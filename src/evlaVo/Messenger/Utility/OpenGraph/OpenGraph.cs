// Link preview of a web page: its Open Graph title, description and image, read from the
// page's <meta property="og:..."> tags.
namespace evlaVo.Messenger.Utility.OpenGraph
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using evlaVo.Messenger.Utility.Log;

    public class OpenGraph
    {
        private const int MaxPageChars = 512 * 1024;

        private static readonly Regex metaRegex = new Regex(@"<meta\s[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex attributeRegex = new Regex(@"([\w:-]+)\s*=\s*(?:""([^""]*)""|'([^']*)')", RegexOptions.Compiled);

        public OpenGraph(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        public string Title { get; private set; }

        public string Description { get; private set; }

        // The absolute address of the preview image, or null.
        public string ImagePath { get; private set; }

        // True when the page has an Open Graph title.
        public bool IsOpenGraph
        {
            get { return !string.IsNullOrEmpty(Title); }
        }

        // Fetches the page and reads its tags; on any failure the preview stays empty.
        public void Excute()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                request.Timeout = 10000;
                request.UserAgent = "Mozilla/5.0";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.ContentType == null || response.ContentType.IndexOf("html", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        return;
                    }

                    Encoding encoding = Encoding.UTF8;
                    try
                    {
                        if (!string.IsNullOrEmpty(response.CharacterSet))
                        {
                            encoding = Encoding.GetEncoding(response.CharacterSet);
                        }
                    }
                    catch (ArgumentException)
                    {
                    }

                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
                    {
                        char[] buffer = new char[MaxPageChars];
                        int length = reader.ReadBlock(buffer, 0, buffer.Length);
                        Parse(new string(buffer, 0, length), response.ResponseUri);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.Debug("OpenGraph {0}: {1}", Url, ex.Message);
            }
        }

        public override string ToString()
        {
            return string.Format("OpenGraph[{0}] title={1}, description={2}, image={3}", Url, Title, Description, ImagePath);
        }

        private void Parse(string html, Uri pageUri)
        {
            foreach (Match meta in metaRegex.Matches(html))
            {
                string property = null;
                string content = null;
                foreach (Match attribute in attributeRegex.Matches(meta.Value))
                {
                    string name = attribute.Groups[1].Value.ToLowerInvariant();
                    string value = attribute.Groups[2].Success ? attribute.Groups[2].Value : attribute.Groups[3].Value;
                    if (name == "property" || name == "name")
                    {
                        property = value.ToLowerInvariant();
                    }
                    else if (name == "content")
                    {
                        content = HttpUtility.HtmlDecode(value).Trim();
                    }
                }

                if (string.IsNullOrEmpty(content))
                {
                    continue;
                }

                if (property == "og:title" && Title == null)
                {
                    Title = content;
                }
                else if (property == "og:description" && Description == null)
                {
                    Description = content;
                }
                else if (property == "og:image" && ImagePath == null)
                {
                    Uri image;
                    if (Uri.TryCreate(pageUri, content, out image))
                    {
                        ImagePath = image.AbsoluteUri;
                    }
                }
            }
        }
    }
}

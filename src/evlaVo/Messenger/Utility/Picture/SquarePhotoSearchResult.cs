using System.Drawing;
using System.Net;

namespace evlaVo.Messenger.Utility.Picture
{
    /// <summary>
    /// Result of a profile photo download: the image (null when none came back), the HTTP status,
    /// and the file server's error code and message when it refused the request.
    /// </summary>
    public class SquarePhotoSearchResult
    {
        public Image Body { get; set; }
        public string Url { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public bool Success { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsChatbot { get; set; }
    }
}

using System;
using System.Net;

namespace Presence2
{
    internal class WebExceptionWrapper
    {
        private System.Exception exception;

        public WebExceptionWrapper(System.Exception exception)
        {
            this.exception = exception;
        }

        private bool IsWebException
        {
            get { return exception != null && (exception is WebException); }
        }

        private WebException AsWebException
        {
            get { return IsWebException ? (exception as WebException) : null; }
        }

        public bool HasNoResponse
        {
            get { return IsWebException && AsWebException.Response == null; }
        }

        public bool HasHttpResponse
        {
            get
            {
                return IsWebException && AsWebException.Response != null &&
                       (AsWebException.Response is HttpWebResponse);
            }
        }

        public WebExceptionStatus WebStatus
        {
            get { return HasNoResponse ? AsWebException.Status : WebExceptionStatus.UnknownError; }
        }

        public HttpStatusCode HttpStatus
        {
            get
            {
                return HasHttpResponse
                    ? (AsWebException.Response as HttpWebResponse).StatusCode
                    : HttpStatusCode.OK;
            }
        }

        public string ResponseText
        {
            get
            {
                if (HasHttpResponse)
                {
                    using (System.IO.Stream stream = AsWebException.Response.GetResponseStream())
                    {
                        string text = new System.IO.StreamReader(stream).ReadToEnd() ?? string.Empty;
                        return text.ToLower();
                    }
                }
                return exception != null ? exception.Message : string.Empty;
            }
        }
    }
}

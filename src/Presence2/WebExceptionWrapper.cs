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

        // The names below are the ones the handlers read (as Failure or ErrorDetails): the first
        // group is about a request that failed without any response, the second about an HTTP
        // error status that came back.
        public bool IsWebError { get { return HasNoResponse; } }
        public bool IsTransFailed { get { return HasNoResponse; } }
        public bool HasWebStatus { get { return HasNoResponse; } }
        public bool HasErrorCode { get { return HasNoResponse; } }
        public WebExceptionStatus TransResult { get { return WebStatus; } }
        public WebExceptionStatus ErrorCode { get { return WebStatus; } }
        public bool IdNotFormed { get { return HasNoResponse; } }
        public bool IsThisCertificationError { get { return HasNoResponse; } }
        public WebExceptionStatus IdNotFormedMessage { get { return WebStatus; } }
        public WebExceptionStatus ValidationStatus { get { return WebStatus; } }

        public bool IsHttpError { get { return HasHttpResponse; } }
        public bool IsResponseFailed { get { return HasHttpResponse; } }
        public bool HasHttpStatus { get { return HasHttpResponse; } }
        public bool HasStatusCode { get { return HasHttpResponse; } }
        public bool ReceivedStatusCode { get { return HasHttpResponse; } }
        public HttpStatusCode ResponseResult { get { return HttpStatus; } }
        public HttpStatusCode StatusCode { get { return HttpStatus; } }
        public bool PwFormNotAccepted { get { return HasHttpResponse; } }
        public bool IsThisCrlError { get { return HasHttpResponse; } }
        public HttpStatusCode PwFormNotAcceptedMessage { get { return HttpStatus; } }
        public HttpStatusCode CrlStatus { get { return HttpStatus; } }
    }
}

namespace Presence2
{
    using System.Net;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;

    /// <summary>
    /// Issues the access and refresh tokens for the user; the reply goes to TokenStore. The form is
    /// built like the other client-credential requests: login id, password and device id under
    /// their keys, and for single sign-on the EP token and domain. Its path is its own name.
    /// </summary>
    internal class TokenIssueRequest : StoreBackedRequest<AuthorizedRequest, TokenResponseEntry, TokenStore>
    {
        internal AuthResultCode ResultCode;
        internal string AuthResultMessage = string.Empty;

        internal TokenIssueRequest(string loginId, string password, string epToken, string epDomain)
        {
            Mode = RequestKind.ISSUE_TOKEN;
            Request = new AuthorizedRequest();
            Request.pathSuffix = "/" + nameof(TokenIssueRequest);
            Request.headers.Remove(StringResources.ReadPrefixedString(16410));
            Request.body[StringResources.ReadPrefixedString(16799)] = loginId;
            Request.body[StringResources.ReadPrefixedString(16978)] = SystemInfoStore.DeviceUniqueID;
            // A null password asks for a token on the EP credentials alone.
            if (password != null)
            {
                Request.body[StringResources.ReadPrefixedString(16816)] = password;
            }
            if (!string.IsNullOrEmpty(epToken))
            {
                Request.body[nameof(epToken)] = epToken;
                Request.body[nameof(epDomain)] = epDomain;
            }
        }

        /// <summary>
        /// A 401 here means the credentials were refused. The base would refresh or issue a token
        /// and retry, which for this request would start it over again, so it stops instead.
        /// </summary>
        protected override void EnsureAuthorized()
        {
            ShouldRetry = false;
            ResultCode = AuthResultCode.FAULT_TOKEN_UNKNOWN;
            AuthResultMessage = StatusCode.ToString();
        }

        /// <summary>
        /// After the base handling, failures without a response are told apart by their transport
        /// status, a refused grant by its error; the rest keep the error text.
        /// </summary>
        protected override bool HandleErrorBody(string errorMessage, out bool handled)
        {
            AuthResultMessage = errorMessage ?? string.Empty;
            bool result = base.HandleErrorBody(errorMessage, out handled);
            if (handled)
            {
                return result;
            }

            handled = true;
            if (NetworkErrorClassifier.HasStatus(AuthResultMessage, WebExceptionStatus.ConnectFailure, WebExceptionStatus.SendFailure, WebExceptionStatus.NameResolutionFailure, WebExceptionStatus.ProxyNameResolutionFailure))
            {
                ResultCode = AuthResultCode.FAULT_TOKEN_CONNECTFAILURE;
            }
            else if (NetworkErrorClassifier.HasStatus(AuthResultMessage, WebExceptionStatus.TrustFailure, WebExceptionStatus.SecureChannelFailure))
            {
                ResultCode = AuthResultCode.FAULT_TOKEN_CERTIFYFAILURE;
            }
            else if (AuthResultMessage.Contains("invalid_grant"))
            {
                // Unknown user or wrong password, as TokenGrantHandler reads the same reply.
                ResultCode = AuthResultCode.INVALID_GRANT;
            }
            else
            {
                ResultCode = AuthResultCode.FAULT_TOKEN_UNKNOWN;
            }
            return false;
        }
    }
}

namespace Presence2
{
    using System.Net;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;

    /// <summary>
    /// Fetches the feature policy of the user into PolicyStore. It runs before a token exists, so
    /// it authenticates with the client credentials; the login id goes under its usual key and the
    /// path is the request's own name.
    /// </summary>
    internal class FeaturePolicyRequest : StoreBackedRequest<AuthorizedRequest, GetFeaturePolicyResponseEntry, PolicyStore>
    {
        internal AuthResultCode ResultCode;
        internal string AuthResultMessage = string.Empty;

        internal FeaturePolicyRequest()
        {
            Mode = RequestKind.GetFeaturePolicy;
            Request = new AuthorizedRequest();
            Request.pathSuffix = "/" + nameof(FeaturePolicyRequest);
            Request.body[StringResources.ReadPrefixedString(16799)] = SystemInfoStore.LoginID;
        }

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
                ResultCode = AuthResultCode.FAULT_CONTACT_CONNECTFAILURE;
            }
            else if (NetworkErrorClassifier.HasStatus(AuthResultMessage, WebExceptionStatus.TrustFailure, WebExceptionStatus.SecureChannelFailure))
            {
                ResultCode = AuthResultCode.FAULT_CONTACT_CERTIFYFAILURE;
            }
            else
            {
                ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
            }
            return false;
        }
    }
}

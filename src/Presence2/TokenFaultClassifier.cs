/*
 * Sends an AUTHENTICATE token request and, when the server answers with an error, turns the error
 * body into an AuthResultCode in AuthResult and a message in ErrorMessage for the caller to read.
 * HandleErrorBody defers to the base class first and classifies only when that does not flag an
 * authentication failure. It checks network error status first, then known codes matched in exact
 * case, then the request's Failure state with a case-insensitive code search. Past the base check
 * it always returns false.
 */
using System;
using System.Net;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace Presence2
{
    internal class TokenFaultClassifier : ApiRequestBase<TokenRequest, BaseJsonEntry>
    {
        internal TokenFaultClassifier(bool isAutoAuth)
        {
            this.Mode = RequestKind.AUTHENTICATE;
            this.Request = new TokenRequest(isAutoAuth);
            this._isAutoAuth = isAutoAuth;
        }

        internal AuthResultCode AuthResult;
        internal string ErrorMessage = string.Empty;
        private bool _isAutoAuth = false;
        /// <summary>
        /// Rebuilt on each read; searched only in the final fallback branch.
        /// </summary>
        private static string[] ErrorContains =>
            new[] {
                "FAULT_TOKEN_CONNECTFAILURE",
                "INVALID_REQUEST",
                "INVALID_CLIENT",
                "UNSUPPORTED_TOKEN_TYPE"};

        protected override bool HandleErrorBody(string responseData, out bool isAuthenticateFail)
        {
            // Holds the raw body while the checks below run against it; the fallback branch
            // replaces it with a status name, a matched code or an empty string.
            this.ErrorMessage = responseData ?? string.Empty;

            var result = base.HandleErrorBody(responseData, out isAuthenticateFail);

            if (isAuthenticateFail)
            {
                return result;
            }

            result = false;
            // Starts true so each matched branch below reports an authentication failure without
            // setting it again.
            isAuthenticateFail = true;

            if (NetworkErrorClassifier.IsNetworkError(this.ErrorMessage))
            {
                if (NetworkErrorClassifier.IsContain(this.ErrorMessage, new[] { WebExceptionStatus.ConnectFailure, WebExceptionStatus.SendFailure, WebExceptionStatus.NameResolutionFailure, WebExceptionStatus.ProxyNameResolutionFailure }))
                {
                    AuthResult = AuthResultCode.FAULT_TOKEN_CONNECTFAILURE;
                }
                else if (NetworkErrorClassifier.IsContain(this.ErrorMessage, new[] { WebExceptionStatus.TrustFailure, WebExceptionStatus.SecureChannelFailure }))
                {
                    AuthResult = AuthResultCode.FAULT_TOKEN_CERTIFYFAILURE;
                }
                else
                {
                    AuthResult = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                }
            }
            else if (this.ErrorMessage.Contains("FAULT_TOKEN_CONNECTFAILURE"))
            {
                AuthResult = AuthResultCode.SERVER_ERROR;
            }
            else if (this.ErrorMessage.Contains("INVALID_REQUEST"))
            {
                AuthResult = AuthResultCode.INVALID_REQUEST;
            }
            else if (this.ErrorMessage.Contains("INVALID_CLIENT"))
            {
                AuthResult = AuthResultCode.INVALID_CLIENT;
            }
            else if (this.ErrorMessage.Contains("UNSUPPORTED_TOKEN_TYPE"))
            {
                AuthResult = AuthResultCode.UNSUPPORTED_TOKEN_TYPE;
            }
            else
            {
                // Nothing matched, so the flag is cleared and set again only for a web or HTTP
                // failure or a code found below.
                isAuthenticateFail = false;

                if (Failure.IsWebError)
                {
                    AuthResult = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                    this.ErrorMessage = Failure.WebStatus.ToString();
                    isAuthenticateFail = true;
                }
                else if (Failure.IsHttpError)
                {
                    AuthResult = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                    this.ErrorMessage = Failure.HttpStatus.ToString();
                    isAuthenticateFail = true;
                }
                else
                {
                    this.ErrorMessage = string.Empty;
                }

                // Asks for an invariant-culture, case-insensitive match, so a body with
                // invalid_client, missed above, still yields FAULT_TOKEN_UNKNOWN with ErrorMessage
                // set to INVALID_CLIENT.
                if (!string.IsNullOrEmpty(responseData))
                {
                    foreach (var errorContain in ErrorContains)
                    {
                        if (StringExtension.Contains(responseData, errorContain, StringComparison.InvariantCultureIgnoreCase))
                        {
                            isAuthenticateFail = true;
                            AuthResult = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                            this.ErrorMessage = errorContain;
                            break;
                        }
                    }
                }
            }

            return result;
        }
    }
}

/*
 * Sends an ACCOUNT request built from an email and password and, on an error response, classifies
 * the failure into AuthResult and ErrorMessage, which callers read after the call. In
 * HandleErrorBody the base class gets the first say. Then come network error statuses, then
 * account and password codes matched in exact case, then the request's Failure state with a
 * case-insensitive search over ErrorContains. Whenever the base class does not flag a failure, the
 * method returns false and reports the outcome through the out flag and the two fields.
 */
using System;
using System.Net;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
    internal class TokenRequestFaultClassifier : StoreBackedRequest<RegisterRequest2, TokenResponseEntry, TokenStore>
    {
        internal TokenRequestFaultClassifier(string email, string password)
        {
            this.Mode = RequestKind.ACCOUNT;
            this.Request = new RegisterRequest2(email, password);
        }

        /// <summary>
        /// Assigned by HandleErrorBody in every branch except when the base flags a failure or
        /// nothing matches at all.
        /// </summary>
        internal AuthResultCode AuthResult;
        internal string ErrorMessage = string.Empty;
        /// <summary>
        /// A new array on every read; the order only decides which code wins when a body holds
        /// several of them.
        /// </summary>
        private static string[] ErrorContains => 
            new[] {
                "FAULT_TOKEN_CONNECTFAILURE",
                "INVALID_REQUEST",
                "INVALID_EMAIL_OR_PASSWORD",
                "INVALID_PASSWORD_LENGTH",
                "ALREADY_VERIFIED_USER",
                "INVALID_PASSWORD_PATTERN_ALPHANUMERIC",
                "INVALID_PASSWORD_PATTERN_DISALLOW_CHAR",
                "INVALID_PASSWORD_PATTERN_CONSECUTIVE",
                "INVALID_PASSWORD_PATTERN_REPETITIVE",
                "INVALID_PASSWORD_PATTERN_DEFECTIVE",
                "INVALID_PASSWORD_PATTERN_PERSONAL",
                "INVALID_CLIENT"};

        protected override bool HandleErrorBody(string responseData, out bool isAuthenticateFail)
        {
            // Null becomes empty so the Contains calls below cannot throw on it.
            this.ErrorMessage = responseData ?? string.Empty;
            var result = base.HandleErrorBody(responseData, out isAuthenticateFail);

            if (isAuthenticateFail)
            {
                return result;
            }

            result = false;
            // Every matched branch below keeps this true; only the fallback branch clears it.
            isAuthenticateFail = true;

            // A network error string is sorted by WebExceptionStatus: connection and name
            // resolution problems first, then certificate and secure channel problems, else
            // unknown.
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
            else if (this.ErrorMessage.Contains("INVALID_EMAIL_OR_PASSWORD"))
            {
                AuthResult = AuthResultCode.INVALID_EMAIL_OR_PASSWORD;
            }
            else if (this.ErrorMessage.Contains("INVALID_PASSWORD_LENGTH"))
            {
                AuthResult = AuthResultCode.INVALID_PASSWORD_LENGTH;
            }
            else if (this.ErrorMessage.Contains("ALREADY_VERIFIED_USER"))
            {
                AuthResult = AuthResultCode.ALREADY_VERIFIED_USER;
            }
            else if (this.ErrorMessage.Contains("INVALID_PASSWORD_PATTERN_ALPHANUMERIC"))
            {
                AuthResult = AuthResultCode.INVALID_PASSWORD_PATTERN_ALPHANUMERIC;
            }
            else if (this.ErrorMessage.Contains("INVALID_PASSWORD_PATTERN_DISALLOW_CHAR"))
            {
                AuthResult = AuthResultCode.INVALID_PASSWORD_PATTERN_DISALLOW_CHAR;
            }
            else if (this.ErrorMessage.Contains("INVALID_PASSWORD_PATTERN_CONSECUTIVE"))
            {
                AuthResult = AuthResultCode.INVALID_PASSWORD_PATTERN_CONSECUTIVE;
            }
            else if (this.ErrorMessage.Contains("INVALID_PASSWORD_PATTERN_REPETITIVE"))
            {
                AuthResult = AuthResultCode.INVALID_PASSWORD_PATTERN_REPETITIVE;
            }
            else if (this.ErrorMessage.Contains("INVALID_PASSWORD_PATTERN_DEFECTIVE"))
            {
                AuthResult = AuthResultCode.INVALID_PASSWORD_PATTERN_DEFECTIVE;
            }
            else if (this.ErrorMessage.Contains("INVALID_PASSWORD_PATTERN_PERSONAL"))
            {
                AuthResult = AuthResultCode.INVALID_PASSWORD_PATTERN_PERSONAL;
            }
            else if (this.ErrorMessage.Contains("INVALID_CLIENT"))
            {
                AuthResult = AuthResultCode.INVALID_CLIENT;
            }
            else
            {
                // No code matched in exact case, so the flag is cleared and raised again only for
                // a recorded web or HTTP failure or a case-insensitive match below.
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
                    // With no recorded failure the raw body is dropped from the message.
                    this.ErrorMessage = string.Empty;
                }

                // Lower- or mixed-case codes land here; for example invalid_password_length gives
                // FAULT_TOKEN_UNKNOWN with ErrorMessage INVALID_PASSWORD_LENGTH, not the specific
                // code.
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

            // False on every path past the base check; the outcome travels in isAuthenticateFail,
            // AuthResult and ErrorMessage.
            return result;
        }
    }
}

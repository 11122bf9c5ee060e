/*
 * Sends a login-check request for one login id and, when it fails, turns the raw error text into
 * an AuthResultCode and a message that callers read from ResultCode and ErrorMessage. The base
 * handler gets the first chance at the error, and this class classifies it only when the base
 * declines. Connection errors are split by WebExceptionStatus, then known server phrases are
 * matched, and anything left falls back to the ErrorDetails validation flags and a
 * case-insensitive scan of FaultList. isHandle tells the caller whether the error was recognized.
 */
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;

namespace Presence2
{
    /// <summary>
    /// 로그인 확인 요청 핸들러
    /// </summary>
    internal class ClientTokenRequest : ApiRequestBase<LoginCheckRequest, BaseJsonEntry>
    {
        /// <summary>
        /// Keeps its default value until HandleErrorBody classifies a failure, and is meant to be
        /// read together with ErrorMessage.
        /// </summary>
        internal AuthResultCode ResultCode;
        internal string ErrorMessage = string.Empty;

        public ClientTokenRequest(string loginId)
        {
            this.Mode = RequestKind.LoginCheck;
            this.Request = new LoginCheckRequest(loginId);
        }

        /// <summary>
        /// Phrases for the last-chance scan, matched case-insensitively against the raw response;
        /// the first hit wins, so the order of entries decides which phrase is reported.
        /// </summary>
        private static string[] FaultList = new string[] { "request error", "잘못된 요청", "invalid_request", "invalid_grant", "invalid_client" };

        override protected bool HandleErrorBody(string responseMessage, out bool isHandle)
        {
            // Stored before the base call so the raw text is kept even when the base consumes the
            // error; a null body becomes empty so the Contains checks below cannot throw.
            this.ErrorMessage = responseMessage ?? string.Empty;
            bool handleSuccess = base.HandleErrorBody(responseMessage, out isHandle);
            if (isHandle)
            {
                return handleSuccess;
            }

            // From here this class owns the outcome: the failure is reported as unsuccessful and
            // counted as recognized unless the final branch clears isHandle.
            handleSuccess = false;
            isHandle = true;
            if (NetworkErrorClassifier.IsConnectionError(ErrorMessage))
            {
                // Failures to reach the server (connect, send, DNS or proxy name lookup) give the
                // connect-failure code, TLS trust or channel failures give the certificate code,
                // and any other connection error is unknown.
                if (NetworkErrorClassifier.CheckExceptionProgress(ErrorMessage, new System.Net.WebExceptionStatus[] { System.Net.WebExceptionStatus.ConnectFailure, System.Net.WebExceptionStatus.SendFailure, System.Net.WebExceptionStatus.NameResolutionFailure, System.Net.WebExceptionStatus.ProxyNameResolutionFailure }))
                {
                    ResultCode = AuthResultCode.FAULT_TOKEN_CONNECTFAILURE;
                }
                else if (NetworkErrorClassifier.CheckExceptionProgress(ErrorMessage, new System.Net.WebExceptionStatus[] { System.Net.WebExceptionStatus.TrustFailure, System.Net.WebExceptionStatus.SecureChannelFailure }))
                {
                    ResultCode = AuthResultCode.FAULT_TOKEN_CERTIFYFAILURE;
                }
                else
                {
                    ResultCode = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                }
            }
            else if (ErrorMessage.Contains("request error"))
            {
                ResultCode = AuthResultCode.SERVER_ERROR;
            }
            else if (ErrorMessage.Contains("잘못된 요청"))
            {
                ResultCode = AuthResultCode.INVALID_REQUEST;
            }
            else if (ErrorMessage.Contains("invalid_request"))
            {
                ResultCode = AuthResultCode.UNVERIFIED_USER;
            }
            else if (ErrorMessage.Contains("invalid_client"))
            {
                ResultCode = AuthResultCode.INVALID_CLIENT;
            }
            else
            {
                // Unrecognized text: isHandle is cleared and is set again only by a validation
                // flag or a FaultList hit.
                isHandle = false;
                if (ErrorDetails.IdNotFormed)
                {
                    ResultCode = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                    ErrorMessage = ErrorDetails.IdNotFormedMessage.ToString();
                    isHandle = true;
                }
                else if (ErrorDetails.PwFormNotAccepted)
                {
                    ResultCode = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                    ErrorMessage = ErrorDetails.PwFormNotAcceptedMessage.ToString();
                    isHandle = true;
                }
                else
                {
                    // With no flag set, an unmatched error carries no message unless the scan
                    // below finds one.
                    ErrorMessage = string.Empty;
                }

                // Scans the raw response rather than ErrorMessage, which may have been replaced
                // above, and runs even after a flag matched, so a hit overrides that message.
                // Example: a body containing "INVALID_GRANT" matches "invalid_grant" ignoring
                // case, giving FAULT_TOKEN_UNKNOWN with the message "invalid_grant".
                if (!string.IsNullOrEmpty(responseMessage))
                {
                    foreach (string innerMessage in FaultList)
                    {
                        if (responseMessage.Contains(innerMessage, StringComparison.InvariantCultureIgnoreCase))
                        {
                            isHandle = true;
                            ResultCode = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                            ErrorMessage = innerMessage;
                            break;
                        }
                    }
                }
            }
            // Still false on every path that got past the base handler.
            return handleSuccess;
        }
    }
}

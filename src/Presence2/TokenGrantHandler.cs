/*
 * Sends a refresh-token request through a base class bound to TokenStore and classifies any
 * failure into ResultCode and ErrorMessage. The base handler sees the error first, and this class
 * classifies it only if the base declines. After the connection-error split, known phrases are
 * tested in order. An invalid_grant error is read as JSON so the detail after its colon becomes
 * the message. Unmatched text falls back to the ErrorDetails flags and a case-insensitive
 * FaultList scan.
 */
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using System;

namespace Presence2
{
    /// <summary>
    /// 토큰재발급 응답 핸들러
    /// </summary>
    internal class TokenGrantHandler : StoreBackedRequest<RefreshTokenRequest, TokenResponseEntry, TokenStore>
    {
        internal AuthResultCode ResultCode;
        internal string ErrorMessage = string.Empty;

        internal TokenGrantHandler()
        {
            this.Mode = RequestKind.RefreshToken;
            this.Request = new RefreshTokenRequest();
        }

        /// <summary>
        /// "invalid_request none" comes before "invalid_request", so a body containing the longer
        /// phrase reports it rather than the shorter one.
        /// </summary>
        private static string[] FaultList = new string[] { "invalid_request none", "패스워드의 변경 주기가 만료되었습니다", "unsupported_grant_type", "unauthorized_client", "invalid_request", "invalid_client" };

        override protected bool HandleErrorBody(string responseMessage, out bool isHandle)
        {
            // Set before the base call so the raw text is kept; a null body becomes empty so the
            // Contains checks below cannot throw.
            ErrorMessage = responseMessage ?? string.Empty;
            bool handleSuccess = base.HandleErrorBody(responseMessage, out isHandle);
            if (isHandle)
            {
                return handleSuccess;
            }

            // From here the result is false, and the error counts as recognized unless the final
            // branch clears isHandle.
            handleSuccess = false;
            isHandle = true;
            if (NetworkErrorClassifier.IsConnectionError(ErrorMessage))
            {
                // Unreachable-host failures give the connect-failure code, TLS trust or channel
                // failures give the certificate code, and other connection errors give unknown.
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
            else if (ErrorMessage.Contains("invalid_grant")) //DB에 비밀번호정보가 존재하지않거나 사용자ID의 미등록으로인해 인증실패.
            {
                ResultCode = AuthResultCode.INVALID_GRANT;

                // responseMessage is non-null here because ErrorMessage, copied from it, contained
                // the phrase. It must parse as ErrorResponseEntry with a non-null Error, or the
                // deserialize or Split call throws.
                BaseJsonEntry entry = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorResponseEntry>(responseMessage);
                string[] errors = ((ErrorResponseEntry)entry).Error.Split(':');
                // Example: Error "invalid_grant:detail" splits into two parts and the message
                // becomes "detail"; with no colon, or with more than one, the message stays the
                // whole raw body.
                if (errors.Length == 2)
                {
                    ErrorMessage = errors[1]; //connected, pw expired... 등
                }
            }
            else if (ErrorMessage.Contains("invalid_request none")) //DB에 저장된 ID정보가 클라이언트의 ID정보와 다름.
            {
                ResultCode = AuthResultCode.INVALID_USER;
            }
            else if (ErrorMessage.Contains("패스워드의 변경 주기가 만료되었습니다"))
            {
                ResultCode = AuthResultCode.EXPIRED_PASSWORD;
            }
            else if (ErrorMessage.Contains("unsupported_grant_type"))
            {
                ResultCode = AuthResultCode.UNSUPPORTED_GRANT_TYPE;
            }
            else if (ErrorMessage.Contains("unauthorized_client"))
            {
                ResultCode = AuthResultCode.UNAUTHORIZED_CLIENT;
            }
            else
            {
                // Unmatched text: isHandle is cleared and set again only by a validation flag or a
                // FaultList hit.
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
                    // below finds a phrase.
                    ErrorMessage = string.Empty;
                }

                if (!string.IsNullOrEmpty(responseMessage))
                {
                    // The scan uses the raw response and ignores case, and a hit replaces any flag
                    // message. Example: a body containing "INVALID_CLIENT" gives
                    // FAULT_TOKEN_UNKNOWN with the message "invalid_client".
                    foreach (string innerMessage in FaultList)
                    {
                        if (responseMessage.Contains(innerMessage, StringComparison.InvariantCultureIgnoreCase))
                        {
                            ResultCode = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                            ErrorMessage = innerMessage;
                            isHandle = true;
                            break;
                        }
                    }
                }
            }
            // Still false on every path past the base handler; isHandle carries recognition.
            return handleSuccess;
        }
    }
}

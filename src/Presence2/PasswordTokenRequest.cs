/*
 * Sends a login with an id and password. On success it saves the password into SystemInfoStore and
 * starts a background task that clears TokenStore and issues a fresh token through the shared
 * SquareApiManager instance. On failure the error text is classified into ResultCode and
 * ErrorMessage. The base handler tries first, then connection errors are checked, then
 * password-policy and account phrases, and last the ErrorDetails flags and a case-insensitive
 * FaultList scan. Callers read the classification from the two fields after the request completes,
 * while the token issue on success finishes on its own task.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Helper.Pattern;
using System;
using System.Threading.Tasks;

namespace Presence2
{
    /// <summary>
    /// 토큰발급 응답 핸들러
    /// </summary>
    internal class PasswordTokenRequest : ApiRequestBase<LoginRequest, BaseJsonEntry>
    {
        internal AuthResultCode ResultCode;
        internal string ErrorMessage = string.Empty;
        /// <summary>
        /// The plain password is kept only so it can be copied into SystemInfoStore when the login
        /// succeeds.
        /// </summary>
        string pwd;

        public PasswordTokenRequest(string id, string pwd)
        {
            this.Mode = RequestKind.Login;
            this.Request = new LoginRequest(id, pwd);
            this.pwd = pwd;
        }

        /// <summary>
        /// Scanned in order against the raw response when no phrase branch matched, and the first
        /// case-insensitive hit becomes the reported message.
        /// </summary>
        private static string[] FaultList = new string[] { "request error", "잘못된 요청", "패스워드의 길이가 너무 짧습니다", "암호화 방식을 확인해 주세요", "련속된 숫자 모음을 사용할 수 없습니다", "동일한 숫자의 반복을 사용할 수 없습니다", "암호화 방식을 확인해 주세요", "사용자 개인정보를 암호화 항목에 사용할 수 없습니다", "암호화 방식을 확인해 주세요", "잠긴계정", "invalid_grant" };

        override protected bool OnResult(BaseJsonEntry baseResponseEntry)
        {
            // Written before the token task starts, so the stored password is already set when the
            // task runs. On the Dev target a fixed value replaces the password passed in.
            SystemInfoStore.Password = ServerInfoStore.ServerTarget == ServerTarget.Dev ? "1q2w3e4r!" : pwd;//평문 비밀번호..dev는 정책오류발생
            // The issue call's result code and message are dropped, so a token failure here never
            // changes this request's outcome.
            System.Action action = () =>
            {
                TokenStore.Clear();
                AuthResultCode resultCode;
                string resultMessage;
                SingletonLazy<SquareApiManager>.Instance.IssueToken(out resultCode, out resultMessage);
            };
            // Started without waiting, so OnResult returns true before the new token exists.
            SquareApiManager.SafeTaskStart(action, TaskCreationOptions.None);
            return true;
        }

        override protected bool HandleErrorBody(string responseMessage, out bool isHandle)
        {
            // Stored before the base call so the raw text survives; a null body becomes empty so
            // the Contains checks cannot throw.
            this.ErrorMessage = responseMessage ?? string.Empty;
            bool handleSuccess = base.HandleErrorBody(responseMessage, out isHandle);
            if (isHandle)
            {
                return handleSuccess;
            }

            // From here the result is always false, and isHandle stays true unless the final
            // branch clears it.
            handleSuccess = false;
            isHandle = true;
            if (NetworkErrorClassifier.IsConnectionError(ErrorMessage))
            {
                // Unreachable-host failures (connect, send, name or proxy-name resolution) map to
                // the connect-failure code, TLS trust or channel failures map to the certificate
                // code, and other connection errors map to unknown.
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
            else if (ErrorMessage.Contains("패스워드의 길이가 너무 짧습니다"))
            {
                ResultCode = AuthResultCode.INVALID_PASSWORD_LENGTH;
            }
            else if (ErrorMessage.Contains("암호화 방식을 확인해 주세요"))
            {
                ResultCode = AuthResultCode.INVALID_PASSWORD_PATTERN_ALPHANUMERIC;
            }
            else if (ErrorMessage.Contains("련속된 숫자 모음을 사용할 수 없습니다"))
            {
                ResultCode = AuthResultCode.INVALID_PASSWORD_PATTERN_DISALLOW_CHAR;
            }
            else if (ErrorMessage.Contains("동일한 숫자의 반복을 사용할 수 없습니다"))
            {
                ResultCode = AuthResultCode.INVALID_PASSWORD_PATTERN_CONSECUTIVE;
            }
            else if (ErrorMessage.Contains("암호화 방식을 확인해 주세요"))
            {
                ResultCode = AuthResultCode.INVALID_PASSWORD_PATTERN_REPETITIVE;
            }
            else if (ErrorMessage.Contains("사용자 개인정보를 암호화 항목에 사용할 수 없습니다"))
            {
                ResultCode = AuthResultCode.INVALID_PASSWORD_PATTERN_DEFECTIVE;
            }
            else if (ErrorMessage.Contains("암호화 방식을 확인해 주세요"))
            {
                ResultCode = AuthResultCode.INVALID_PASSWORD_PATTERN_PERSONAL;
            }
            else if (ErrorMessage.Contains("잠긴계정"))
            {
                ResultCode = AuthResultCode.LOCKED_USER;
            }
            else if (ErrorMessage.Contains("invalid_client"))
            {
                ResultCode = AuthResultCode.INVALID_CLIENT;
            }
            else
            {
                // Nothing matched: the error stays unrecognized unless a validation flag or a
                // FaultList entry claims it.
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
                    // With no flag set, an unmatched error reports no text unless the scan below
                    // finds a phrase.
                    ErrorMessage = string.Empty;
                }

                // Checks the raw response, not ErrorMessage, and a hit overrides any flag message
                // set above. Example: a body containing "Invalid_Grant" matches "invalid_grant",
                // so ResultCode becomes FAULT_TOKEN_UNKNOWN and ErrorMessage becomes
                // "invalid_grant".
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
            // The value is false on every path that got past the base handler; isHandle carries
            // whether the error was recognized.
            return handleSuccess;
        }
    }
}

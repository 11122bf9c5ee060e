/*
 * Sends the device's information in a POST request. On success it records the current app version,
 * OS version, OS type and device model as the registered values. On failure, HandleErrorBody sorts
 * the response text into ResultCode and ErrorMessage and decides processFail; the caller can read
 * these fields after the request.
 */
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Log;
using System;
using System.Net;

namespace Presence2
{
    class UpdateDeviceInfoRequest : ApiRequestBase<DeviceInfoRequest, BaseJsonEntry>
    {
        /// <summary>
        /// Set only by HandleErrorBody; a later success does not reset it.
        /// </summary>
        internal AuthResultCode ResultCode;
        internal string ErrorMessage = string.Empty;

        internal UpdateDeviceInfoRequest()
        {
            this.Mode = RequestKind.Post;

            this.Request = new DeviceInfoRequest();
        }

        #region Response

        /// <summary>
        /// Messages that mark a failure as not retryable when they appear anywhere in an error
        /// body; HandleErrorBody matches them ignoring case.
        /// </summary>
        private static string[] unretryableMessages = new string[]
        {
            StringResources.ReadPrefixedString(31343),
            StringResources.ReadPrefixedString(31364),
            StringResources.ReadPrefixedString(31385),
            StringResources.ReadPrefixedString(31406),
            StringResources.ReadPrefixedString(31427),
            StringResources.ReadPrefixedString(31448),
            StringResources.ReadPrefixedString(31469),
            StringResources.ReadPrefixedString(31490),
            StringResources.ReadPrefixedString(31511),
            StringResources.ReadPrefixedString(27136),
            StringResources.ReadPrefixedString(31532),
            StringResources.ReadPrefixedString(31555),
            StringResources.ReadPrefixedString(31578),
            StringResources.ReadPrefixedString(31603),
            StringResources.ReadPrefixedString(31622),
            StringResources.ReadPrefixedString(31665)
        };

        /// <summary>
        /// Ignores the parsed entry and always returns true after storing the registration values.
        /// </summary>
        protected override bool OnResult(BaseJsonEntry jsonEntry)
        {
            RegistrationInfoStore.RegisteredAppVersion = ApplicationInfoStore.AppVersion;
            RegistrationInfoStore.RegisteredOsVersion = SystemInfoStore.OSDotNetVersion;
            RegistrationInfoStore.RegisteredOsType = SystemInfoStore.OsType;
            RegistrationInfoStore.RegisteredDeviceModel = SystemInfoStore.Model;
            return true;
        }

        /// <summary>
        /// Stores the raw body first. If the base handler sets processFail, its result is returned
        /// unchanged; otherwise this method classifies the error itself and returns false.
        /// </summary>
        protected override bool HandleErrorBody(string responseString, out bool processFail)
        {
            ErrorMessage = responseString ?? string.Empty;
            bool result = base.HandleErrorBody(responseString, out processFail);
            if (processFail) return result;

            result = false;
            processFail = true;
            // Connect, send and name resolution failures map to CONNECTFAILURE, and trust or
            // secure channel failures map to CERTIFYFAILURE; any other network error is UNKNOWN.
            if (NetworkErrorClassifier.IsWebException(ErrorMessage))
            {
                if (NetworkErrorClassifier.HasStatus(ErrorMessage, new WebExceptionStatus[] { WebExceptionStatus.ConnectFailure, WebExceptionStatus.SendFailure, WebExceptionStatus.NameResolutionFailure, WebExceptionStatus.ProxyNameResolutionFailure }))
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_CONNECTFAILURE;
                }
                else if (NetworkErrorClassifier.HasStatus(ErrorMessage, new WebExceptionStatus[] { WebExceptionStatus.TrustFailure, WebExceptionStatus.SecureChannelFailure }))
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_CERTIFYFAILURE;
                }
                else
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                }
            }
            else if (ErrorMessage.Contains("Task was canceled"))
            {
                // Treats a cancelled task as a final failure and replaces the raw body with a
                // fixed message.
                AppLog.Info("Task cancel error", new object[] { "Task was canceled" });
                ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                ErrorMessage = "Task was canceled";
            }
            else
            {

                // processFail goes back to false, so only a transport failure, a response failure
                // or an unretryable message below can set it.
                processFail = false;
                if (this.Failure.IsTransFailed)
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                    ErrorMessage = this.Failure.TransResult.ToString();
                    processFail = true;
                }
                else if (this.Failure.IsResponseFailed)
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                    ErrorMessage = this.Failure.ResponseResult.ToString();
                    processFail = true;
                }
                else
                {
                    ErrorMessage = string.Empty;
                }

                // unretryable error | retryable 하지 않은 error 인지 판단해 본다.
                if (!string.IsNullOrEmpty(responseString))
                {
                    // The first matching message wins and becomes ErrorMessage. Example: a body
                    // containing a listed message in different letter case still matches.
                    foreach (string unretryableMessage in unretryableMessages)
                    {
                        if (responseString.Contains(unretryableMessage, StringComparison.InvariantCultureIgnoreCase))
                        {
                            processFail = true;
                            ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                            ErrorMessage = unretryableMessage;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        #endregion
    }
}

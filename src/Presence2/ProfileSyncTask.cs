/*
 * Fetches one user's profile, saves it, and converts failures into a contact-related
 * AuthResultCode and a short ErrorMessage. OnResult saves each returned profile into the shared
 * ProfileStore cache. When the profile's userId matches RegistrationInfoStore.SelfUserID, it also
 * copies organisation and locale fields into SystemInfoStore. HandleErrorBody defers to the base
 * class first and classifies only what the base leaves unhandled: by WebException status, then by
 * the Failure status, then by known network phrases in the body.
 */
using System;
using System.Linq;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2
{
    class ProfileSyncTask : StoreBackedRequest<GetProfileRequest, GetProfileResponseEntry, ProfileStore>
    {
        internal AuthResultCode ResultCode;
        /// <summary>
        /// This is kept only so that a null result can be logged with the user ID that was
        /// requested.
        /// </summary>
        long requestedUserId;
        internal string ErrorMessage = string.Empty;
        internal ProfileSyncTask(long userId)
        {
            Mode = RequestKind.Profile;
            Request = new GetProfileRequest(userId);
            requestedUserId = userId;
        }
        /// <summary>
        /// Compared with the chat list task, this list adds an endpoint-binding phrase and lacks
        /// the generic HTTP error texts. The first case-insensitive substring hit wins.
        /// </summary>
        static string[] networkErrorPhrases = new string[] { "timed out", "timeout",  "could not be resolved",
                                                                    "has failed", "unable to connect", "accept request", 
                                                                    "no route to host",   "connection refused",   "connection reset",  "no such host",
                                                                    "The operation has timed out", "Unable to connect to the remote server",
                                                                    "No route to host","refused by the target machine",
                                                                    "No connection could be made because the target machine actively refused it","could not determine service endpoint binding"};
        protected override bool OnResult(GetProfileResponseEntry profile)
        {
            // A null profile is logged and still reported as handled by returning true, and
            // nothing is saved.
            if (profile == null)
            {
                AppLog.Debug("[ProfileStoreCallBack]Request failure : ", requestedUserId);
                return true;
            }
            // Only the user's own profile updates the global SystemInfoStore values. Every
            // profile, whether the user's own or not, is saved below.
            if (profile.userId == RegistrationInfoStore.SelfUserID)
            { 
                // Each field is trimmed when present; a null field is stored as null.
                SystemInfoStore.CompanyCode = profile.compCd?.Trim();
                SystemInfoStore.DeptCode = profile.deptCd?.Trim();
                SystemInfoStore.WebConferenceCd = profile.webConferenceCd?.Trim();
                SystemInfoStore.EPID = profile.epid?.Trim();
                SystemInfoStore.SecurityGradeCode = profile.secuGrdCd?.Trim();
                SystemInfoStore.SubOrgCode = profile.subOrgCd?.Trim();
                SystemInfoStore.GMT = profile.GMT?.Trim();
                SystemInfoStore.CntryCd = profile.cntryCd?.Trim();
                SystemInfoStore.IsIntelNotiSender = profile.isIntelNotiSender;
            }
            // A fresh instance works here because the storage behind it is static and shared by
            // all instances.
            var profileStore = new ProfileStore();
            profileStore.Save(profile);
            return true;
        }
        protected override bool HandleErrorBody(string errorBody, out bool handled)
        {
            ErrorMessage = errorBody ?? string.Empty;
            bool result = base.HandleErrorBody(errorBody, out handled);
            if (handled == true)
                return result;
            handled = true;
            // After the base declines, the result is false on every path, and only handled,
            // ResultCode and ErrorMessage change.
            result = false;
            if (NetworkErrorClassifier.IsWebException(ErrorMessage))
            {
                // The status grouping is the same as in the chat list task, but it maps to the
                // CONTACT fault codes.
                bool s = NetworkErrorClassifier.HasStatus(ErrorMessage, new[] { System.Net.WebExceptionStatus.ConnectFailure,
                                                                                       System.Net.WebExceptionStatus.SendFailure,System.Net.WebExceptionStatus.NameResolutionFailure,
                                                                                       System.Net.WebExceptionStatus.ProxyNameResolutionFailure });
                if (s == true)
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_CONNECTFAILURE;
                }
                else if (NetworkErrorClassifier.HasStatus(ErrorMessage, new[] { System.Net.WebExceptionStatus.TrustFailure,
                                                                                       System.Net.WebExceptionStatus.SecureChannelFailure}))
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_CERTIFYFAILURE;
                }
                else
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                }
            }
            else
            {
                handled = false;
                // A web status is preferred over an HTTP status for the message. With neither,
                // ErrorMessage is cleared rather than left as the raw body.
                if (Failure.HasWebStatus)
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                    ErrorMessage = Failure.WebStatus.ToString();
                    handled = true;
                }
                else if (Failure.HasHttpStatus)
                {
                    ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                    ErrorMessage = Failure.HttpStatus.ToString();
                    handled = true;
                }
                else
                {
                    ErrorMessage = string.Empty;
                }
                if (!string.IsNullOrEmpty(errorBody))
                {
                    // The scan reads the original errorBody, because ErrorMessage may already hold
                    // a status name, and a match overrides that name. For example, a body saying
                    // "Connection refused" hits none of the earlier phrases and yields
                    // ErrorMessage "connection refused".
                    foreach (string item in networkErrorPhrases)
                    {
                        if (errorBody.Contains(item, StringComparison.InvariantCultureIgnoreCase))
                        {
                            handled = true;
                            ResultCode = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                            ErrorMessage = item;
                            break;
                        }
                    }
                }
            }
            return result;
        }
    }
}

/*
 * Builds the chat-info-list request and turns its failures into an AuthResultCode and a short
 * ErrorMessage that callers read after the request runs. HandleErrorBody lets the base class try
 * first. Only when the base leaves the error unhandled does it classify the error, by WebException
 * status first and otherwise by scanning the text for known network phrases.
 */
using System;
using System.Linq;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Log;
using System.Net;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.Utility;
namespace Presence2
{
    class ChatInfoListSyncTask : StoreBackedRequest<ChatroomSyncParams, GetChatInfoListResponseEntry, evlaVo.Messenger.SquareApi.InfoStore.ChatroomStore>
    {
        internal AuthResultCode ResultCode;
        internal string ErrorMessage = string.Empty;
        internal ChatInfoListSyncTask()
        {
            Mode = RequestKind.ChatInfoList;
            Request = new ChatroomSyncParams();
        }
        /// <summary>
        /// Phrases match case-insensitively as substrings, checked in list order. The first hit
        /// becomes ErrorMessage, so an early short phrase such as "timeout" wins over longer ones
        /// later in the list.
        /// </summary>
        static string[] networkErrorPhrases = new string[] { "timed out", "timeout",  "could not be resolved",
                                                                    "has failed", "unable to connect", "accept request", 
                                                                    "no route to host",   "connection refused",   "connection reset",  "no such host",
                                                                    "The operation has timed out", "Unable to connect to the remote server",
                                                                    "No route to host","refused by the target machine",
                                                                    "No connection could be made because the target machine actively refused it"
                                                                    ,"Unspecified error" ,"Not Found" ,"Internal Server Error"};
        protected override bool HandleErrorBody(string errorBody, out bool handled)
        {
            // This is stored before delegating, so callers see the raw body even when the base
            // handles it. Null becomes empty so the Contains calls below never receive null.
            ErrorMessage = errorBody ?? string.Empty;

            bool result = base.HandleErrorBody(errorBody, out handled);
            if (handled == true)
                return result;
            handled = true;
            // Once the base leaves the error unhandled, this method returns false on every path,
            // and only handled and ResultCode vary.
            result = false;
            if (NetworkErrorClassifier.IsWebException(ErrorMessage))
            {
                // Connect, send and name-resolution failures map to the connect fault, TLS trust
                // or secure-channel failures map to the certify fault, and any other status maps
                // to unknown.
                if (NetworkErrorClassifier.HasStatus(ErrorMessage, new[] { System.Net.WebExceptionStatus.ConnectFailure,
                                                                                       System.Net.WebExceptionStatus.SendFailure,System.Net.WebExceptionStatus.NameResolutionFailure,
                                                                                       System.Net.WebExceptionStatus.ProxyNameResolutionFailure}))
                {
                    ResultCode = AuthResultCode.FAULT_MSG_CONNECTFAILURE;
                }
                else if (NetworkErrorClassifier.HasStatus(ErrorMessage, new[] { System.Net.WebExceptionStatus.TrustFailure,
                                                                                       System.Net.WebExceptionStatus.SecureChannelFailure}))
                {
                    ResultCode = AuthResultCode.FAULT_MSG_CERTIFYFAILURE;
                }
                else
                {
                    ResultCode = AuthResultCode.FAULT_MSG_UNKNOWN;
                }
            }
            else
            {
                // This is not a WebException, so handled stays false unless a phrase matches. With
                // no match, ErrorMessage keeps the full body.
                handled = false;
                foreach (string item in networkErrorPhrases)
                {
                    if (ErrorMessage.Contains(item, StringComparison.InvariantCultureIgnoreCase))
                    {
                        handled = true;
                        ResultCode = AuthResultCode.FAULT_MSG_UNKNOWN;
                        ErrorMessage = item;
                        break;
                    }
                }
            }
            return result;
        }
    }
}

/*
 * Maps message kinds to their names, and defines the device-list, device-registration and
 * device-status requests plus a handler for the device-list reply. The registration request fills
 * its body from the system and application info stores when it is constructed. After the base
 * processing, the handler checks whether the current device is already registered and sets the
 * shared SkipRegistration flag so the registration step can be skipped. On failure it turns the
 * error body into an AuthResultCode and an ErrorMessage, which callers read from its fields after
 * the request ends.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using System.Net;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using Google.ProtocolBuffers;
using Enumeration = evlaVo.Messenger.SquareApi.Enumeration;
namespace Presence2
{
    /// <summary>
    /// Static lookup from message kind to a name; each value spells out the name of its enum
    /// member.
    /// </summary>
    internal class MessageCodeTable
    {
        /// <summary>
        /// The field is static and not readonly, so every user shares one table. An indexer lookup
        /// for a MessageKind missing from it throws KeyNotFoundException.
        /// </summary>
        internal static Dictionary<MessageKind, string> MessageCodes = new Dictionary<MessageKind, string>()
        {
            {MessageKind.ChannelAuthRequest, "ChannelAuthRequest"},
            {MessageKind.ChannelAuthReply, "ChannelAuthReply"},
            {MessageKind.ClientEcho, "ClientEcho"},
            {MessageKind.ClientEchoReply, "ClientEchoReply"},
            {MessageKind.ServerEcho, "ServerEcho"},
            {MessageKind.ServerEchoReply, "ServerEchoReply"},
            {MessageKind.CurrentTimeRequest, "CurrentTimeRequest"},
            {MessageKind.CurrentTimeReply, "CurrentTimeReply"},
            {MessageKind.CreateChatroomRequest, "CreateChatroomRequest"},
            {MessageKind.CreateChatroomReply, "CreateChatroomReply"},
            {MessageKind.ChatRequest, "ChatRequest"},
            {MessageKind.ChatReply, "ChatReply"},
            {MessageKind.AllowChatRequest, "AllowChatRequest"},
            {MessageKind.AllowChatReply, "AllowChatReply"},
            {MessageKind.GetAllUnreadMessageRequest, "GetAllUnreadMessageRequest"},
            {MessageKind.GetAllUnreadMessageReply, "GetAllUnreadMessageReply"},
            {MessageKind.ForwardOnlineMessage, "ForwardOnlineMessage"},
            {MessageKind.ForwardOnlineMessageReply, "ForwardOnlineMessageReply"},
            {MessageKind.ForwardUnreadMessage, "ForwardUnreadMessage"},
            {MessageKind.ForwardUnreadMessageReply, "ForwardUnreadMessageReply"},
            {MessageKind.ReadMessageRequest, "ReadMessageRequest"},
            {MessageKind.ReadMessageReply, "ReadMessageReply"},
            {MessageKind.EndChatRequest, "EndChatRequest"},
            {MessageKind.EndChatReply, "EndChatReply"},
            {MessageKind.InviteRequest, "InviteRequest"},
            {MessageKind.InviteReply, "InviteReply"},
            {MessageKind.RemoveMemberRequest, "RemoveMemberRequest"},
            {MessageKind.RemoveMemberReply, "RemoveMemberReply"},
            {MessageKind.ChangeOwnerRequest, "ChangeOwnerRequest"},
            {MessageKind.ChangeOwnerReply, "ChangeOwnerReply"},
            {MessageKind.ChangeChatroomMetaRequest, "ChangeChatroomMetaRequest"},
            {MessageKind.ChangeChatroomMetaReply, "ChangeChatroomMetaReply"},
            {MessageKind.SubscribeTypingStatus, "SubscribeTypingStatus"},
            {MessageKind.SubscribeTypingStatusReply, "SubscribeTypingStatusReply"},
            {MessageKind.UnsubscribeTypingStatus, "UnsubscribeTypingStatus"},
            {MessageKind.UnsubscribeTypingStatusReply, "UnsubscribeTypingStatusReply"},
            {MessageKind.IsTyping, "IsTyping"},
            {MessageKind.TypingUpdated, "TypingUpdated"},
            {MessageKind.RecallMessageRequest, "RecallMessageRequest"},
            {MessageKind.RecallMessageReply, "RecallMessageReply"},
            {MessageKind.DestroyChatroomRequest, "DestroyChatroomRequest"},
            {MessageKind.DestroyChatroomReply, "DestroyChatroomReply"},
            {MessageKind.AcceptInvitation, "AcceptInvitation"},
            {MessageKind.AcceptInvitationReply, "AcceptInvitationReply"},
            {MessageKind.RefreshGroupKeyRequest, "RefreshGroupKeyRequest"},
            {MessageKind.RefreshGroupKeyReply, "RefreshGroupKeyReply"},
            {MessageKind.GetAllReadAckRequest, "GetAllReadAckRequest"},
            {MessageKind.GetAllReadAckReply, "GetAllReadAckReply"},
            {MessageKind.AlternativePushRequest, "AlternativePushRequest"},
            {MessageKind.AlternativePushReply, "AlternativePushReply"},
            {MessageKind.NotificationRequest, "NotificationRequest"},
            {MessageKind.NotificationReply, "NotificationReply"},
            {MessageKind.ConnectionReset, "ConnectionReset"},
            {MessageKind.ChangeActiveConnectionRequest, "ChangeActiveConnectionRequest"},
            {MessageKind.ChangeActiveConnectionReply, "ChangeActiveConnectionReply"},
            {MessageKind.ImportantMessageRequest, "ImportantMessageRequest"},
            {MessageKind.ImportantMessageReply, "ImportantMessageReply"},
            {MessageKind.WelcomeRequest, "WelcomeRequest"},
            {MessageKind.JoinRequest, "JoinRequest"},
            {MessageKind.JoinReply, "JoinReply"},
            {MessageKind.AllowJoinRequest, "AllowJoinRequest"},
            {MessageKind.AllowJoinReply, "AllowJoinReply"},
        };
    }

    /// <summary>
    /// Inherits its headers and body from GetRequest and only sets the method and the path suffix.
    /// </summary>
    internal class GetDeviceListRequest : GetRequest
    {
        public GetDeviceListRequest()
        {
            method = HttpMethod.GET;
            pathSuffix = StringResources.ReadPrefixedString(148807);
        }
    }

    /// <summary>
    /// Derives from GetRequest but switches the method to POST and fills a body. The values are
    /// read from the info stores in the constructor, so a later change in those stores is not
    /// reflected in an instance built earlier.
    /// </summary>
    internal class RegisterDeviceRequest : GetRequest
    {
        public RegisterDeviceRequest()
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(148822);
            // Drops two entries from the inherited headers before any body field is set; sending
            // them again means removing these lines.
            headers.Remove(StringResources.ReadPrefixedString(16410));
            headers.Remove(StringResources.ReadPrefixedString(16387));
            body[StringResources.ReadPrefixedString(148843)] = SystemInfoStore.DeviceUniqueID;
            body[StringResources.ReadPrefixedString(148860)] = SystemInfoStore.DeviceType;
            body[StringResources.ReadPrefixedString(18789)] = SystemInfoStore.OSDotNetVersion;
            body[StringResources.ReadPrefixedString(18808)] = ApplicationInfoStore.AppVersion;
            body[StringResources.ReadPrefixedString(18829)] = SystemInfoStore.Model;
            body[StringResources.ReadPrefixedString(18840)] = SystemInfoStore.OsType;
            // The app code is fixed to the Teams member of Enumeration.AppCode, whatever the
            // running application is.
            body[StringResources.ReadPrefixedString(148881)] = Enumeration.AppCode.Teams;
        }
    }

    /// <summary>
    /// Only the path suffix is set here; the method, headers and body come from MessageRequest.
    /// </summary>
    internal class DeviceStatusRequest : MessageRequest
    {
        public DeviceStatusRequest()
        {
            pathSuffix = StringResources.ReadPrefixedString(148896);
        }
    }

    internal class GetDeviceListHandler : StoreBackedRequest<GetDeviceListRequest, GetDeviceListResponseEntry, DeviceListStore>
    {
        /// <summary>
        /// Written only on the failure paths of HandleErrorBody; after a successful result it keeps
        /// its default or any earlier value.
        /// </summary>
        internal Enumeration.AuthResultCode AuthResult;
        /// <summary>
        /// Starts empty and holds the raw error body until HandleErrorBody swaps it for a status
        /// code, an error code, a matched known message or an empty string.
        /// </summary>
        internal string ErrorMessage = string.Empty;
        internal GetDeviceListHandler()
        {
            Mode = RequestKind.GetDeviceList;
            Request = new GetDeviceListRequest();
        }
        /// <summary>
        /// Substrings searched for in an error body, in this order; the first one found wins and
        /// becomes ErrorMessage.
        /// </summary>
        private static string[] KnownFailureMessages = new string[] {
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
        };
        /// <summary>
        /// Returns true when the current device is already registered, or otherwise only while
        /// SquareApiManager is still in the Connecting stage.
        /// </summary>
        protected override bool OnResult(GetDeviceListResponseEntry entry)
        {
            // The base processing runs first and its return value is ignored, so only the checks
            // below decide the result.
            base.OnResult(entry);

            var deviceList = DeviceListStore.GetAllDeviceList();
            if (DeviceListStore.IsCurrentDeviceRegistered)
            {
                // Registration is skipped only when the registered check passes.
                RegistrationInfoStore.SkipRegistration = true;
                return true;
            }

            // The flag is reset on every non-registered result, so a true value from an earlier
            // run cannot carry over.
            RegistrationInfoStore.SkipRegistration = false;

            return SquareApiManager.CurrentState == ConnectionStage.Connecting;
        }

        protected override bool HandleErrorBody(string errorBody, out bool handled)
        {
            // A null body is stored as an empty string so that the network classifier and callers
            // never see null.
            ErrorMessage = errorBody ?? string.Empty;

            // If the base class handles the body, its result and handled flag are passed through
            // and none of the classification below runs.
            var rv = base.HandleErrorBody(errorBody, out handled);
            if (handled)
            {
                return rv;
            }
            // From here rv is never changed, so every path below returns false; only handled and
            // the two fields differ.
            handled = true;
            rv = false;

            if (NetworkErrorClassifier.IsNetworkError(ErrorMessage))
            {
                // Connect, send and name or proxy resolution failures map to CONNECTFAILURE.
                if (NetworkErrorClassifier.HasStatus(ErrorMessage, new WebExceptionStatus[] {
                    WebExceptionStatus.ConnectFailure,
                    WebExceptionStatus.SendFailure,
                    WebExceptionStatus.NameResolutionFailure,
                    WebExceptionStatus.ProxyNameResolutionFailure
                    }))
                {
                    AuthResult = Enumeration.AuthResultCode.FAULT_CONTACT_CONNECTFAILURE;
                }
                else
                {
                    // Trust and secure-channel failures mark a certificate problem; any other
                    // network status falls to FAULT_CONTACT_UNKNOWN.
                    var isCertificateFailure = NetworkErrorClassifier.HasStatus(ErrorMessage, new WebExceptionStatus[] {
                    WebExceptionStatus.TrustFailure,
                    WebExceptionStatus.SecureChannelFailure
                    });

                    if (isCertificateFailure)
                    {
                        AuthResult = Enumeration.AuthResultCode.FAULT_CONTACT_CERTIFYFAILURE;
                    }
                    else
                    {
                        AuthResult = Enumeration.AuthResultCode.FAULT_CONTACT_UNKNOWN;
                    }
                }
            }
            else
            {
                // A non-network error counts as handled only if a status code, an error code or a
                // known message is found.
                handled = false;
                // The status code takes precedence: when both codes are present, ErrorMessage
                // holds only the status code text.
                if (Failure.HasStatusCode)
                {
                    AuthResult = Enumeration.AuthResultCode.FAULT_CONTACT_UNKNOWN;
                    ErrorMessage = Failure.StatusCode.ToString();
                    handled = true;
                }
                else if (Failure.HasErrorCode)
                {
                    AuthResult = Enumeration.AuthResultCode.FAULT_CONTACT_UNKNOWN;
                    ErrorMessage = Failure.ErrorCode.ToString();
                    handled = true;
                }
                else
                {
                    // With no code at all the raw body is cleared, and AuthResult is left
                    // unchanged unless a known message matches below.
                    ErrorMessage = string.Empty;
                }

                // A matching known message overrides any code text set above. For example, a body
                // with a status code that also contains the third entry ends with ErrorMessage
                // equal to that entry and handled true.
                if (!string.IsNullOrEmpty(errorBody))
                {
                    foreach (var item in KnownFailureMessages)
                    {
                        // The match ignores case and culture, and any substring is enough, so a
                        // longer sentence containing an entry still matches.
                        if (errorBody.Contains(item, StringComparison.InvariantCultureIgnoreCase))
                        {
                            handled = true;
                            AuthResult = Enumeration.AuthResultCode.FAULT_CONTACT_UNKNOWN;
                            ErrorMessage = item;
                            break;
                        }
                    }
                }
            }

            return rv;
        }
    }
}

/*
 * Turns the raw bytes of a TCP protocol message into the matching protobuf-lite object chosen by a
 * MessageKind, reads the request id back out of such an object, and gathers or logs the receiver
 * ids carried in a WrongReceiverDetail. ParseMessage and GetRequestId switch over exactly the same
 * set of kinds. An object parsed for a kind can therefore be handed to GetRequestId with that same
 * kind to get its id. The class keeps no state, and every method works only on its arguments. The
 * two receiver helpers and the logger read the same seven id lists, and the logger also prints an
 * eighth.
 */
using System.Linq;
using LiteProtoBuf = Google.ProtocolBuffers;
namespace Presence2 {
    /// <summary>
    /// The class has no fields, so its methods need no setup and can be called in any order.
    /// </summary>
    internal static class TcpMessageHelper {
        /// <summary>
        /// The kind picks the generated message class, and that class's static ParseFrom decodes
        /// the whole byte array. There is no try/catch, so any exception ParseFrom raises on bad
        /// input reaches the caller unchanged. A kind with no case gives null instead, so callers
        /// must test for null before using the result or passing it on.
        /// </summary>
        internal static LiteProtoBuf.IMessageLite ParseMessage(MessageKind kind, byte[] data) {
            // Each case must name the class that really matches its kind, because GetRequestId
            // later casts to the class of the same kind. Adding a kind means adding it to both
            // switches with the same class.
            switch (kind) {
                case MessageKind.AcceptInvitation:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AcceptInvitation.ParseFrom(data);

                case MessageKind.AcceptInvitationReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AcceptInvitationReply.ParseFrom(data);

                case MessageKind.AllowChatRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AllowChatRequest.ParseFrom(data);

                case MessageKind.AllowChatReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AllowChatReply.ParseFrom(data);

                case MessageKind.AlternativePushRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AlternativePushRequest.ParseFrom(data);

                case MessageKind.AlternativePushReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AlternativePushReply.ParseFrom(data);

                case MessageKind.ChangeActiveConnectionRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeActiveConnectionRequest.ParseFrom(data);

                case MessageKind.ChangeActiveConnectionReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeActiveConnectionReply.ParseFrom(data);

                // Cases are matched by value, so their order does not matter. Here the Reply comes
                // before the Request, unlike the pairs around it, and this has no effect on the
                // outcome.
                case MessageKind.ChangeChatroomMetaReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeChatroomMetaReply.ParseFrom(data);

                case MessageKind.ChangeChatroomMetaRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeChatroomMetaRequest.ParseFrom(data);

                case MessageKind.ChangeOwnerRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeOwnerRequest.ParseFrom(data);

                case MessageKind.ChangeOwnerReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeOwnerReply.ParseFrom(data);

                case MessageKind.ChannelAuthRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChannelAuthRequest.ParseFrom(data);

                case MessageKind.ChannelAuthReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChannelAuthReply.ParseFrom(data);

                case MessageKind.ChatRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatRequest.ParseFrom(data);

                case MessageKind.ChatReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatReply.ParseFrom(data);

                case MessageKind.ClientEcho:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ClientEcho.ParseFrom(data);

                case MessageKind.ClientEchoReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ClientEchoReply.ParseFrom(data);

                // Not every kind comes as a request/reply pair. ConnectionReset, IsTyping and
                // TypingUpdated stand alone, and CurrentTimeReply, ImportantMessageReply and
                // WelcomeReply appear only as replies. Each still decodes to its own class.
                case MessageKind.ConnectionReset:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ConnectionReset.ParseFrom(data);

                case MessageKind.CreateChatroomRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomRequest.ParseFrom(data);

                case MessageKind.CreateChatroomReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomReply.ParseFrom(data);

                case MessageKind.CurrentTimeReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CurrentTimeReply.ParseFrom(data);

                case MessageKind.DestroyChatroomRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DestroyChatroomRequest.ParseFrom(data);

                case MessageKind.DestroyChatroomReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DestroyChatroomReply.ParseFrom(data);

                case MessageKind.EndChatRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatRequest.ParseFrom(data);

                case MessageKind.EndChatReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatReply.ParseFrom(data);

                case MessageKind.ForwardOnlineMessage:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessage.ParseFrom(data);

                case MessageKind.ForwardOnlineMessageReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessageReply.ParseFrom(data);

                case MessageKind.ForwardUnreadMessage:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardUnreadMessage.ParseFrom(data);

                case MessageKind.ForwardUnreadMessageReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardUnreadMessageReply.ParseFrom(data);

                case MessageKind.GetAllReadAckRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.GetAllReadAckRequest.ParseFrom(data);

                case MessageKind.GetAllReadAckReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.GetAllReadAckReply.ParseFrom(data);

                case MessageKind.GetAllUnreadMessageRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.GetAllUnreadMessageRequest.ParseFrom(data);

                case MessageKind.GetAllUnreadMessageReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.GetAllUnreadMessageReply.ParseFrom(data);

                case MessageKind.InviteRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InviteRequest.ParseFrom(data);

                case MessageKind.InviteReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InviteReply.ParseFrom(data);

                case MessageKind.IsTyping:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.IsTyping.ParseFrom(data);

                case MessageKind.NotificationRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.NotificationRequest.ParseFrom(data);

                case MessageKind.NotificationReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.NotificationReply.ParseFrom(data);

                case MessageKind.ReadMessageRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ReadMessageRequest.ParseFrom(data);

                case MessageKind.ReadMessageReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ReadMessageReply.ParseFrom(data);

                case MessageKind.RecallMessageRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RecallMessageRequest.ParseFrom(data);

                case MessageKind.RecallMessageReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RecallMessageReply.ParseFrom(data);

                case MessageKind.RefreshGroupKeyRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RefreshGroupKeyRequest.ParseFrom(data);

                case MessageKind.RefreshGroupKeyReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RefreshGroupKeyReply.ParseFrom(data);

                case MessageKind.RemoveMemberRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RemoveMemberRequest.ParseFrom(data);

                case MessageKind.RemoveMemberReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RemoveMemberReply.ParseFrom(data);

                case MessageKind.ServerEcho:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ServerEcho.ParseFrom(data);

                case MessageKind.ServerEchoReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ServerEchoReply.ParseFrom(data);

                case MessageKind.SubscribeTypingStatus:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.SubscribeTypingStatus.ParseFrom(data);

                case MessageKind.SubscribeTypingStatusReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.SubscribeTypingStatusReply.ParseFrom(data);

                case MessageKind.TypingUpdated:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.TypingUpdated.ParseFrom(data);

                case MessageKind.UnsubscribeTypingStatus:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.UnsubscribeTypingStatus.ParseFrom(data);

                case MessageKind.UnsubscribeTypingStatusReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.UnsubscribeTypingStatusReply.ParseFrom(data);

                case MessageKind.ImportantMessageReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ImportantMessageReply.ParseFrom(data);

                case MessageKind.WelcomeReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.WelcomeReply.ParseFrom(data);

                case MessageKind.JoinRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.JoinRequest.ParseFrom(data);

                case MessageKind.JoinReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.JoinReply.ParseFrom(data);

                case MessageKind.AllowJoinRequest:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AllowJoinRequest.ParseFrom(data);

                case MessageKind.AllowJoinReply:
                    return evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AllowJoinReply.ParseFrom(data);

                // Any kind not listed above falls through to null, including a value added to
                // MessageKind without a case here. Because both switches cover the same kinds,
                // GetRequestId answers -1 for exactly these kinds.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads RequestId from a message produced by ParseMessage, using kind to choose the class
        /// to cast to. The message must be an instance of that class, because the as cast yields
        /// null for any other type and reading RequestId through null throws
        /// NullReferenceException. The same happens when message itself is null for a listed kind.
        /// For an unlisted kind the message is never touched and -1 comes back.
        /// </summary>
        internal static long GetRequestId(MessageKind kind, LiteProtoBuf.IMessageLite message) {
            switch (kind) {
                case MessageKind.AcceptInvitation:
                    // For example, the ChatRequest kind with a ChatRequest object returns that
                    // object's RequestId as a long. The same kind with a ChatReply object throws
                    // rather than returning -1.
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AcceptInvitation).RequestId;

                case MessageKind.AcceptInvitationReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AcceptInvitationReply).RequestId;

                case MessageKind.AllowChatRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AllowChatRequest).RequestId;

                case MessageKind.AllowChatReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AllowChatReply).RequestId;

                case MessageKind.AlternativePushRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AlternativePushRequest).RequestId;

                case MessageKind.AlternativePushReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AlternativePushReply).RequestId;

                case MessageKind.ChangeActiveConnectionRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeActiveConnectionRequest).RequestId;

                case MessageKind.ChangeActiveConnectionReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeActiveConnectionReply).RequestId;

                // Here the ChannelAuth cases come before ChangeChatroomMeta, while in ParseMessage
                // they come after it. The order has no effect, and both switches still list the
                // same kinds.
                case MessageKind.ChannelAuthRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChannelAuthRequest).RequestId;

                case MessageKind.ChannelAuthReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChannelAuthReply).RequestId;

                case MessageKind.ChangeChatroomMetaRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeChatroomMetaRequest).RequestId;

                case MessageKind.ChangeChatroomMetaReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeChatroomMetaReply).RequestId;

                case MessageKind.ChangeOwnerRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeOwnerRequest).RequestId;

                case MessageKind.ChangeOwnerReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChangeOwnerReply).RequestId;

                case MessageKind.ChatRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatRequest).RequestId;

                case MessageKind.ChatReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatReply).RequestId;

                case MessageKind.ClientEcho:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ClientEcho).RequestId;

                case MessageKind.ClientEchoReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ClientEchoReply).RequestId;

                case MessageKind.ConnectionReset:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ConnectionReset).RequestId;

                case MessageKind.CreateChatroomRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomRequest).RequestId;

                case MessageKind.CreateChatroomReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomReply).RequestId;

                case MessageKind.CurrentTimeReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CurrentTimeReply).RequestId;

                case MessageKind.DestroyChatroomRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DestroyChatroomRequest).RequestId;

                case MessageKind.DestroyChatroomReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DestroyChatroomReply).RequestId;

                case MessageKind.EndChatRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatRequest).RequestId;

                case MessageKind.EndChatReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatReply).RequestId;

                case MessageKind.ForwardOnlineMessage:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessage).RequestId;

                case MessageKind.ForwardOnlineMessageReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessageReply).RequestId;

                case MessageKind.ForwardUnreadMessage:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardUnreadMessage).RequestId;

                case MessageKind.ForwardUnreadMessageReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardUnreadMessageReply).RequestId;

                case MessageKind.GetAllReadAckRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.GetAllReadAckRequest).RequestId;

                case MessageKind.GetAllReadAckReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.GetAllReadAckReply).RequestId;

                case MessageKind.GetAllUnreadMessageRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.GetAllUnreadMessageRequest).RequestId;

                case MessageKind.GetAllUnreadMessageReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.GetAllUnreadMessageReply).RequestId;

                case MessageKind.InviteRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InviteRequest).RequestId;

                case MessageKind.InviteReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InviteReply).RequestId;

                case MessageKind.IsTyping:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.IsTyping).RequestId;

                case MessageKind.NotificationRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.NotificationRequest).RequestId;

                case MessageKind.NotificationReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.NotificationReply).RequestId;

                case MessageKind.ReadMessageRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ReadMessageRequest).RequestId;

                case MessageKind.ReadMessageReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ReadMessageReply).RequestId;

                case MessageKind.RecallMessageRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RecallMessageRequest).RequestId;

                case MessageKind.RecallMessageReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RecallMessageReply).RequestId;

                case MessageKind.RefreshGroupKeyRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RefreshGroupKeyRequest).RequestId;

                case MessageKind.RefreshGroupKeyReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RefreshGroupKeyReply).RequestId;

                case MessageKind.RemoveMemberRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RemoveMemberRequest).RequestId;

                case MessageKind.RemoveMemberReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.RemoveMemberReply).RequestId;

                case MessageKind.ServerEcho:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ServerEcho).RequestId;

                case MessageKind.ServerEchoReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ServerEchoReply).RequestId;

                case MessageKind.SubscribeTypingStatus:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.SubscribeTypingStatus).RequestId;

                case MessageKind.SubscribeTypingStatusReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.SubscribeTypingStatusReply).RequestId;

                case MessageKind.TypingUpdated:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.TypingUpdated).RequestId;

                case MessageKind.UnsubscribeTypingStatus:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.UnsubscribeTypingStatus).RequestId;

                case MessageKind.UnsubscribeTypingStatusReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.UnsubscribeTypingStatusReply).RequestId;

                case MessageKind.ImportantMessageReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ImportantMessageReply).RequestId;

                case MessageKind.WelcomeReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.WelcomeReply).RequestId;

                case MessageKind.JoinRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.JoinRequest).RequestId;

                case MessageKind.JoinReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.JoinReply).RequestId;

                case MessageKind.AllowJoinRequest:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AllowJoinRequest).RequestId;

                case MessageKind.AllowJoinReply:
                    return (message as evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AllowJoinReply).RequestId;

                // -1 is returned only for kinds outside the list; a listed kind returns whatever
                // RequestId holds. A message whose RequestId is itself -1 therefore cannot be told
                // apart from an unlisted kind by the value alone.
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Returns the ids in BlockedGroupList of detail. It falls back to an empty list when
        /// detail is null or when that property yields null, so callers can enumerate the result
        /// without a null check.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<long> GetBlockedGroupList(evlaVo.Messenger.SquareApi.TcpMessage.Gpb.WrongReceiverDetail detail) {
            // A new empty list is made on every call, even when detail has a list and the fallback
            // is not needed, so the fallback is never shared between calls.
            var empty = new System.Collections.Generic.List<long>();

            // A null detail is answered here, before any property is read from it.
            if (null == detail)
                return empty;

            // The ?? handles a null list property separately from the null detail checked just
            // above.
            return detail.BlockedGroupList ?? empty;
        }

        /// <summary>
        /// Chains seven of the receiver lists of detail in a fixed order: invalid, organization
        /// violated, disabled, interrupted, secure not supported, group key unavailable and blocked
        /// group. ExistingList is left out, though LogWrongReceiverDetail prints it. Duplicates are
        /// kept, so with InvalidReceiversList [5], DisabledReceiversList [7, 5] and the rest empty,
        /// the result yields 5, 7, 5. A null detail gives an empty sequence.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<long> GetAllReceiverIds(evlaVo.Messenger.SquareApi.TcpMessage.Gpb.WrongReceiverDetail detail) {
            var empty = new System.Collections.Generic.List<long>();

            if (null == detail)
                return empty;

            // Concat is lazy, so nothing is copied here and the lists are read only when the
            // result is enumerated. Each null list is replaced by the empty list, which adds
            // nothing to the sequence.
            return (detail.InvalidReceiversList ?? empty)
                .Concat(detail.OrganizationViolatedList ?? empty)
                .Concat(detail.DisabledReceiversList ?? empty)
                .Concat(detail.InterruptedReceiversList ?? empty)
                .Concat(detail.SecureNotSupportedList ?? empty)
                .Concat(detail.GroupKeyUnavailableList ?? empty)
                .Concat(detail.BlockedGroupList ?? empty);
        }

        /// <summary>
        /// Writes one Info log entry about a wrong-receiver result: a header with the tag, user id,
        /// numeric result code and target id, then one line for each non-empty id list of detail.
        /// Unlike the two methods above, this one needs a non-null detail. Its counts are read
        /// directly, so a null detail throws NullReferenceException at the first check.
        /// </summary>
        internal static void LogWrongReceiverDetail(string tag, long userId, evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode resultCode, long targetId, evlaVo.Messenger.SquareApi.TcpMessage.Gpb.WrongReceiverDetail detail) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The result code is cast to int so the log shows its numeric value rather than the
            // enum name. AppendLine ends the header so that each list starts on a line of its own.
            builder.AppendFormat("[{0}]UIDRes Wrong UID from {1} to {2}/ccode:{3}", tag, userId, (int)resultCode, targetId).AppendLine();

            // Each list is printed only when its count is above zero, so an empty category leaves
            // no line at all. The eight checks run in a fixed order, ending with Existing.
            if (0 < detail.InvalidReceiversCount) {
                builder.AppendFormat(" - InvalidReceiver({0}) : ", detail.InvalidReceiversCount);
                // The ids are converted to strings and then to an array to fit the string[]
                // overload of string.Join. For example, a count of 2 with ids 11 and 12 gives the
                // line ' - InvalidReceiver(2) : 11, 12' followed by a line break.
                builder.Append(string.Join(", ", detail.InvalidReceiversList.Select(id => id.ToString()).ToArray())).AppendLine();
            }

            if (0 < detail.OrganizationViolatedCount) {
                builder.AppendFormat(" - OrganizationViolated({0}) : ", detail.OrganizationViolatedCount);
                builder.Append(string.Join(", ", detail.OrganizationViolatedList.Select(id => id.ToString()).ToArray())).AppendLine();
            }

            if (0 < detail.DisabledReceiversCount) {
                builder.AppendFormat(" - DisabledReceivers({0}) : ", detail.DisabledReceiversCount);
                builder.Append(string.Join(", ", detail.DisabledReceiversList.Select(id => id.ToString()).ToArray())).AppendLine();
            }

            if (0 < detail.InterruptedReceiversCount) {
                builder.AppendFormat(" - InterruptedReceivers({0}) : ", detail.InterruptedReceiversCount);
                builder.Append(string.Join(", ", detail.InterruptedReceiversList.Select(id => id.ToString()).ToArray())).AppendLine();
            }

            if (0 < detail.SecureNotSupportedCount) {
                builder.AppendFormat(" - SecureNotSupported({0}) : ", detail.SecureNotSupportedCount);
                builder.Append(string.Join(", ", detail.SecureNotSupportedList.Select(id => id.ToString()).ToArray())).AppendLine();
            }

            if (0 < detail.GroupKeyUnavailableCount) {
                builder.AppendFormat(" - GroupKeyUnavailable({0}) : ", detail.GroupKeyUnavailableCount);
                builder.Append(string.Join(", ", detail.GroupKeyUnavailableList.Select(id => id.ToString()).ToArray())).AppendLine();
            }

            if (0 < detail.BlockedGroupCount) {
                builder.AppendFormat(" - BlockedGroup({0}) : ", detail.BlockedGroupCount);
                builder.Append(string.Join(", ", detail.BlockedGroupList.Select(id => id.ToString()).ToArray())).AppendLine();
            }

            // Existing is logged here although GetAllReceiverIds leaves it out, so the log can
            // show more ids than that method returns for the same detail.
            if (0 < detail.ExistingCount) {
                builder.AppendFormat(" - Existing({0}) : ", detail.ExistingCount);
                builder.Append(string.Join(", ", detail.ExistingList.Select(id => id.ToString()).ToArray())).AppendLine();
            }

            // The whole block goes out in a single Info call, so the header and its list lines
            // stay together as one entry. The entry ends with the line break from the last
            // AppendLine.
            evlaVo.Messenger.Utility.Log.AppLog.Info(builder.ToString());
        }
    }
}

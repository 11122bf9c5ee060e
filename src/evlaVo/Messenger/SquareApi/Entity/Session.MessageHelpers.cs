/*
 * Builds ISquareMessage objects from persisted sent and received entries, sorts them, and provides
 * the predicates and key selectors that decide which entries of this session's chatroom are used.
 * It also declares the six static delegate fields that the sent-message builders fill on first use
 * and then reuse to turn acked user IDs into contacts. Outgoing messages always take the self
 * contact from the SquareApiManager singleton. Incoming ones take a contact from
 * GroupAndContactStore, with a direction set by comparing the sender with
 * RegistrationInfoStore.SelfUserID. Predicates that test ChatroomID are instance members bound to
 * the session, while the builders are static.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi.Entity
{
    using Model;
    using Persistance;
    using InfoStore;
    using Util;
    using TcpMessage.Gpb;
    using Utility.Helper.Pattern;

	internal partial class Session : NotifyPropertyChangedImpl, IConference, ISession, IMonologue
	{
        /// <summary>
        /// Unreserved messages (ReserveTime 0) always precede reserved ones. Inside each band,
        /// unreserved messages follow SentTime and reserved ones follow ReserveTime, then SentTime.
        /// Example: C has ReserveTime 200 and D has ReserveTime 100; D sorts first even if C was
        /// sent earlier.
        /// </summary>
        public class MessageComparer : System.Collections.Generic.IComparer<ISquareMessage>
        {
            /// <summary>
            /// The comparer keeps no fields, so a single instance can be reused for every sort.
            /// </summary>
            public MessageComparer() { }

            /// <summary>
            /// Both parameters are read without a null check, so a null entry in the list makes the
            /// sort throw. Only -1, 0 and 1 are returned.
            /// </summary>
            public int Compare(ISquareMessage lhs, ISquareMessage rhs)
            {
                // Both unreserved: 11:00 against 10:00 yields 1, so the earlier message goes
                // first.
                if (lhs.ReserveTime == 0 && rhs.ReserveTime == 0)
                {
                    if (lhs.SentTime < rhs.SentTime) return -1;
                    // Ties return 0, and the calling sort decides their final order.
                    if (lhs.SentTime == rhs.SentTime) return 0;
                    return 1;
                }
                else if (lhs.ReserveTime == 0 && rhs.ReserveTime != 0)
                {
                    // rhs is reserved, lhs isn't reserved. -> lhs is should be first
                    return -1;
                }
                else if (lhs.ReserveTime != 0 && rhs.ReserveTime == 0)
                {
                    // lhs is reserved, rhs isn't reserved. -> rhs is should be first
                    return 1;
                }
                else if (lhs.ReserveTime != 0 && rhs.ReserveTime != 0)
                {
                    // both are reserved
                    if (lhs.ReserveTime == rhs.ReserveTime)
                    {
                        // Same reservation value on both, say 700: the earlier send time wins,
                        // keeping messages of one slot in send order.
                        if (lhs.SentTime < rhs.SentTime) return -1;
                        if (lhs.SentTime == rhs.SentTime) return 0;
                        return 1;
                    }
                    else
                    {
                        // Distinct reservation values, say 100 against 700: the smaller one gives
                        // -1 regardless of send times.
                        if (lhs.ReserveTime < rhs.ReserveTime) return -1;
                        if (lhs.ReserveTime == rhs.ReserveTime) return 0;
                        return 1;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Adapts a sequence of user IDs into a predicate over member info.
        /// </summary>
        private sealed class MemberFilter
        {
            /// <summary>
            /// Must be set before any test runs, since Enumerable.Contains throws
            /// ArgumentNullException on a null source. A deferred query stored here is
            /// re-enumerated on each test.
            /// </summary>
            public IEnumerable<long> nonExistingParticipantIDs;

            /// <summary>
            /// True when the member's UserID is in the stored sequence. The cost is a scan per call
            /// unless the sequence is a collection that supplies its own Contains.
            /// </summary>
            public bool IsNonExistingParticipant(SessionMemberInfo info)
            {
                return nonExistingParticipantIDs.Contains(info.UserID);
            }
        }

        private sealed partial class DownloadEmoticonState
        {
            /// <summary>
            /// These three fields bundle the downloader with the URL it fetches and the path it
            /// writes to, so one object carries the whole download state.
            /// </summary>
            public FileDownloader fileDownloader;
            public string url;
            public string downloadPath;
        }

        /// <summary>
        /// Cached acked-user resolvers of the BuildSentMessage* builders, each set on first use.
        /// </summary>
        private static Func<long, IContact> SentAckedContactResolverOne;
        /// <summary>
        /// Starts null; the first BuildSentMessageTwo call stores ResolveContactTwo here.
        /// </summary>
        private static Func<long, IContact> SentAckedContactResolverTwo;
        /// <summary>
        /// Starts null; filled with ResolveContactThree by BuildSentMessageThree.
        /// </summary>
        private static Func<long, IContact> SentAckedContactResolverThree;
        /// <summary>
        /// Starts null; filled with ResolveContactFour by BuildSentMessageFour.
        /// </summary>
        private static Func<long, IContact> SentAckedContactResolverFour;
        /// <summary>
        /// Starts null; filled with ResolveContactFive by BuildSentMessageFive.
        /// </summary>
        private static Func<long, IContact> SentAckedContactResolverFive;
        /// <summary>
        /// Starts null; filled with ResolveContactSix by BuildSentMessageSix.
        /// </summary>
        private static Func<long, IContact> SentAckedContactResolverSix;

        /// <summary>
        /// Turns a sent entry into an outgoing Message whose sender is the self contact and whose
        /// SentTime is converted by Timestamp.TimestampToDateTime. Size and ReserveTime both come
        /// from the entry, so a reserved entry sorts into the reserved band.
        /// </summary>
        private static ISquareMessage BuildSentMessageOne(SentMessageEntry m)
        {
            // ToList makes the acked-ID lookups happen here, one per ID, so 5 acked users mean 5
            // store calls per message. The ?? assignment fills SentAckedContactResolverOne only
            // while it is null, and every later build reuses that delegate.
            return new Message
            {
                Direction = MessageDirection.Out,
                MessageId = m.MessageId,
                Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                Size = m.Size,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                AckedUsers = m.AckedUsers.Select(SentAckedContactResolverOne ?? (SentAckedContactResolverOne = ResolveContactOne)).ToList(),
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                ReserveTime = m.ReservedTime,
                Caption = m.Caption,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// Raw long timestamp of a received entry, taken before any DateTime conversion.
        /// </summary>
        private static long GetReceivedSentTime(ReceivedMessageEntry m) { return m.SentTime; }

        /// <summary>
        /// Turns a received entry into a Message with one store lookup for the sender. Direction is
        /// Out only when the sender equals RegistrationInfoStore.SelfUserID: with self ID 42,
        /// sender 42 gives Out and any other ID gives In. AckedUsers is a fresh empty list, and
        /// ReserveTime is not copied.
        /// </summary>
        private static ISquareMessage BuildReceivedMessageOne(ReceivedMessageEntry m)
        {
            return new Message
            {
                Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                Size = m.Size,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                MessageId = m.MessageId,
                AckedUsers = new List<IContact>(),
                Acked = m.Acked,
                Direction = m.Sender != RegistrationInfoStore.SelfUserID ? MessageDirection.In : MessageDirection.Out,
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                Caption = m.Caption,
                CpaasType = m.CPaasMessageType,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// Resolves one acked user ID through GroupAndContactStore with the same arguments used for
        /// received senders.
        /// </summary>
        private static IContact ResolveContactOne(long u) { return GroupAndContactStore.GetContact(u, "", true); }

        /// <summary>
        /// Raw SentTime of a sent entry. The Alt, Third and Fourth variants return the same value.
        /// </summary>
        private static long GetSentEntrySentTime(SentMessageEntry m) { return m.SentTime; }

        /// <summary>
        /// Same fields as BuildReceivedMessageOne, including Size.
        /// </summary>
        private static ISquareMessage BuildReceivedMessageTwo(ReceivedMessageEntry m)
        {
            return new Message
            {
                Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                Size = m.Size,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                MessageId = m.MessageId,
                AckedUsers = new List<IContact>(),
                Acked = m.Acked,
                Direction = m.Sender != RegistrationInfoStore.SelfUserID ? MessageDirection.In : MessageDirection.Out,
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                Caption = m.Caption,
                CpaasType = m.CPaasMessageType,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// Same raw value as GetSentEntrySentTime.
        /// </summary>
        private static long GetSentEntrySentTimeAlt(SentMessageEntry m) { return m.SentTime; }

        /// <summary>
        /// This chatroom and not deleted; recalled entries pass and stay marked as recalled.
        /// </summary>
        private bool IsSentInChatroomNotDeleted(SentMessageEntry m) { return ((m.ChatroomId == this.ChatroomID) && (m.Deleted == false)); }

        /// <summary>
        /// Same raw value as GetSentEntrySentTime.
        /// </summary>
        private static long GetSentEntrySentTimeThird(SentMessageEntry m) { return m.SentTime; }

        /// <summary>
        /// Outgoing mapping that skips Size, leaving the new Message's own initial value. Its
        /// resolver is cached in SentAckedContactResolverTwo.
        /// </summary>
        private static ISquareMessage BuildSentMessageTwo(SentMessageEntry m)
        {
            return new Message
            {
                Direction = MessageDirection.Out,
                MessageId = m.MessageId,
                Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                AckedUsers = m.AckedUsers.Select(SentAckedContactResolverTwo ?? (SentAckedContactResolverTwo = ResolveContactTwo)).ToList(),
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                ReserveTime = m.ReservedTime,
                Caption = m.Caption,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// Requires this chatroom, Success true and no deletion. Recalled entries are not filtered
        /// here.
        /// </summary>
        private bool IsReceivedSuccessInChatroom(ReceivedMessageEntry m) { return (m.ChatroomId == this.ChatroomID && m.Success == true) && ((m.Deleted == false)); }

        /// <summary>
        /// Received mapping without Size; sender and Direction are worked out as in
        /// BuildReceivedMessageOne.
        /// </summary>
        private static ISquareMessage BuildReceivedMessageThree(ReceivedMessageEntry m)
        {
            return new Message
            {
                Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                MessageId = m.MessageId,
                AckedUsers = new List<IContact>(),
                Acked = m.Acked,
                Direction = m.Sender != RegistrationInfoStore.SelfUserID ? MessageDirection.In : MessageDirection.Out,
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                Caption = m.Caption,
                CpaasType = m.CPaasMessageType,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// The lookup that BuildSentMessageTwo caches in SentAckedContactResolverTwo.
        /// </summary>
        private static IContact ResolveContactTwo(long u) { return GroupAndContactStore.GetContact(u, "", true); }

        /// <summary>
        /// Outgoing mapping without Size, caching ResolveContactThree on its first call.
        /// </summary>
        private static ISquareMessage BuildSentMessageThree(SentMessageEntry m)
        {
            return new Message
            {
                Direction = MessageDirection.Out,
                MessageId = m.MessageId,
                Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                AckedUsers = m.AckedUsers.Select(SentAckedContactResolverThree ?? (SentAckedContactResolverThree = ResolveContactThree)).ToList(),
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                ReserveTime = m.ReservedTime,
                Caption = m.Caption,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// Received mapping that leaves Size unset, like BuildReceivedMessageThree.
        /// </summary>
        private static ISquareMessage BuildReceivedMessageFour(ReceivedMessageEntry m)
        {
            return new Message
            {
                Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                MessageId = m.MessageId,
                AckedUsers = new List<IContact>(),
                Acked = m.Acked,
                Direction = m.Sender != RegistrationInfoStore.SelfUserID ? MessageDirection.In : MessageDirection.Out,
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                Caption = m.Caption,
                CpaasType = m.CPaasMessageType,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// The lookup that BuildSentMessageThree caches in SentAckedContactResolverThree.
        /// </summary>
        private static IContact ResolveContactThree(long u) { return GroupAndContactStore.GetContact(u, "", true); }

        /// <summary>
        /// Outgoing mapping with Size and ReserveTime, matching BuildSentMessageOne, using
        /// SentAckedContactResolverFour.
        /// </summary>
        private static ISquareMessage BuildSentMessageFour(SentMessageEntry m)
        {
            return new Message
            {
                Direction = MessageDirection.Out,
                MessageId = m.MessageId,
                Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                Size = m.Size,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                AckedUsers = m.AckedUsers.Select(SentAckedContactResolverFour ?? (SentAckedContactResolverFour = ResolveContactFour)).ToList(),
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                ReserveTime = m.ReservedTime,
                Caption = m.Caption,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// Received mapping with Size, matching BuildReceivedMessageOne.
        /// </summary>
        private static ISquareMessage BuildReceivedMessageFive(ReceivedMessageEntry m)
        {
            return new Message
            {
                Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                Size = m.Size,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                MessageId = m.MessageId,
                AckedUsers = new List<IContact>(),
                Acked = m.Acked,
                Direction = m.Sender != RegistrationInfoStore.SelfUserID ? MessageDirection.In : MessageDirection.Out,
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                Caption = m.Caption,
                CpaasType = m.CPaasMessageType,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// The lookup that BuildSentMessageFour caches in SentAckedContactResolverFour.
        /// </summary>
        private static IContact ResolveContactFour(long u) { return GroupAndContactStore.GetContact(u, "", true); }

        /// <summary>
        /// Same condition as IsSentInChatroomNotDeleted.
        /// </summary>
        private bool IsSentActiveInChatroom(SentMessageEntry m) { return ((m.ChatroomId == this.ChatroomID) && (m.Deleted == false)); }

        /// <summary>
        /// Outgoing mapping with Size and ReserveTime, resolving acked users via
        /// SentAckedContactResolverFive.
        /// </summary>
        private static ISquareMessage BuildSentMessageFive(SentMessageEntry m)
        {
            return new Message
            {
                Direction = MessageDirection.Out,
                MessageId = m.MessageId,
                Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                Size = m.Size,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                AckedUsers = m.AckedUsers.Select(SentAckedContactResolverFive ?? (SentAckedContactResolverFive = ResolveContactFive)).ToList(),
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                ReserveTime = m.ReservedTime,
                Caption = m.Caption,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// The lookup that BuildSentMessageFive caches in SentAckedContactResolverFive.
        /// </summary>
        private static IContact ResolveContactFive(long u) { return GroupAndContactStore.GetContact(u, "", true); }

        /// <summary>
        /// Same raw value as GetSentEntrySentTime.
        /// </summary>
        private static long GetSentEntrySentTimeFourth(SentMessageEntry m) { return m.SentTime; }

        /// <summary>
        /// Outgoing mapping with Size but without ReserveTime. The comparer therefore ranks these
        /// messages by whatever ReserveTime a new Message holds, not by the entry's reservation.
        /// </summary>
        private static ISquareMessage BuildSentMessageSix(SentMessageEntry m)
        {
            return new Message
            {
                Direction = MessageDirection.Out,
                MessageId = m.MessageId,
                Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                Size = m.Size,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                AckedUsers = m.AckedUsers.Select(SentAckedContactResolverSix ?? (SentAckedContactResolverSix = ResolveContactSix)).ToList(),
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                Caption = m.Caption,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// Received mapping with Size, matching BuildReceivedMessageOne.
        /// </summary>
        private static ISquareMessage BuildReceivedMessageSix(ReceivedMessageEntry m)
        {
            return new Message
            {
                Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                Content = m.Content,
                Type = m.MessageType,
                MediaType = m.MediaType,
                Url = m.URL,
                FileName = m.FileName,
                Size = m.Size,
                SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                Recalled = m.Recalled,
                MessageId = m.MessageId,
                AckedUsers = new List<IContact>(),
                Acked = m.Acked,
                Direction = m.Sender != RegistrationInfoStore.SelfUserID ? MessageDirection.In : MessageDirection.Out,
                Success = m.Success,
                IsDownloaded = m.IsDownloaded,
                DownloadFullPath = m.DownloadFullPath,
                IsOpenGraph = m.IsOpenGraph,
                OpenGraphTitle = m.OpenGraphTitle,
                OpenGraphContent = m.OpenGraphContent,
                Caption = m.Caption,
                CpaasType = m.CPaasMessageType,
                MsgKey = m.MsgKey,
                Reactions = m.ReactionJson
            };
        }

        /// <summary>
        /// The lookup that BuildSentMessageSix caches in SentAckedContactResolverSix.
        /// </summary>
        private static IContact ResolveContactSix(long u) { return GroupAndContactStore.GetContact(u, "", true); }

        /// <summary>
        /// Non-deleted WELCOME entries of this chatroom; their recalled and success states are not
        /// checked.
        /// </summary>
        private bool IsWelcomeInChatroom(ReceivedMessageEntry m) { return m.ChatroomId == this.ChatroomID && !m.Deleted && m.MessageType == MsgType.WELCOME; }

        /// <summary>
        /// DateTime key of a built message, in contrast to the raw long keys taken from entries.
        /// </summary>
        private static DateTime GetMessageSentTime(ISquareMessage m) { return m.SentTime; }

        /// <summary>
        /// An entry counts as unread only when all of these hold: it is in this chatroom, not
        /// acked, not deleted, not recalled, not NOTI or VCHAT, and not sent by the self user ID.
        /// Example: an unacked VCHAT from user 7 fails on type, while an unacked TEXT from user 7
        /// passes.
        /// </summary>
        private bool IsIncomingUnreadFromOthers(ReceivedMessageEntry entry)
        {
            return entry.ChatroomId == this.ChatroomID
                && !entry.Acked
                && !entry.Deleted
                && !entry.Recalled
                && entry.MessageType != MsgType.NOTI
                && entry.MessageType != MsgType.VCHAT
                && entry.Sender != RegistrationInfoStore.SelfUserID;
        }

        /// <summary>
        /// Tests only for the self user ID in the mention list; chatroom, deletion and ack state
        /// are left to other filters.
        /// </summary>
        private static bool IsSelfMentioned(ReceivedMessageEntry c) { return c.MentionedUserIdsList.Contains(RegistrationInfoStore.SelfUserID); }

        /// <summary>
        /// Acked, not recalled, not deleted entries of this chatroom, with no type or sender
        /// exclusions.
        /// </summary>
        private bool IsAckedNotRecalledInChatroom(ReceivedMessageEntry entry) { return entry.ChatroomId == this.ChatroomID && entry.Acked && !entry.Recalled && !entry.Deleted; }

        /// <summary>
        /// Pairs MessageId with the raw long SentTime rather than the converted DateTime.
        /// </summary>
        private static Presence2.LongPair<long, long> CreateMessageIdTimePair(ReceivedMessageEntry entry) { return new Presence2.LongPair<long, long>(entry.MessageId, entry.SentTime); }

        /// <summary>
        /// Same chatroom and not-deleted test as IsSentInChatroomNotDeleted.
        /// </summary>
        private bool IsSentNotDeletedInChatroom(SentMessageEntry entry) { return entry.ChatroomId == this.ChatroomID && !entry.Deleted; }

        /// <summary>
        /// Non-deleted TEXT entries of this chatroom; recalled ones are included.
        /// </summary>
        private bool IsTextReceivedInChatroom(ReceivedMessageEntry entry) { return entry.ChatroomId == this.ChatroomID && !entry.Deleted && entry.MessageType == MsgType.TEXT; }

        /// <summary>
        /// Sent-side counterpart of IsTextReceivedInChatroom with identical conditions.
        /// </summary>
        private bool IsTextSentInChatroom(SentMessageEntry entry) { return entry.ChatroomId == this.ChatroomID && !entry.Deleted && entry.MessageType == MsgType.TEXT; }

        /// <summary>
        /// Reserved (ReservedTime not 0), unrecalled sent entries of this chatroom. Deletion is not
        /// checked, unlike the other sent-entry filters here, which all require Deleted to be
        /// false.
        /// </summary>
        private bool HasReservedSentNotRecalled(SentMessageEntry m) { return m.ChatroomId == this.ChatroomID && m.ReservedTime != 0L && !m.Recalled; }
	}
}

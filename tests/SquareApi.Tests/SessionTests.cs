namespace SquareApi.Tests
{
    using System;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using Presence2;
    using Xunit;

    // The session rules that the push and reply handlers apply, with the library's static stores
    // reset before each test.
    [Collection("SquareApi static stores")]
    public class SessionTests : IDisposable
    {
        private const long Self = 11;
        private const long Peer = 22;
        private const long Room = 5001;

        private readonly Session session;

        public SessionTests()
        {
            Reset();
            RegistrationInfoStore.SelfUserID = Self;
            GroupAndContactStore._selfContact = Contact.Create(ContactType.Self, Self, "me@example.com", "Me");
            GroupAndContactStore.AddContact(Contact.Create(ContactType.Contact, Peer, "peer@example.com", "Peer"));
            session = Session.Create(ChatType.SINGLE, Room, new[] { Self, Peer }, Self);
        }

        public void Dispose()
        {
            Reset();
        }

        private static void Reset()
        {
            ChatroomStore.Clear();
            ChatMessageStore.Clear();
            GroupAndContactStore.Clear();
            RegistrationInfoStore.SelfUserID = 0;
        }

        // A push as the server sends it: the entry carries no room, the envelope does.
        private static void Push(long msgId, MsgType type, string text, long sentTime)
        {
            InboxEntry entry = InboxEntry.CreateBuilder().SetMsgId(msgId).SetMsgType(type).SetChatMsg(text)
                .SetSender(Peer).SetReceiver(Self).SetSentTime(sentTime).Build();
            ForwardOnlineMessage message = ForwardOnlineMessage.CreateBuilder().SetRequestId(msgId + 1)
                .SetChatroomId(Room).SetChatType(ChatType.SINGLE).SetInboxEntry(entry).SetSkipReply(true).Build();
            new ForwardOnlineMessageHandler(message).Prepare();
        }

        [Fact]
        public void PushedTextRaisesInstantMessageReceivedAndUpdatesUnreadCountAndLastMessage()
        {
            ReceiveImMessageDoneEventHandlerArgs received = null;
            session.InstantMessageReceived += (s, e) => received = e;

            Push(900, MsgType.TEXT, "hello", 1700000000000);

            Assert.NotNull(received);
            Assert.Equal(900, received.MessageID);
            Assert.Equal("hello", received.Content);
            Assert.Equal(1, session.UnreadCount);
            Assert.Equal(900, session.LastMsgId);
            Assert.Equal("hello", session.LastMsgBody);
        }

        [Fact]
        public void PushedRecallMarksTheReceivedMessageRecalledAndRaisesReceivedMessageRecalled()
        {
            Push(910, MsgType.TEXT, "oops", 1700000000000);
            RecallMessageEventArgs recalled = null;
            session.ReceivedMessageRecalled += (s, e) => recalled = e;

            Push(910, MsgType.RECALL, string.Empty, 1700000001000);

            Assert.True(ChatMessageStore.GetReceivedMessage(910).Recalled);
            Assert.NotNull(recalled);
            Assert.Equal(910, recalled.MessageID);
            Assert.Equal(0, session.UnreadCount);
            Assert.Equal(0, session.LastMsgId);
        }

        [Fact]
        public void RecallReplyMarksTheSentMessageRecalledAndRaisesRecallMessageDone()
        {
            InboxEntry sent = InboxEntry.CreateBuilder().SetMsgId(920).SetMsgType(MsgType.TEXT).SetChatMsg("mine")
                .SetSender(Self).SetSentTime(1700000000000).Build();
            ChatMessageStore.SaveSentMessage(Room, sent, true);
            RecallMessageEventArgs done = null;
            session.RecallMessageDone += (s, e) => done = e;

            var task = new RecallMessageTask(Room, 920, false);
            task.SetPayload(RecallMessageReply.CreateBuilder().SetResult(Result.CreateBuilder().SetCode((int)TcpResultCode.SUCCESS)).Build());
            task.OnSent();

            Assert.True(ChatMessageStore.GetSentMessage(920).Recalled);
            Assert.NotNull(done);
            Assert.True(done.Success);
            Assert.Equal(920, done.MessageID);
        }

        // Every NOTI push asks the chat server for its time (GetMsgServerCurrentTime), which
        // without a connection waits its full 10 s before using the local clock.
        [Fact]
        public void PushedTitleNotificationRaisesTitleUpdatedWithTheNewTitle()
        {
            TitleUpdatedEventHandlerArgs updated = null;
            session.TitleUpdated += (s, e) => updated = e;

            Push(930, MsgType.NOTI, "[{\"type\":\"CHATROOM_TITLE_UPDATED\",\"userId\":22,\"data2\":\"Team\"}]", 1700000000000);

            Assert.NotNull(updated);
            Assert.Equal("Team", updated.Title);
            Assert.Equal(Peer, updated.Changer.UserID);
        }
    }
}

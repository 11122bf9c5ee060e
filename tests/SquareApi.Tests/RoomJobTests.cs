namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.SquareApi.Properties;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using Presence2;
    using Xunit;

    // Rooms and messages (jobs 14-24) through SquareApiManager.Instance and the sessions it hands
    // out, logged on as one user of the stand-in; the other member of the room is the example
    // program in a second process, since the library keeps one log-on per process. The log-on
    // fixture's server has one user only, so this class starts its own with two and a room.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class RoomJobTests : IClassFixture<RoomJobTests.TwoUsers>, IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        private readonly TwoUsers server;

        public RoomJobTests(TwoUsers server)
        {
            this.server = server;
            TokenStore.Clear();
        }

        public void Dispose()
        {
            if (SquareApiManager.CurrentState != ConnectionStage.Idle)
            {
                var signal = new ManualResetEventSlim();
                LogoffDoneEventHandler handler = (sender, e) => signal.Set();
                Api.LogoffDone += handler;
                try
                {
                    Api.LogOff();
                    signal.Wait(Wait);
                    for (int i = 0; i < 100 && SqliteDatabase.SqliteRunner.IsOpen; i++)
                    {
                        Thread.Sleep(50);
                    }
                }
                finally
                {
                    Api.LogoffDone -= handler;
                }
            }
            TokenStore.Clear();
            Api.CancellationSource = new CancellationTokenSource();
        }

        private static SquareApiManager Api
        {
            get { return SquareApiManager.Instance; }
        }

        private void LogOn()
        {
            LogonEventHandlerArgs done = null;
            var signal = new ManualResetEventSlim();
            LogonDoneEventHandler handler = (sender, e) => { done = e; signal.Set(); };
            Api.LogonDone += handler;
            try
            {
                Api.LogOn(server.Email(server.Me), TwoUsers.Password, server.Email(server.Me), "PC", "en", string.Empty, string.Empty);
                Assert.True(signal.Wait(Wait), "no LogonDone");
                Assert.True(done.Success, "LogonDone failed: " + done.AuthResult);
            }
            finally
            {
                Api.LogonDone -= handler;
            }
        }

        // Job 17: the peer's message reaches this client while it is on line: the static push
        // event, then the room's session (made on the fly by the first one) raises
        // InstantMessageReceived for the next.
        [Fact]
        public void MessagesOfThePeerArriveAsOnlinePushAndOnTheRoomsSession()
        {
            LogOn();
            var pushed = new List<ForwardOnlineMesssageReceivedEventArgs>();
            SquareApiManager.ForwardOnlineMessageReceivedEventHandler onPush = (sender, e) => { lock (pushed) pushed.Add(e); };
            SquareApiManager.ForwardOnlineMessageReceived += onPush;
            try
            {
                string first = "online " + Guid.NewGuid().ToString("N");
                Assert.Contains("(sent)", server.RunPeer(first));

                Assert.True(Until(() => { lock (pushed) return pushed.Any(); }), "no ForwardOnlineMessageReceived");
                Assert.Equal(TwoUsers.RoomId, pushed[0].ChatroomId);
                Assert.Equal(first, pushed[0].receivedMessageEntry.Content);
                ISession session = null;
                Assert.True(Until(() => (session = ChatroomStore.FindSession(TwoUsers.RoomId)) != null), "no session for the room");

                var received = new List<ReceiveImMessageDoneEventHandlerArgs>();
                ReceiveImMessageDoneEventHandler onReceived = (sender, e) => { lock (received) received.Add(e); };
                session.InstantMessageReceived += onReceived;
                string second = "again " + Guid.NewGuid().ToString("N");
                server.RunPeer(second);
                Assert.True(Until(() => { lock (received) return received.Any(); }), "no InstantMessageReceived");
                session.InstantMessageReceived -= onReceived;
                Assert.Equal(second, Api.GetMessageById(pushed.Last().receivedMessageEntry.MessageId).Content);
            }
            finally
            {
                SquareApiManager.ForwardOnlineMessageReceived -= onPush;
            }
        }

        // Job 17: what the peer sent while this client was off line comes with the log-on's
        // GetAllUnreadMessage as a ForwardUnreadMessage page, and is stored.
        [Fact]
        public void MessageSentWhileOffLineArrivesWithTheLogOnsUnreadPage()
        {
            string text = "offline " + Guid.NewGuid().ToString("N");
            Assert.Contains("(sent)", server.RunPeer(text));
            var pages = new List<ForwardUnreadMessageEventArgs>();
            SquareApiManager.ForwardUnreadMessageReceived onPage = (sender, e) => { lock (pages) pages.Add(e); };
            SquareApiManager.ForwardUnreadMessage += onPage;
            try
            {
                LogOn();

                Assert.True(Until(() => { lock (pages) return pages.Any(p => p.Entries.Any(e => e.ChatMsg == text)); }), "no unread page with the message");
                long id = pages.SelectMany(p => p.Entries).First(e => e.ChatMsg == text).MsgId;
                Assert.True(Until(() => Api.GetMessageById(id) != null), "the message was not stored");
            }
            finally
            {
                SquareApiManager.ForwardUnreadMessage -= onPage;
            }
        }

        // Job 16: Chat sends to the room and stores the message as sent once the server answers;
        // to a room the server does not know it is stored as failed.
        [Fact]
        public void ChatIsStoredAsSentOrAsFailedForAnUnknownRoom()
        {
            LogOn();
            long sent = Api.Chat(TwoUsers.RoomId, "hello peer", -1, 0, MessageType.Text);
            long refused = Api.Chat(424242, "nobody here", -1, 0, MessageType.Text);

            Assert.True(Until(() => Api.GetMessageById(sent) != null && Api.GetMessageById(refused) != null), "no answer to the sends");
            Assert.True(Api.GetMessageById(sent).Success);
            Assert.False(Api.GetMessageById(refused).Success);
            Assert.True(server.Count(server.Me + " <- " + MessageKind.ChatRequest) >= 2);
        }

        // Job 16: SendImMessage on a started 1:1 room goes out and raises SendImMessageDone for
        // the message once the server has taken it.
        [Fact]
        public void SessionSendRaisesSendImMessageDone()
        {
            LogOn();
            ISession room = StartRoomWithPeer();
            var done = new List<SendImMessageEventHandlerArgs>();
            SendImMessageDoneEventHandler onDone = (sender, e) => { lock (done) done.Add(e); };
            room.SendImMessageDone += onDone;

            long id = room.SendImMessage("via the session", MessageType.Text, -1, 0);

            Assert.True(Until(() => { lock (done) return done.Any(); }), "no SendImMessageDone");
            Assert.True(done[0].Success);
            Assert.Equal(id, done[0].MessageId);
            Assert.Equal("via the session", done[0].ImMessage);
            Assert.True(Api.GetMessageById(id).Success);
        }

        // Job 15: StartImSession and StartMonologue ask the app proxy for a room (StartChat); the
        // server's announcement of each makes its session, raising ChatroomAdded, and its JOIN
        // entries bring in the members.
        [Fact]
        public void StartedRoomsAreAddedFromTheServersAnnouncement()
        {
            LogOn();
            var added = new List<Session>();
            ChatroomEventHandler onAdded = (sender, e) => { lock (added) if (((Session)e.Session).ChatroomID != TwoUsers.RoomId) added.Add((Session)e.Session); };
            Api.ChatroomAdded += onAdded;
            try
            {
                Api.StartImSession(server.Email(server.Peer), false);
                Api.StartMonologue(false);

                Assert.True(Until(() => { lock (added) return added.Any(a => a.ChatroomType == ChatType.SINGLE) && added.Any(a => a.ChatroomType == ChatType.MONOLOGUE); }), "not both rooms added");
                Session single = added.First(a => a.ChatroomType == ChatType.SINGLE);
                Session monologue = added.First(a => a.ChatroomType == ChatType.MONOLOGUE);
                Assert.NotEqual(single.ChatroomID, monologue.ChatroomID);
                Assert.True(Until(() => single.ParticipantList.Count == 2), "the peer did not join");
                Assert.Contains(Api.SelfContact.UserID, single.ParticipantList);
                Assert.Equal(new[] { Api.SelfContact.UserID }, monologue.ParticipantList);
            }
            finally
            {
                Api.ChatroomAdded -= onAdded;
            }
        }

        // Job 15: CreateOpenChat goes over the chat channel (CreateChatroom 8/9); the room the
        // server makes is stored under the server's id.
        [Fact]
        public void CreatedOpenChatIsStoredUnderTheServersRoomId()
        {
            LogOn();
            var added = new List<Session>();
            ChatroomEventHandler onAdded = (sender, e) => { lock (added) added.Add((Session)e.Session); };
            Api.ChatroomAdded += onAdded;
            try
            {
                Api.CreateOpenChat(new string[0], 0, false, "Open subject", "About it");

                Assert.True(Until(() => { lock (added) return added.Any(a => a.ChatroomType == ChatType.OPEN); }), "no open chat added");
                Session open = added.First(a => a.ChatroomType == ChatType.OPEN);
                Assert.NotEqual(0, open.ChatroomID);
                Assert.Same(open, ChatroomStore.FindSession(open.ChatroomID));
            }
            finally
            {
                Api.ChatroomAdded -= onAdded;
            }
        }

        // Job 20: a recalled message is marked recalled once the server agrees; the server refuses
        // a recall in a room the message is not in, and the message stays as it was.
        [Fact]
        public void RecallMarksTheSentMessageRecalledUnlessTheServerRefuses()
        {
            LogOn();
            long kept = Api.Chat(TwoUsers.RoomId, "to keep", -1, 0, MessageType.Text);
            long recalled = Api.Chat(TwoUsers.RoomId, "to recall", -1, 0, MessageType.Text);
            Assert.True(Until(() => ChatMessageStore.GetSentMessage(kept) != null && ChatMessageStore.GetSentMessage(recalled) != null), "not sent");
            int replies = server.Count(server.Me + " -> " + MessageKind.RecallMessageReply);

            Api.RecallMessage(424242, kept, false);
            Api.RecallMessage(TwoUsers.RoomId, recalled, false);

            Assert.True(Until(() => ChatMessageStore.GetSentMessage(recalled).Recalled), "not recalled");
            Assert.True(Until(() => server.Count(server.Me + " -> " + MessageKind.RecallMessageReply) >= replies + 2), "no answer to both recalls");
            Assert.False(ChatMessageStore.GetSentMessage(kept).Recalled);
        }

        // Job 19: ReadAck on the room's session tells the server the peer's message was read and
        // marks the received message acked; GetAllReadAck then hands the room's read mark back.
        [Fact]
        public void ReadAckMarksTheReceivedMessageAckedAndComesBackAsReadMark()
        {
            LogOn();
            string text = "read me " + Guid.NewGuid().ToString("N");
            server.RunPeer(text);
            ReceivedMessageEntry received = null;
            Assert.True(Until(() => (received = ChatMessageStore.ReceivedMessageStorage.Values.FirstOrDefault(m => m.Content == text)) != null), "not received");
            Session session = ChatroomStore.FindSession(TwoUsers.RoomId);
            ReadAckDispatcher.ReadAckWaterMarks.Clear();

            session.ReadAck(received.MessageId);
            Assert.True(Until(() => ChatMessageStore.GetReceivedMessage(received.MessageId).Acked), "not acked");
            SquareApiManager.GetAllReadAck();

            WaterMark mark = null;
            Assert.True(Until(() => ReadAckDispatcher.ReadAckWaterMarks.TryGetValue(TwoUsers.RoomId, out mark)), "no read mark");
            Assert.Equal(received.SentTime, mark.Timestamp);
        }

        // Job 21: subscribing to a room's typing states and sending one's own reach the server,
        // which answers the subscription.
        [Fact]
        public void TypingSubscriptionAndStateReachTheServer()
        {
            LogOn();
            Session room = StartRoomWithPeer();
            string me = server.Me + " ";
            int replies = server.Count(me + "-> " + MessageKind.SubscribeTypingStatusReply), typing = server.Count(me + "<- " + MessageKind.IsTyping);

            ((ISession)room).SubscribeTypingStatus();
            room.SendComposingState();
            room.SendIdleState();

            Assert.True(Until(() => server.Count(me + "-> " + MessageKind.SubscribeTypingStatusReply) > replies), "no answer to the subscription");
            Assert.True(Until(() => server.Count(me + "<- " + MessageKind.IsTyping) >= typing + 2), "the typing states did not arrive");
        }

        // Job 18: the room's history on the server brings back a received message deleted
        // locally, but only when asked for messages up to the present, not before its time.
        [Fact]
        public void HistoryBringsBackADeletedMessage()
        {
            LogOn();
            string text = "history " + Guid.NewGuid().ToString("N");
            server.RunPeer(text);
            ReceivedMessageEntry received = null;
            Assert.True(Until(() => (received = ChatMessageStore.ReceivedMessageStorage.Values.FirstOrDefault(m => m.Content == text)) != null), "not received");
            long id = received.MessageId;
            Func<bool> gone = () => ChatMessageStore.GetReceivedMessage(id) == null || ChatMessageStore.GetReceivedMessage(id).Deleted;
            ((ISession)ChatroomStore.FindSession(TwoUsers.RoomId)).DeleteMessage(id);
            Assert.True(gone());

            Api.GetChatMessages(TwoUsers.RoomId, received.SentTime, 50);
            Assert.True(gone());
            Api.GetChatMessages(TwoUsers.RoomId, 0, 50);

            Assert.False(gone());
            Assert.Equal(text, ChatMessageStore.GetReceivedMessage(id).Content);
        }

        // Jobs 18 and 20: a message reserved for later waits on the server, which lists it to
        // GetChatReverveMessages (here for a device that does not have it yet); recalled before
        // its time, it is marked recalled and no longer listed.
        [Fact]
        public void ReservedMessageWaitsOnTheServerUntilRecalled()
        {
            LogOn();
            long at = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeMilliseconds();
            long id = Api.Chat(TwoUsers.RoomId, "for later", -1, 0, at, MessageType.Reserve);
            Assert.True(Until(() => ChatMessageStore.GetSentMessage(id) != null), "not sent");

            Assert.True(ChatMessageStore.SentMessageStorage.Remove(id));
            Api.GetChatReverveMessages(TwoUsers.RoomId);
            Assert.NotNull(ChatMessageStore.GetSentMessage(id));
            Assert.Equal(at, ChatMessageStore.GetSentMessage(id).ReservedTime);
            Assert.Equal("for later", ChatMessageStore.GetSentMessage(id).Content);

            Api.RecallMessage(TwoUsers.RoomId, id, true);
            Assert.True(Until(() => ChatMessageStore.GetSentMessage(id).Recalled), "not recalled");
            Assert.True(ChatMessageStore.SentMessageStorage.Remove(id));
            Api.GetChatReverveMessages(TwoUsers.RoomId);
            Assert.Null(ChatMessageStore.GetSentMessage(id));
        }

        // Job 18: a reserved message is not in the room's history before its time, and is from
        // then on (looked at from a device that does not have it yet).
        [Fact]
        public void ReservedMessageJoinsTheRoomsHistoryAtItsTime()
        {
            LogOn();
            long at = DateTimeOffset.UtcNow.AddSeconds(2).ToUnixTimeMilliseconds();
            long id = Api.Chat(TwoUsers.RoomId, "soon", -1, 0, at, MessageType.Reserve);
            Assert.True(Until(() => ChatMessageStore.GetSentMessage(id) != null), "not sent");
            Assert.True(ChatMessageStore.SentMessageStorage.Remove(id));
            Api.GetChatMessages(TwoUsers.RoomId, 0, 50);
            Assert.Null(ChatMessageStore.GetSentMessage(id));

            Assert.True(Until(() =>
            {
                Api.GetChatMessages(TwoUsers.RoomId, 0, 50);
                return ChatMessageStore.GetSentMessage(id) != null;
            }), "not in the history");
            Assert.True(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() >= at);
            Assert.Equal("soon", ChatMessageStore.GetSentMessage(id).Content);
        }

        // Job 22: the owner of a room started with the peer hands it over (OwnerChanged); the
        // next hand-over, no longer by the owner, is refused. Leaving the room (EndChat) ends the
        // session and takes it out of the store.
        [Fact]
        public void OwnerHandsTheRoomOverAndLeavesIt()
        {
            LogOn();
            Session room = StartRoomWithPeer();
            long peer = room.ParticipantList.Single(id => id != Api.SelfContact.UserID);
            var changes = new List<OwnerChangedEventHandlerArgs>();
            var ends = new List<EndImSessionEventHandlerArgs>();
            OwnerChangedEventHandler onChanged = (sender, e) => { lock (changes) changes.Add(e); };
            EndImSessionDoneEventHandler onEnd = (sender, e) => { lock (ends) ends.Add(e); };
            ((ISession)room).OwnerChanged += onChanged;
            ((ISession)room).EndImSessionDone += onEnd;

            Api.ChangeOwner(room.ChatroomID, peer);
            Assert.True(Until(() => { lock (changes) return changes.Count == 1; }), "no OwnerChanged");
            Api.ChangeOwner(room.ChatroomID, Api.SelfContact.UserID);
            Assert.True(Until(() => { lock (changes) return changes.Count == 2; }), "no second OwnerChanged");
            Api.EndChat(room.ChatroomID);

            Assert.True(Until(() => { lock (ends) return ends.Any(); }), "no EndImSessionDone");
            Assert.True(changes[0].Success);
            Assert.Equal(peer, room.Owner);
            Assert.False(changes[1].Success);
            Assert.True(ends[0].Success);
            Assert.True(Until(() => ChatroomStore.FindSession(room.ChatroomID) == null), "the room stayed in the store");
        }

        // Job 22: only the owner may destroy a room: the peer's room is refused and stays (a
        // message to it still goes through), a room this user started is destroyed and leaves
        // the store.
        [Fact]
        public void OnlyTheOwnerDestroysARoom()
        {
            LogOn();
            Session mine = StartRoomWithPeer();
            var ends = new List<EndImSessionEventHandlerArgs>();
            EndImSessionDoneEventHandler onEnd = (sender, e) => { lock (ends) ends.Add(e); };
            ((ISession)mine).EndImSessionDone += onEnd;
            int replies = server.Count(server.Me + " -> " + MessageKind.DestroyChatroomReply);

            Api.DestroyChatroom(TwoUsers.RoomId);
            Api.DestroyChatroom(mine.ChatroomID);

            Assert.True(Until(() => { lock (ends) return ends.Any(); }), "no EndImSessionDone");
            Assert.True(ends[0].Success);
            Assert.True(Until(() => ChatroomStore.FindSession(mine.ChatroomID) == null), "the room stayed in the store");
            Assert.True(Until(() => server.Count(server.Me + " -> " + MessageKind.DestroyChatroomReply) >= replies + 2), "no answer to both");
            long still = Api.Chat(TwoUsers.RoomId, "still here", -1, 0, MessageType.Text);
            Assert.True(Until(() => Api.GetMessageById(still) != null), "no answer to the send");
            Assert.True(Api.GetMessageById(still).Success);
        }

        // Job 14: the favourite mark of a room is kept by the server: set, it raises
        // AddFavoriteChatroom; a mark lost locally comes back from GetFavoriteChatroomList; dropped,
        // it raises DelFavoriteChatroom.
        [Fact]
        public void FavouriteMarkIsKeptByTheServer()
        {
            LogOn();
            Session room = StartRoomWithPeer();
            var marked = new List<ISession>();
            var unmarked = new List<ISession>();
            ChatroomEventHandler onMarked = (sender, e) => { lock (marked) marked.Add(e.Session); };
            ChatroomEventHandler onUnmarked = (sender, e) => { lock (unmarked) unmarked.Add(e.Session); };
            Api.AddFavoriteChatroom += onMarked;
            Api.DelFavoriteChatroom += onUnmarked;
            try
            {
                Assert.True(Api.AddChatroomToFavorite(room.ChatroomID));
                Assert.True(room.IsFavorite);
                room.IsFavorite = false;
                Assert.True(Api.GetFavoriteChatroomList());
                Assert.True(room.IsFavorite);
                Assert.True(Api.RemoveChatroomFromFavorite(room.ChatroomID));
                Assert.False(room.IsFavorite);

                Assert.True(Until(() => { lock (marked) lock (unmarked) return marked.Count == 2 && unmarked.Count == 1; }), "events: " + marked.Count + " marked, " + unmarked.Count + " unmarked");
                Assert.All(marked.Concat(unmarked), s => Assert.Same(room, s));
            }
            finally
            {
                Api.AddFavoriteChatroom -= onMarked;
                Api.DelFavoriteChatroom -= onUnmarked;
            }
        }

        // Job 23: a message marked important comes back from the server as an important-message
        // notice (ImportantMessagePush) and is kept in the store, as do an alarm on it and the
        // cancel that drops it; marking a message of a room the server does not know raises
        // ImportantMsgRequestError.
        [Fact]
        public void ImportantMarkAlarmAndCancelAreNoticedAndAnUnknownRoomRefused()
        {
            LogOn();
            long id = Api.Chat(TwoUsers.RoomId, "keep in mind", -1, 0, MessageType.Text);
            long refused = Api.Chat(424242, "nobody here", -1, 0, MessageType.Text);
            Assert.True(Until(() => Api.GetMessageById(id) != null && Api.GetMessageById(refused) != null), "no answer to the sends");
            var pushes = new List<ImportantMessageEventHandlerArgs>();
            var errors = new List<ImportantMsgRequestErrorEventHandlerArgs>();
            ImportantMessagePushEventHandler onPush = (sender, e) => { lock (pushes) pushes.Add(e); };
            ImportantMsgRequestErrorEventHandler onError = (sender, e) => { lock (errors) errors.Add(e); };
            Api.ImportantMessagePush += onPush;
            Api.ImportantMsgRequestError += onError;
            try
            {
                // Called by name: its last parameter (the owner form, null here) is of
                // System.Windows.Forms, which the tests do not reference.
                MethodInfo regist = typeof(SquareApiManager).GetMethod(nameof(SquareApiManager.RegistImportantMessage));
                regist.Invoke(Api, new object[] { Api.SelfContact.UserID, TwoUsers.RoomId, id, null });
                regist.Invoke(Api, new object[] { Api.SelfContact.UserID, 424242L, refused, null });

                Assert.True(Until(() => { lock (pushes) lock (errors) return pushes.Any() && errors.Any(); }), "pushes " + pushes.Count + ", errors " + errors.Count);
                Assert.Equal(ImportantMessageRequestType.REGIST, pushes[0].RequestType);
                Assert.Equal(TwoUsers.RoomId, pushes[0].ChatroomId);
                Assert.Equal(id, pushes[0].MsgId);
                Assert.True(ImportantMessageStore.IsMessageSaved(id));
                Assert.Equal(TcpResultCode.CHATROOM_NOT_EXIST, errors.Single().ResultCode);

                long alarm = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeMilliseconds();
                Api.AlarmRegistImportantMessage(Api.SelfContact.UserID, TwoUsers.RoomId, id, alarm);
                Assert.True(Until(() => { lock (pushes) return pushes.Count == 2; }), "no alarm notice");
                Assert.Equal(ImportantMessageRequestType.ALARM_REGIST, pushes[1].RequestType);
                Assert.Equal(alarm, pushes[1].AlarmTime);
                Api.CancelImportantMessage(Api.SelfContact.UserID, TwoUsers.RoomId, id);
                // The store's removal and the notice handler both raise the CANCEL push.
                Assert.True(Until(() => { lock (pushes) return pushes.Count >= 3; }), "no cancel notice");
                Assert.All(pushes.Skip(2), p => Assert.Equal(ImportantMessageRequestType.CANCEL, p.RequestType));
                Assert.True(Until(() => !ImportantMessageStore.IsMessageSaved(id)), "still in the store");
            }
            finally
            {
                Api.ImportantMessagePush -= onPush;
                Api.ImportantMsgRequestError -= onError;
            }
        }

        // Jobs 22 and 14: a new title of the room (ChangeChatroomMeta) raises TitleUpdated and is
        // kept by the server; AllowChatInfo asks the server about the room and merges what it
        // says (the title over a stale local one, owner, members).
        [Fact]
        public void TitleIsKeptByTheServerAndMergedBackByAllowChatInfo()
        {
            LogOn();
            Session room = StartRoomWithPeer();
            var updates = new List<TitleUpdatedEventHandlerArgs>();
            TitleUpdatedEventHandler onTitle = (sender, e) => { lock (updates) updates.Add(e); };
            ((ISession)room).TitleUpdated += onTitle;

            room.ChangeTitle("Agenda", null);
            Assert.True(Until(() => { lock (updates) return updates.Any(); }), "no TitleUpdated");
            Assert.True(updates[0].Success);
            Assert.Equal("Agenda", updates[0].Title);
            room.OriginTitle = "stale";
            Api.AllowChatInfo(new[] { room.ChatroomID });

            Assert.Equal("Agenda", room.OriginTitle);
            Assert.Equal(Api.SelfContact.UserID, room.Owner);
            Assert.Equal(2, room.ParticipantList.Count);
        }

        // Job 21: a typing state the server passes on (TypingUpdated 37) to a subscribed room
        // raises ParticipantComposing on the room's session, naming the peer.
        [Fact]
        public void PeersTypingStateRaisesParticipantComposing()
        {
            LogOn();
            Session room = StartRoomWithPeer();
            var composing = new List<ParticipantInputStateEventHandlerArgs>();
            ParticipantInputStateEventHandler onComposing = (sender, e) => { lock (composing) composing.Add(e); };
            ((ISession)room).ParticipantComposing += onComposing;
            int replies = server.Count(server.Me + " -> " + MessageKind.SubscribeTypingStatusReply);
            ((ISession)room).SubscribeTypingStatus();
            Assert.True(Until(() => server.Count(server.Me + " -> " + MessageKind.SubscribeTypingStatusReply) > replies), "no answer to the subscription");

            server.Command("type " + server.Me + " " + room.ChatroomID, "Typing sent to 1 session(s)");

            Assert.True(Until(() => { lock (composing) return composing.Any(); }), "no ParticipantComposing");
            long peer = room.ParticipantList.Single(id => id != Api.SelfContact.UserID);
            Assert.Equal(room.FindParticipant(peer).Contact.Uri, composing[0].Participant);
            Assert.Equal(IsTypingContentType.CONTENT_TEXT.ToString(), composing[0].ContentType);
        }

        // Job 24: reactions the server learns of reach the room's members as a
        // ReactionEmojiChanged notice (ReactionEmojiChangedDone on the session), and
        // GetReactionDetail brings back who reacted with what; a message key the client does not
        // have fails.
        [Fact]
        public void ReactionsArriveAsNoticeAndGetReactionDetailListsThem()
        {
            LogOn();
            Session room = StartRoomWithPeer();
            long id = ((ISession)room).SendImMessage("react to me", MessageType.Text, -1, 0);
            Assert.True(Until(() => ChatMessageStore.GetSentMessage(id) != null && ChatMessageStore.GetSentMessage(id).MsgKey != 0), "not sent");
            string key = ChatMessageStore.GetSentMessage(id).MsgKey.ToString();
            var changes = new List<ReactionEmojiChangedEventHandlerArgs>();
            ReactionEmojiChangedEventHandler onChanged = (sender, e) => { lock (changes) changes.Add(e); };
            ((ISession)room).ReactionEmojiChangedDone += onChanged;
            var details = new List<ReceivedReactionInfoDoneArgs>();
            EventHandler<ReceivedReactionInfoDoneArgs> onDetail = (sender, e) => { lock (details) details.Add(e); };
            Api.ReceivedReactionDone += onDetail;
            try
            {
                foreach (string reaction in new[] { server.Peer + " " + room.ChatroomID + " " + id + " 3", server.Me + " " + room.ChatroomID + " " + id + " 5" })
                {
                    server.Command("react " + reaction, "Reaction " + reaction + ": done");
                }

                Assert.True(Until(() => { lock (changes) return changes.Count == 2; }), "no ReactionEmojiChangedDone");
                Assert.All(changes, c => Assert.Equal(id, c.MsgId));
                Assert.Equal(new[] { 3, 5 }, changes.Select(c => c.EmojiType));
                Assert.Equal(new[] { false, true }, changes.Select(c => c.IsMine));

                Assert.True(Api.GetReactionDetail(room.ChatroomID.ToString(), key));
                Assert.False(Api.GetReactionDetail(room.ChatroomID.ToString(), "424242"));
                ReceivedReactionInfoDoneArgs detail = details.Single();
                Assert.Equal(new[] { 3, 5 }, detail.Reactions.Select(r => r.ReactionId));
                Assert.Equal(new[] { false, true }, detail.Reactions.Select(r => r.IncludeMe));
                Assert.All(detail.Reactions, r => Assert.Equal(1, r.Count));
            }
            finally
            {
                ((ISession)room).ReactionEmojiChangedDone -= onChanged;
                Api.ReceivedReactionDone -= onDetail;
            }
        }

        // A 1:1 room with the peer, started through StartChat, as its announcement adds it.
        private Session StartRoomWithPeer()
        {
            var added = new List<Session>();
            ChatroomEventHandler onAdded = (sender, e) => { lock (added) added.Add((Session)e.Session); };
            Api.ChatroomAdded += onAdded;
            try
            {
                Api.StartImSession(server.Email(server.Peer), false);
                Assert.True(Until(() => { lock (added) return added.Any(a => a.ChatroomType == ChatType.SINGLE && a.ChatroomID != TwoUsers.RoomId); }), "no room started");
                Session room = added.First(a => a.ChatroomType == ChatType.SINGLE && a.ChatroomID != TwoUsers.RoomId);
                // The room is added before the announcement's JOIN entries bring in the peer.
                Assert.True(Until(() => room.ParticipantList.Count == 2), "the peer did not join");
                return room;
            }
            finally
            {
                Api.ChatroomAdded -= onAdded;
            }
        }

        private static bool Until(Func<bool> condition)
        {
            for (int i = 0; i < 200; i++)
            {
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return condition();
        }

        // The stand-in server with two users of logins of their own and a room of both (the
        // peer's: its first member), the directory setting pointed at it and its certificate
        // trusted for the test run.
        public sealed class TwoUsers : IDisposable
        {
            internal const string Password = "secret";
            internal const long RoomId = 7;

            private readonly Process process;
            private readonly string savedDirectory = Settings.Default.GldServer_Product;
            private readonly string certificate;
            private readonly string trusted;
            private readonly List<string> lines = new List<string>();

            public TwoUsers()
            {
                string tag = Guid.NewGuid().ToString("N").Substring(0, 10);
                Me = "roomme" + tag;
                Peer = "roompeer" + tag;
                var ready = new ManualResetEventSlim();
                string args = string.Format("\"{0}\" --port 0 --user \"{1}:{3}:Me Tester\" --user \"{2}:{3}:Peer Tester\" --room {4}:{6},{5}",
                    Built("stubs", "SquareServer", "SquareServer.exe"), Email(Me), Email(Peer), Password, RoomId, Me, Peer);
                process = new Process
                {
                    StartInfo = new ProcessStartInfo("mono", args)
                    {
                        UseShellExecute = false,
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true
                    }
                };
                process.OutputDataReceived += (sender, e) =>
                {
                    Keep(e.Data);
                    if (e.Data != null && e.Data.StartsWith("Ready.", StringComparison.Ordinal))
                    {
                        ready.Set();
                    }
                };
                process.ErrorDataReceived += (sender, e) => Keep(e.Data);
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                if (!ready.Wait(TimeSpan.FromSeconds(30)))
                {
                    Dispose();
                    throw new InvalidOperationException("the stand-in server did not start: " + string.Join("\n", lines));
                }
                DirectoryUrl = Value("Directory (GLD): ");
                Settings.Default.GldServer_Product = DirectoryUrl;
                ServerInfoStore.ServerTarget = ServerTarget.Product;
                certificate = Value("Certificate: ");
                trusted = Trust(certificate);
            }

            internal string Me { get; }

            internal string Peer { get; }

            internal string DirectoryUrl { get; }

            internal string Email(string login)
            {
                return login + "@corp.example";
            }

            // The example program logged on as the peer: it sends the text to the room and logs
            // off. Returns its output.
            internal string RunPeer(string text)
            {
                var start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} {2} {3} {4} \"{5}\" \"{6}\"",
                    Built("example", "Example.exe"), DirectoryUrl, Email(Peer), Password, RoomId, text, certificate))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                using (Process example = Process.Start(start))
                {
                    string output = example.StandardOutput.ReadToEnd();
                    example.WaitForExit();
                    return output;
                }
            }

            // A line to the server's standard input (see its usage); waits up to 10 s for the
            // server's answer to it, a line with the given text.
            internal void Command(string line, string answer)
            {
                int before = Count(answer);
                process.StandardInput.WriteLine(line);
                process.StandardInput.Flush();
                for (int i = 0; i < 200 && Count(answer) <= before; i++)
                {
                    Thread.Sleep(50);
                }
                Assert.True(Count(answer) > before, "the server did not answer: " + line);
            }

            internal int Count(string text)
            {
                lock (lines)
                {
                    return lines.Count(l => l.Contains(text));
                }
            }

            public void Dispose()
            {
                try
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                        process.WaitForExit(5000);
                    }
                }
                catch (InvalidOperationException)
                {
                }
                process.Dispose();
                Settings.Default.GldServer_Product = savedDirectory;
                foreach (string file in new[] { trusted, certificate }.Where(f => f != null && File.Exists(f)))
                {
                    File.Delete(file);
                }
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                foreach (string login in new[] { Me, Peer })
                {
                    string database = Path.Combine(appData, "evlaVo", login);
                    if (Directory.Exists(database))
                    {
                        Directory.Delete(database, true);
                    }
                    string settings = Path.Combine(appData, "\\toast\\Configurations");
                    if (Directory.Exists(settings))
                    {
                        foreach (string file in Directory.GetFiles(settings, Email(login) + ".*", SearchOption.AllDirectories))
                        {
                            File.Delete(file);
                        }
                    }
                }
            }

            private void Keep(string line)
            {
                if (line != null)
                {
                    lock (lines)
                    {
                        lines.Add(line);
                    }
                }
            }

            private string Value(string prefix)
            {
                lock (lines)
                {
                    return lines.First(l => l.StartsWith(prefix, StringComparison.Ordinal)).Substring(prefix.Length).Trim();
                }
            }

            // Built beside the tests in the same configuration: tests/SquareApi.Tests/bin/CONFIG/TFM
            // -> PROJECT/bin/CONFIG/TFM/FILE.
            private static string Built(params string[] parts)
            {
                var framework = new DirectoryInfo(Path.GetDirectoryName(typeof(TwoUsers).Assembly.Location));
                DirectoryInfo configuration = framework.Parent;
                string root = configuration.Parent.Parent.Parent.Parent.FullName;
                var path = new List<string> { root };
                path.AddRange(parts.Take(parts.Length - 1));
                path.AddRange(new[] { "bin", configuration.Name, framework.Name, parts.Last() });
                return Path.Combine(path.ToArray());
            }

            // Mono's TLS layer trusts the certificates in the user's Mono trust folder, each filed
            // under the OpenSSL hash of its subject; null: it was there already.
            private static string Trust(string pem)
            {
                var start = new ProcessStartInfo("openssl", "x509 -hash -noout -in \"" + pem + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                string hash;
                using (Process openssl = Process.Start(start))
                {
                    hash = openssl.StandardOutput.ReadToEnd().Trim();
                    openssl.WaitForExit();
                }
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust");
                Directory.CreateDirectory(folder);
                byte[] content = File.ReadAllBytes(pem);
                for (int n = 0; ; n++)
                {
                    string path = Path.Combine(folder, hash + "." + n);
                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path, content);
                        return path;
                    }
                    if (File.ReadAllBytes(path).SequenceEqual(content))
                    {
                        return null;
                    }
                }
            }
        }
    }
}

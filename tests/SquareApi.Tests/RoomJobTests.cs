namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using Presence2;
    using Xunit;
    using static LogonTests.StandIn;

    // Rooms and messages (jobs 14-24) through SquareApiManager.Instance and the sessions it hands
    // out, logged on as the user of the stand-in; the other member of the fixture's room is the
    // example program in a second process, since the library keeps one log-on per process.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class RoomJobTests : LogOnPerTest
    {
        public RoomJobTests(LogonTests.StandIn server)
            : base(server)
        {
        }

        // Job 17: the peer's message reaches this client while it is on line: the static push
        // event, then the room's session (made on the fly by the first one) raises
        // InstantMessageReceived for the next.
        [Fact]
        public void MessagesOfThePeerArriveAsOnlinePushAndOnTheRoomsSession()
        {
            server.LogOn();
            var pushed = new List<ForwardOnlineMesssageReceivedEventArgs>();
            SquareApiManager.ForwardOnlineMessageReceivedEventHandler onPush = (sender, e) => { lock (pushed) pushed.Add(e); };
            SquareApiManager.ForwardOnlineMessageReceived += onPush;
            try
            {
                string first = "online " + Guid.NewGuid().ToString("N");
                Assert.Contains("(sent)", server.RunPeer(first));

                Assert.True(Until(() => { lock (pushed) return pushed.Any(); }), "no ForwardOnlineMessageReceived");
                Assert.Equal(RoomId, pushed[0].ChatroomId);
                Assert.Equal(first, pushed[0].receivedMessageEntry.Content);
                ISession session = null;
                Assert.True(Until(() => (session = ChatroomStore.FindSession(RoomId)) != null), "no session for the room");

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
                server.LogOn();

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
            server.LogOn();
            long sent = Api.Chat(RoomId, "hello peer", -1, 0, MessageType.Text);
            long refused = Api.Chat(424242, "nobody here", -1, 0, MessageType.Text);

            Assert.True(Until(() => Api.GetMessageById(sent) != null && Api.GetMessageById(refused) != null), "no answer to the sends");
            Assert.True(Api.GetMessageById(sent).Success);
            Assert.False(Api.GetMessageById(refused).Success);
            Assert.True(server.Count(server.Login + " <- " + MessageKind.ChatRequest) >= 2);
        }

        // Job 16: SendImMessage on a started 1:1 room goes out and raises SendImMessageDone for
        // the message once the server has taken it.
        [Fact]
        public void SessionSendRaisesSendImMessageDone()
        {
            server.LogOn();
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

        // Job 16: SendEdmLinkIfExist hands a link of an allowed EDM domain (the policy's) to the
        // server, which takes it; a link that names that domain only in its path is refused,
        // which the room's session reports by SendEdmLinkFailed.
        [Fact]
        public void EdmLinkOfAnAllowedDomainIsTakenAndAnotherRefused()
        {
            server.LogOn();
            Session room = StartRoomWithPeer();
            var failed = new List<SendEdmLinkFailedEventHandlerArgs>();
            SendEdmLinkFailedEventHandler onFailed = (sender, e) => { lock (failed) failed.Add(e); };
            ((ISession)room).SendEdmLinkFailed += onFailed;

            Assert.True(Api.SendEdmLinkIfExist(room.ChatroomID.ToString(), "see https://news.edm.corp.example/spring"));
            Assert.False(Api.SendEdmLinkIfExist(room.ChatroomID.ToString(), "see https://elsewhere.example/edm.corp.example"));

            Assert.True(Until(() => { lock (failed) return failed.Any(); }), "no SendEdmLinkFailed");
            Assert.Equal("SGI-20048", failed.Single().ErrorCode);
            Assert.Contains("elsewhere.example", failed[0].ErrorMsg);
        }

        // Job 15: StartImSession and StartMonologue ask the app proxy for a room (StartChat); the
        // server's announcement of each makes its session, raising ChatroomAdded, and its JOIN
        // entries bring in the members.
        [Fact]
        public void StartedRoomsAreAddedFromTheServersAnnouncement()
        {
            server.LogOn();
            var added = new List<Session>();
            ChatroomEventHandler onAdded = (sender, e) => { lock (added) if (((Session)e.Session).ChatroomID != RoomId) added.Add((Session)e.Session); };
            Api.ChatroomAdded += onAdded;
            try
            {
                Api.StartImSession(server.PeerEmail, false);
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
            server.LogOn();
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
            server.LogOn();
            long kept = Api.Chat(RoomId, "to keep", -1, 0, MessageType.Text);
            long recalled = Api.Chat(RoomId, "to recall", -1, 0, MessageType.Text);
            Assert.True(Until(() => ChatMessageStore.GetSentMessage(kept) != null && ChatMessageStore.GetSentMessage(recalled) != null), "not sent");
            int replies = server.Count(server.Login + " -> " + MessageKind.RecallMessageReply);

            Api.RecallMessage(424242, kept, false);
            Api.RecallMessage(RoomId, recalled, false);

            Assert.True(Until(() => ChatMessageStore.GetSentMessage(recalled).Recalled), "not recalled");
            Assert.True(Until(() => server.Count(server.Login + " -> " + MessageKind.RecallMessageReply) >= replies + 2), "no answer to both recalls");
            Assert.False(ChatMessageStore.GetSentMessage(kept).Recalled);
        }

        // Job 19: ReadAck on the room's session tells the server the peer's message was read and
        // marks the received message acked; GetAllReadAck then hands the room's read mark back.
        [Fact]
        public void ReadAckMarksTheReceivedMessageAckedAndComesBackAsReadMark()
        {
            server.LogOn();
            string text = "read me " + Guid.NewGuid().ToString("N");
            server.RunPeer(text);
            ReceivedMessageEntry received = null;
            Assert.True(Until(() => (received = ChatMessageStore.ReceivedMessageStorage.Values.FirstOrDefault(m => m.Content == text)) != null), "not received");
            Session session = ChatroomStore.FindSession(RoomId);
            ReadAckDispatcher.ReadAckWaterMarks.Clear();

            session.ReadAck(received.MessageId);
            Assert.True(Until(() => ChatMessageStore.GetReceivedMessage(received.MessageId).Acked), "not acked");
            SquareApiManager.GetAllReadAck();

            WaterMark mark = null;
            Assert.True(Until(() => ReadAckDispatcher.ReadAckWaterMarks.TryGetValue(RoomId, out mark)), "no read mark");
            Assert.Equal(received.SentTime, mark.Timestamp);
        }

        // Job 19: ReadAckInfo (BatchRequest2) tells the server that the listed room is read up to
        // its latest message; GetAllReadAck then hands that read mark back.
        [Fact]
        public void ReadAckInfoMarksTheRoomReadOnTheServer()
        {
            server.LogOn();
            string text = "read all " + Guid.NewGuid().ToString("N");
            server.RunPeer(text);
            ReceivedMessageEntry received = null;
            Assert.True(Until(() => (received = ChatMessageStore.ReceivedMessageStorage.Values.FirstOrDefault(m => m.Content == text)) != null), "not received");
            ReadAckDispatcher.ReadAckWaterMarks.Clear();

            Assert.True(Api.ReadAckInfo(new List<Dictionary<string, string>> { new Dictionary<string, string> { [StringResources.ReadPrefixedString(20007)] = RoomId.ToString() } }));
            SquareApiManager.GetAllReadAck();

            WaterMark mark = null;
            Assert.True(Until(() => ReadAckDispatcher.ReadAckWaterMarks.TryGetValue(RoomId, out mark)), "no read mark");
            Assert.Equal(received.SentTime, mark.Timestamp);
        }

        // Job 18: the room's history on the server brings back a received message deleted
        // locally, but only when asked for messages up to the present, not before its time.
        [Fact]
        public void HistoryBringsBackADeletedMessage()
        {
            server.LogOn();
            string text = "history " + Guid.NewGuid().ToString("N");
            server.RunPeer(text);
            ReceivedMessageEntry received = null;
            Assert.True(Until(() => (received = ChatMessageStore.ReceivedMessageStorage.Values.FirstOrDefault(m => m.Content == text)) != null), "not received");
            long id = received.MessageId;
            Func<bool> gone = () => ChatMessageStore.GetReceivedMessage(id) == null || ChatMessageStore.GetReceivedMessage(id).Deleted;
            ((ISession)ChatroomStore.FindSession(RoomId)).DeleteMessage(id);
            Assert.True(gone());

            Api.GetChatMessages(RoomId, received.SentTime, 50);
            Assert.True(gone());
            Api.GetChatMessages(RoomId, 0, 50);

            Assert.False(gone());
            Assert.Equal(text, ChatMessageStore.GetReceivedMessage(id).Content);
        }

        // Job 18: the messages sent in a room are read back from the room's cache: the newest ones
        // by number, as text messages (past the room's JOIN notice) and as its sent messages.
        [Fact]
        public void SentMessagesAreReadBackFromTheRoomsCache()
        {
            server.LogOn();
            ISession room = StartRoomWithPeer();
            long[] ids = Enumerable.Range(0, 3).Select(i => room.SendImMessage("cached " + i, MessageType.Text, -1, 0)).ToArray();
            Assert.True(Until(() => ids.All(id => ChatMessageStore.GetSentMessage(id) != null)), "not sent");

            Assert.Equal(ids, room.GetCachedMessages(3).Select(m => m.MessageId).OrderBy(id => id));
            Assert.Empty(ids.Except(room.GetCachedTextMessagesByKeyword("cached").Select(m => m.MessageId)));
            Assert.Empty(ids.Except(room.GetCachedSentMessageByChatRoom().Select(m => m.MessageId)));
        }

        // Job 18: ChatStore asks the server to export a room of the user, from a start to an end
        // time; a room the user is not in is refused.
        [Fact]
        public void ChatStoreExportsOnlyARoomOfTheUser()
        {
            server.LogOn();
            string now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();

            Assert.True(Api.ChatStore(RoomId.ToString(), "7", "Y", "0", now));
            Assert.False(Api.ChatStore("424242", "7", "Y", "0", now));
        }

        // Jobs 18 and 20: a message reserved for later waits on the server, which lists it to
        // GetChatReverveMessages (here for a device that does not have it yet); recalled before
        // its time, it is marked recalled and no longer listed.
        [Fact]
        public void ReservedMessageWaitsOnTheServerUntilRecalled()
        {
            server.LogOn();
            long at = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeMilliseconds();
            long id = Api.Chat(RoomId, "for later", -1, 0, at, MessageType.Reserve);
            Assert.True(Until(() => ChatMessageStore.GetSentMessage(id) != null), "not sent");

            Assert.True(ChatMessageStore.SentMessageStorage.Remove(id));
            Api.GetChatReverveMessages(RoomId);
            Assert.NotNull(ChatMessageStore.GetSentMessage(id));
            Assert.Equal(at, ChatMessageStore.GetSentMessage(id).ReservedTime);
            Assert.Equal("for later", ChatMessageStore.GetSentMessage(id).Content);

            Api.RecallMessage(RoomId, id, true);
            Assert.True(Until(() => ChatMessageStore.GetSentMessage(id).Recalled), "not recalled");
            Assert.True(ChatMessageStore.SentMessageStorage.Remove(id));
            Api.GetChatReverveMessages(RoomId);
            Assert.Null(ChatMessageStore.GetSentMessage(id));
        }

        // Job 18: a reserved message is not in the room's history before its time, and is from
        // then on (looked at from a device that does not have it yet).
        [Fact]
        public void ReservedMessageJoinsTheRoomsHistoryAtItsTime()
        {
            server.LogOn();
            long at = DateTimeOffset.UtcNow.AddSeconds(2).ToUnixTimeMilliseconds();
            long id = Api.Chat(RoomId, "soon", -1, 0, at, MessageType.Reserve);
            Assert.True(Until(() => ChatMessageStore.GetSentMessage(id) != null), "not sent");
            Assert.True(ChatMessageStore.SentMessageStorage.Remove(id));
            Api.GetChatMessages(RoomId, 0, 50);
            Assert.Null(ChatMessageStore.GetSentMessage(id));

            Assert.True(Until(() =>
            {
                Api.GetChatMessages(RoomId, 0, 50);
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
            server.LogOn();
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
            server.LogOn();
            Session mine = StartRoomWithPeer();
            var ends = new List<EndImSessionEventHandlerArgs>();
            EndImSessionDoneEventHandler onEnd = (sender, e) => { lock (ends) ends.Add(e); };
            ((ISession)mine).EndImSessionDone += onEnd;
            int replies = server.Count(server.Login + " -> " + MessageKind.DestroyChatroomReply);

            Api.DestroyChatroom(RoomId);
            Api.DestroyChatroom(mine.ChatroomID);

            Assert.True(Until(() => { lock (ends) return ends.Any(); }), "no EndImSessionDone");
            Assert.True(ends[0].Success);
            Assert.True(Until(() => ChatroomStore.FindSession(mine.ChatroomID) == null), "the room stayed in the store");
            Assert.True(Until(() => server.Count(server.Login + " -> " + MessageKind.DestroyChatroomReply) >= replies + 2), "no answer to both");
            long still = Api.Chat(RoomId, "still here", -1, 0, MessageType.Text);
            Assert.True(Until(() => Api.GetMessageById(still) != null), "no answer to the send");
            Assert.True(Api.GetMessageById(still).Success);
        }

        // Job 14: the favourite mark of a room is kept by the server: set, it raises
        // AddFavoriteChatroom; a mark lost locally comes back from GetFavoriteChatroomList; dropped,
        // it raises DelFavoriteChatroom.
        [Fact]
        public void FavouriteMarkIsKeptByTheServer()
        {
            server.LogOn();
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
            server.LogOn();
            long id = Api.Chat(RoomId, "keep in mind", -1, 0, MessageType.Text);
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
                regist.Invoke(Api, new object[] { Api.SelfContact.UserID, RoomId, id, null });
                regist.Invoke(Api, new object[] { Api.SelfContact.UserID, 424242L, refused, null });

                Assert.True(Until(() => { lock (pushes) lock (errors) return pushes.Any() && errors.Any(); }), "pushes " + pushes.Count + ", errors " + errors.Count);
                Assert.Equal(ImportantMessageRequestType.REGIST, pushes[0].RequestType);
                Assert.Equal(RoomId, pushes[0].ChatroomId);
                Assert.Equal(id, pushes[0].MsgId);
                Assert.True(ImportantMessageStore.IsMessageSaved(id));
                Assert.Equal(TcpResultCode.CHATROOM_NOT_EXIST, errors.Single().ResultCode);

                long alarm = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeMilliseconds();
                Api.AlarmRegistImportantMessage(Api.SelfContact.UserID, RoomId, id, alarm);
                Assert.True(Until(() => { lock (pushes) return pushes.Count == 2; }), "no alarm notice");
                Assert.Equal(ImportantMessageRequestType.ALARM_REGIST, pushes[1].RequestType);
                Assert.Equal(alarm, pushes[1].AlarmTime);
                Api.CancelImportantMessage(Api.SelfContact.UserID, RoomId, id);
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
            server.LogOn();
            Session room = StartRoomWithPeer();
            var updates = new List<TitleUpdatedEventHandlerArgs>();
            TitleUpdatedEventHandler onTitle = (sender, e) => { lock (updates) updates.Add(e); };
            ((ISession)room).TitleUpdated += onTitle;

            room.ChangeTitle("Agenda", null);
            Assert.True(Until(() => { lock (updates) return updates.Any(); }), "no TitleUpdated");
            Assert.True(updates[0].Success);
            Assert.Equal("Agenda", updates[0].Title);
            Assert.Equal("Agenda", room.Title);
            room.OriginTitle = "stale";
            Api.AllowChatInfo(new[] { room.ChatroomID });

            Assert.Equal("Agenda", room.OriginTitle);
            Assert.Equal(Api.SelfContact.UserID, room.Owner);
            Assert.Equal(2, room.ParticipantList.Count);
        }

        // Job 22: a room's notice set through ChangeChatroomMeta is kept by the server:
        // GetAnnouncement without a notice here asks the server for it (GetChatAnnouncementRequest);
        // once an empty notice has cleared it, there is none.
        [Fact]
        public void NoticeIsKeptByTheServerForGetAnnouncement()
        {
            server.LogOn();
            ISession room = StartRoomWithPeer();

            room.AddAnnouncement("Agenda at ten", "Agenda");
            Assert.True(Until(() => room.GetAnnouncement() != null), "no notice");
            room.RemoveAnnouncement();
            ChatroomAnnouncementPersistanceEntry notice = room.GetAnnouncement();
            Assert.Equal("Agenda at ten", notice?.Noti);
            Assert.Equal(Api.SelfContact.UserID, notice.Publisher);

            room.AddAnnouncement(string.Empty, string.Empty);
            Assert.True(Until(() => room.GetAnnouncement()?.Noti == string.Empty), "not cleared");
            room.RemoveAnnouncement();
            Assert.Null(room.GetAnnouncement());
        }

        // Job 21: subscribing to a room's typing states and sending one's own reach the server,
        // which answers the subscription; a typing state it passes on (TypingUpdated 37) then
        // raises ParticipantComposing on the room's session, naming the peer.
        [Fact]
        public void TypingSubscriptionAndStatesReachTheServerAndThePeersRaiseParticipantComposing()
        {
            server.LogOn();
            Session room = StartRoomWithPeer();
            var composing = new List<ParticipantInputStateEventHandlerArgs>();
            ParticipantInputStateEventHandler onComposing = (sender, e) => { lock (composing) composing.Add(e); };
            ((ISession)room).ParticipantComposing += onComposing;
            string me = server.Login + " ";
            int replies = server.Count(me + "-> " + MessageKind.SubscribeTypingStatusReply), typing = server.Count(me + "<- " + MessageKind.IsTyping);

            ((ISession)room).SubscribeTypingStatus();
            room.SendComposingState();
            room.SendIdleState();

            Assert.True(Until(() => server.Count(me + "-> " + MessageKind.SubscribeTypingStatusReply) > replies), "no answer to the subscription");
            Assert.True(Until(() => server.Count(me + "<- " + MessageKind.IsTyping) >= typing + 2), "the typing states did not arrive");
            server.Command("type " + server.Login + " " + room.ChatroomID, "Typing sent to 1 session(s)");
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
            server.LogOn();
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
                foreach (string reaction in new[] { server.Peer + " " + room.ChatroomID + " " + id + " 3", server.Login + " " + room.ChatroomID + " " + id + " 5" })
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

        // Issue 9: a name the user gives itself changes its own profile; the server tells its
        // devices with a nickname_change notification, which the client acks before it reads
        // its profile again.
        [Fact]
        public void OwnNicknameChangeIsNotifiedAndTheProfileReadAgain()
        {
            server.LogOn();
            long self = RegistrationInfoStore.SelfUserID;
            string acked = server.Login + " <- " + MessageKind.NotificationReply, read = "/" + nameof(GetProfileRequest);
            int acks = server.Count(acked), reads = server.Count(read);

            Assert.True(Api.UpdateByName(self, "Myself"));

            Assert.True(Until(() => server.Count(acked) > acks), "the notification was not acked");
            Assert.True(Until(() => server.Count(read) > reads), "the profile was not read again");
            Assert.True(Until(() => ProfileStore.GetProfile(self)?.byname == "Myself"), "the profile read is not stored");
        }

        // Issue 9: an operator's announcement reaches the users on line as a notification, which
        // the client acks and shows as a message of its room 100.
        [Fact]
        public void AnnouncementArrivesAsMessageOfRoom100()
        {
            server.LogOn();
            string acked = server.Login + " <- " + MessageKind.NotificationReply, text = "notice " + Guid.NewGuid().ToString("N");
            int acks = server.Count(acked);

            server.Command("announce " + text, "Announcement sent to 1 chat connection(s)");

            Assert.True(Until(() => server.Count(acked) > acks), "the notification was not acked");
            Session room = null;
            Assert.True(Until(() => (room = ChatroomStore.FindSession(100L)) != null && room.LastMsgBody == text), "no message in room 100");
            Assert.Equal(text, Api.GetMessageById(room.LastMsgId).Content);
        }

        // Job 15: group and broadcast rooms go over the chat channel (CreateChatroom 8/9):
        // StartConferenceDone brings each room under the server's id with the members; an address
        // that names no contact is left out.
        [Fact]
        public void GroupAndBroadcastRoomsAreCreatedWithTheKnownMembers()
        {
            server.LogOn();
            string third = NewUser();

            Session group = Created(() => Api.CreateChatroomForGroup(new[] { server.PeerEmail, third, "nobody@corp.example" }, "local-group", false, "Group"));
            Session broadcast = Created(() => Api.CreateChatroomForBroadcast(new[] { server.PeerEmail, third }, false, "Broadcast"));

            Assert.Equal(ChatType.GROUP, group.ChatroomType);
            Assert.Equal(ChatType.BROADCAST, broadcast.ChatroomType);
            Assert.Equal("local-group", group.LocalConferenceID);
            Assert.All(new[] { group, broadcast }, r => Assert.Same(r, ChatroomStore.FindSession(r.ChatroomID)));
            Assert.All(new[] { group, broadcast }, r => Assert.Equal(3, r.ParticipantList.Distinct().Count()));
        }

        // Job 15: StartConference asks the app proxy for a room of several invitees (StartChat);
        // the server's announcement adds it as a group room with all of them.
        [Fact]
        public void StartedConferenceIsAddedAsGroupRoom()
        {
            server.LogOn();
            string third = NewUser();
            var added = new List<Session>();
            ChatroomEventHandler onAdded = (sender, e) => { lock (added) added.Add((Session)e.Session); };
            Api.ChatroomAdded += onAdded;
            try
            {
                Api.StartConference("local", new[] { server.PeerEmail, third }, false, "Meeting");

                Session room = null;
                Assert.True(Until(() => { lock (added) return (room = added.FirstOrDefault(a => a.ChatroomType == ChatType.GROUP)) != null; }), "no group room added");
                Assert.True(Until(() => room.ParticipantList.Count == 3), "members: " + room.ParticipantList.Count);
            }
            finally
            {
                Api.ChatroomAdded -= onAdded;
            }
        }

        // Job 22: Invite (24/25) brings users into a group room: ParticipantInvited and
        // ParticipantAdded name the new ones, an address that names no contact is left out.
        [Fact]
        public void InviteAddsTheKnownInviteesToTheRoom()
        {
            server.LogOn();
            IConference room = Created(() => Api.CreateChatroomForGroup(new[] { server.PeerEmail }, "local", false));
            string third = NewUser(), fourth = NewUser();
            var invited = new List<ConferenceParticipantEventHandlerArgs>();
            var added = new List<SessionParticipantEventHandlerArgs>();
            ConferenceParticipantInvitedEventHandler onInvited = (sender, e) => { lock (invited) invited.Add(e); };
            ConferenceParticipantAddedEventHandler onAdded = (sender, e) => { lock (added) added.Add(e); };
            room.ParticipantInvited += onInvited;
            room.ParticipantAdded += onAdded;

            room.Invite(new[] { third, "nobody@corp.example", fourth }, null, -1, string.Empty, null);

            Assert.True(Until(() => { lock (invited) lock (added) return invited.Any() && added.Any(); }), "no ParticipantInvited/Added");
            Assert.Equal(new[] { third, fourth }, invited.Single().Invitees.Select(p => p.Uri));
            Assert.Equal(Api.SelfContact.UserID, ((Participant)invited[0].Inviter)._userID);
            Assert.True(added.Single().IsNewParticipant);
            Assert.Equal(4, room.Participants.Count);
        }

        // Job 22: EscalateToConference invites into a 1:1 room, which becomes a group room kept
        // under its id (ChangeImToConferenceSession).
        [Fact]
        public void EscalatedRoomBecomesAGroupUnderItsId()
        {
            server.LogOn();
            Session room = StartRoomWithPeer();
            var changed = new List<ChangeImToConferenceSessionEventHandlerArgs>();
            ChangeImToConferenceSessionEventHandler onChanged = (sender, e) => { lock (changed) changed.Add(e); };
            Api.ChangeImToConferenceSession += onChanged;
            try
            {
                ((ISession)room).EscalateToConference("escalated", new[] { NewUser() });

                Assert.True(Until(() => { lock (changed) return changed.Any(); }), "no ChangeImToConferenceSession");
                Assert.Same(room, changed[0].ConferenceSession);
                Assert.Equal(ChatType.GROUP, room.ChatroomType);
                Assert.True(room.IsEscalation);
                Assert.Equal(3, room.ParticipantList.Count);
            }
            finally
            {
                Api.ChangeImToConferenceSession -= onChanged;
            }
        }

        // Job 22: the owner removes a member (RemoveMember 26/27): ParticipantExpelled names it and
        // it leaves the room, as it does on the server (AllowChatInfo merges the server's members).
        [Fact]
        public void RemovedMemberIsExpelledFromTheRoom()
        {
            server.LogOn();
            string third = NewUser();
            IConference room = Created(() => Api.CreateChatroomForGroup(new[] { server.PeerEmail, third }, "local", false));
            var expelled = new List<SessionParticipantExpelledEventHandlerArgs>();
            ConferenceParticipantExpelledEventHandler onExpelled = (sender, e) => { lock (expelled) expelled.Add(e); };
            room.ParticipantExpelled += onExpelled;
            IContact gone = room.Participants.Single(p => p.Uri == third).Contact;

            room.Remove(new[] { gone });

            Assert.True(Until(() => { lock (expelled) return expelled.Any(); }), "no ParticipantExpelled");
            Assert.Equal(third, expelled.Single().Participant.Uri);
            Assert.Equal(Api.SelfContact.UserID, expelled[0].RequestUserID);
            Assert.DoesNotContain(room.Participants, p => p.Uri == third);
            Api.AllowChatInfo(new[] { ((Session)room).ChatroomID });
            Assert.Equal(2, room.Participants.Count);
        }

        // Job 22: another member leaves the room (EndChat 22/23, here as the server's "leave"): its
        // Leave notice makes the room raise ParticipantRemoved naming it, and it leaves the members.
        [Fact]
        public void MemberWhoLeavesIsRemovedFromTheRoom()
        {
            server.LogOn();
            string third = NewUser();
            IConference room = Created(() => Api.CreateChatroomForGroup(new[] { server.PeerEmail, third }, "local", false));
            var removed = new List<SessionParticipantEventHandlerArgs>();
            ConferenceParticipantRemovedEventHandler onRemoved = (sender, e) => { lock (removed) removed.Add(e); };
            room.ParticipantRemoved += onRemoved;
            string leave = third.Split('@')[0] + " " + ((Session)room).ChatroomID;

            server.Command("leave " + leave, "Leave " + leave + ": done");

            Assert.True(Until(() => { lock (removed) return removed.Any(); }), "no ParticipantRemoved");
            Assert.Equal(third, removed.Single().Uris.Single());
            Assert.Equal(ParticipantLeaveCause.Leave, removed[0].Cause);
            Assert.Equal(2, room.Participants.Count);
        }

        // Job 14: GetChatInfoList brings a room the server has for the user, unknown here till
        // then, into ChatroomStore with its members, raising ChatroomAdded; the known room 7 stays.
        [Fact]
        public void ChatInfoListAddsTheServersRoomWithItsMembers()
        {
            server.LogOn();
            const long id = 70;
            string third = NewUser();
            server.Command("room " + id + ":" + server.Login + "," + server.Peer + "," + third.Split('@')[0], "Added room " + id);
            var added = new List<Session>();
            var sync = new List<string>();
            ChatroomEventHandler onAdded = (sender, e) => { lock (added) added.Add((Session)e.Session); };
            EventHandler onStart = (sender, e) => { lock (sync) sync.Add("start"); }, onDone = (sender, e) => { lock (sync) sync.Add("done"); };
            Api.ChatroomAdded += onAdded;
            Api.ChatroomSyncStart += onStart;
            Api.ChatroomSyncDone += onDone;
            try
            {
                Assert.Null(ChatroomStore.FindSession(id));

                Assert.True(Api.GetChatInfoList(false));
                Assert.True(Until(() => { lock (sync) return sync.Count == 2; }), "no ChatroomSyncStart and ChatroomSyncDone");
                Assert.Equal(new[] { "start", "done" }, sync);

                Session room = ChatroomStore.FindSession(id);
                Assert.Equal(new[] { id }, added.Select(a => a.ChatroomID));
                Assert.Same(room, added[0]);
                Assert.Equal(ChatType.GROUP, room.ChatroomType);
                Assert.Equal(3, room.ParticipantList.Count);
                Assert.NotNull(ChatroomStore.FindSession(RoomId));
            }
            finally
            {
                Api.ChatroomAdded -= onAdded;
                Api.ChatroomSyncStart -= onStart;
                Api.ChatroomSyncDone -= onDone;
            }
        }

        // A user of its own for the test, added to the server; returns its address.
        private string NewUser()
        {
            string login = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            server.Command("user " + login + "@corp.example:" + Password + ":" + login, "Added user " + login);
            return login + "@corp.example";
        }

        // The room a creation over the chat channel brings with StartConferenceDone.
        private Session Created(Action create)
        {
            var done = new List<ConferenceEventArgs>();
            StartConferenceDoneEventHandler onDone = (sender, e) => { lock (done) done.Add(e); };
            Api.StartConferenceDone += onDone;
            try
            {
                create();
                Assert.True(Until(() => { lock (done) return done.Any(); }), "no StartConferenceDone");
                Assert.True(done[0].Success);
                return (Session)done[0].Conference;
            }
            finally
            {
                Api.StartConferenceDone -= onDone;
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
                Api.StartImSession(server.PeerEmail, false);
                Assert.True(Until(() => { lock (added) return added.Any(a => a.ChatroomType == ChatType.SINGLE && a.ChatroomID != RoomId); }), "no room started");
                Session room = added.First(a => a.ChatroomType == ChatType.SINGLE && a.ChatroomID != RoomId);
                // The room is added before the announcement's JOIN entries bring in the peer.
                Assert.True(Until(() => room.ParticipantList.Count == 2), "the peer did not join");
                return room;
            }
            finally
            {
                Api.ChatroomAdded -= onAdded;
            }
        }
    }
}

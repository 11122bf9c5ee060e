// Stand-in server for the messenger's servers, written from the library's callers: the chat
// gateway. TLS over TCP, frames of [flag 0][1-byte MessageKind][4-byte big-endian length][payload],
// the payload AES-CBC encrypted with the device's keys from the GetKeys reply (the channel-auth key
// for channel auth, the message key for the rest) over the library's protobuf messages.
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Security;
    using System.Net.Sockets;
    using System.Security.Authentication;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using Google.ProtocolBuffers;
    using Presence2;

    internal sealed class ChatGateway : IDisposable
    {
        private const int UnreadPageSize = 50;

        private readonly State state;
        private readonly X509Certificate2 certificate;
        private readonly TcpListener listener;
        private readonly List<ChatSession> sessions = new List<ChatSession>();
        private long nextPushId;
        private Timer releaser;

        internal ChatGateway(State state, X509Certificate2 certificate, int port)
        {
            this.state = state;
            this.certificate = certificate;
            listener = new TcpListener(IPAddress.Loopback, port);
            state.Announce = Announce;
            state.AlternativePush = PushAlternative;
            state.Notify = (user, type) => Notify(user, type, u => string.Empty);
        }

        internal int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        internal void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "SquareServer chat gateway" }.Start();
            releaser = new Timer(_ => Release(), null, 500, 500);
        }

        // Reserved messages whose time has come go to the room like any other, from the server to
        // the members but the sender.
        private void Release()
        {
            var deliveries = new List<Tuple<ChatSession, Message>>();
            lock (state.Lock)
            {
                foreach (Message message in state.Reserved.Where(m => m.ReservedTime <= State.Now).ToList())
                {
                    state.Reserved.Remove(message);
                    Room room;
                    if (!state.Rooms.TryGetValue(message.RoomId, out room))
                    {
                        continue;
                    }
                    room.Messages.Add(message);
                    Deliver(message, room.Members.Where(m => m != message.Sender), deliveries);
                }
            }
            foreach (var delivery in deliveries)
            {
                try
                {
                    delivery.Item1.ForwardOnline(delivery.Item2);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    // That session is closing; its user gets the message with the next log-on's
                    // history.
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
            releaser?.Dispose();
            lock (sessions)
            {
                sessions.ForEach(s => s.Close());
            }
        }

        // Ends the chat connections of the user at the TCP level, without a TLS close alert: the
        // session's read then ends and closes the socket. Returns how many there were.
        internal int Drop(string login)
        {
            List<ChatSession> dropped;
            lock (sessions)
            {
                dropped = sessions.Where(s => string.Equals(s.User.Login, login, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            dropped.ForEach(s => s.Shutdown());
            return dropped.Count;
        }

        // A typing state as the server passes it on (TypingUpdated 37): the user's sessions that
        // subscribed to the room hear that the room's first other member is composing. Returns how
        // many sessions heard it.
        internal int Type(string login, long roomId)
        {
            List<ChatSession> listeners;
            long sender;
            lock (state.Lock)
            {
                Room room;
                User user = state.FindUser(login);
                if (user == null || !state.Rooms.TryGetValue(roomId, out room) || !room.Members.Contains(user.Id))
                {
                    return 0;
                }
                sender = room.Members.FirstOrDefault(m => m != user.Id);
                lock (sessions)
                {
                    listeners = sessions.Where(s => s.User.Id == user.Id && s.Subscribed(roomId)).ToList();
                }
            }
            foreach (ChatSession listener in listeners)
            {
                listener.Send(MessageKind.TypingUpdated, TypingUpdated.CreateBuilder().SetRequestId(NextPushId()).SetChatroomId(roomId).SetSender(sender)
                    .SetState(TcpMessageConstants.ActionComposing).SetContentType(IsTypingContentType.CONTENT_TEXT).Build());
            }
            return listeners.Count;
        }

        // The user leaves the room as by its own EndChat, with no connection of its own; false
        // when it is no member.
        internal bool Leave(string login, long roomId)
        {
            var deliveries = new List<Tuple<ChatSession, Message>>();
            User user;
            lock (state.Lock)
            {
                user = state.FindUser(login);
            }
            bool done = user != null && new ChatSession(this, null, user).Leave(roomId, deliveries) == TcpResultCode.SUCCESS;
            deliveries.ForEach(d => d.Item1.ForwardOnline(d.Item2));
            return done;
        }

        // Sends each chat connection of the user a server push (a ConnectionReset with the cause,
        // or that many ClientEchoes in one write); returns how many there were.
        internal int Push(string login, ConnectionResetCause? reset, int echoes = 1)
        {
            List<ChatSession> online;
            lock (sessions)
            {
                online = sessions.Where(s => string.Equals(s.User.Login, login, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            online.ForEach(s => s.Push(reset, echoes));
            return online.Count;
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var session = new ChatSession(this, client);
                new Thread(session.Run) { IsBackground = true, Name = "SquareServer chat session" }.Start();
            }
        }

        // A message of the server to all members of a room: at once to their sessions, or kept
        // for their next GetAllUnreadMessage. Called under the state lock.
        private void Announce(Room room, Message message)
        {
            var deliveries = new List<Tuple<ChatSession, Message>>();
            Deliver(message, room.Members, deliveries);
            deliveries.ForEach(d => d.Item1.ForwardOnline(d.Item2));
        }

        // Hands a message to the sessions of the receivers that are on line and keeps it for
        // the others' next GetAllUnreadMessage. Call under the state lock.
        private void Deliver(Message message, IEnumerable<long> receivers, List<Tuple<ChatSession, Message>> deliveries)
        {
            foreach (long member in receivers.ToList())
            {
                List<ChatSession> online;
                lock (sessions)
                {
                    online = sessions.Where(s => s.User.Id == member).ToList();
                }
                if (online.Count == 0)
                {
                    state.FindUser(member).Unread.Add(message);
                }
                deliveries.AddRange(online.Select(s => Tuple.Create(s, message)));
            }
        }

        // A signal of the server outside the message flow (AlternativePush 90, acked with 91): at
        // once to the sessions of the room's members on line, the sender's own included; nothing is
        // kept for the others. Called under the state lock.
        private void PushAlternative(Room room, Message message)
        {
            List<ChatSession> online;
            lock (sessions)
            {
                online = sessions.Where(s => room.Members.Contains(s.User.Id)).ToList();
            }
            online.ForEach(s => s.Send(MessageKind.AlternativePushRequest, AlternativePushRequest.CreateBuilder().SetRequestId(NextPushId()).SetChatroomId(room.Id)
                .SetChatType(message.ChatType).SetMsgId(message.Id).SetMsgType(message.Type).SetChatMsg(message.Text).SetSender(message.Sender).SetReceiver(s.User.Id).SetSentTime(message.SentTime).Build()));
        }

        // A notification of the server outside the rooms (Notification 95, acked with 96): to the
        // chat connections of the user, or of everyone on line, each with the content made for its
        // user. Returns how many there were.
        internal int Notify(long? userId, string contentType, Func<User, string> content)
        {
            List<ChatSession> online;
            lock (sessions)
            {
                online = sessions.Where(s => userId == null || s.User.Id == userId).ToList();
            }
            foreach (ChatSession session in online)
            {
                long id = NextPushId();
                session.Send(MessageKind.NotificationRequest, NotificationRequest.CreateBuilder().SetRequestId(id).SetNotiId(id.ToString()).SetContentType(contentType).SetContent(content(session.User)).Build());
            }
            return online.Count;
        }

        // An operator's announcement to everyone on line, as the client reads it; the client shows
        // it as a message of its room 100.
        internal int Announcement(string text)
        {
            long id, now = State.Now;
            lock (state.Lock)
            {
                id = state.NextNoticeId();
            }
            return Notify(null, "announcement", user => new AnnouncementMessageEntry { ChatType = ChatType.BROADCAST, MessageId = id, MessageType = MsgType.TEXT, ReceiverId = user.Id, SentTime = now,
                Message = new AnnouncementMessage { Type = "text", Content = text } }.ToString());
        }

        // Push request ids count from 1, far below the client's ids (file times), so a push is
        // never taken for the reply to one of the client's requests.
        private long NextPushId()
        {
            return Interlocked.Increment(ref nextPushId);
        }

        private sealed class ChatSession
        {
            private readonly ChatGateway gateway;
            private readonly TcpClient client;
            private readonly object writeLock = new object();
            private SslStream stream;
            private Device device;
            private User user;
            private List<Message> unreadPages;
            // Rooms whose typing states this session subscribed to.
            private readonly HashSet<long> typingRooms = new HashSet<long>();
            // The request id of the last ClientEcho sent, which the client's ClientEchoReply repeats.
            private long echoId;

            internal ChatSession(ChatGateway gateway, TcpClient client, User user = null)
            {
                this.gateway = gateway;
                this.client = client;
                this.user = user;
            }

            private State State
            {
                get { return gateway.state; }
            }

            internal User User
            {
                get { return user; }
            }

            internal bool Subscribed(long roomId)
            {
                return typingRooms.Contains(roomId);
            }

            internal void Close()
            {
                client.Close();
            }

            internal void Shutdown()
            {
                try
                {
                    client.Client.Shutdown(SocketShutdown.Both);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    // Closed already.
                }
            }

            internal void Run()
            {
                try
                {
                    stream = new SslStream(client.GetStream());
                    stream.AuthenticateAsServer(gateway.certificate, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                    while (true)
                    {
                        int flag = stream.ReadByte();
                        int kind = stream.ReadByte();
                        if (flag < 0 || kind < 0)
                        {
                            break;
                        }
                        byte[] length = ReadExactly(4);
                        if (BitConverter.IsLittleEndian)
                        {
                            Array.Reverse(length);
                        }
                        Handle((MessageKind)kind, ReadExactly(BitConverter.ToInt32(length, 0)));
                    }
                }
                catch (Exception e)
                {
                    if (!(e is IOException || e is ObjectDisposedException))
                    {
                        Console.WriteLine("TCP session ended: " + e);
                    }
                }
                finally
                {
                    lock (gateway.sessions)
                    {
                        gateway.sessions.Remove(this);
                    }
                    client.Close();
                    Console.WriteLine("TCP closed {0}", user == null ? "(not authenticated)" : user.Login);
                }
            }

            private byte[] ReadExactly(int count)
            {
                var buffer = new byte[count];
                for (int offset = 0; offset < count;)
                {
                    int read = stream.Read(buffer, offset, count - offset);
                    if (read <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    offset += read;
                }
                return buffer;
            }

            private void Handle(MessageKind kind, byte[] payload)
            {
                if (kind == MessageKind.ChannelAuthRequest)
                {
                    ChannelAuth(payload);
                    return;
                }
                if (device == null)
                {
                    Console.WriteLine("TCP {0} before channel auth: dropped", kind);
                    return;
                }
                byte[] plain = Decrypt(payload, device.EncryptionKey);
                IMessageLite message = TcpMessageHelper.ParseMessage(kind, plain);
                Console.WriteLine("TCP {0} <- {1}", user.Login, kind);
                switch (kind)
                {
                    case MessageKind.ServerEcho:
                        Send(MessageKind.ServerEchoReply, ServerEchoReply.CreateBuilder().SetRequestId(((ServerEcho)message).RequestId).Build());
                        break;
                    case MessageKind.GetAllUnreadMessageRequest:
                        GetAllUnread((GetAllUnreadMessageRequest)message);
                        break;
                    case MessageKind.ForwardUnreadMessageReply:
                        var ack = (ForwardUnreadMessageReply)message;
                        if (!string.IsNullOrEmpty(ack.NextPaginationKey))
                        {
                            SendUnreadPage(int.Parse(ack.NextPaginationKey));
                        }
                        break;
                    case MessageKind.ChatRequest:
                        Chat((ChatRequest)message);
                        break;
                    case MessageKind.ImportantMessageRequest:
                        // TcpMessageHelper reads only the reply of this pair.
                        Important(ImportantMessageRequest.ParseFrom(plain));
                        break;
                    case MessageKind.ForwardOnlineMessageReply:
                    case MessageKind.AlternativePushReply:
                    case MessageKind.NotificationReply:
                        break;
                    case MessageKind.AllowChatRequest:
                        AllowChat((AllowChatRequest)message);
                        break;
                    case MessageKind.CurrentTimeRequest:
                        // TcpMessageHelper reads only the reply of this pair.
                        Send(MessageKind.CurrentTimeReply, CurrentTimeReply.CreateBuilder().SetRequestId(CurrentTimeRequest.ParseFrom(plain).RequestId).SetResult(Outcome(TcpResultCode.SUCCESS)).SetCurrentTime(State.Now).Build());
                        break;
                    case MessageKind.ChangeOwnerRequest:
                        ChangeOwner((ChangeOwnerRequest)message);
                        break;
                    case MessageKind.InviteRequest:
                        Invite((InviteRequest)message);
                        break;
                    case MessageKind.RemoveMemberRequest:
                        RemoveMember((RemoveMemberRequest)message);
                        break;
                    case MessageKind.EndChatRequest:
                        EndChat((EndChatRequest)message);
                        break;
                    case MessageKind.DestroyChatroomRequest:
                        Destroy((DestroyChatroomRequest)message);
                        break;
                    case MessageKind.ChangeChatroomMetaRequest:
                        ChangeMeta((ChangeChatroomMetaRequest)message);
                        break;
                    case MessageKind.GetAllReadAckRequest:
                        GetAllReadAck((GetAllReadAckRequest)message);
                        break;
                    case MessageKind.SubscribeTypingStatus:
                        var subscribe = (SubscribeTypingStatus)message;
                        Send(MessageKind.SubscribeTypingStatusReply, SubscribeTypingStatusReply.CreateBuilder().SetRequestId(subscribe.RequestId).SetResult(Typing(subscribe.ChatroomId, true)).Build());
                        break;
                    case MessageKind.UnsubscribeTypingStatus:
                        var unsubscribe = (UnsubscribeTypingStatus)message;
                        Send(MessageKind.UnsubscribeTypingStatusReply, UnsubscribeTypingStatusReply.CreateBuilder().SetRequestId(unsubscribe.RequestId).SetResult(Typing(unsubscribe.ChatroomId, false)).Build());
                        break;
                    case MessageKind.IsTyping:
                        IsTyping((IsTyping)message);
                        break;
                    case MessageKind.CreateChatroomRequest:
                        CreateChatroom((CreateChatroomRequest)message);
                        break;
                    case MessageKind.RecallMessageRequest:
                        Recall((RecallMessageRequest)message);
                        break;
                    case MessageKind.ReadMessageRequest:
                        ReadMessage((ReadMessageRequest)message);
                        break;
                    case MessageKind.ClientEchoReply:
                        Console.WriteLine("TCP {0} echo {1}", user.Login, ((ClientEchoReply)message).RequestId == echoId ? "answered" : "unknown");
                        break;
                    case MessageKind.ChangeActiveConnectionRequest:
                        var change = (ChangeActiveConnectionRequest)message;
                        Console.WriteLine("TCP {0} active {1}", user.Login, change.IsActive);
                        Send(MessageKind.ChangeActiveConnectionReply, ChangeActiveConnectionReply.CreateBuilder().SetRequestId(change.RequestId).SetResult(Outcome(TcpResultCode.SUCCESS)).Build());
                        break;
                    default:
                        Console.WriteLine("TCP {0}: not served by this stand-in", kind);
                        break;
                }
            }

            // ChannelAuthRequestPacket is encrypted with the channel-auth key of the device it names, so
            // the key that opens it tells the device; user, device, app id and token must agree.
            private void ChannelAuth(byte[] payload)
            {
                Device named = null;
                ChannelAuthRequest request = null;
                TcpResultCode code = TcpResultCode.SUCCESS;
                lock (State.Lock)
                {
                    foreach (Device candidate in State.Devices.Values)
                    {
                        try
                        {
                            var parsed = ChannelAuthRequest.ParseFrom(Decrypt(payload, candidate.ChannelAuthKey));
                            if (parsed.DeviceId == candidate.Id && parsed.UserId == candidate.UserId)
                            {
                                named = candidate;
                                request = parsed;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // Not this device's key.
                        }
                    }
                    if (named == null)
                    {
                        Console.WriteLine("TCP channel auth with no known device key: closed");
                        Close();
                        return;
                    }
                    User owner = State.UserOfAccessToken(request.AccessToken);
                    if (request.AppId != StringResources.ReadPrefixedString(161980))
                    {
                        code = TcpResultCode.AUTH_PERMISSION_DENIED_ACCESS_TOKEN;
                    }
                    else if (owner == null)
                    {
                        code = TcpResultCode.AUTH_INVALID_ACCESS_TOKEN;
                    }
                    else if (owner.Id != named.UserId)
                    {
                        code = TcpResultCode.AUTH_INVALID_USER;
                    }
                    else
                    {
                        user = owner;
                    }
                }
                var reply = ChannelAuthReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Outcome(code)).Build();
                Write(MessageKind.ChannelAuthReply, named.ChannelAuthKey, reply);
                Console.WriteLine("TCP channel auth {0} device {1}: {2}", State.FindUser(named.UserId).Login, named.Id, code);
                if (code == TcpResultCode.SUCCESS)
                {
                    device = named;
                    lock (gateway.sessions)
                    {
                        gateway.sessions.Add(this);
                    }
                }
            }

            // GetAllUnreadMessage: the answer, then the messages kept for the user while it was
            // offline as ForwardUnreadMessage pages; each page's ack asks for the next one.
            private void GetAllUnread(GetAllUnreadMessageRequest request)
            {
                lock (State.Lock)
                {
                    unreadPages = user.Unread.ToList();
                    user.Unread.Clear();
                }
                Send(MessageKind.GetAllUnreadMessageReply, GetAllUnreadMessageReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Outcome(TcpResultCode.SUCCESS)).Build());
                SendUnreadPage(0);
            }

            private void SendUnreadPage(int start)
            {
                List<Message> all = unreadPages ?? new List<Message>();
                var page = ForwardUnreadMessage.CreateBuilder().SetRequestId(gateway.NextPushId());
                foreach (Message message in all.Skip(start).Take(UnreadPageSize))
                {
                    page.AddInboxEntries(Inbox(message, ReceiverOf(message)));
                }
                if (start + UnreadPageSize < all.Count)
                {
                    page.SetNextPaginationKey((start + UnreadPageSize).ToString());
                }
                Send(MessageKind.ForwardUnreadMessage, page.Build());
            }

            // Chat: the room must exist and have the sender as member. Each message gets the
            // server's key and time, and goes to the other members: at once to their sessions, or
            // kept for their next GetAllUnreadMessage.
            private void Chat(ChatRequest request)
            {
                var reply = ChatReply.CreateBuilder().SetRequestId(request.RequestId).SetChatroomId(request.ChatroomId);
                var deliveries = new List<Tuple<ChatSession, Message>>();
                TcpResultCode code = InRoom(request.ChatroomId, false, room =>
                {
                    foreach (ChatMessageParam param in request.ChatMessageParamsList)
                    {
                        var message = new Message
                        {
                            Key = State.NextMessageKey(),
                            Id = param.MsgId,
                            RoomId = room.Id,
                            ChatType = State.TypeOf(room),
                            Sender = user.Id,
                            Type = param.MsgType,
                            Text = param.ChatMsg,
                            SentTime = State.Now,
                            ReservedTime = param.ReservedTime,
                            Mentioned = param.MentionedUserIdsList.ToList()
                        };
                        reply.AddProcessedMessageEntries(ProcessedMessageEntry.CreateBuilder().SetMsgId(message.Id).SetSentTime(message.SentTime).SetMsgKey(message.Key));
                        // A reserved message waits on the server until its time (Release).
                        if (message.ReservedTime > message.SentTime)
                        {
                            State.Reserved.Add(message);
                            continue;
                        }
                        room.Messages.Add(message);
                        gateway.Deliver(message, room.Members.Where(m => m != user.Id), deliveries);
                    }
                    return TcpResultCode.SUCCESS;
                });
                // A refused message is still listed, without a key, so the client can mark it as
                // failed.
                if (code != TcpResultCode.SUCCESS)
                {
                    foreach (ChatMessageParam param in request.ChatMessageParamsList)
                    {
                        reply.AddProcessedMessageEntries(ProcessedMessageEntry.CreateBuilder().SetMsgId(param.MsgId).SetSentTime(State.Now));
                    }
                }
                Send(MessageKind.ChatReply, reply.SetResult(Outcome(code)).Build());
                deliveries.ForEach(d => d.Item1.ForwardOnline(d.Item2));
            }

            // ImportantMessage: marks a message of one of the user's rooms as important, drops the
            // mark, or sets or drops its alarm time.
            private void Important(ImportantMessageRequest request)
            {
                TcpResultCode code = TcpResultCode.SUCCESS;
                Message message;
                lock (State.Lock)
                {
                    Room room;
                    message = State.Rooms.TryGetValue(request.ChatroomId, out room) && room.Members.Contains(user.Id)
                        ? room.Messages.FirstOrDefault(m => m.Id == request.MsgId) : null;
                    ImportantMark mark = user.Important.FirstOrDefault(i => i.Message == message);
                    if (message == null)
                    {
                        code = room == null ? TcpResultCode.CHATROOM_NOT_EXIST : TcpResultCode.WRONG_PARAMETER_VALUE;
                    }
                    else if (request.RequestType == ImportantMessageRequestType.REGIST)
                    {
                        if (mark == null)
                        {
                            user.Important.Add(new ImportantMark { Message = message, CreateTime = State.Now });
                        }
                    }
                    else if (mark == null)
                    {
                        code = TcpResultCode.WRONG_PARAMETER_VALUE;
                    }
                    else if (request.RequestType == ImportantMessageRequestType.CANCEL)
                    {
                        user.Important.Remove(mark);
                    }
                    else if (request.RequestType == ImportantMessageRequestType.ALARM_CANCEL)
                    {
                        mark.AlarmTime = 0;
                    }
                    else if (request.RequestType != ImportantMessageRequestType.ALARM_NOTI)
                    {
                        mark.AlarmTime = request.AlarmTime;
                    }
                }
                Send(MessageKind.ImportantMessageReply, ImportantMessageReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Outcome(code)).Build());
                if (code == TcpResultCode.SUCCESS)
                {
                    NotifyImportant(request, message);
                }
            }

            // The user's devices learn of the change from a notification naming room, message,
            // the message's content and the alarm time.
            private void NotifyImportant(ImportantMessageRequest request, Message message)
            {
                List<ChatSession> own;
                Message notice;
                lock (State.Lock)
                {
                    ImportantMark mark = user.Important.FirstOrDefault(i => i.Message == message);
                    var entry = new evlaVo.Messenger.SquareApi.HttpResponseEntry.NotificationChatMessageEntry
                    {
                        Type = (evlaVo.Messenger.SquareApi.HttpResponseEntry.NotificationChatMessageEntry.NotificationType)Enum.Parse(
                            typeof(evlaVo.Messenger.SquareApi.HttpResponseEntry.NotificationChatMessageEntry.NotificationType), "IMPORTANT_MESSAGE_" + request.RequestType),
                        UserId = user.Id,
                        Data1 = message.RoomId.ToString(),
                        Data2 = message.Id.ToString(),
                        Data3 = new evlaVo.Messenger.SquareApi.ImportantMessageContentsEntry { MsgId = message.Id, MsgType = (int)message.Type, Content = message.Text, Sender = message.Sender, SentTime = message.SentTime }.ToString(),
                        Data4 = (mark == null ? 0 : mark.AlarmTime).ToString()
                    };
                    notice = new Message { Key = State.NextMessageKey(), Id = State.NextNoticeId(), RoomId = message.RoomId, ChatType = message.ChatType, Sender = user.Id, Type = MsgType.NOTI, Text = Newtonsoft.Json.JsonConvert.SerializeObject(new[] { entry }), SentTime = State.Now, Mentioned = new List<long>() };
                    lock (gateway.sessions)
                    {
                        own = gateway.sessions.Where(s => s.user.Id == user.Id).ToList();
                    }
                }
                own.ForEach(s => s.ForwardOnline(notice));
            }

            // CreateChatroom: a new room of the asked kind, owned by the user, with the receivers,
            // who hear of it from the JOIN entries of all members; a receiver that is no user
            // refuses the request.
            private void CreateChatroom(CreateChatroomRequest request)
            {
                var reply = CreateChatroomReply.CreateBuilder().SetRequestId(request.RequestId);
                var deliveries = new List<Tuple<ChatSession, Message>>();
                TcpResultCode code = TcpResultCode.SUCCESS;
                lock (State.Lock)
                {
                    if (request.ReceiversList.Any(id => State.FindUser(id) == null))
                    {
                        code = TcpResultCode.INVALID_RECEIVER;
                    }
                    else
                    {
                        Room room = State.NewRoom(request.ChatType, new[] { user.Id }.Concat(request.ReceiversList));
                        reply.SetChatroomId(room.Id).SetOwnerUserId(user.Id).SetCreateTimeMillis(State.Now);
                        Notice(room, room.Members.Select(id => new NotificationChatMessageEntry { Type = NotificationChatMessageEntry.NotificationType.JOIN, UserId = id, Data1 = State.FindUser(id).Name }), deliveries);
                    }
                }
                Send(MessageKind.CreateChatroomReply, reply.SetResult(Outcome(code)).Build());
                deliveries.ForEach(d => d.Item1.ForwardOnline(d.Item2));
            }

            // AllowChat: a member may chat in the room; the reply describes it (owner, members in
            // order, how far each member has read).
            private void AllowChat(AllowChatRequest request)
            {
                var reply = AllowChatReply.CreateBuilder().SetRequestId(request.RequestId).SetChatroomId(request.ChatroomId);
                TcpResultCode code = InRoom(request.ChatroomId, false, room =>
                {
                    Dictionary<long, long> marks;
                    State.ReadUpTo.TryGetValue(room.Id, out marks);
                    string title;
                    reply.SetOwnerUserId(State.OwnerOf(room)).SetIsAlarmOn(true).SetLastReadAckTimestamp(State.Now).SetTitle(State.RoomTitles.TryGetValue(room.Id, out title) ? title : string.Empty);
                    foreach (long member in room.Members)
                    {
                        reply.AddOrderedChatroomMemberList(ChatroomMemberStatus.CreateBuilder().SetUserId(member).SetName(State.FindUser(member).Name));
                        long read;
                        if (marks != null && marks.TryGetValue(member, out read))
                        {
                            reply.AddReadAckEntries(WaterMarkEntry.CreateBuilder().SetUserId(member).SetChatroomId(room.Id).SetTimestamp(read));
                        }
                    }
                    return TcpResultCode.SUCCESS;
                });
                Send(MessageKind.AllowChatReply, reply.SetResult(Outcome(code)).Build());
            }

            // RecallMessage: the sender takes back one of its messages; the other members get a
            // RECALL entry naming it.
            private void Recall(RecallMessageRequest request)
            {
                var deliveries = new List<Tuple<ChatSession, Message>>();
                TcpResultCode code = InRoom(request.ChatroomId, false, room =>
                {
                    Message message = room.Messages.FirstOrDefault(m => m.Id == request.MsgId && m.Sender == user.Id && !State.Recalled.Contains(m));
                    Message reserved = State.Reserved.FirstOrDefault(m => m.RoomId == room.Id && m.Id == request.MsgId && m.Sender == user.Id);
                    // A reserved message not yet sent is only taken back.
                    State.Reserved.Remove(reserved);
                    if (message != null)
                    {
                        State.Recalled.Add(message);
                        var notice = new Message { Key = State.NextMessageKey(), Id = message.Id, RoomId = room.Id, ChatType = State.TypeOf(room), Sender = user.Id, Type = MsgType.RECALL, Text = string.Empty, SentTime = State.Now, ReservedTime = message.ReservedTime, Mentioned = new List<long>() };
                        gateway.Deliver(notice, room.Members.Where(m => m != user.Id), deliveries);
                    }
                    return message == null && reserved == null ? TcpResultCode.WRONG_PARAMETER_VALUE : TcpResultCode.SUCCESS;
                });
                Send(MessageKind.RecallMessageReply, RecallMessageReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Outcome(code)).Build());
                deliveries.ForEach(d => d.Item1.ForwardOnline(d.Item2));
            }

            // ReadMessage: the user has read the room up to the named message; its sender gets a
            // READ_ACK entry with the reader as receiver.
            private void ReadMessage(ReadMessageRequest request)
            {
                var deliveries = new List<Tuple<ChatSession, Message>>();
                TcpResultCode code = InRoom(request.ChatroomId, false, room =>
                {
                    Message message = room.Messages.FirstOrDefault(m => m.Id == request.InboxEntry.MsgId);
                    if (message == null)
                    {
                        return TcpResultCode.WRONG_PARAMETER_VALUE;
                    }
                    Dictionary<long, long> marks = State.Entry(State.ReadUpTo, room.Id);
                    long earlier;
                    marks[user.Id] = Math.Max(message.SentTime, marks.TryGetValue(user.Id, out earlier) ? earlier : 0);
                    var ack = new Message { Key = State.NextMessageKey(), Id = message.Id, RoomId = room.Id, ChatType = State.TypeOf(room), Sender = message.Sender, Type = MsgType.READ_ACK, Text = string.Empty, SentTime = message.SentTime, Mentioned = new List<long>() };
                    State.Readers[ack] = user.Id;
                    gateway.Deliver(ack, new[] { message.Sender }.Where(m => m != user.Id), deliveries);
                    return TcpResultCode.SUCCESS;
                });
                Send(MessageKind.ReadMessageReply, ReadMessageReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Outcome(code)).Build());
                deliveries.ForEach(d => d.Item1.ForwardOnline(d.Item2));
            }

            // ChangeOwner: the owner hands the room to another member.
            private void ChangeOwner(ChangeOwnerRequest request)
            {
                TcpResultCode code = InRoom(request.ChatroomId, true, room =>
                {
                    if (!room.Members.Contains(request.NewOwner))
                    {
                        return TcpResultCode.WRONG_PARAMETER_VALUE;
                    }
                    State.RoomOwners[room.Id] = request.NewOwner;
                    return TcpResultCode.SUCCESS;
                });
                Send(MessageKind.ChangeOwnerReply, ChangeOwnerReply.CreateBuilder().SetRequestId(request.RequestId).SetChatroomId(request.ChatroomId).SetSentTime(State.Now).SetResult(Outcome(code)).Build());
            }

            // Invite: a member brings users into the room (those in it already are left as they
            // are); a 1:1 room becomes a group. The others, the invitees among them, hear of it
            // from a JOIN entry per invitee (and the type change); a receiver that is no user
            // refuses the request.
            private void Invite(InviteRequest request)
            {
                var deliveries = new List<Tuple<ChatSession, Message>>();
                TcpResultCode code = InRoom(request.ChatroomId, false, room =>
                {
                    if (request.InvitingMembersList.Any(id => State.FindUser(id) == null))
                    {
                        return TcpResultCode.INVALID_RECEIVER;
                    }
                    List<long> invitees = request.InvitingMembersList.Except(room.Members).Distinct().ToList();
                    room.Members.AddRange(invitees);
                    var entries = invitees.Select(id => new NotificationChatMessageEntry { Type = NotificationChatMessageEntry.NotificationType.JOIN, UserId = id, Data1 = State.FindUser(id).Name,
                        MsgBeforeInviteCode = request.HasMsgBeforeInviteCode ? request.MsgBeforeInviteCode.ToString() : null }).ToList();
                    ChatType type = State.TypeOf(room);
                    if (invitees.Count > 0 && (type == ChatType.SINGLE || type == ChatType.BROADCAST_SINGLE))
                    {
                        State.RoomTypes[room.Id] = type == ChatType.SINGLE ? ChatType.GROUP : ChatType.BROADCAST;
                        entries.Add(new NotificationChatMessageEntry { Type = NotificationChatMessageEntry.NotificationType.CHATROOM_TYPE_CHANGED_TO_GROUP, UserId = user.Id });
                    }
                    Notice(room, entries, deliveries);
                    return TcpResultCode.SUCCESS;
                });
                Send(MessageKind.InviteReply, InviteReply.CreateBuilder().SetRequestId(request.RequestId).SetChatroomId(request.ChatroomId).SetSentTime(State.Now).SetResult(Outcome(code)).Build());
                deliveries.ForEach(d => d.Item1.ForwardOnline(d.Item2));
            }

            // RemoveMember: the owner takes other members out of the room; they and the rest hear
            // of it from an Expelled entry per removed member.
            private void RemoveMember(RemoveMemberRequest request)
            {
                var deliveries = new List<Tuple<ChatSession, Message>>();
                TcpResultCode code = InRoom(request.ChatroomId, true, room =>
                {
                    if (request.RemovingMembersList.Any(m => m == user.Id || !room.Members.Contains(m)))
                    {
                        return TcpResultCode.WRONG_PARAMETER_VALUE;
                    }
                    Notice(room, request.RemovingMembersList.Distinct().Select(id => new NotificationChatMessageEntry { Type = NotificationChatMessageEntry.NotificationType.Expelled, UserId = id,
                        Data1 = user.Id.ToString(), Data2 = State.Now.ToString() }), deliveries);
                    room.Members.RemoveAll(request.RemovingMembersList.Contains);
                    return TcpResultCode.SUCCESS;
                });
                Send(MessageKind.RemoveMemberReply, RemoveMemberReply.CreateBuilder().SetRequestId(request.RequestId).SetSentTime(State.Now).SetResult(Outcome(code)).Build());
                deliveries.ForEach(d => d.Item1.ForwardOnline(d.Item2));
            }

            // A notice of the user about the room (a NOTI message of the entries) to its other
            // members. Call under the state lock.
            private void Notice(Room room, IEnumerable<NotificationChatMessageEntry> entries, List<Tuple<ChatSession, Message>> deliveries)
            {
                var notice = new Message { Key = State.NextMessageKey(), Id = State.NextNoticeId(), RoomId = room.Id, ChatType = State.TypeOf(room), Sender = user.Id, Type = MsgType.NOTI,
                    Text = Newtonsoft.Json.JsonConvert.SerializeObject(entries), SentTime = State.Now, Mentioned = new List<long>() };
                gateway.Deliver(notice, room.Members.Where(m => m != user.Id), deliveries);
            }

            // EndChat: the user leaves the listed rooms; an owner who leaves hands the room to the
            // next member, and a room nobody is left in is gone.
            private void EndChat(EndChatRequest request)
            {
                var deliveries = new List<Tuple<ChatSession, Message>>();
                TcpResultCode code = TcpResultCode.SUCCESS;
                foreach (EndChatEntry entry in request.EndChatEntriesList)
                {
                    TcpResultCode one = Leave(entry.ChatroomId, deliveries);
                    code = one == TcpResultCode.SUCCESS ? code : one;
                }
                Send(MessageKind.EndChatReply, EndChatReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Outcome(code)).Build());
                deliveries.ForEach(d => d.Item1.ForwardOnline(d.Item2));
            }

            // The user leaves one room; the members left hear of it from a Leave entry.
            internal TcpResultCode Leave(long roomId, List<Tuple<ChatSession, Message>> deliveries)
            {
                return InRoom(roomId, false, room =>
                {
                    room.Members.Remove(user.Id);
                    Notice(room, new[] { new NotificationChatMessageEntry { Type = NotificationChatMessageEntry.NotificationType.Leave, UserId = user.Id, Data1 = user.Name } }, deliveries);
                    if (room.Members.Count == 0)
                    {
                        State.Rooms.Remove(room.Id);
                    }
                    else if (State.OwnerOf(room) == user.Id)
                    {
                        State.RoomOwners[room.Id] = room.Members[0];
                    }
                    return TcpResultCode.SUCCESS;
                });
            }

            // DestroyChatroom: the owner ends the room for everyone.
            private void Destroy(DestroyChatroomRequest request)
            {
                TcpResultCode code = InRoom(request.ChatroomId, true, room =>
                {
                    State.Rooms.Remove(room.Id);
                    return TcpResultCode.SUCCESS;
                });
                Send(MessageKind.DestroyChatroomReply, DestroyChatroomReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Outcome(code)).Build());
            }

            // ChangeChatroomMeta: a member sets the room's title or its notice (an empty notice
            // clears it); the other fields are the member's own settings, kept by the client.
            private void ChangeMeta(ChangeChatroomMetaRequest request)
            {
                long now = State.Now;
                TcpResultCode code = InRoom(request.ChatroomId, false, room =>
                {
                    if (request.HasTitle)
                    {
                        State.RoomTitles[room.Id] = request.Title;
                    }
                    if (request.HasNotiMsg)
                    {
                        State.RoomNotices.Remove(room.Id);
                        if (request.NotiMsg.Length > 0)
                        {
                            State.RoomNotices[room.Id] = new MsgCtxChatNoticeResponseEntry.InternalMessage { SenderId = user.Id, Timestamp = now, Content = request.NotiMsg, ContentTrans = request.NotiMsgTrans };
                        }
                    }
                    return TcpResultCode.SUCCESS;
                });
                Send(MessageKind.ChangeChatroomMetaReply, ChangeChatroomMetaReply.CreateBuilder().SetRequestId(request.RequestId).SetChangeTimeMillis(now).SetResult(Outcome(code)).Build());
            }

            // GetAllReadAck: how far the user has read each of its rooms, as far as it changed
            // after the time the client names.
            private void GetAllReadAck(GetAllReadAckRequest request)
            {
                var reply = GetAllReadAckReply.CreateBuilder().SetRequestId(request.RequestId).SetLastReadAckTimestamp(State.Now);
                lock (State.Lock)
                {
                    foreach (Room room in State.Rooms.Values.Where(r => r.Members.Contains(user.Id)))
                    {
                        Dictionary<long, long> marks;
                        long read;
                        if (State.ReadUpTo.TryGetValue(room.Id, out marks) && marks.TryGetValue(user.Id, out read) && read > request.LastReadAckTimestamp)
                        {
                            Message last = room.Messages.LastOrDefault(m => m.SentTime <= read);
                            reply.AddMyReadAckEntries(WaterMarkEntry.CreateBuilder().SetUserId(user.Id).SetChatroomId(room.Id).SetMsgId(last == null ? 0 : last.Id).SetTimestamp(read));
                        }
                    }
                }
                Send(MessageKind.GetAllReadAckReply, reply.SetResult(Outcome(TcpResultCode.SUCCESS)).Build());
            }

            // (Un)SubscribeTypingStatus: whether this session hears of the room's members typing.
            private Result.Builder Typing(long roomId, bool subscribe)
            {
                return Outcome(InRoom(roomId, false, room =>
                {
                    if (subscribe)
                    {
                        typingRooms.Add(roomId);
                    }
                    else
                    {
                        typingRooms.Remove(roomId);
                    }
                    return TcpResultCode.SUCCESS;
                }));
            }

            // IsTyping: the other members' sessions that subscribed to the room hear of it.
            private void IsTyping(IsTyping request)
            {
                var listeners = new List<ChatSession>();
                InRoom(request.ChatroomId, false, room =>
                {
                    lock (gateway.sessions)
                    {
                        listeners.AddRange(gateway.sessions.Where(s => s.user.Id != user.Id && room.Members.Contains(s.user.Id) && s.typingRooms.Contains(room.Id)));
                    }
                    return TcpResultCode.SUCCESS;
                });
                foreach (ChatSession listener in listeners)
                {
                    listener.Send(MessageKind.TypingUpdated, TypingUpdated.CreateBuilder().SetRequestId(gateway.NextPushId()).SetChatroomId(request.ChatroomId).SetSender(user.Id)
                        .SetState(request.State).SetContentType(request.ContentType).SetRefresh(request.Refresh).Build());
                }
            }

            // A request about a room: under the state lock, the room must exist and have the user
            // as member (as owner, where asked); then the change runs and gives the outcome.
            private TcpResultCode InRoom(long roomId, bool owner, Func<Room, TcpResultCode> change)
            {
                lock (State.Lock)
                {
                    Room room;
                    if (!State.Rooms.TryGetValue(roomId, out room))
                    {
                        return TcpResultCode.CHATROOM_NOT_EXIST;
                    }
                    if (!room.Members.Contains(user.Id))
                    {
                        return TcpResultCode.USER_NOT_CHATROOM_MEMBER;
                    }
                    return owner && State.OwnerOf(room) != user.Id ? TcpResultCode.USER_NOT_CHATROOM_OWNER : change(room);
                }
            }

            private static Result.Builder Outcome(TcpResultCode code)
            {
                return Result.CreateBuilder().SetCode((int)code);
            }

            // The receiver an entry names: the reader for a READ_ACK, else the user it goes to.
            private long ReceiverOf(Message message)
            {
                long reader;
                lock (State.Lock)
                {
                    return State.Readers.TryGetValue(message, out reader) ? reader : user.Id;
                }
            }

            internal void Push(ConnectionResetCause? reset, int echoes)
            {
                if (reset.HasValue)
                {
                    Send(MessageKind.ConnectionReset, ConnectionReset.CreateBuilder().SetRequestId(gateway.NextPushId()).SetCause(reset.Value).Build());
                    return;
                }
                var pushes = new List<IMessageLite>();
                for (int i = 0; i < echoes; i++)
                {
                    echoId = gateway.NextPushId();
                    pushes.Add(ClientEcho.CreateBuilder().SetRequestId(echoId).Build());
                }
                Write(MessageKind.ClientEcho, device.EncryptionKey, pushes.ToArray());
            }

            internal void ForwardOnline(Message message)
            {
                Send(MessageKind.ForwardOnlineMessage, ForwardOnlineMessage.CreateBuilder()
                    .SetRequestId(gateway.NextPushId())
                    .SetChatroomId(message.RoomId)
                    .SetChatType(message.ChatType)
                    .SetInboxEntry(Inbox(message, ReceiverOf(message)))
                    .SetCurrentTimestamp(State.Now)
                    .Build());
            }

            private static InboxEntry Inbox(Message message, long receiver)
            {
                return InboxEntry.CreateBuilder()
                    .SetChatroomId(message.RoomId)
                    .SetMsgId(message.Id)
                    .SetMsgType(message.Type)
                    .SetChatMsg(message.Text)
                    .SetSender(message.Sender)
                    .SetReceiver(receiver)
                    .SetSentTime(message.SentTime)
                    .SetReservedTime(message.ReservedTime)
                    .SetMsgKey(message.Key)
                    .SetChatType(message.ChatType)
                    .AddRangeMentionedUserIds(message.Mentioned)
                    .Build();
            }

            internal void Send(MessageKind kind, IMessageLite message)
            {
                Write(kind, device.EncryptionKey, message);
            }

            // The frames of the messages go out in one write, and so in one TLS record.
            private void Write(MessageKind kind, string key, params IMessageLite[] messages)
            {
                var frames = new MemoryStream();
                foreach (IMessageLite message in messages)
                {
                    byte[] payload = Encrypt(message.ToByteArray(), key);
                    byte[] length = BitConverter.GetBytes(payload.Length);
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(length);
                    }
                    frames.WriteByte(0);
                    frames.WriteByte((byte)kind);
                    frames.Write(length, 0, length.Length);
                    frames.Write(payload, 0, payload.Length);
                }
                lock (writeLock)
                {
                    frames.WriteTo(stream);
                    stream.Flush();
                }
                Console.WriteLine("TCP {0} -> {1}", user == null ? "?" : user.Login, kind);
            }

            // Key layout as SecureFrameworkInterop reads it: hex; the first two thirds are the AES
            // key, the rest (from byte 32) the IV.
            private static byte[] Encrypt(byte[] data, string hexKey)
            {
                byte[] key = CryptoHelper.HexToBytes(hexKey);
                return CryptoHelper.EncryptAes(data, CryptoHelper.FirstTwoThirds(key), CryptoHelper.CopyThirdSegment(key));
            }

            private static byte[] Decrypt(byte[] data, string hexKey)
            {
                byte[] key = CryptoHelper.HexToBytes(hexKey);
                return CryptoHelper.DecryptAes(data, CryptoHelper.FirstTwoThirds(key), CryptoHelper.CopyThirdSegment(key));
            }
        }
    }
}

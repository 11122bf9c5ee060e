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

        internal ChatGateway(State state, X509Certificate2 certificate, int port)
        {
            this.state = state;
            this.certificate = certificate;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        internal int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        internal void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "SquareServer chat gateway" }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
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

            internal ChatSession(ChatGateway gateway, TcpClient client)
            {
                this.gateway = gateway;
                this.client = client;
            }

            private State State
            {
                get { return gateway.state; }
            }

            internal User User
            {
                get { return user; }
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
                        break;
                    default:
                        Console.WriteLine("TCP {0}: not served by this stand-in", kind);
                        break;
                }
            }

            // ChannelAuthRequest2 is encrypted with the channel-auth key of the device it names, so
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
                var reply = ChannelAuthReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Result.CreateBuilder().SetCode((int)code)).Build();
                Write(MessageKind.ChannelAuthReply, reply, named.ChannelAuthKey);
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
                Send(MessageKind.GetAllUnreadMessageReply, GetAllUnreadMessageReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Result.CreateBuilder().SetCode((int)TcpResultCode.SUCCESS)).Build());
                SendUnreadPage(0);
            }

            private void SendUnreadPage(int start)
            {
                List<Message> all = unreadPages ?? new List<Message>();
                var page = ForwardUnreadMessage.CreateBuilder().SetRequestId(gateway.NextPushId());
                foreach (Message message in all.Skip(start).Take(UnreadPageSize))
                {
                    page.AddInboxEntries(Inbox(message, user.Id));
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
                TcpResultCode code = TcpResultCode.SUCCESS;
                lock (State.Lock)
                {
                    Room room;
                    if (!State.Rooms.TryGetValue(request.ChatroomId, out room))
                    {
                        code = TcpResultCode.CHATROOM_NOT_EXIST;
                    }
                    else if (!room.Members.Contains(user.Id))
                    {
                        code = TcpResultCode.USER_NOT_CHATROOM_MEMBER;
                    }
                    // A refused message is still listed, without a key, so the client can mark it
                    // as failed.
                    if (code != TcpResultCode.SUCCESS)
                    {
                        foreach (ChatMessageParam param in request.ChatMessageParamsList)
                        {
                            reply.AddProcessedMessageEntries(ProcessedMessageEntry.CreateBuilder().SetMsgId(param.MsgId).SetSentTime(State.Now));
                        }
                    }
                    else
                    {
                        foreach (ChatMessageParam param in request.ChatMessageParamsList)
                        {
                            var message = new Message
                            {
                                Key = State.NextMessageKey(),
                                Id = param.MsgId,
                                RoomId = room.Id,
                                ChatType = room.Type,
                                Sender = user.Id,
                                Type = param.MsgType,
                                Text = param.ChatMsg,
                                SentTime = State.Now,
                                ReservedTime = param.ReservedTime,
                                Mentioned = param.MentionedUserIdsList.ToList()
                            };
                            room.Messages.Add(message);
                            reply.AddProcessedMessageEntries(ProcessedMessageEntry.CreateBuilder().SetMsgId(message.Id).SetSentTime(message.SentTime).SetMsgKey(message.Key));
                            foreach (long member in room.Members.Where(m => m != user.Id))
                            {
                                List<ChatSession> online;
                                lock (gateway.sessions)
                                {
                                    online = gateway.sessions.Where(s => s.user.Id == member).ToList();
                                }
                                if (online.Count == 0)
                                {
                                    State.FindUser(member).Unread.Add(message);
                                }
                                deliveries.AddRange(online.Select(s => Tuple.Create(s, message)));
                            }
                        }
                    }
                }
                Send(MessageKind.ChatReply, reply.SetResult(Result.CreateBuilder().SetCode((int)code)).Build());
                foreach (var delivery in deliveries)
                {
                    delivery.Item1.ForwardOnline(delivery.Item2);
                }
            }

            // ImportantMessage: marks a message of one of the user's rooms as important, drops the
            // mark, or sets or drops its alarm time.
            private void Important(ImportantMessageRequest request)
            {
                TcpResultCode code = TcpResultCode.SUCCESS;
                lock (State.Lock)
                {
                    Room room;
                    Message message = State.Rooms.TryGetValue(request.ChatroomId, out room) && room.Members.Contains(user.Id)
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
                Send(MessageKind.ImportantMessageReply, ImportantMessageReply.CreateBuilder().SetRequestId(request.RequestId).SetResult(Result.CreateBuilder().SetCode((int)code)).Build());
            }

            private void ForwardOnline(Message message)
            {
                Send(MessageKind.ForwardOnlineMessage, ForwardOnlineMessage.CreateBuilder()
                    .SetRequestId(gateway.NextPushId())
                    .SetChatroomId(message.RoomId)
                    .SetChatType(message.ChatType)
                    .SetInboxEntry(Inbox(message, user.Id))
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

            private void Send(MessageKind kind, IMessageLite message)
            {
                Write(kind, message, device.EncryptionKey);
            }

            private void Write(MessageKind kind, IMessageLite message, string key)
            {
                byte[] payload = Encrypt(message.ToByteArray(), key);
                byte[] length = BitConverter.GetBytes(payload.Length);
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(length);
                }
                lock (writeLock)
                {
                    stream.WriteByte(0);
                    stream.WriteByte((byte)kind);
                    stream.Write(length, 0, length.Length);
                    stream.Write(payload, 0, payload.Length);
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

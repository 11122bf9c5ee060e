namespace SquareApi.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net.Security;
    using System.Security.Cryptography;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using Presence2;
    using Xunit;

    // The chat gateway frames, [flag 0][MessageKind][4-byte big-endian length][AES-CBC payload], as
    // the send loop writes them and the receive loop hands them on. The test plays the server: it
    // cuts the key as the server does (48 bytes of hex: the first 32 the AES key, the last 16 the IV).
    [Collection("SquareApi static stores")]
    public class TcpPacketTests : IDisposable
    {
        private const string KeyHex = "000102030405060708090a0b0c0d0e0f101112131415161718191a1b1c1d1e1f"
            + "f0e1d2c3b4a5968778695a4b3c2d1e0f";
        private const long Room = 7001;

        public TcpPacketTests()
        {
            Reset();
            EncryptionKeyStore.EncryptionKey = KeyHex;
            OutgoingQueues.CreateQueues();
            RequestQueues.CreateQueue(true);
            RequestQueues.CreateQueue(false);
            // An open channel; the requests only check that there is one before they queue.
            ServerConnection.SecureStream = new SslStream(new MemoryStream());
        }

        public void Dispose()
        {
            Reset();
        }

        private static void Reset()
        {
            ServerConnection.SecureStream = null;
            OutgoingQueues.ClearQueues();
            RequestQueues.ClearQueue(true);
            RequestQueues.ClearQueue(false);
            EncryptionKeyStore.Clear();
            ChatroomStore.Clear();
            ChatMessageStore.Clear();
        }

        private static byte[] Cipher(byte[] data, bool encrypt)
        {
            byte[] material = Enumerable.Range(0, KeyHex.Length / 2).Select(i => Convert.ToByte(KeyHex.Substring(2 * i, 2), 16)).ToArray();
            using (var aes = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, Key = material.Take(32).ToArray(), IV = material.Skip(32).ToArray() })
            using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        // What the send loop does with the next queued frame: writes it to the channel.
        private static byte[] SendNext(out IStreamSerializable packet)
        {
            packet = OutgoingQueues.Dequeue();
            Assert.NotNull(packet);
            var wire = new MemoryStream();
            Assert.True(packet.TryWriteTo(wire, false));
            return wire.ToArray();
        }

        // Checks the header of one whole frame and parses its payload as the receive loop does.
        private static Google.ProtocolBuffers.IMessageLite ReadFrame(byte[] frame, MessageKind kind)
        {
            Assert.Equal(0, frame[0]);
            Assert.Equal((byte)kind, frame[1]);
            Assert.Equal(frame.Length - 6, (frame[2] << 24) | (frame[3] << 16) | (frame[4] << 8) | frame[5]);
            return TcpMessageHelper.ParseMessage(kind, Cipher(frame.Skip(6).ToArray(), false));
        }

        private static ForwardOnlineMessage Push(long requestId)
        {
            // A secure-room entry is acknowledged but not stored by the handler, which keeps this to
            // the acknowledgement.
            InboxEntry entry = InboxEntry.CreateBuilder().SetMsgId(9001).SetMsgType(MsgType.TEXT).SetChatMsg("hi").SetSender(22).SetReceiver(11).Build();
            return ForwardOnlineMessage.CreateBuilder().SetRequestId(requestId).SetChatroomId(Room)
                .SetChatType(ChatType.SECURE).SetInboxEntry(entry).Build();
        }

        [Fact]
        public void ChatGoesOutAsEncryptedChatRequestFrameWithRoomIdTypeAndText()
        {
            const string text = "안녕 hello";

            long msgId = SingletonLazy<SquareApiManager>.Instance.Chat(Room, text, 777, 0, MessageType.Text);
            IStreamSerializable packet;
            byte[] frame = SendNext(out packet);
            long requestId = ((ChatRequestPacket)packet).RequestId;
            // The chat reply is matched by the request id the frame carries.
            Assert.NotNull(AckSender.FindPendingRequest(requestId));

            var request = (ChatRequest)ReadFrame(frame, MessageKind.ChatRequest);
            Assert.Equal(requestId, TcpMessageHelper.GetRequestId(MessageKind.ChatRequest, request));
            Assert.Equal(Room, request.ChatroomId);
            ChatMessageParam param = request.ChatMessageParamsList.Single();
            Assert.Equal(777L, msgId);
            Assert.Equal(777L, param.MsgId);
            Assert.Equal(MsgType.TEXT, param.MsgType);
            Assert.Equal(text, param.ChatMsg);
        }

        [Fact]
        public void ForwardOnlineMessagePushIsAnsweredWithCode17CarryingItsRequestId()
        {
            MessagePump.HandleIncoming(MessageKind.ForwardOnlineMessage, Cipher(Push(42).ToByteArray(), true));
            QueueItem item = RequestQueues.Dequeue(true) ?? RequestQueues.Dequeue(false);
            Assert.NotNull(item);
            MessagePump.DispatchMessage(item.Destination, item.Request);

            IStreamSerializable packet;
            var reply = (ForwardOnlineMessageReply)ReadFrame(SendNext(out packet), MessageKind.ForwardOnlineMessageReply);
            Assert.Equal(42L, reply.RequestId);
            Assert.Equal(Room, reply.ChatroomId);
            Assert.True(OutgoingQueues.AllQueuesEmpty);
        }

        [Fact]
        public void PushWhoseEncryptedBodyIsCutShortIsDroppedWithoutHandlerOrAck()
        {
            byte[] body = Cipher(Push(43).ToByteArray(), true);
            Array.Resize(ref body, body.Length - 1);

            MessagePump.HandleIncoming(MessageKind.ForwardOnlineMessage, body);

            Assert.Null(RequestQueues.Dequeue(false));
            Assert.Null(RequestQueues.Dequeue(true));
            Assert.Null(AckSender.FindPendingRequest(43));
        }
    }
}

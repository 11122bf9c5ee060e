/*
 * Frames protobuf messages for a TCP stream. A request's TryWriteTo call made while Dequeued is
 * false only puts the packet on OutgoingQueues; a call made with Dequeued set writes a flag byte,
 * the message code and the payload under ServerConnection.PublicLock. Responses are read by
 * ReadFrom in a fixed order: skip the flag, read the code, read a 4-byte big-endian length, then
 * read and decrypt that many payload bytes. Subclasses swap keys through EncryptPayload or
 * DecryptPayload and parse Message by overriding ReadPayload.
 */
using System;
using System.Net.Sockets;
using System.IO;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    internal class PacketBase<T>
    {
        /// <summary>
        /// Written as the first byte of every outgoing frame; the read side skips it.
        /// </summary>
        internal const byte DefaultFlag = 0;

        /// <summary>
        /// Size of the big-endian length prefix that comes before the payload on the read side.
        /// </summary>
        internal const int LengthFieldSize = 4;


        internal byte MessageCode;

        /// <summary>
        /// On the read side this starts as the length read from the wire, and ReadPayload replaces
        /// it with the decrypted length.
        /// </summary>
        internal int PayloadLength;

        /// <summary>
        /// Holds the decrypted payload after ReadPayload; subclasses parse Message from it.
        /// </summary>
        internal byte[] PayloadBytes;

        internal T Message;

        internal long RequestId;

        public PacketBase()
        {
        }

        public PacketBase(long requestId)
        {
            this.RequestId = requestId;
        }

        /// <summary>
        /// Set once the packet has been taken off the outgoing queue; TryWriteTo only writes to
        /// the stream when this is true.
        /// </summary>
        public bool Dequeued { get; set; }
    }

    internal abstract class PacketHeader
    {
        internal const byte DefaultFlag = 0;

        internal const int LengthFieldSize = 4;

        internal byte MessageCode;

        internal int PayloadLength;

        internal byte[] PayloadBytes;
    }

    internal partial class RequestPacket<T> : PacketBase<T>, IStreamSerializable where T : Google.ProtocolBuffers.IMessage<T>
    {
        public RequestPacket(long requestId)
            : base(requestId)
        {
        }

        /// <summary>
        /// Returns false only when an exception is caught. A packet that was merely enqueued, or a
        /// dequeued packet with a null stream, returns true without writing anything.
        /// </summary>
        public virtual bool TryWriteTo(Stream output, bool highPriority = false)
        {
            bool result = true;
            try
            {
                if (!this.Dequeued)
                {
                    // The enqueue result only affects logging: false is logged as "(zipped)".
                    bool enqueued = OutgoingQueues.EnqueueItem(this, highPriority);

                    var _messageType = (MessageKind)MessageCode;

                    if (_messageType != MessageKind.ServerEcho && _messageType != MessageKind.ClientEchoReply)
                    {
                        AppLog.Debug("SENT => {0}, message_type:[{1}], messageId:[{2}],  {3}",
                            this is IRequest ? "AUTH" : "",
                            MessageCodeTable.MessageCodes[_messageType],
                            RequestId,
                            enqueued ? string.Empty : "(zipped)");
                    }
                    return true;
                }

                try
                {
                    // The shared lock keeps this frame's bytes from interleaving with those of
                    // other writers holding the same lock.
                    lock (ServerConnection.PublicLock)
                    {
                        if (output != null)
                        {
                            // Writes the flag byte, then the message code, then the payload, the
                            // same order in which ResponsePacket.ReadFrom reads its first two
                            // bytes.
                            this
                                .WriteHeaderFlag(output)
                                .WriteMessageCode(output)
                                .WritePayload(output);

                            if (this.Dequeued)
                            {
                                var _messageType = (MessageKind)MessageCode;
                                // Echo and typing packets are logged at Debug level, all others at
                                // Info.
                                if (_messageType == MessageKind.ServerEcho ||
                                    _messageType == MessageKind.ClientEchoReply ||
                                    _messageType == MessageKind.IsTyping ||
                                    _messageType == MessageKind.SubscribeTypingStatus ||
                                    _messageType == MessageKind.UnsubscribeTypingStatus)
                                {
                                    AppLog.Debug("packet_incoming_trace --> RECEIVE[{0}], messageId:[{2}]", this is IRequest ? "AUTH" : "", MessageCodeTable.MessageCodes[_messageType], RequestId);
                                }
                                else
                                {
                                    AppLog.Info("packet_incoming_trace --> RECEIVE[{0}], messageId:[{2}]", this is IRequest ? "AUTH" : "", MessageCodeTable.MessageCodes[_messageType], RequestId);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A write failure empties every outgoing queue and sets
                    // ServerConnection.NetworkDown.
                    result = false;
                    OutgoingQueues.ClearQueues();
                    ServerConnection.NetworkDown = true;
                    AppLog.Info("saved_message", (MessageKind)MessageCode, RequestId, e.Message);
                }
            }
            catch (Exception e)
            {
                // The outer catch covers failures outside the write, such as enqueueing or the
                // message-name lookup in the log call; the queues are left untouched here.
                result = false;
                AppLog.Debug(e.ToString());
            }
            return result;
        }

        private RequestPacket<T> WriteHeaderFlag(Stream output)
        {
            output.WriteByte(DefaultFlag);
            return this;
        }

        private RequestPacket<T> WriteMessageCode(Stream output)
        {
            output.WriteByte(MessageCode);
            return this;
        }

        /// <summary>
        /// Encrypts the payload with the general encryption key;
        /// subclasses may override it.
        /// </summary>
        protected virtual byte[] EncryptPayload(byte[] message)
        {
            return SecureFrameworkInterop.EncryptWithEncryptionKey(message);
        }

        /// <summary>
        /// Request packets are write-only; reading one always throws.
        /// </summary>
        public void ReadFrom(Stream input)
        {
            throw new NotSupportedException("It is weird to call this method heres.");
        }
    }

    internal class ResponsePacket<T> : PacketBase<T>, IStreamSerializable
    {

        public ResponsePacket()
        {
        }

        public void ReadFrom(Stream input)
        {
            this
                .SkipFlag(input)
                .PopulateMessageCodeFrom(input)
                .PopulateLengthFrom(input)
                .ReadPayload(input);
        }

        /// <summary>
        /// The flag byte is read and discarded without its value being checked.
        /// </summary>
        private ResponsePacket<T> SkipFlag(Stream input)
        {
            input.ReadByte();
            return this;
        }

        private ResponsePacket<T> PopulateMessageCodeFrom(Stream input)
        {
            MessageCode = (byte)input.ReadByte();
            return this;
        }



        /// <summary>
        /// Example: the wire bytes 00 00 01 2C are reversed on a little-endian host to 2C 01 00 00,
        /// so BitConverter yields 300.
        /// </summary>
        private ResponsePacket<T> PopulateLengthFrom(Stream input)
        {
            byte[] rawBodyLength4Bytes = new byte[LengthFieldSize];

            ReadExactly(input, rawBodyLength4Bytes, LengthFieldSize);

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(rawBodyLength4Bytes);
            }

            this.PayloadLength = BitConverter.ToInt32(rawBodyLength4Bytes, 0);

            return this;
        }

        protected virtual ResponsePacket<T> ReadPayload(Stream input)
        {
            // A negative length is rejected before any payload is read; for example, the prefix FF
            // FF FF FF reads as -1.
            if (PayloadLength < 0)
            {
                throw new InvalidDataException("Invalid payload length.");
            }
            byte[] rawBytes = ReadPayloadBytes(input, PayloadLength);
            // Decryption may change the size, so PayloadLength is reset to the decrypted length.
            PayloadBytes = DecryptPayload(rawBytes);
            PayloadLength = PayloadBytes.Length;
            return this;
        }

        /// <summary>
        /// Loops until count bytes are in the buffer, because one Read may return fewer; a Read
        /// returning 0 means the stream ended early and throws EndOfStreamException.
        /// </summary>
        private static void ReadExactly(Stream input, byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int read = input.Read(buffer, offset, count - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                offset += read;
            }
        }

        /// <summary>
        /// Copies length bytes in chunks of up to 8192, so a large declared length does not
        /// allocate a buffer of that size before data arrives. A length of 0 returns an empty array
        /// without reading.
        /// </summary>
        private static byte[] ReadPayloadBytes(Stream input, int length)
        {
            const int chunkSize = 8192;
            using (var buffer = new MemoryStream(Math.Min(length, chunkSize)))
            {
                byte[] chunk = new byte[chunkSize];
                int remaining = length;
                while (remaining > 0)
                {
                    int read = input.Read(chunk, 0, Math.Min(chunkSize, remaining));
                    if (read <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    buffer.Write(chunk, 0, read);
                    remaining -= read;
                }
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Decrypts with the general encryption key by default; ChannelAuthReplyPacket overrides
        /// this to use the channel-auth key.
        /// </summary>
        protected virtual byte[] DecryptPayload(byte[] rawBytes)
        {
            return SecureFrameworkInterop.DecryptWithEncryptionKey(rawBytes);
        }

        /// <summary>
        /// Response packets are never written; this reports success without touching the stream.
        /// </summary>
        public bool TryWriteTo(Stream output, bool highPriority = false)
        {
            return true;
        }
    }
}

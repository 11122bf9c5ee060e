/*
 * Defines the chatroom packets. Request packets build their protobuf message in the constructor,
 * putting the request id into both the packet and the message, and are sent through
 * RequestPacket.TryWriteTo. Most reply packets start empty and are filled by
 * ResponsePacket.ReadFrom, which also overwrites the MessageCode set here with the byte read from
 * the stream. Replies that override ReadPayload parse Message from the decrypted PayloadBytes,
 * while the others keep only those bytes. The alternative-push pair is reversed: the push request
 * sits in a response-side packet that is never written, and its answer is a request-side packet.
 */
using System.IO;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    internal class AllowChatRequestPacket : RequestPacket<AllowChatRequest>, IRequest, IStreamSerializable
    {
        public AllowChatRequestPacket(long reqId, long chatroomId, bool isAutoAllow, int maxCount, bool needReadAck, bool needOrderedList, bool needChatroomMeta)
             : base(reqId)
        {
            this.MessageCode = (byte)MessageKind.AllowChatRequest;
            // Every optional flag is set explicitly, so each one is present in the message even
            // when false.
            var aab = AllowChatRequest.CreateBuilder()
                        .SetRequestId(reqId)
                        .SetChatroomId(chatroomId)
                        .SetIsAutoAllow(isAutoAllow)
                        .SetMaxCount(maxCount)
                        .SetNeedOrderedChatroomMemberList(needOrderedList)
                        .SetNeedChatroomMeta(needChatroomMeta)
                        .SetNeedReadAck(needReadAck);

            // The stored timestamp is looked up only when a read ack is requested; a stored value
            // of 0 means none is known, so the field is left out rather than sent as 0.
            if (needReadAck)
            {
                long lastReadAckTimestamp = evlaVo.Messenger.SquareApi.InfoStore.AllowChatStore.GetLastTimestamp(chatroomId);
                if (lastReadAckTimestamp != 0)
                {
                    aab = aab.SetLastReadAckTimestamp(lastReadAckTimestamp);
                }
            }



            this.Message = aab.Build();
        }

    }

    internal class AllowChatReplyPacket : ResponsePacket<AllowChatReply>, IReply, IStreamSerializable
    {
        public AllowChatReplyPacket()
        {
            this.MessageCode = (byte)MessageKind.AllowChatReply;
        }

        /// <summary>
        /// The base call reads and decrypts the payload first, because parsing needs the full
        /// decrypted bytes in PayloadBytes.
        /// </summary>
        protected override ResponsePacket<AllowChatReply> ReadPayload(Stream input)
        {
            base.ReadPayload(input);
            this.Message = AllowChatReply.ParseFrom(PayloadBytes);
            return this;
        }
    }

    internal class ChangeOwnerRequestPacket : RequestPacket<ChangeOwnerRequest>, IRequest, IStreamSerializable
    {
        public ChangeOwnerRequestPacket(long reqId, long chatroomId, long newOwner)
             : base(reqId)
        {
            this.MessageCode = (byte)MessageKind.ChangeOwnerRequest;

            this.Message = ChangeOwnerRequest.CreateBuilder()
                        .SetRequestId(reqId)
                        .SetChatroomId(chatroomId)
                        .SetNewOwner(newOwner)
                        .Build();
        }
    }

    /// <summary>
    /// There is no ReadPayload override, so reading fills MessageCode, PayloadLength and
    /// PayloadBytes but leaves Message at its default.
    /// </summary>
    internal class ChangeOwnerReplyPacket : ResponsePacket<ChangeOwnerReply>, IReply, IStreamSerializable
    {
        public ChangeOwnerReplyPacket()
        {
            this.MessageCode = (byte)MessageKind.ChangeOwnerReply;
        }
    }

    internal class ChangeChatroomMetaRequestPacket : RequestPacket<ChangeChatroomMetaRequest>, IRequest, IStreamSerializable
    {
        public ChangeChatroomMetaRequestPacket(long reqId, long chatRoomId, string title)
             : base(reqId)
        {
            this.MessageCode = (byte)MessageKind.ChangeChatroomMetaRequest;

            var aab = ChangeChatroomMetaRequest.CreateBuilder()
                        .SetRequestId(reqId)
                        .SetChatroomId(chatRoomId);

            // A null or empty title leaves the field unset, so the message carries only the
            // request and chatroom ids.
            if (!string.IsNullOrEmpty(title))
            {
                aab.SetTitle(title);
            }

            this.Message = aab.Build();
        }

        /// <summary>
        /// The dummy flag is never read; it exists only so this signature differs from the title
        /// overload, which also takes (long, long, string).
        /// </summary>
        public ChangeChatroomMetaRequestPacket(long reqId, long chatRoomId, string nickname, bool dummy)
             : base(reqId)
        {
            this.MessageCode = (byte)MessageKind.ChangeChatroomMetaRequest;

            var aab = ChangeChatroomMetaRequest.CreateBuilder()
                        .SetRequestId(reqId)
                        .SetChatroomId(chatRoomId);

            // Unlike the title overload, a null or empty nickname is still sent as an empty
            // string, so the field is always present.
            if (!string.IsNullOrEmpty(nickname))
            {
                aab.SetNickname(nickname);
            }
            else
            {
                aab.SetNickname("");
            }

            this.Message = aab.Build();
        }

        public ChangeChatroomMetaRequestPacket(long reqId, long chatRoomId, bool enableNoti)
             : base(reqId)
        {
            this.MessageCode = (byte)MessageKind.ChangeChatroomMetaRequest;

            var aab = ChangeChatroomMetaRequest.CreateBuilder()
                        .SetRequestId(reqId)
                        .SetChatroomId(chatRoomId);

            // The notification switch is sent as the string "y" or "n", not as a bool.
            if (enableNoti)
            {
                aab.SetNotiOnOff("y");
            }
            else
            {
                aab.SetNotiOnOff("n");
            }

            this.Message = aab.Build();
        }

        /// <summary>
        /// Both texts are set without the empty check that the title and nickname overloads use.
        /// </summary>
        public ChangeChatroomMetaRequestPacket(long reqId, long chatRoomId, string notiMsg, string notiMsgTrans)
             : base(reqId)
        {
            this.MessageCode = (byte)MessageKind.ChangeChatroomMetaRequest;

            this.Message = ChangeChatroomMetaRequest.CreateBuilder()
                .SetRequestId(reqId)
                .SetChatroomId(chatRoomId)
                .SetNotiMsg(notiMsg)
                .SetNotiMsgTrans(notiMsgTrans)
                .Build();
        }
    }

    /// <summary>
    /// As with ChangeOwnerReplyPacket, Message is not parsed; only the decrypted PayloadBytes are
    /// kept.
    /// </summary>
    internal class ChangeChatroomMetaReplyPacket : ResponsePacket<ChangeChatroomMetaReply>, IReply, IStreamSerializable
    {
        public ChangeChatroomMetaReplyPacket()
        {
            this.MessageCode = (byte)MessageKind.ChangeChatroomMetaReply;
        }
    }

    /// <summary>
    /// This packet derives from ResponsePacket despite its name, so TryWriteTo writes nothing. It
    /// wraps a message the caller has already built and leaves RequestId at 0.
    /// </summary>
    internal class AlternativePushRequestPacket : ResponsePacket<AlternativePushRequest>, IRequest, IStreamSerializable
    {
        internal AlternativePushRequestPacket(AlternativePushRequest request)
        {
            this.MessageCode = (byte)MessageKind.AlternativePushRequest;

            this.Message = request;
        }
    }

    /// <summary>
    /// The answer to a push is written out, so it derives from RequestPacket and carries the
    /// request id and the chatroom id.
    /// </summary>
    internal class AlternativePushReplyPacket : RequestPacket<AlternativePushReply>, IReply, IStreamSerializable
    {
        internal AlternativePushReplyPacket(long reqId, long chatroomId)
            : base(reqId)
        {
            this.MessageCode = (byte)MessageKind.AlternativePushReply;

            this.Message = AlternativePushReply.CreateBuilder()
                        .SetRequestId(reqId)
                        .SetChatroomId(chatroomId)
                        .Build();
        }
    }

    internal class ChangeActiveConnectionRequestPacket : RequestPacket<ChangeActiveConnectionRequest>, IRequest, IStreamSerializable
    {
        /// <summary>
        /// ActiveOrNot is copied into the message's IsActive field.
        /// </summary>
        public ChangeActiveConnectionRequestPacket(long reqId, bool ActiveOrNot)
            : base(reqId)
        {
            this.MessageCode = (byte)MessageKind.ChangeActiveConnectionRequest;

            this.Message = ChangeActiveConnectionRequest.CreateBuilder()
                        .SetRequestId(reqId)
                        .SetIsActive(ActiveOrNot)
                        .Build();
        }
    }

    internal class ChangeActiveConnectionReplyPacket : ResponsePacket<ChangeActiveConnectionReply>, IReply, IStreamSerializable
    {
        public ChangeActiveConnectionReplyPacket()
        {
            this.MessageCode = (byte)MessageKind.ChangeActiveConnectionReply;
        }

        /// <summary>
        /// Follows the same order as the other parsing replies: the base class reads and decrypts,
        /// then the reply is parsed.
        /// </summary>
        protected override ResponsePacket<ChangeActiveConnectionReply> ReadPayload(Stream input)
        {
            base.ReadPayload(input);
            this.Message = ChangeActiveConnectionReply.ParseFrom(PayloadBytes);
            return this;
        }
    }
}

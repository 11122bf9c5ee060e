using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.Event
{
    // Event data of the video chat (VChat) events raised by SquareApiManager and Session.

    public class VChatStartRequestedEventArgs : EventArgs
    {
        internal VChatStartRequestedEventArgs(long userId, long chatroomId, string channelId, bool isReserved, bool isInstantStart)
        {
            UserId = userId;
            ChatroomId = chatroomId;
            ChannelId = channelId;
            IsReserved = isReserved;
            IsInstantStart = isInstantStart;
        }

        public long UserId { get; private set; }
        public long ChatroomId { get; private set; }
        public string ChannelId { get; private set; }
        public bool IsReserved { get; private set; }
        public bool IsInstantStart { get; private set; }
    }

    public class VChatCancelRequestedEventArgs : EventArgs
    {
        internal VChatCancelRequestedEventArgs(long chatroomId, string channelId)
        {
            ChatroomId = chatroomId;
            ChannelId = channelId;
        }

        public long ChatroomId { get; private set; }
        public string ChannelId { get; private set; }
    }

    public class VChatEndRequestedEventArgs : EventArgs
    {
        internal VChatEndRequestedEventArgs(long chatroomId, string channelId, long userId)
        {
            ChatroomId = chatroomId;
            ChannelId = channelId;
            UserId = userId;
        }

        public long ChatroomId { get; private set; }
        public string ChannelId { get; private set; }
        public long UserId { get; private set; }
    }

    public class VChatEndFailedEventArgs : EventArgs
    {
        internal VChatEndFailedEventArgs(long conferenceSqNo, string actorOuId, string endReason)
        {
            ConferenceSqNo = conferenceSqNo;
            ActorOuId = actorOuId;
            EndReason = endReason;
        }

        public long ConferenceSqNo { get; private set; }
        public string ActorOuId { get; private set; }
        public string EndReason { get; private set; }
    }

    public class VChatTimeoutRequestedEventArgs : EventArgs
    {
        internal VChatTimeoutRequestedEventArgs(long actorSqNo, long conferenceSqNo, string actorOuId)
        {
            ActorSqNo = actorSqNo;
            ConferenceSqNo = conferenceSqNo;
            ActorOuId = actorOuId;
        }

        public long ActorSqNo { get; private set; }
        public long ConferenceSqNo { get; private set; }
        public string ActorOuId { get; private set; }
    }

    public class VChatRejectRequestedEventArgs : EventArgs
    {
        internal VChatRejectRequestedEventArgs(long actorSqNo, long conferenceSqNo, string actorOuId, string actorOuName, bool onlyMe)
        {
            ActorSqNo = actorSqNo;
            ConferenceSqNo = conferenceSqNo;
            ActorOuId = actorOuId;
            ActorOuName = actorOuName;
            OnlyMe = onlyMe;
        }

        public long ActorSqNo { get; private set; }
        public long ConferenceSqNo { get; private set; }
        public string ActorOuId { get; private set; }
        public string ActorOuName { get; private set; }
        public bool OnlyMe { get; private set; }
    }

    public class VChatChangeRequestedEventArgs : EventArgs
    {
        internal VChatChangeRequestedEventArgs(long newConferenceSqNo, long prevConferenceSqNo, string actorOuId)
        {
            NewConferenceSqNo = newConferenceSqNo;
            PrevConferenceSqNo = prevConferenceSqNo;
            ActorOuId = actorOuId;
        }

        public long NewConferenceSqNo { get; private set; }
        public long PrevConferenceSqNo { get; private set; }
        public string ActorOuId { get; private set; }
    }

    public class VChatEnterMirrorDeviceEventArgs : EventArgs
    {
        internal VChatEnterMirrorDeviceEventArgs(long conferenceSqNo)
        {
            ConferenceSqNo = conferenceSqNo;
        }

        public long ConferenceSqNo { get; private set; }
    }

    public class GetVChatActorListDoneEventArgs : EventArgs
    {
        internal GetVChatActorListDoneEventArgs(long conferenceSqNo, VIVChatActorStatusListResponseEntry entry)
        {
            ConferenceSqNo = conferenceSqNo;
            Entry = entry;
        }

        public long ConferenceSqNo { get; private set; }
        public VIVChatActorStatusListResponseEntry Entry { get; private set; }
    }

    public class GetVChatV2ActorListFailedEventArgs : EventArgs
    {
        internal GetVChatV2ActorListFailedEventArgs(long conferenceSqNo, string code)
        {
            ConferenceSqNo = conferenceSqNo;
            Code = code;
        }

        public long ConferenceSqNo { get; private set; }
        public string Code { get; private set; }
    }

    public class VChatInviteDoneEventArgs : EventArgs
    {
        internal VChatInviteDoneEventArgs(List<long> conferenceSqNos)
        {
            ConferenceSqNos = conferenceSqNos;
        }

        public List<long> ConferenceSqNos { get; private set; }
    }

    public class VChatCallListDoneEventArgs : EventArgs
    {
        internal VChatCallListDoneEventArgs(List<long> conferenceSqNos)
        {
            ConferenceSqNos = conferenceSqNos;
        }

        public List<long> ConferenceSqNos { get; private set; }
    }

    public class GetVChatAuthDoneEventArgs : EventArgs
    {
        internal GetVChatAuthDoneEventArgs(VIVChatAuthResponseEntry entry)
        {
            Entry = entry;
        }

        public VIVChatAuthResponseEntry Entry { get; private set; }
    }

    public class VChatCallDoneEventArgs : EventArgs
    {
        internal VChatCallDoneEventArgs(long conferenceSqNo, VIVChatCallResponseEntry entry)
        {
            ConferenceSqNo = conferenceSqNo;
            Entry = entry;
        }

        public long ConferenceSqNo { get; private set; }
        public VIVChatCallResponseEntry Entry { get; private set; }
    }

    public class VIVChatVcLayoutListEventArgs : EventArgs
    {
        internal VIVChatVcLayoutListEventArgs(VIVChatVcLayoutListResponseEntry entry)
        {
            Entry = entry;
        }

        public VIVChatVcLayoutListResponseEntry Entry { get; private set; }
    }

    public class VChatActorRemoveDoneEventArgs : EventArgs
    {
        internal VChatActorRemoveDoneEventArgs(long conferenceSqNo, VIVChatActorRemoveResponseEntry entry)
        {
            ConferenceSqNo = conferenceSqNo;
            Entry = entry;
        }

        public long ConferenceSqNo { get; private set; }
        public VIVChatActorRemoveResponseEntry Entry { get; private set; }
    }

    public class GetVChatVcTreeDoneEventArgs : EventArgs
    {
        internal GetVChatVcTreeDoneEventArgs(VIVChatVcTreeResponseEntry entry)
        {
            Entry = entry;
        }

        public VIVChatVcTreeResponseEntry Entry { get; private set; }
    }

    public class VChatVcSearchDoneEventArgs : EventArgs
    {
        internal VChatVcSearchDoneEventArgs(VIVChatVcSearchResponseEntry entry)
        {
            Entry = entry;
        }

        public VIVChatVcSearchResponseEntry Entry { get; private set; }
    }

    public class GetVcConnectListDoneEventArgs : EventArgs
    {
        internal GetVcConnectListDoneEventArgs(long senderRequestId, VIVChatVcConnectListResponseEntry entry)
        {
            SenderRequestId = senderRequestId;
            Entry = entry;
        }

        public long SenderRequestId { get; private set; }
        public VIVChatVcConnectListResponseEntry Entry { get; private set; }
    }

    public class VChatAcCreateJoinDoneEventArgs : EventArgs
    {
        internal VChatAcCreateJoinDoneEventArgs(long senderRequestId, bool isSuccess, string resultMessage)
        {
            SenderRequestId = senderRequestId;
            IsSuccess = isSuccess;
            ResultMessage = resultMessage;
        }

        public long SenderRequestId { get; private set; }
        public bool IsSuccess { get; private set; }
        public string ResultMessage { get; private set; }
    }

    public class VChatSTTStatusChangeDoneEventHandlerArgs : EventArgs
    {
        internal VChatSTTStatusChangeDoneEventHandlerArgs(bool isSuccess, long senderRequestId)
        {
            IsSuccess = isSuccess;
            SenderRequestId = senderRequestId;
        }

        public bool IsSuccess { get; private set; }
        public long SenderRequestId { get; private set; }
    }

    public class GetVChatVcFavoriteListEventArgs : EventArgs
    {
        internal GetVChatVcFavoriteListEventArgs(VIVChatVcFavoriteListResponseEntry entry)
        {
            Entry = entry;
        }

        public VIVChatVcFavoriteListResponseEntry Entry { get; private set; }
    }

    public class VChatReserveDoneEventArgs : EventArgs
    {
        internal VChatReserveDoneEventArgs(long senderRequestId, VIVChatReserveResponseEntry entry)
        {
            SenderRequestId = senderRequestId;
            Entry = entry;
        }

        public long SenderRequestId { get; private set; }
        public VIVChatReserveResponseEntry Entry { get; private set; }
    }

    public class VChatReserveFailedEventArgs : EventArgs
    {
        internal VChatReserveFailedEventArgs(string requestId, string resultMessage, List<long> resultUserIds)
        {
            RequestId = requestId;
            ResultMessage = resultMessage;
            ResultUserIds = resultUserIds;
        }

        public string RequestId { get; private set; }
        public string ResultMessage { get; private set; }
        public List<long> ResultUserIds { get; private set; }
    }

    public class GetVChatReserveStatusListEventArgs : EventArgs
    {
        internal GetVChatReserveStatusListEventArgs(VIVChatReserveStatusListResponseEntry entry)
        {
            Entry = entry;
        }

        public VIVChatReserveStatusListResponseEntry Entry { get; private set; }
    }

    public class GetVChatReserveStatusEventArgs : EventArgs
    {
        internal GetVChatReserveStatusEventArgs(VIVChatReserveStatusResponseEntry entry)
        {
            Entry = entry;
        }

        public VIVChatReserveStatusResponseEntry Entry { get; private set; }
    }

    public class VChatReserveCancelDoneEventArgs : EventArgs
    {
        internal VChatReserveCancelDoneEventArgs(long senderRequestId, VIVChatReserveCancelResponseEntry entry)
        {
            SenderRequestId = senderRequestId;
            Entry = entry;
        }

        public long SenderRequestId { get; private set; }
        public VIVChatReserveCancelResponseEntry Entry { get; private set; }
    }

    public class VChatReserveUpdateDoneEventArgs : EventArgs
    {
        internal VChatReserveUpdateDoneEventArgs(long senderRequestId, long orgVcId, VIVChatReserveUpdateResponseEntry entry)
        {
            SenderRequestId = senderRequestId;
            OrgVcId = orgVcId;
            Entry = entry;
        }

        public long SenderRequestId { get; private set; }
        public long OrgVcId { get; private set; }
        public VIVChatReserveUpdateResponseEntry Entry { get; private set; }
    }

    public class VChatReserveUpdateFailEventArgs : EventArgs
    {
        internal VChatReserveUpdateFailEventArgs(string requestId, string requestVcId, string resultMessage, List<long> resultUserIds)
        {
            RequestId = requestId;
            RequestVcId = requestVcId;
            ResultMessage = resultMessage;
            ResultUserIds = resultUserIds;
        }

        public string RequestId { get; private set; }
        public string RequestVcId { get; private set; }
        public string ResultMessage { get; private set; }
        public List<long> ResultUserIds { get; private set; }
    }

    public class InviteAfterSettingPreviousMessageEventArgs : EventArgs
    {
        internal InviteAfterSettingPreviousMessageEventArgs(long orgVcId)
        {
            OrgVcId = orgVcId;
        }

        public long OrgVcId { get; private set; }
    }

    public class CreateVChatChannelDoneEventArgs : EventArgs
    {
        internal CreateVChatChannelDoneEventArgs(string userId, VIVChatChannelCreateResponseEntry entry, long timestamp)
        {
            UserId = userId;
            Entry = entry;
            Timestamp = timestamp;
        }

        public string UserId { get; private set; }
        public VIVChatChannelCreateResponseEntry Entry { get; private set; }
        public long Timestamp { get; private set; }
    }

    public class CreateVChatChannelFailedEventArgs : EventArgs
    {
        internal CreateVChatChannelFailedEventArgs(string userId, string errorCode)
        {
            UserId = userId;
            ErrorCode = errorCode;
        }

        public string UserId { get; private set; }
        public string ErrorCode { get; private set; }
    }

    public class CreateVChatV2ChannelDoneEventArgs : EventArgs
    {
        internal CreateVChatV2ChannelDoneEventArgs(string userId, VIVChatV2ChannelCreateResponseEntry entry, long timestamp)
        {
            UserId = userId;
            Entry = entry;
            Timestamp = timestamp;
        }

        public string UserId { get; private set; }
        public VIVChatV2ChannelCreateResponseEntry Entry { get; private set; }
        public long Timestamp { get; private set; }
    }

    public class CreateVChatV2ChannelFailedEventArgs : EventArgs
    {
        internal CreateVChatV2ChannelFailedEventArgs(string userId, string errorCode)
        {
            UserId = userId;
            ErrorCode = errorCode;
        }

        public string UserId { get; private set; }
        public string ErrorCode { get; private set; }
    }

    public class JoinVChatActorDoneEventArgs : EventArgs
    {
        internal JoinVChatActorDoneEventArgs(string userId, bool isForced, VIVChatActorJoinResponseEntry entry)
        {
            UserId = userId;
            IsForced = isForced;
            Entry = entry;
        }

        public string UserId { get; private set; }
        public bool IsForced { get; private set; }
        public VIVChatActorJoinResponseEntry Entry { get; private set; }
    }

    public class JoinVChatActorFailedEventArgs : EventArgs
    {
        internal JoinVChatActorFailedEventArgs(string userId, string errorCode)
        {
            UserId = userId;
            ErrorCode = errorCode;
        }

        public string UserId { get; private set; }
        public string ErrorCode { get; private set; }
    }

    public class VChatStatusUpdatedEventArgs : EventArgs
    {
        internal VChatStatusUpdatedEventArgs(long chatroomId)
        {
            ChatroomId = chatroomId;
        }

        public long ChatroomId { get; private set; }
    }

    public class VChatStartEventArgs : EventArgs
    {
        internal VChatStartEventArgs(long userId, long chatroomId, string channelId, long sentTime, bool isReserved, bool isInstantStart)
        {
            UserId = userId;
            ChatroomId = chatroomId;
            ChannelId = channelId;
            SentTime = sentTime;
            IsReserved = isReserved;
            IsInstantStart = isInstantStart;
        }

        public long UserId { get; private set; }
        public long ChatroomId { get; private set; }
        public string ChannelId { get; private set; }
        public long SentTime { get; private set; }
        public bool IsReserved { get; private set; }
        public bool IsInstantStart { get; private set; }
    }

    public class VChatCancelEventArgs : EventArgs
    {
        internal VChatCancelEventArgs(long chatroomId, long sentTime)
        {
            ChatroomId = chatroomId;
            SentTime = sentTime;
        }

        public long ChatroomId { get; private set; }
        public long SentTime { get; private set; }
    }

    public class VChatEndEventArgs : EventArgs
    {
        internal VChatEndEventArgs(long chatroomId, long sentTime)
        {
            ChatroomId = chatroomId;
            SentTime = sentTime;
        }

        public long ChatroomId { get; private set; }
        public long SentTime { get; private set; }
    }

    public class VChatRejectEventArgs : EventArgs
    {
        internal VChatRejectEventArgs(long userId, string rejectMsg, bool isAutoReject, long sentTime)
        {
            UserId = userId;
            RejectMsg = rejectMsg;
            IsAutoReject = isAutoReject;
            SentTime = sentTime;
        }

        public long UserId { get; private set; }
        public string RejectMsg { get; private set; }
        public bool IsAutoReject { get; private set; }
        public long SentTime { get; private set; }
    }

    public class VChatChangeEventArgs : EventArgs
    {
        internal VChatChangeEventArgs(long chatroomId, long senderId, string channelId, long sentTime, long prevChatroomId)
        {
            ChatroomId = chatroomId;
            SenderId = senderId;
            ChannelId = channelId;
            SentTime = sentTime;
            PrevChatroomId = prevChatroomId;
        }

        public long ChatroomId { get; private set; }
        public long SenderId { get; private set; }
        public string ChannelId { get; private set; }
        public long SentTime { get; private set; }
        public long PrevChatroomId { get; private set; }
    }
}

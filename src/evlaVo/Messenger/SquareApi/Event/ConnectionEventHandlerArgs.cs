using System;

namespace evlaVo.Messenger.SquareApi.Event
{
    // Event data of the disconnection and the conference link (web conference, Zoom) events.

    public class DisconnectedEventHandlerArgs : EventArgs
    {
        internal DisconnectedEventHandlerArgs(DisconnectCause cause)
        {
            Cause = cause;
        }

        public DisconnectCause Cause { get; private set; }
    }

    public class CreateWCDoneEventHandlerArgs : EventArgs
    {
        internal CreateWCDoneEventHandlerArgs(string roomId, string messageId)
        {
            RoomId = roomId;
            MessageId = messageId;
        }

        public string RoomId { get; private set; }
        public string MessageId { get; private set; }
    }

    /// <summary>
    /// Approve is false when the room request was refused.
    /// </summary>
    public class RequestACDoneEventHandlerArgs : EventArgs
    {
        internal RequestACDoneEventHandlerArgs(string roomId, bool approve)
        {
            RoomId = roomId;
            Approve = approve;
        }

        public string RoomId { get; private set; }
        public bool Approve { get; private set; }
    }

    public class ZoomJoinMeetingEventHandlerArgs : EventArgs
    {
        internal ZoomJoinMeetingEventHandlerArgs(string ownerIndexNumber, string joinUrl)
        {
            OwnerIndexNumber = ownerIndexNumber;
            JoinUrl = joinUrl;
        }

        public string OwnerIndexNumber { get; private set; }
        public string JoinUrl { get; private set; }
    }
}

using System;

namespace evlaVo.Messenger.SquareApi.Event
{
    // Event data of the poll events that carry only identifiers and result codes.

    public class ResponsePollDoneEventHandlerArgs : EventArgs
    {
        internal ResponsePollDoneEventHandlerArgs(string pollId, string messageId)
        {
            PollId = pollId;
            MessageId = messageId;
        }

        public string PollId { get; private set; }
        public string MessageId { get; private set; }
    }

    public class ClosePollListByOpeningEventHandlerArgs : EventArgs
    {
        internal ClosePollListByOpeningEventHandlerArgs(string pollId)
        {
            PollId = pollId;
        }

        public string PollId { get; private set; }
    }

    public class PollFailedEventHandlerArgs : EventArgs
    {
        internal PollFailedEventHandlerArgs(string messageId, string resultCode)
        {
            MessageId = messageId;
            ResultCode = resultCode;
        }

        public string MessageId { get; private set; }
        public string ResultCode { get; private set; }
    }
}

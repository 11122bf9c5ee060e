using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 메시지 리콜을 통해 삭제된 메시지 이벤트 인자 클래스
    /// </summary>
    public class RecallMessageEventArgs : AsyncResultEventHandlerArgs
    {
        #region :: Constructor ::
        /// <summary>
        /// 메시지 리콜을 통해 삭제된 메시지 이벤트 인자 클래스 생성자
        /// </summary>
        /// <param name="messageID">보낸 메시지 ID</param>
        /// <param name="sentTime">보낸 시간</param>
        /// <param name="sender">보낸 사람</param>
        /// <param name="isReserve">예약된 메시지 여부</param>
        /// <param name="succes">결과</param>
        internal RecallMessageEventArgs(
            long messageID,
            long sentTime,
            Entity.Participant sender,
            bool isReserve,
            bool succes) : base(succes)
        {
            this.MessageID = messageID;
            // The raw timestamp is converted once here, so SentTime is always a DateTime and never
            // the original number.
            this.SentTime = Util.Timestamp.TimestampToDateTime(sentTime);
            this.Sender = sender;
            this.IsReserve = isReserve;
        }

        /// <summary>
        /// This form reads only the ID and sent time from the inbox entry; Sender stays null and
        /// IsReserve stays false, so handlers must allow for both.
        /// </summary>
        internal RecallMessageEventArgs(TcpMessage.Gpb.ForwardOnlineMessage forwardOnlineMsg, bool succes) : base(succes)
        {
            // InboxEntry is dereferenced without a check; a message without an inbox entry throws
            // here.
            this.MessageID = forwardOnlineMsg.InboxEntry.MsgId;
            // The sent time is converted through the same helper as the other constructor, so both
            // forms give SentTime in the same format.
            this.SentTime = Util.Timestamp.TimestampToDateTime(forwardOnlineMsg.InboxEntry.SentTime);
        }
        #endregion

        #region :: Properties ::
        /// <summary>
        /// 클라이언트 메시지 재전송 시도 회수 
        /// </summary>
        public int ClientRetryCount { get; set; }

        /// <summary>
        /// 보낸 메시지 ID
        /// </summary>
        public long MessageID { get; private set; }

        /// <summary>
        /// 보낸 시간
        /// </summary>
        public System.DateTime SentTime { get; private set; }

        /// <summary>
        /// 보낸 사람
        /// </summary>
        public IParticipant Sender { get; private set; }

        /// <summary>
        /// 예약된 메시지 여부
        /// </summary>
        public bool IsReserve { get; private set; }
        #endregion
    }
}

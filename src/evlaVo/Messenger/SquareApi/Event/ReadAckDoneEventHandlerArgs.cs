using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 수신 확인 이벤트 인자 클래스
    /// </summary>
    public class ReadAckDoneEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        #region :: Constructor ::
        /// <summary>
        /// 수신 확인 이벤트 인자 클래스 생성자 
        /// </summary>
        /// <param name="session">수신 통보를 요청한 세션</param>
        /// <param name="messageID">수신 통보된 Message ID</param>
        /// <param name="succes">송신 결과</param>
        internal ReadAckDoneEventHandlerArgs(Session session, long messageID, bool succes) : base(succes)
        {
            // The session is exposed as ISession so that handlers see only the interface.
            this.Session = session;
            // The ID names the acknowledged message, and it is reported whether or not the
            // acknowledgement succeeded.
            this.MessageID = messageID;
        }
        #endregion

        #region :: Properties ::
        /// <summary>
        /// 수신 통보를 요청한 세션
        /// </summary>
        public ISession Session { get; private set; }

        /// <summary>
        /// 수신 통보된 Message ID
        /// </summary>
        public long MessageID { get; private set; }
        #endregion
    }
}

using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 성공, 실패 및 에러 코드를 포함한 메신저 이벤트 수신 이벤트 핸들러에 전달되는 인자
    /// </summary>
    public class SendMonologueMessageEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        /// <summary>
        /// ImMonologue
        /// </summary>
        public IMonologue Monologue { get; private set; }

        /// <summary>
        /// 전송에 사용된 메시지 내용
        /// </summary>
        public string ImMessage { get; internal set; }
        
        /// <summary>
        /// 실제 메시지 전송시 사용한 messageId
        /// </summary>
        public long MessageId { get; internal set; }
        
        /// <summary>
        /// MonologueChat message type
        /// </summary>
        public MessageType MessageType { get; internal set; }
        
        /// <summary>
        /// ErrorCode
        /// </summary>
        public int ErrorCode { get; internal set; }
       
       /// <summary>
       /// 전송 결과 status text
       /// </summary>
       public string StatusText { get; internal set; }

        /// <summary>
        /// 메시지 전송 시간
        /// </summary>
        public long SentTime { get; internal set; }

        /// <summary>
        /// 추가 구성가능한 데이터
        /// </summary>
        public string AdditionalTxt { get; internal set; }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="_monologue">ImMonologue</param>
        /// <param name="_imMessage">실제 텍스트 메시지</param>
        /// <param name="_error_code">전송 결과 errorcode</param>
        /// <param name="_status_text">전송 결과 status text</param>
        /// <param name="_messageType">MonologueChat message type</param>
        /// <param name="_messageId">실제 메시지 전송시 사용한 messageId</param>
        /// <param name="_sentTime">메시지 전송 시간</param>
        /// <param name="_success">메시지 보내기 성공여부</param>
        /// <param name="_additionalTxt">추가 구성가능한 데이터</param>
        internal SendMonologueMessageEventHandlerArgs(IMonologue _monologue,
                                          string _imMessage, long _messageId, MessageType _messageType,
                                          int _error_code, string _status_text, bool _success,
                                          long _sentTime, string _additionalTxt = "")
            : base(_success)
        {
            // Same shape as the direct-chat send result, but for a send to the user's own chat.
            Monologue     = _monologue;
            ImMessage     = _imMessage;
            MessageId     = _messageId;
            MessageType   = _messageType;
            // ErrorCode and StatusText are stored as given; the success flag goes to the base
            // class and is not checked against them.
            ErrorCode     = _error_code;
            StatusText    = _status_text;
            SentTime      = _sentTime;
            // AdditionalTxt defaults to an empty string when omitted.
            AdditionalTxt = _additionalTxt;
        }
    }
}

using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// Per-participant outcome of a group send, stored as a value in
    /// SendConferenceMessageEventHandlerArgs.Results.
    /// </summary>
    public class SendConferenceMessageResult
    {
        /// <summary>
        /// 전송 결과 errorcode
        /// </summary>
        public int ErrorCode { get; internal set; }
       
        /// <summary>
        /// 전송 결과 status text
        /// </summary>
       public string StatusText { get; internal set; }

        /// <summary>
        /// 메시지 전송 결과
        /// </summary>
        public bool Success { get; internal set; }
        
       /// <summary>
       /// Success is passed in separately and is not derived from the error code here.
       /// </summary>
       internal SendConferenceMessageResult(int _errorCode, string _statusText, bool _success)
       {
	       ErrorCode  = _errorCode;
	       StatusText = _statusText;
	       Success    = _success;
       }
    }

    /// <summary>
    /// 성공, 실패 및 에러 코드를 포함한 메신저 이벤트 수신 이벤트 핸들러에 전달되는 인자
    /// </summary>
    public class SendConferenceMessageEventHandlerArgs : EventArgs
    {
        /// <summary>
        /// ImConference
        /// </summary>
        public IConference Conference { get; internal set; }

        /// <summary>
        /// 전송에 사용된 메시지 내용
        /// </summary>
        public string ImMessage { get; internal set; }
        
        /// <summary>
        /// 실제 메시지 전송시 사용한 messageId
        /// </summary>
        public long MessageId { get; internal set; }
        
        /// <summary>
        /// ConferenceChat message type
        /// </summary>
        public MessageType MessageType { get; internal set; }
        
        /// <summary>
        /// Key value pair of results
        /// Key is participant ID
        /// </summary>
        public Dictionary<string, SendConferenceMessageResult> Results { get; internal set; }

        /// <summary>
        /// Send time of the message, kept as given by the caller with no conversion.
        /// </summary>
        public long SentTime { get; internal set; }
        
        /// <summary>
        /// 추가 구성가능한 데이터
        /// </summary>
        public string AdditionalTxt { get; internal set; }

        /// <summary>
        /// Results is stored by reference, not copied, so later changes to the dictionary show
        /// through this object. AdditionalTxt defaults to an empty string when omitted.
        /// </summary>
        internal SendConferenceMessageEventHandlerArgs(IConference _conference, 
                                                       string _imMessage, long _messageId, MessageType _messageType,
                                                       Dictionary<string, SendConferenceMessageResult> _results,
                                                       long _sentTime, string _additionalTxt = "")
        {
            Conference     = _conference;
            ImMessage      = _imMessage;
            MessageId      = _messageId;
            MessageType    = _messageType;
            Results        = _results;
            SentTime       = _sentTime;
            AdditionalTxt  = _additionalTxt;
        }
    }
}

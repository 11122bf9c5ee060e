using System;
using System.Collections.Generic;


namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 메시지 읽음 처리 이벤트 핸들러에 전달되는 인자
    /// </summary>
    public class MessageReadAckChangedEventHandlerArgs : EventArgs
    {

        /// <summary>
        /// 읽음 처리된 메시지 ID 목록
        /// </summary>
        public List<long> MsgIDs { get; internal set; }



        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="msgIDs">읽음 처리된 메시지 ID 목록</param>
        internal MessageReadAckChangedEventHandlerArgs(List<long> msgIDs)
        {
            // The list is stored by reference, so the caller and handlers share the same instance.
            MsgIDs = msgIDs;
        }
    }
}

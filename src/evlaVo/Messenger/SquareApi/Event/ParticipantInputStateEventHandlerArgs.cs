using System;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 상대방 입력중 팝업 이벤트 인자 클래스 
    /// </summary>
    public class ParticipantInputStateEventHandlerArgs : EventArgs
    {
        #region :: Constructor ::
        /// <summary>
        /// 상대방 입력중 팝업 이벤트 인자 클래스 생성자
        /// </summary>
        /// <param name="participant">전송측 사용자 로그인 ID</param>
        /// <param name="contentType">이벤트 타입</param>
        internal ParticipantInputStateEventHandlerArgs(string participant, string contentType)
        {
            // This is the sender's login ID string, not a participant object, so handlers resolve
            // the user themselves.
            this.Participant = participant;
            // The content type arrives as a raw string whose values come from Model.ContentType;
            // it is not parsed or checked here.
            this.ContentType = contentType;
        }
        #endregion

        #region :: Properties ::

        /// <summary>
        /// 전송측 사용자 로그인 ID
        /// </summary>
        public string Participant { get; internal set; }

        /// <summary>
        /// 컨텐트  타입 <br/>
        /// <see cref="evlaVo.Messenger.SquareApi.Model.ContentType"/> 참조
        /// </summary>
        public string ContentType { get; internal set; }
        #endregion
    }
}

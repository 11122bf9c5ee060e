using evlaVo.Messenger.SquareApi.Enumeration;
using System;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 로그온 진행 상태 이벤트 핸들러 인자 클래스
    /// </summary>
    public class LogonInProgressEventHandlerArgs : EventArgs
    {
        /// <summary>
        /// 로그온 진행 상태 이벤트 핸들러 인자 클래스 생성자
        /// </summary>
        /// <param name="state">로그온 진행 상태</param>
        internal LogonInProgressEventHandlerArgs(LogonInProgressState state)
        {
            // State is a public field rather than a property, so handlers can overwrite it for
            // later subscribers.
            this.State = state;
        }

        /// <summary>
        /// 로그온 진행 상태
        /// </summary>
        public LogonInProgressState State;
    }
}

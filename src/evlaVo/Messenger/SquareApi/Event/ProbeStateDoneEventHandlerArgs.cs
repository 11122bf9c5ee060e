using evlaVo.Messenger.SquareApi.Enumeration;
using System;

namespace evlaVo.Messenger.SquareApi.Event
{

    /// <summary>
    /// Unlike the logon args, this carries its own success flag instead of deriving from the async
    /// result base.
    /// </summary>
    public class ProbeStateDoneEventHandlerArgs : EventArgs
    {
        /// <summary>
        /// Probe Result 핸들러 생성자
        /// </summary>
        /// <param name="succes">프로브 결과 성공 여부</param>
        /// <param name="authResult">프로브 결과가 실패일 경우의 실패 사유</param>
        /// <param name="authResultMessage">인증실패에 대한 상세 메시지</param>
        internal ProbeStateDoneEventHandlerArgs(
            bool succes,
            AuthResultCode authResult,
            String authResultMessage)
        {
            // AuthResult is meaningful only when this flag is false; on success the caller's value
            // is kept as given.
            this.Succes = succes;
            this.AuthResult = authResult;
            // A null message becomes an empty string, so handlers never see null here.
            this.AuthResultMessage = (authResultMessage == null) ? String.Empty : authResultMessage;
        }

        /// <summary>
        /// 프로브 결과 성공 여부 반환
        /// </summary>
        public bool Succes { get; private set; }


        /// <summary>
        /// 프로브 결과가 실패일 경우의 실패 사유
        /// </summary>
        public AuthResultCode AuthResult { get; private set; }

        /// <summary>
        /// 인증실패에 대한 상세 메시지
        /// </summary>
        public string AuthResultMessage { get; private set; }
    }
}

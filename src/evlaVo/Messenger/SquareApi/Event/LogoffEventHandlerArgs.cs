namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 로그오프 이벤트 인자 클래스
    /// </summary>
    public class LogoffEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        /// <summary>
        /// Logoff 생성자
        /// </summary>
        /// <param name="succes">Logoff 결과</param>
        internal LogoffEventHandlerArgs(bool succes) : base(succes)
        {

        }
    }
}

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 재접속 완료 이벤트 인자 클래스
    /// </summary>
    public class ReconnectDoneEventArgs : AsyncResultEventHandlerArgs
    {
        #region :: Constructor ::
        /// <summary>
        /// 재접속 완료 이벤트 인자 클래스 생성자
        /// </summary>
        /// <param name="succes">재접속 결과</param>
        internal ReconnectDoneEventArgs(bool succes) : base(succes)
        {

        }
        #endregion      
    }
}

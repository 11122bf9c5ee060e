using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 그룹 주인장 변경 인자 클래스
    /// </summary>
    public class OwnerChangedEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        #region :: Constructor ::
        /// <summary>
        /// 그룹 주인장 변경 인자 클래스 생성자
        /// </summary>
        /// <param name="session">주인장이 변경된 세션</param>
        /// <param name="oldOwner">이전 주인장</param>
        /// <param name="newOwner">새 주인장</param>
        /// <param name="succes">변경 결과</param>
        /// <param name="code">결과 코드</param>
        internal OwnerChangedEventHandlerArgs(Session session, Participant oldOwner, Participant newOwner, bool succes, int code) : base(succes)
        {
            // The concrete Session and Participant are exposed only through their interfaces, so
            // handlers cannot reach members beyond ISession and IParticipant.
            this.Session = session;
            this.OldOwner = oldOwner;
            // The public property keeps the spelling NewOwser; renaming it breaks every handler
            // that reads the new owner.
            this.NewOwser = newOwner;
            // Code is stored next to the success flag and is not validated against it, so handlers
            // should read both.
            this.Code = code;
        }
        #endregion

        #region :: Properties ::
        /// <summary>
        /// 주인장이 변경된 세션
        /// </summary>
        public ISession Session { get; private set; }

        /// <summary>
        /// 이전 주인장
        /// </summary>
        public IParticipant OldOwner { get; private set; }

        /// <summary>
        /// 새 주인장
        /// </summary>
        public IParticipant NewOwser { get; private set; }

        /// <summary>
        /// 결과 코드
        /// </summary>
        public int Code { get; private set; }
        #endregion
    }
}

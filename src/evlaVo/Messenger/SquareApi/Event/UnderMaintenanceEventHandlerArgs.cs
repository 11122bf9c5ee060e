using System;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// Server Under Maintenance 이벤트 핸들러 인자 클래스
    /// </summary>
    public class UnderMaintenanceEventHandlerArgs : EventArgs
    {
        #region :: Constructor ::
        /// <summary>
        /// 서버점검 이벤트 핸들러 생성자
        /// </summary>
        /// <param name="startDateTime">서버점검 시작 시간</param>
        /// <param name="endDateTime">서버점검 종료 시간</param>
        public UnderMaintenanceEventHandlerArgs(DateTime startDateTime, DateTime endDateTime)
        {
            // The window is stored as given: there is no check that the start precedes the end,
            // and the DateTime Kind is kept unchanged.
            this.startDateTime = startDateTime;
            // A handler that compares this end time with the current time must use the same
            // DateTime Kind as the value supplied.
            this.endDateTime = endDateTime;
        }
        #endregion

        #region :: Properties ::
        /// <summary>
        /// 서버점검 시작 시간
        /// </summary>
        public DateTime startDateTime { get; private set; }

        /// <summary>
        /// 서버점검 종료 시간
        /// </summary>
        public DateTime endDateTime { get; private set; }
        #endregion
    }
}

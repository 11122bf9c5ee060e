namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb
{
    // 중요 메시지 관련 Type
    public enum ImportantMessageRequestType
    {
        /// <summary>
        /// Numeric values are sent as request types, so keep them fixed. Values 2 to 5 cover alarm
        /// handling.
        /// </summary>
        REGIST = 0,         // 등록
        CANCEL = 1,         // 등록 해제
        ALARM_REGIST = 2,   // 지정 알림 등록 
        ALARM_CANCEL = 3,   // 지정 알림 해제
        ALARM_UPDATE = 4,   // 지정 알림 시간 변경
        ALARM_NOTI = 5,     // 지정 알림 쪽지
    }
}

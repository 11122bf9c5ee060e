namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 프로필, 프레즌스, SNS Publish 이벤트 핸들러 인자 클래스
    /// </summary>
    public class PublishOptionsEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        #region :: Constructor ::
        /// <summary>
        /// 프로필, 프레즌스, SNS Publish 이벤트 핸들러 인자 클래스 생성자
        /// </summary>
        /// <param name="options">publish 한 옵션 xml 문자열 wrapped value 형태</param>
        /// <param name="optionType">프로필, 프레즌스, SNS 중 어떤 옵션인가</param>
        /// <param name="succes">Publish 결과</param>
        internal PublishOptionsEventHandlerArgs(
            string options,
            OptionType optionType,
            bool succes = true) : base(succes)
        {
            // Options holds the published option XML still in its wrapped form; it is not parsed
            // here, so handlers must unwrap it.
            this.Options = options;
            // OptionType tells whether the XML is a profile, presence or SNS payload, and handlers
            // branch on it.
            this.OptionType = optionType;
        }
        #endregion

        #region :: Properties ::
        /// <summary>
        /// Publish 한 옵션 xml 문자열 wrapped value
        /// </summary>
        public string Options { get; internal set; }

        /// <summary>
        /// 프로필, 프레즌스, SNS 중 어떤 옵션인가
        /// </summary>
        public OptionType OptionType { get; internal set; }
        #endregion
    }
}

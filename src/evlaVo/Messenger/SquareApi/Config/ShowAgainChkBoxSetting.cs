namespace evlaVo.Messenger.SquareApi.Config
{
    /// <summary>
    /// "Do not show again" check boxes; each starts unchecked.
    /// </summary>
    public class ShowAgainChkBoxSetting
    {
        public bool Web_Conference_IsConfimChkBoxChecked { get; set; }
    }
}

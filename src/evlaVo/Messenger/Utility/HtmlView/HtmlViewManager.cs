namespace evlaVo.Messenger.Utility.HtmlView
{
    using evlaVo.Messenger.Utility.Helper.Pattern;

    // How tables pasted from Excel are laid out in the message view.
    public enum ExcelViewType
    {
        Default,
        Fixed
    }

    public class HtmlViewManager : SingletonLazy<HtmlViewManager>
    {
        private HtmlViewManager()
        {
        }

        public ExcelViewType ExcelViewStyle { get; set; }
    }
}

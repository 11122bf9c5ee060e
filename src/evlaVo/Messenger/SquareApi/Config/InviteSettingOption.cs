/*
 * Defines the invite and download-path options: invite popups default to on, the invite period
 * defaults to AfterInvitation, and the download path is derived rather than stored.
 */
namespace evlaVo.Messenger.SquareApi.Config
{
    public class InviteSettingOption
    {
        public bool IsPopup { get; set; }

        public InviteSettingOption()
        {
            this.IsPopup = true;
        }
    }

    public class InviteOptionPeriod
    {
        public InviteOptionPeriod()
        {
            this.Period = InviteCode.AfterInvitation;
        }

        public InviteCode Period { get; set; }
    }

    public class FileDownloadPathOption
    {
        public FileDownloadPathOption()
        {
        }

        public string DownloadPath
        {
            get
            {
                // Recomputed on each read as a DownloadTemp folder beside the assembly of the
                // runtime type; the folder is not created here.
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetAssembly(this.GetType()).Location), "DownloadTemp");
            }
        }
    }
}

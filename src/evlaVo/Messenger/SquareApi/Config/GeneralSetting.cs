/*
 * Groups the general messenger preferences into option objects. The GeneralSetting constructor
 * creates each group with its own defaults, so every nested group is non-null on a fresh instance.
 * Callers read or replace the groups through the public properties.
 */
namespace evlaVo.Messenger.SquareApi.Config
{
    public class GeneralSetting
    {
        public GeneralSetting()
        {
            this.Conversation = new ConversationOption();
            this.MessengerSetting = new MessengerSettingOption();
            this.FileDownloadPath = new FileDownloadPathOption();
            this.Cache = new CacheOption();
            this.InviteSetting = new InviteSettingOption();
            this.InvitePeriod = new InviteOptionPeriod();
        }
        public ConversationOption Conversation { get; set; }
        public MessengerSettingOption MessengerSetting { get; set; }
        public InviteSettingOption InviteSetting { get; set; }
        public InviteOptionPeriod InvitePeriod { get; set; }
        /// <summary>
        /// FileDownloadPath stores no state; its path is computed on each read.
        /// </summary>
        public FileDownloadPathOption FileDownloadPath { get; set; }
        public CacheOption Cache { get; set; }

    }
    public class ConversationOption
    {
        public ConversationOption()
        {
            // Every one of the ten flags is assigned here, five of them to true, so a change to a
            // default belongs in this constructor.
            this.IsTopConversation = false;
            this.IsTopFloatingBuddy = false;
            this.IsViewEmoticon = true;
            this.IsCloseCaution = false;
            this.IsIMELoginLang = true;
            this.IsViewUserAccess = true;
            this.IsShowMeetingPopup = true;
            this.IsUseEnterKey = false;
            this.IsMissedCallNotify = true;
            this.IsShowSubtitle = false;
        }
        public bool IsTopConversation { get; set; }
        public bool IsTopFloatingBuddy { get; set; }
        public bool IsViewEmoticon { get; set; }
        public bool IsCloseCaution { get; set; }
        public bool IsIMELoginLang { get; set; }
        public bool IsViewUserAccess { get; set; }
        public bool IsShowMeetingPopup { get; set; }
        public bool IsUseEnterKey { get; set; }
        public bool IsMissedCallNotify { get; set; }
        public bool IsShowSubtitle { get; set; }
    }

    public class MessengerSettingOption
    {
        public MessengerSettingOption()
        {
            // Only IsTrayMinimize is set explicitly; IsTray and IsOpenAtLogin keep the bool
            // default of false.
            this.IsTrayMinimize = false;
        }
        public bool IsTrayMinimize { get; set; }
        public bool IsTray { get; set; }
        public bool IsOpenAtLogin { get; set; }
    }
}

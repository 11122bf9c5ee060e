/*
 * Keeps the signed-in user's messenger preferences in memory as grouped setting objects and stores
 * them in three places: an encrypted per-user INI file, several encrypted side files (group list,
 * floating buddies, invite, font and other options, common phrases, reject messages), and the
 * server as one JSON entry. UpdatePath binds the file paths to the current login and resets every
 * group to defaults. Load fills the groups from disk, Save writes them back and can push JSON
 * upstream, and the server's configuration event overwrites them through SetSettingEntry and then
 * saves locally without pushing back. Listeners hear about changes through three events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using evlaVo.Messenger.Common;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper.Font;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.HtmlView;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Resource;
using evlaVo.Messenger.Utility.Skin;
using Newtonsoft.Json;
using Presence2;

namespace evlaVo.Messenger.SquareApi.Config
{
    /// <summary>
    /// One shared instance is created through SingletonLazy with a private constructor, so every
    /// caller that goes through SingletonLazy&lt;SettingManager&gt;.Instance reads and changes the
    /// same setting objects and the same file paths.
    /// </summary>
    public class SettingManager : SingletonLazy<SettingManager>
    {
        /// <summary>
        /// Identifies a settings page. The members carry no explicit numbers, so their integer
        /// values follow declaration order starting at 0, and inserting a member in the middle
        /// shifts every later value.
        /// </summary>
        public enum ConfigMenu
        {
            General,
            ViewSkin,
            Notifications,
            ConversationUser,
            Message,
            Device,
            VoiceChat,
            AdditonalFucn,
            DeviceSettings,
            Workspace,
        }

        /// <summary>
        /// Identifies a sub-tab of the message settings. The integer values follow declaration
        /// order from 0, so reordering members changes the value stored for each one.
        /// </summary>
        public enum SubConfigTab
        {
            ConversationStore,
            AutomaticResponse,
            CommonUseTalk,
        }

        public const int DEFAULT_CACH_INTERVAL = 14;

        public const int DEFAULT_FONT_SIZE = 10;

        /// <summary>
        /// Floor for the five opacity values read in Load: anything parsed below it is raised to
        /// it, e.g. 0.25 becomes 0.4. Values copied from the server in SetSettingEntry do not pass
        /// through this clamp.
        /// </summary>
        public const double MINIMUMOPACITY = 0.4;

        /// <summary>
        /// Used in this class only as a marker for line breaks in INI values. Save replaces each
        /// Environment.NewLine in AutomaticResponse with it, and Load turns every occurrence back
        /// into a line break, because one INI value holds a single line.
        /// </summary>
        private string config_secure_key = "!selvinix_config_secure_key!";
        /// <summary>
        /// Separator that joins Hidden.MyLocations into the single MyLocation INI value. Load
        /// splits on the same string.
        /// </summary>
        private string config_secure_array_delimiter = "!selvinix_array_delimiter!";
        /// <summary>
        /// Base name of every per-user file and the key passed to every ToSecureString and
        /// DecryptString call in this class. Reading a file back therefore depends on the same id
        /// that wrote it.
        /// </summary>
        private string userId;
        /// <summary>
        /// Login facts captured in UpdatePath. Load and Save use them to pick special handling for
        /// the department-display key and the Excel display keys.
        /// </summary>
        private string loginId;
        private string compCode;
        private string subOrgCode;
        private bool isExecutive;

        /// <summary>
        /// Last folder of the config path, so each platform value gets a directory of its own under
        /// the shared configuration folder.
        /// </summary>
        private string appId;

        /// <summary>
        /// Relative to the roaming AppData folder. The backslash makes it two nested folders.
        /// </summary>
        private string configDirName = "toast\\Configurations";

        /// <summary>
        /// Full paths of the eight per-user files. They stay empty until UpdatePath builds them
        /// from userId and the config directory.
        /// </summary>
        private string inifilePath = string.Empty;
        private string groupListPath = string.Empty;
        private string commonUseTalkPath = string.Empty;
        private string rejectMessagePath = string.Empty;
        private string floatingBuddiesPath = string.Empty;
        private string optionGroupListPath = string.Empty;
        private string optionFontOptionListPath = string.Empty;
        private string optionsPath = string.Empty;

        /// <summary>
        /// Backing fields for the setting groups. UpdatePath replaces all of them with fresh
        /// objects, and the public properties let outside code swap a whole group as well.
        /// </summary>
        private HiddenSetting _hidden;
        private GeneralSetting _general;
        private ViewSkinSetting _viewSkin;
        private NotificationSetting _notifications;
        private ConversationUserSetting _conversationUser;
        private MessageSetting _message;
        private DeviceSetting _device;
        private NewFeatureSetting _newFeature;
        private ShowAgainChkBoxSetting _showAgainChkBox;

        /// <summary>
        /// Private backing delegates for the custom event accessors below. Those accessors keep
        /// each handler registered at most once.
        /// </summary>
        private event EventHandler profilePictureTypeUpdated;
        private event EventHandler<OpacityChangedEventArgs> opacityUpdated;

        /// <summary>
        /// Private so that instances come only through SingletonLazy. Login facts and paths are
        /// read from LoginInfo at this moment; UpdatePath rebinds them if the login changes later.
        /// </summary>
        private SettingManager()
        {
            this.UpdatePath();
        }

        public void UpdatePath()
        {
            this.userId = LoginInfo.UserId;
            this.loginId = LoginInfo.LoginId;
            this.compCode = LoginInfo.CompId;
            this.subOrgCode = LoginInfo.SelfSubOrgCode;
            this.isExecutive = LoginInfo.SelfIsExecutive;
            this.appId = LoginInfo.EpPlatform;

            // Computed after appId is refreshed, because GetConfigDirPath reads that field.
            string configPath = this.GetConfigDirPath();

            inifilePath = Path.Combine(configPath, userId + ".ini");
            groupListPath = Path.Combine(configPath, userId + ".gl");
            commonUseTalkPath = Path.Combine(configPath, userId + ".cut");
            rejectMessagePath = Path.Combine(configPath, userId + ".rmg");
            floatingBuddiesPath = Path.Combine(configPath, userId + ".fbe");
            optionGroupListPath = Path.Combine(configPath, userId + ".iol");
            optionFontOptionListPath = Path.Combine(configPath, userId + ".foe");
            optionsPath = Path.Combine(configPath, userId + ".ots");

            // These are new objects, not cleared ones. Code that still holds a reference to an old
            // group keeps seeing the old values.
            this.Hidden = new HiddenSetting();
            this.General = new GeneralSetting();
            this.ViewSkin = new ViewSkinSetting();
            this.Notifications = new NotificationSetting();
            this.ConversationUser = new ConversationUserSetting();
            this.Message = new MessageSetting();
            this.Device = new DeviceSetting();
            this.NewFeature = new NewFeatureSetting();
            this.ShowAgainChkBox = new ShowAgainChkBoxSetting();

            // Each configuration delivered by SquareApiManager runs the handler below.
            SquareApiManager.Instance.GetConfigurationSettingEvent += new GetConfigurationSettingEventHandler(Instance_GetConfigurationSettingEvent);

        }

        /// <summary>
        /// Applies configuration pushed by the server. The JSON in e.Entry.Context becomes a
        /// ConfigSettingEntry. SetSettingEntry copies it into the groups and saves locally, the
        /// skin switches to the received name, and the side files are read again. Any exception,
        /// including malformed JSON, is logged and the rest of the try block is skipped, but
        /// ConfigurationUpdated is still raised afterwards.
        /// </summary>
        void Instance_GetConfigurationSettingEvent(object sender, GetConfigurationSettingEventHandlerArgs e)
        {
            try
            {
                ConfigSettingEntry settingEntry = JsonConvert.DeserializeObject<ConfigSettingEntry>(e.Entry.Context);

                SetSettingEntry(settingEntry);
                // Runs after SetSettingEntry, so ViewSkin.Skin.Name already holds the server's
                // value when the skin is changed.
                SingletonLazy<SkinManager>.Instance.ChangeSkin(this.ViewSkin.Skin.Name);

                // Overrides the value SetSettingEntry just copied, so this flag is false after
                // every server update that gets this far.
                Hidden.IsShowMyLocation = false;

                // Reads the side files back into Hidden. The group list and floating buddies files
                // were just rewritten from memory by the Save call at the end of SetSettingEntry.
                // The invite, font and options files come back as they were last saved on disk.
                this.LoadGroupList();
                this.LoadFloatingBuddies();

                this.LoadInviteOptions();

                this.LoadFontOptions();
                this.LoadOptions();
            }
            catch (System.Exception ex)
            {
                AppLog.Error(ex.ToString());
            }

            // Kept outside the try so listeners are told about the update even when applying it
            // failed partway.
            if (this.ConfigurationUpdated != null)
            {
                object result = DelegateExpansion.CrossInvoke(this.ConfigurationUpdated, this, EventArgs.Empty, true);
            }
        }

        /// <summary>
        /// Copies every field of a server entry into the in-memory groups. Ints become enums by
        /// plain casts, with no range check, so an unknown number becomes an unnamed enum value.
        /// Color and Font are rebuilt from the font fields, lists made only of built-in default
        /// phrases are translated into the current language, and the Excel view style is updated.
        /// </summary>
        private void SetSettingEntry(ConfigSettingEntry setting)
        {
            Hidden.IsAlwaysTopView = setting.Hdn_IsAlwaysTopView;
            Hidden.IsShowMyLocation = setting.Hdn_IsShowMyLocation;
            Hidden.SelectedMyLocationIndex = setting.Hdn_SelectedMyLocationIndex;
            Hidden.LastView = (LastView)setting.Hdn_LastView;
            Hidden.IsSetFirstBaseCommonUseTalk = setting.Hdn_IsSetFirstBaseCommonUseTalk;
            Hidden.IsSetFirstBaseRejectMessage = setting.Hdn_IsSetFirstBaseRejectMessage;
            Hidden.IsOriginalTextTransfer = setting.Hdn_IsOriginalTextTransfer;
            Hidden.MaintenanceAlertStartTime = setting.Hdn_MaintenanceAlertStartTime;
            Hidden.MaintenanceAlertEndTime = setting.Hdn_MaintenanceAlertEndTime;
            Hidden.DoNotShowSendToMemoFormatWarning = setting.Hdn_DoNotShowSendToMemoFormatWarning;
            // An empty or malformed string keeps the current value, so the rest of the settings and
            // the local save still run.
            DateTime doNotShowAlertVChatCreate;
            if (DateTime.TryParse(setting.Hdn_DoNotShowAlertVChatCreate, out doNotShowAlertVChatCreate))
            {
                Hidden.DoNotShowAlertVChatCreate = doNotShowAlertVChatCreate;
            }
            Hidden.ShowTeamsGuide = setting.Hdn_ShowTeamsGuide;


            General.Conversation.IsTopConversation = setting.Gen_CO_IsTopConversation;
            General.Conversation.IsTopFloatingBuddy = setting.Gen_CO_IsTopFloatingBuddy;
            General.Conversation.IsViewEmoticon = setting.Gen_CO_IsViewEmoticon;
            General.Conversation.IsCloseCaution = setting.Gen_CO_IsCloseCaution;
            General.Conversation.IsIMELoginLang = setting.Gen_CO_IsIMELoginLang;
            General.Conversation.IsViewUserAccess = setting.Gen_CO_IsViewUserAccess;
            General.Conversation.IsShowMeetingPopup = setting.Gen_CO_IsShowMeetingPopup;
            General.Conversation.IsUseEnterKey = setting.Gen_CO_IsUseEnterKey;
            General.Conversation.IsMissedCallNotify = setting.Gen_CO_IsMissedCallNotify;
            General.Conversation.IsShowSubtitle = setting.Gen_CO_IsShowSubtitle;
            General.MessengerSetting.IsTrayMinimize = setting.Gen_MO_IsTrayMinimize;
            General.MessengerSetting.IsOpenAtLogin = setting.Gen_MO_IsOpenAtLogin;
            General.InviteSetting.IsPopup = setting.Gen_ISO_IsPopup;
            // Cast from the server's integer. Save and Load keep the same integer form under the
            // InvitePeriod key.
            General.InvitePeriod.Period = (InviteCode)setting.Gen_IOP_Period;
            General.Cache.CacheInterval = setting.Gen_CA_CacheInterval;


            ViewSkin.FontOption.FontColor = setting.View_FO_FontColor;
            ViewSkin.FontOption.FontName = setting.View_FO_FontName;
            ViewSkin.FontOption.FontSize = setting.View_FO_FontSize;
            ViewSkin.FontOption.FontStyle = (FontStyle)setting.View_FO_FontStyle;
            // Color.FromArgb(int) treats the stored int as packed ARGB, so the alpha byte comes
            // from the value too. For example, -16777216 (0xFF000000) is opaque black.
            ViewSkin.FontOption.Color = Color.FromArgb(ViewSkin.FontOption.FontColor);
            // The size is taken in points exactly as the server sent it. Load instead scales its
            // INI value by 72/96 before building the same kind of Font.
            ViewSkin.FontOption.Font = new Font(ViewSkin.FontOption.FontName, ViewSkin.FontOption.FontSize, ViewSkin.FontOption.FontStyle, GraphicsUnit.Point);
            ViewSkin.Skin.Style = (SkinStyle)setting.View_SO_Style;
            ViewSkin.Skin.Name = setting.View_SO_Name;
            ViewSkin.Skin.IsUseEventEffect = setting.View_SO_IsUseEventEffect;
            ViewSkin.OpacityGroup.IsTotalOpacity = setting.View_OO_IsTotalOpacity;
            ViewSkin.OpacityGroup.TotalOpacity = setting.View_OO_TotalOpacity;
            ViewSkin.OpacityGroup.MainOpacity = setting.View_OO_MainOpacity;
            ViewSkin.OpacityGroup.ConversationOpacity = setting.View_OO_ConversationOpacity;
            ViewSkin.OpacityGroup.FloatingBuddyOpacity = setting.View_OO_FloatingBuddyOpacity;
            ViewSkin.OpacityGroup.OthersOpacity = setting.View_OO_OthersOpacity;


            Notifications.NotificationUse.EnableNotification = (NotificationType)setting.Noti_UO_EnableNotification;
            Notifications.NotificationUse.EnableMeetingNotification = setting.Noti_UO_EnableMeetingNotification;
            Notifications.NotificationUse.EnableVipNotification = setting.Noti_UO_EnableVipNotification;
            Notifications.NotificationUse.EnableKeywordNotification = setting.Noti_UO_EnableKeywordNotification;

            Notifications.Flash.IsKeepFlashing = setting.Noti_FO_IsKeepFlashing;
            Notifications.Sound.IsViewConversation = setting.Noti_SO_IsViewConversation;
            Notifications.Toast.IsShowToastMessage = setting.Noti_TO_IsShowToastMessage;

            Notifications.Balloon.IsBalloonView = setting.Noti_BO_IsBalloonView;
            Notifications.NoticeMentionToMe.IsNoticeMentionToMe = setting.Noti_BO_IsNoticeMentionToMe;
            Notifications.Balloon.IsTaskBarOff = setting.Noti_BO_IsTaskBarOff;

            Notifications.AutoDoNotDisturb.UsePPTPresentation = setting.Noti_AD_UsePPTPresentation;
            Notifications.AutoDoNotDisturb.UseMonitorCopy = setting.Noti_AD_UseMonitorCopy;
            Notifications.AutoDoNotDisturb.UseDoNotDisturb = setting.Noti_AD_UseDoNotDisturb;


            ConversationUser.ConversationUserList.IsViewSimple = setting.Con_UO_IsViewSimple;
            ConversationUser.ConversationUserList.IsShowDepartment = setting.Con_UO_IsShowDepartment;
            ConversationUser.ConversationUserList.IsShowDepartmentForSEM = setting.Con_UO_IsShowDepartmentForSEM;
            ConversationUser.ConversationUserList.IsWithGlobalName = setting.Con_UO_IsWithGlobalName;
            ConversationUser.ConversationUserList.IsSortByDefaultPresence = setting.Con_UO_IsSortByDefaultPresence;
            ConversationUser.ConversationUserList.IsAllGroup = setting.Con_UO_IsAllGroup;
            ConversationUser.ConversationUserList.IsLocalAndGlobalName = setting.Con_UO_IsLocalAndGlobalName;
            ConversationUser.ConversationUserList.IsLocalName = setting.Con_UO_IsLocalName;
            ConversationUser.ConversationUserList.IsGlobalName = setting.Con_UO_IsGlobalName;


            Message.AutomaticResponse.AutomaticResponseGroup.IsUseAutomaticResponse = setting.Msg_AO_IsUseAutomaticResponse;
            Message.AutomaticResponse.AutomaticResponseGroup.IsNotHaveListResponse = setting.Msg_AO_IsNotHaveListResponse;
            Message.AutomaticResponse.AutomaticResponseGroup.IsNotSendToastClickResponse = setting.Msg_AO_IsNotSendToastClickResponse;
            Message.AutomaticResponse.AutomaticResponseGroup.AutomaticResponse = setting.Msg_AO_AutomaticResponse;

            Message.CommonUseTalk.CommonUseTalkGroup.IsTalkSubmit = setting.Msg_CU_IsTalkSubmit;

            // A value of -1 marks the list as not a default list. Only a list with exactly four
            // entries is examined. Any other count leaves -1, which never equals a Count, so such
            // a list is kept exactly as received.
            int cntCommonUseTalk = -1;
            if (setting.Msg_CU_CommonUseTalk.Count == 4)
            {
                cntCommonUseTalk = 0;
                for (int i = 0; i < setting.Msg_CU_CommonUseTalk.Count; i++)
                {
                    // An entry counts when it equals phrase Message_6, 7, 8 or 9 in any of the
                    // four bundled languages (Ko, En, Ja, Zh). String.Equals here is exact,
                    // case-sensitive equality, so an edited or re-cased phrase does not count.
                    if (setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualKo["Message_6"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualEn["Message_6"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualJa["Message_6"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualZh["Message_6"]))
                    {
                        cntCommonUseTalk++;
                    }
                    else if (setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualKo["Message_7"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualEn["Message_7"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualJa["Message_7"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualZh["Message_7"]))
                    {
                        cntCommonUseTalk++;
                    }
                    else if (setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualKo["Message_8"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualEn["Message_8"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualJa["Message_8"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualZh["Message_8"]))
                    {
                        cntCommonUseTalk++;
                    }
                    else if (setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualKo["Message_9"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualEn["Message_9"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualJa["Message_9"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualZh["Message_9"]))
                    {
                        cntCommonUseTalk++;
                    }
                }
            }

            // Reached only when all four entries are built-in phrases. Each one is then swapped
            // for the same phrase in the current UI language. Example: four English defaults
            // received while running in Korean come out as the four Korean defaults. If one entry
            // was edited, the count is 3, not 4, and nothing changes.
            if (cntCommonUseTalk == setting.Msg_CU_CommonUseTalk.Count)
            {
                for (int i = 0; i < setting.Msg_CU_CommonUseTalk.Count; i++)
                {
                    // Uses the same matching order as the counting loop. Entries are rewritten in
                    // place in the received list, which is then assigned to the group.
                    if (setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualKo["Message_6"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualEn["Message_6"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualJa["Message_6"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualZh["Message_6"]))
                    {
                        setting.Msg_CU_CommonUseTalk[i] = AppResource.Multilingual["Message_6"];
                    }
                    else if (setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualKo["Message_7"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualEn["Message_7"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualJa["Message_7"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualZh["Message_7"]))
                    {
                        setting.Msg_CU_CommonUseTalk[i] = AppResource.Multilingual["Message_7"];
                    }
                    else if (setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualKo["Message_8"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualEn["Message_8"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualJa["Message_8"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualZh["Message_8"]))
                    {
                        setting.Msg_CU_CommonUseTalk[i] = AppResource.Multilingual["Message_8"];
                    }
                    else if (setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualKo["Message_9"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualEn["Message_9"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualJa["Message_9"])
                        || setting.Msg_CU_CommonUseTalk[i].Equals(AppResource.MultilingualZh["Message_9"]))
                    {
                        setting.Msg_CU_CommonUseTalk[i] = AppResource.Multilingual["Message_9"];
                    }
                }
            }
            Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk = setting.Msg_CU_CommonUseTalk;


            // The counter is reused for reject messages with the same scheme, this time for
            // exactly three entries matched against Message_13, 14 and 15.
            cntCommonUseTalk = -1;

            if (setting.Msg_RM_RejectMessage.Count == 3)
            {
                cntCommonUseTalk = 0;
                for (int i = 0; i < setting.Msg_RM_RejectMessage.Count; i++)
                {
                    // Matches Message_13, 14 or 15 in any of the four bundled languages, using
                    // exact case-sensitive comparison.
                    if (setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualKo["Message_13"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualEn["Message_13"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualJa["Message_13"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualZh["Message_13"]))
                    {
                        cntCommonUseTalk++;
                    }
                    else if (setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualKo["Message_14"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualEn["Message_14"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualJa["Message_14"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualZh["Message_14"]))
                    {
                        cntCommonUseTalk++;
                    }
                    else if (setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualKo["Message_15"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualEn["Message_15"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualJa["Message_15"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualZh["Message_15"]))
                    {
                        cntCommonUseTalk++;
                    }
                }
            }

            // The three messages are replaced by their current-language versions only when all
            // three are built-in texts. Example: three matches out of three triggers the rewrite;
            // two matches out of three keeps the list as sent.
            if (cntCommonUseTalk == setting.Msg_RM_RejectMessage.Count)
            {
                for (int i = 0; i < setting.Msg_RM_RejectMessage.Count; i++)
                {
                    if (setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualKo["Message_13"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualEn["Message_13"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualJa["Message_13"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualZh["Message_13"]))
                    {
                        setting.Msg_RM_RejectMessage[i] = AppResource.Multilingual["Message_13"];
                    }
                    else if (setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualKo["Message_14"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualEn["Message_14"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualJa["Message_14"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualZh["Message_14"]))
                    {
                        setting.Msg_RM_RejectMessage[i] = AppResource.Multilingual["Message_14"];
                    }
                    else if (setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualKo["Message_15"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualEn["Message_15"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualJa["Message_15"])
                        || setting.Msg_RM_RejectMessage[i].Equals(AppResource.MultilingualZh["Message_15"]))
                    {
                        setting.Msg_RM_RejectMessage[i] = AppResource.Multilingual["Message_15"];
                    }
                }
            }
            Message.RejectMessage.RejectMessageGroup.RejectMessage = setting.Msg_RM_RejectMessage;



            Message.ConversationListOrder.ConversationListOrderGroup.IsLatestOrder = setting.Msg_CO_IsLatestOrder;
            // Reserve-message hours and minutes are copied as received. Load fills the same fields
            // with strings taken from the INI.
            Message.UseReserveMessage.startHour = setting.Msg_URM_startHour;
            Message.UseReserveMessage.startMin = setting.Msg_URM_startMin;
            Message.UseReserveMessage.endHour = setting.Msg_URM_endHour;
            Message.UseReserveMessage.endMin = setting.Msg_URM_endMin;
            Message.UseReserveMessage.EnableReserveMessage = setting.Msg_URM_EnableReserveMessage;
            Message.MessageDisplayAndSending.EnableDrawExcel = setting.Msg_DS_EnableDrawExcel;
            Message.MessageDisplayAndSending.EnableDrawExcelForDisplay = setting.Msg_DS_EnableDrawExcelForDisplay;
            // The HtmlViewManager Excel view style follows EnableDrawExcel: true selects Fixed,
            // false selects Default.
            if (Message.MessageDisplayAndSending.EnableDrawExcel)
            {
                SingletonLazy<HtmlViewManager>.Instance.ExcelViewStyle = ExcelViewType.Fixed;
            }
            else
            {
                SingletonLazy<HtmlViewManager>.Instance.ExcelViewStyle = ExcelViewType.Default;
            }

            // For the listed company codes (compared upper-cased) and one sub-organisation code,
            // when the signed-in contact is not an executive, the same EnableDrawExcel mapping is
            // applied again. A null SelfContact skips the whole block.
            if (SingletonLazy<SquareApiManager>.Instance.SelfContact != null)
            {
                if (SingletonLazy<SquareApiManager>.Instance.SelfContact.CompanyCode.ToUpperInvariant() == "C20160419001"
                    || SingletonLazy<SquareApiManager>.Instance.SelfContact.CompanyCode.ToUpperInvariant() == "C20160414001")
                {
                    if (SingletonLazy<SquareApiManager>.Instance.SelfContact.SubOrgCode.ToUpperInvariant() == "2016092014021607205")
                    {
                        if (!SingletonLazy<SquareApiManager>.Instance.SelfContact.IsExecutive)
                        {
                            if (Message.MessageDisplayAndSending.EnableDrawExcel)
                            {
                                SingletonLazy<HtmlViewManager>.Instance.ExcelViewStyle = ExcelViewType.Fixed;
                            }
                            else
                            {
                                SingletonLazy<HtmlViewManager>.Instance.ExcelViewStyle = ExcelViewType.Default;
                            }
                        }
                    }
                }
            }

            Device.Register.IsAutoDeregister = setting.Dev_RO_IsAutoDeregister;
            Device.Register.IsNotAskDeregisterAgain = setting.Dev_RO_IsNotAskDeregisterAgain;

            NewFeature.UsedReservationMessage = setting.New_Fea_UsedReservationMessage;

            ShowAgainChkBox.Web_Conference_IsConfimChkBoxChecked = setting.Web_Conference_IsConfimChkBoxChecked;

            // isSaveGroupList true writes the group list file. IsServerSave false keeps Save from
            // calling UpdateConfigurationSetting, so the values just received are not sent back to
            // the server.
            this.Save(true, false, false);
        }

        /// <summary>
        /// Works like SetSettingEntry in reverse. It builds a ConfigSettingEntry from the groups,
        /// turns enums into ints, serializes the entry with Json.NET and hands the string to
        /// SquareApiManager.ConfigurationSettingUpdate. In this class only Save calls it, and only
        /// when IsServerSave is true and the user is not external.
        /// </summary>
        private void UpdateConfigurationSetting()
        {
            ConfigSettingEntry setting = new ConfigSettingEntry();

            setting.Hdn_IsAlwaysTopView = Hidden.IsAlwaysTopView;
            setting.Hdn_IsShowMyLocation = Hidden.IsShowMyLocation;
            setting.Hdn_SelectedMyLocationIndex = Hidden.SelectedMyLocationIndex;
            setting.Hdn_IsSetFirstBaseCommonUseTalk = Hidden.IsSetFirstBaseCommonUseTalk;
            setting.Hdn_IsSetFirstBaseRejectMessage = Hidden.IsSetFirstBaseRejectMessage;
            setting.Hdn_IsOriginalTextTransfer = Hidden.IsOriginalTextTransfer;
            setting.Hdn_MaintenanceAlertStartTime = Hidden.MaintenanceAlertStartTime;
            setting.Hdn_MaintenanceAlertEndTime = Hidden.MaintenanceAlertEndTime;
            setting.Hdn_DoNotShowSendToMemoFormatWarning = Hidden.DoNotShowSendToMemoFormatWarning;
            // Sent as DateTime.ToString() in the current culture. SetSettingEntry reads it back
            // with DateTime.TryParse, which also uses the current culture, and keeps the old value
            // if parsing fails.
            setting.Hdn_DoNotShowAlertVChatCreate = Hidden.DoNotShowAlertVChatCreate.ToString();
            setting.Hdn_ShowTeamsGuide = Hidden.ShowTeamsGuide;

            setting.Gen_CO_IsTopConversation = General.Conversation.IsTopConversation;
            setting.Gen_CO_IsTopFloatingBuddy = General.Conversation.IsTopFloatingBuddy;
            setting.Gen_CO_IsViewEmoticon = General.Conversation.IsViewEmoticon;
            setting.Gen_CO_IsCloseCaution = General.Conversation.IsCloseCaution;
            setting.Gen_CO_IsIMELoginLang = General.Conversation.IsIMELoginLang;
            setting.Gen_CO_IsViewUserAccess = General.Conversation.IsViewUserAccess;
            setting.Gen_CO_IsShowMeetingPopup = General.Conversation.IsShowMeetingPopup;
            setting.Gen_CO_IsUseEnterKey = General.Conversation.IsUseEnterKey;
            setting.Gen_CO_IsMissedCallNotify = General.Conversation.IsMissedCallNotify;
            setting.Gen_CO_IsShowSubtitle = General.Conversation.IsShowSubtitle;
            setting.Gen_MO_IsTrayMinimize = General.MessengerSetting.IsTrayMinimize;
            setting.Gen_MO_IsOpenAtLogin = General.MessengerSetting.IsOpenAtLogin;
            setting.Gen_ISO_IsPopup = General.InviteSetting.IsPopup;
            setting.Gen_IOP_Period = (int)General.InvitePeriod.Period;
            setting.Gen_CA_CacheInterval = General.Cache.CacheInterval;

            setting.View_FO_FontColor = ViewSkin.FontOption.FontColor;
            setting.View_FO_FontName = ViewSkin.FontOption.FontName;
            setting.View_FO_FontSize = ViewSkin.FontOption.FontSize;
            // FontStyle flags are sent as their combined integer. For example, Bold (1) | Italic
            // (2) is sent as 3, and SetSettingEntry casts it back.
            setting.View_FO_FontStyle = (int)ViewSkin.FontOption.FontStyle;
            setting.View_SO_Style = (int)ViewSkin.Skin.Style;
            setting.View_SO_Name = ViewSkin.Skin.Name;
            setting.View_SO_IsUseEventEffect = ViewSkin.Skin.IsUseEventEffect;
            setting.View_OO_IsTotalOpacity = ViewSkin.OpacityGroup.IsTotalOpacity;
            setting.View_OO_TotalOpacity = ViewSkin.OpacityGroup.TotalOpacity;
            setting.View_OO_MainOpacity = ViewSkin.OpacityGroup.MainOpacity;
            setting.View_OO_ConversationOpacity = ViewSkin.OpacityGroup.ConversationOpacity;
            setting.View_OO_FloatingBuddyOpacity = ViewSkin.OpacityGroup.FloatingBuddyOpacity;
            setting.View_OO_OthersOpacity = ViewSkin.OpacityGroup.OthersOpacity;


            setting.Noti_UO_EnableNotification = (int)Notifications.NotificationUse.EnableNotification;
            setting.Noti_UO_EnableMeetingNotification = Notifications.NotificationUse.EnableMeetingNotification;
            setting.Noti_UO_EnableVipNotification = Notifications.NotificationUse.EnableVipNotification;
            setting.Noti_UO_EnableKeywordNotification = Notifications.NotificationUse.EnableKeywordNotification;
            setting.Noti_FO_IsKeepFlashing = Notifications.Flash.IsKeepFlashing;
            setting.Noti_SO_IsViewConversation = Notifications.Sound.IsViewConversation;
            setting.Noti_TO_IsShowToastMessage = Notifications.Toast.IsShowToastMessage;

            setting.Noti_BO_IsBalloonView = Notifications.Balloon.IsBalloonView;
            setting.Noti_BO_IsNoticeMentionToMe = Notifications.NoticeMentionToMe.IsNoticeMentionToMe;
            setting.Noti_BO_IsTaskBarOff = Notifications.Balloon.IsTaskBarOff;

            setting.Noti_AD_UsePPTPresentation = Notifications.AutoDoNotDisturb.UsePPTPresentation;
            setting.Noti_AD_UseMonitorCopy = Notifications.AutoDoNotDisturb.UseMonitorCopy;
            setting.Noti_AD_UseDoNotDisturb = Notifications.AutoDoNotDisturb.UseDoNotDisturb;


            setting.Con_UO_IsViewSimple = ConversationUser.ConversationUserList.IsViewSimple;
            setting.Con_UO_IsShowDepartment = ConversationUser.ConversationUserList.IsShowDepartment;
            setting.Con_UO_IsShowDepartmentForSEM = ConversationUser.ConversationUserList.IsShowDepartmentForSEM;
            setting.Con_UO_IsWithGlobalName = ConversationUser.ConversationUserList.IsWithGlobalName;
            setting.Con_UO_IsSortByDefaultPresence = ConversationUser.ConversationUserList.IsSortByDefaultPresence;
            setting.Con_UO_IsAllGroup = ConversationUser.ConversationUserList.IsAllGroup;
            setting.Con_UO_IsLocalAndGlobalName = ConversationUser.ConversationUserList.IsLocalAndGlobalName;
            setting.Con_UO_IsLocalName = ConversationUser.ConversationUserList.IsLocalName;
            setting.Con_UO_IsGlobalName = ConversationUser.ConversationUserList.IsGlobalName;

            setting.Msg_AO_IsUseAutomaticResponse = Message.AutomaticResponse.AutomaticResponseGroup.IsUseAutomaticResponse;
            setting.Msg_AO_IsNotHaveListResponse = Message.AutomaticResponse.AutomaticResponseGroup.IsNotHaveListResponse;
            setting.Msg_AO_IsNotSendToastClickResponse = Message.AutomaticResponse.AutomaticResponseGroup.IsNotSendToastClickResponse;
            setting.Msg_AO_AutomaticResponse = Message.AutomaticResponse.AutomaticResponseGroup.AutomaticResponse;
            setting.Msg_CU_IsTalkSubmit = Message.CommonUseTalk.CommonUseTalkGroup.IsTalkSubmit;
            setting.Msg_CU_CommonUseTalk = Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk;
            setting.Msg_RM_RejectMessage = Message.RejectMessage.RejectMessageGroup.RejectMessage;
            setting.Msg_CO_IsLatestOrder = Message.ConversationListOrder.ConversationListOrderGroup.IsLatestOrder;
            setting.Msg_URM_startHour = Message.UseReserveMessage.startHour;
            setting.Msg_URM_startMin = Message.UseReserveMessage.startMin;
            setting.Msg_URM_endHour = Message.UseReserveMessage.endHour;
            setting.Msg_URM_endMin = Message.UseReserveMessage.endMin;
            setting.Msg_URM_EnableReserveMessage = Message.UseReserveMessage.EnableReserveMessage;
            setting.Msg_DS_EnableDrawExcel = Message.MessageDisplayAndSending.EnableDrawExcel;
            setting.Msg_DS_EnableDrawExcelForDisplay = Message.MessageDisplayAndSending.EnableDrawExcelForDisplay;

            setting.Dev_RO_IsAutoDeregister = Device.Register.IsAutoDeregister;
            setting.Dev_RO_IsNotAskDeregisterAgain = Device.Register.IsNotAskDeregisterAgain;

            setting.New_Fea_UsedReservationMessage = NewFeature.UsedReservationMessage;

            string config = JsonConvert.SerializeObject(setting);
            // The outcome of the upload is not checked here. Save goes on to raise
            // ConfigurationUpdated whatever the server does with the string.
            SquareApiManager.Instance.ConfigurationSettingUpdate(config);

        }

        #region Properties
        /// <summary>
        /// Group accessors. The setters allow a whole group to be replaced. Assigning one does not
        /// raise ConfigurationUpdated and does not save anything.
        /// </summary>
        public HiddenSetting Hidden
        {
            get
            {
                return _hidden;
            }
            set
            {
                _hidden = value;
            }
        }

        public GeneralSetting General
        {
            get
            {
                return _general;
            }
            set
            {
                _general = value;
            }
        }

        public ViewSkinSetting ViewSkin
        {
            get
            {
                return _viewSkin;
            }
            set
            {
                _viewSkin = value;
            }
        }

        public NotificationSetting Notifications
        {
            get
            {
                return _notifications;
            }
            set
            {
                _notifications = value;
            }
        }

        public ConversationUserSetting ConversationUser
        {
            get
            {
                return _conversationUser;
            }
            set
            {
                _conversationUser = value;
            }
        }

        public MessageSetting Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        public DeviceSetting Device
        {
            get
            {
                return _device;
            }
            set
            {
                _device = value;
            }
        }

        public NewFeatureSetting NewFeature
        {
            get
            {
                return _newFeature;
            }
            set
            {
                _newFeature = value;
            }
        }

        public ShowAgainChkBoxSetting ShowAgainChkBox
        {
            get
            {
                return _showAgainChkBox;
            }
            set
            {
                _showAgainChkBox = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The custom add removes the handler before adding it. Subscribing the same handler twice
        /// therefore leaves one registration, so each raise calls it once.
        /// </summary>
        public event EventHandler ProfilePictureTypeUpdated
        {
            add
            {
                this.profilePictureTypeUpdated -= value;
                this.profilePictureTypeUpdated += value;
            }
            remove
            {
                this.profilePictureTypeUpdated -= value;
            }
        }

        /// <summary>
        /// Uses the same remove-then-add pattern as ProfilePictureTypeUpdated, so a handler is
        /// registered at most once.
        /// </summary>
        public event EventHandler<OpacityChangedEventArgs> OpacityUpdated
        {
            add
            {
                this.opacityUpdated -= value;
                this.opacityUpdated += value;
            }
            remove
            {
                this.opacityUpdated -= value;
            }
        }

        #endregion

        #region "[공용 문구]"

        /// <summary>
        /// Overwrites the .cut file (append is false) with one encrypted line per phrase, in list
        /// order, using Encoding.Default. An empty list leaves an empty file. IO errors are not
        /// caught here; when called from Save they land in Save's catch.
        /// </summary>
        public void SaveCommonUseTalk()
        {
            this.CreateDirectoryConfigDir();

            FileInfo configurationFileInfo = new FileInfo(commonUseTalkPath);

            using (StreamWriter sw = new StreamWriter(configurationFileInfo.FullName, false, Encoding.Default))
            {
                for (int i = 0; i < Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.Count; i++)
                {
                    sw.WriteLine(Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk[i].ToSecureString(userId));
                }
            }
        }

        /// <summary>
        /// Returns without reading or seeding defaults when the config directory was only just
        /// created, because a new directory cannot hold the file yet.
        /// </summary>
        public void LoadCommonUseTalk()
        {
            if (!this.CreateDirectoryConfigDir())
            {
                return;
            }

            try
            {
                // The list is cleared only when the file exists. Without the file, whatever is in
                // memory stays, and only the default seeding below can change it.
                if (File.Exists(commonUseTalkPath))
                {
                    Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.Clear();
                    string[] commonUseTalkArr = File.ReadAllLines(commonUseTalkPath);
                    foreach (string commonUseTalk in commonUseTalkArr)
                    {
                        // Lines that decrypt to null or empty are dropped, so a blank line in the
                        // file never becomes an empty phrase.
                        if (string.IsNullOrEmpty(commonUseTalk.DecryptString(userId)) == false)
                        {
                            Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.Add(commonUseTalk.DecryptString(userId));
                        }
                    }
                }
                // Seeds the defaults when the file gave nothing usable. The flag checked inside
                // makes this happen once per user.
                this.SetFirstBaseCommonUseTalk();
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Adds the four built-in phrases (Message_6 to Message_9, current language) only when the
        /// list is empty and IsSetFirstBaseCommonUseTalk is still false, then sets that flag. The
        /// flag is saved to the INI and to the server entry, so a user who later deletes every
        /// phrase does not get the defaults back.
        /// </summary>
        public void SetFirstBaseCommonUseTalk()
        {
            if (Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.Count == 0)
            {
                if (!Hidden.IsSetFirstBaseCommonUseTalk)
                {
                    Hidden.IsSetFirstBaseCommonUseTalk = true;
                    Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.Add(AppResource.Multilingual["Message_6"]);
                    Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.Add(AppResource.Multilingual["Message_7"]);
                    Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.Add(AppResource.Multilingual["Message_8"]);
                    Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.Add(AppResource.Multilingual["Message_9"]);
                }
            }
        }

        #endregion

        #region "[거부 문구]"

        /// <summary>
        /// Uses the same file format as SaveCommonUseTalk, written to the .rmg file: one encrypted
        /// line per reject message, with the whole file replaced each time.
        /// </summary>
        public void SaveRejectMessage()
        {
            this.CreateDirectoryConfigDir();

            FileInfo configurationFileInfo = new FileInfo(rejectMessagePath);

            using (StreamWriter sw = new StreamWriter(configurationFileInfo.FullName, false, Encoding.Default))
            {
                for (int i = 0; i < Message.RejectMessage.RejectMessageGroup.RejectMessage.Count; i++)
                {
                    sw.WriteLine(Message.RejectMessage.RejectMessageGroup.RejectMessage[i].ToSecureString(userId));
                }
            }
        }

        /// <summary>
        /// Mirrors LoadCommonUseTalk. It skips reading when the directory is new, clears and
        /// refills only when the file exists, drops lines that decrypt to empty, and then seeds
        /// defaults. Each line is decrypted only once here.
        /// </summary>
        public void LoadRejectMessage()
        {
            if (!this.CreateDirectoryConfigDir())
            {
                return;
            }

            try
            {
                if (File.Exists(rejectMessagePath))
                {
                    Message.RejectMessage.RejectMessageGroup.RejectMessage.Clear();
                    string[] rejectMessageArr = File.ReadAllLines(rejectMessagePath);
                    foreach (string tempRejectMessage in rejectMessageArr)
                    {
                        string rejectMessage = tempRejectMessage.DecryptString(userId);
                        if (!string.IsNullOrEmpty(rejectMessage))
                        {
                            Message.RejectMessage.RejectMessageGroup.RejectMessage.Add(rejectMessage);
                        }
                    }
                }
                this.SetFirstBaseRejectMessage();
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Adds three built-in reject messages (Message_13 to Message_15) once, guarded by
        /// IsSetFirstBaseRejectMessage. A list the user empties after that stays empty.
        /// </summary>
        public void SetFirstBaseRejectMessage()
        {
            if (Message.RejectMessage.RejectMessageGroup.RejectMessage.Count == 0)
            {
                if (!Hidden.IsSetFirstBaseRejectMessage)
                {
                    Hidden.IsSetFirstBaseRejectMessage = true;
                    Message.RejectMessage.RejectMessageGroup.RejectMessage.Add(AppResource.Multilingual["Message_13"]);
                    Message.RejectMessage.RejectMessageGroup.RejectMessage.Add(AppResource.Multilingual["Message_14"]);
                    Message.RejectMessage.RejectMessageGroup.RejectMessage.Add(AppResource.Multilingual["Message_15"]);
                }
            }
        }

        #endregion

        #region "[투명도 적용]"

        /// <summary>
        /// Tells OpacityUpdated listeners to apply the current opacity values. isApply and
        /// isPreview are passed to the handlers inside OpacityChangedEventArgs. Nothing happens
        /// when no handler is registered, and the value returned by CrossInvoke is ignored.
        /// </summary>
        public void ApplyOpacity(bool isApply = true, bool isPreview = false)
        {
            if (this.opacityUpdated != null)
            {
                object result = DelegateExpansion.CrossInvoke(this.opacityUpdated, this, new OpacityChangedEventArgs(isApply, isPreview), true);
            }
        }

        #endregion

        #region "[프로필사진 구분(Social, Emp)]"

        /// <summary>
        /// Raises ProfilePictureTypeUpdated with empty args. No stored setting is read or changed.
        /// </summary>
        public void ApplyProfilePictureType()
        {
            if (this.profilePictureTypeUpdated != null)
            {
                object result = DelegateExpansion.CrossInvoke(this.profilePictureTypeUpdated, this, new EventArgs(), true);
            }
        }
        #endregion

        #region "GroupList"

        /// <summary>
        /// Writes Hidden.GroupList as one encrypted line to the .gl file. Unlike the other
        /// side-file savers, this method catches and logs its own errors, so Save goes on to the
        /// remaining keys if this write fails.
        /// </summary>
        public void SaveGroupList()
        {
            try
            {
                this.CreateDirectoryConfigDir();

                FileInfo configurationFileInfo = new FileInfo(groupListPath);
                using (StreamWriter sw = new StreamWriter(configurationFileInfo.FullName, false, Encoding.Default))
                {
                    sw.WriteLine(Hidden.GroupList.ToSecureString(userId));
                }

                AppLog.Debug("SaveGroupList:" + Hidden.GroupList);
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reads the whole file, including the line break that WriteLine appended, and decrypts it
        /// into Hidden.GroupList. A missing file or a just-created directory leaves the current
        /// value unchanged.
        /// </summary>
        public void LoadGroupList()
        {
            if (!this.CreateDirectoryConfigDir())
            {
                return;
            }

            try
            {
                if (!File.Exists(groupListPath))
                {
                    return;
                }

                Hidden.GroupList = File.ReadAllText(groupListPath).DecryptString(userId);

                AppLog.Debug("LoadGroupList:" + Hidden.GroupList);
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        #endregion

        #region "FloatingBuddyList"

        /// <summary>
        /// Writes Hidden.FloatingBuddies as one encrypted line to the .fbe file. Save calls this
        /// every time it runs.
        /// </summary>
        public void SaveFloatingBuddies()
        {
            this.CreateDirectoryConfigDir();

            FileInfo configurationFileInfo = new FileInfo(floatingBuddiesPath);
            using (StreamWriter sw = new StreamWriter(configurationFileInfo.FullName, false, Encoding.Default))
            {
                sw.WriteLine(Hidden.FloatingBuddies.ToSecureString(userId));
            }
        }

        /// <summary>
        /// Leaves Hidden.FloatingBuddies unchanged when the directory is new or the file is absent.
        /// Read or decryption errors are logged and swallowed.
        /// </summary>
        public void LoadFloatingBuddies()
        {
            if (!this.CreateDirectoryConfigDir())
            {
                return;
            }

            try
            {
                if (File.Exists(floatingBuddiesPath))
                {
                    Hidden.FloatingBuddies = File.ReadAllText(floatingBuddiesPath).DecryptString(userId);
                }
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        #endregion

        #region "OptionGroupList"

        /// <summary>
        /// Writes Hidden.InviteOptions to the .iol file held in optionGroupListPath. Save in this
        /// class does not call it.
        /// </summary>
        public void SaveInviteOptions()
        {
            this.CreateDirectoryConfigDir();

            FileInfo configurationFileInfo = new FileInfo(optionGroupListPath);
            using (StreamWriter sw = new StreamWriter(configurationFileInfo.FullName, false, Encoding.Default))
            {
                sw.WriteLine(Hidden.InviteOptions.ToSecureString(userId));
            }
        }

        /// <summary>
        /// Loads Hidden.InviteOptions from the .iol file, using the same skip rules as the other
        /// side-file loaders.
        /// </summary>
        public void LoadInviteOptions()
        {
            if (!this.CreateDirectoryConfigDir())
            {
                return;
            }
            try
            {
                if (File.Exists(optionGroupListPath))
                {
                    Hidden.InviteOptions = File.ReadAllText(optionGroupListPath).DecryptString(userId);
                }
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        #endregion

        #region "OptionFontOptionList"

        /// <summary>
        /// Writes Hidden.FontOptions to the .foe file. Like the invite options, this file is not
        /// written by Save.
        /// </summary>
        public void SaveFontOptions()
        {
            this.CreateDirectoryConfigDir();

            FileInfo configurationFileInfo = new FileInfo(optionFontOptionListPath);
            using (StreamWriter sw = new StreamWriter(configurationFileInfo.FullName, false, Encoding.Default))
            {
                sw.WriteLine(Hidden.FontOptions.ToSecureString(userId));
            }
        }

        /// <summary>
        /// Loads Hidden.FontOptions from the .foe file, leaving the value unchanged when the
        /// directory is new or the file is missing.
        /// </summary>
        public void LoadFontOptions()
        {
            if (!this.CreateDirectoryConfigDir())
            {
                return;
            }

            try
            {
                if (File.Exists(optionFontOptionListPath))
                {
                    Hidden.FontOptions = File.ReadAllText(optionFontOptionListPath).DecryptString(userId);
                }
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }
        #endregion

        #region "Options"

        /// <summary>
        /// Writes Hidden.Options to the .ots file. This file is not part of Save either.
        /// </summary>
        public void SaveOptions()
        {
            this.CreateDirectoryConfigDir();

            FileInfo configurationFileInfo = new FileInfo(optionsPath);
            using (StreamWriter sw = new StreamWriter(configurationFileInfo.FullName, false, Encoding.Default))
            {
                sw.WriteLine(Hidden.Options.ToSecureString(userId));
            }
        }

        /// <summary>
        /// Loads Hidden.Options from the .ots file, using the same skip rules and error logging as
        /// the other loaders.
        /// </summary>
        public void LoadOptions()
        {
            if (!this.CreateDirectoryConfigDir())
            {
                return;
            }

            try
            {
                if (File.Exists(optionsPath))
                {
                    Hidden.Options = File.ReadAllText(optionsPath).DecryptString(userId);
                }
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }
        #endregion

        #region "[Ini]"
        /// <summary>
        /// Fills the groups from the INI and side files. On a user's first run (no INI and a
        /// non-empty user id) it seeds the default lists and writes a full INI. Keys read with
        /// TryParse keep the current value when missing or malformed. Enum.Parse and long.Parse
        /// keys throw on bad text, which jumps to the catch and leaves every later key unread.
        /// ConfigurationUpdated is raised in every case.
        /// </summary>
        public void Load()
        {
            // Called so the config directory exists before the INI is read or created.
            bool isCreatedIni = this.CreateDirectoryConfigDir();

            if (!File.Exists(inifilePath))
            {
                // With an empty user id the INI path is just ".ini" in the config folder, so no
                // first-run file is created for it.
                if (!string.IsNullOrEmpty(userId))
                {
                    SetFirstBaseCommonUseTalk();
                    SetFirstBaseRejectMessage();

                    // isCreatedIni true makes Save take the first-run branch for the department
                    // key. IsServerSave false keeps these defaults off the server.
                    this.Save(false, true, false);
                }
            }

            try
            {
                // Pattern used for most keys: the local starts as the current value, TryParse
                // overwrites it, and the property is set only on success. A missing key comes back
                // as an empty string, fails to parse, and so keeps the current value.
                bool isAlwaysTop = Hidden.IsAlwaysTopView;
                if (Boolean.TryParse(GetIniValue("Hidden", "IsAlwaysTopView"), out isAlwaysTop))
                {
                    Hidden.IsAlwaysTopView = isAlwaysTop;
                }

                // Load sets this flag to false whatever the INI holds.
                Hidden.IsShowMyLocation = false;

                int selectedMyLocationIndex = Hidden.SelectedMyLocationIndex;
                if (Int32.TryParse(GetIniValue("Hidden", "SelectedMyLocationIndex"), out selectedMyLocationIndex))
                {
                    Hidden.SelectedMyLocationIndex = selectedMyLocationIndex;
                }

                string lastView = GetIniValue("Hidden", "LastView");
                if (!string.IsNullOrEmpty(lastView))
                {
                    // Enum.Parse accepts the name written by LastView.ToString() in Save, or a
                    // number. Unknown text throws and ends the load.
                    Hidden.LastView = (LastView)Enum.Parse(typeof(LastView), lastView);
                }
                // Cleared first so that a second Load does not duplicate the locations.
                Hidden.MyLocations.Clear();

                string myLocations = GetIniValue("Hidden", "MyLocation");
                if (!string.IsNullOrEmpty(myLocations))
                {
                    // A single location is saved with no delimiter at all (string.Join of one
                    // item), hence the else branch. Example: "A", delimiter, "B" gives [A, B].
                    // Empty pieces between doubled delimiters are dropped.
                    if (myLocations.IndexOf(config_secure_array_delimiter) != -1)
                    {
                        string[] toastIdList = myLocations.Split(new string[] { config_secure_array_delimiter }, StringSplitOptions.RemoveEmptyEntries);
                        Hidden.MyLocations.AddRange(toastIdList);
                    }
                    else
                    {
                        Hidden.MyLocations.Add(myLocations);
                    }
                }


                bool IsSetFirstBaseCommonUseTalk = Hidden.IsSetFirstBaseCommonUseTalk;
                if (Boolean.TryParse(GetIniValue("Hidden", "IsSetFirstBaseCommonUseTalk"), out IsSetFirstBaseCommonUseTalk))
                {
                    Hidden.IsSetFirstBaseCommonUseTalk = IsSetFirstBaseCommonUseTalk;
                }

                bool IsSetFirstBaseRejectMessage = Hidden.IsSetFirstBaseRejectMessage;
                if (Boolean.TryParse(GetIniValue("Hidden", "IsSetFirstBaseRejectMessage"), out IsSetFirstBaseRejectMessage))
                {
                    Hidden.IsSetFirstBaseRejectMessage = IsSetFirstBaseRejectMessage;
                }

                bool IsOriginalTextTransfer = Hidden.IsOriginalTextTransfer;
                if (Boolean.TryParse(GetIniValue("Hidden", "IsOriginalTextTransfer"), out IsOriginalTextTransfer))
                {
                    Hidden.IsOriginalTextTransfer = IsOriginalTextTransfer;
                }

                long maintenanceAlertStartTime = Hidden.MaintenanceAlertStartTime;
                if (long.TryParse(GetIniValue("Hidden", "MaintenanceAlertStartTime"), out maintenanceAlertStartTime))
                {
                    Hidden.MaintenanceAlertStartTime = maintenanceAlertStartTime;
                }

                long maintenanceAlertEndTime = Hidden.MaintenanceAlertEndTime;
                if (long.TryParse(GetIniValue("Hidden", "MaintenanceAlertEndTime"), out maintenanceAlertEndTime))
                {
                    Hidden.MaintenanceAlertEndTime = maintenanceAlertEndTime;
                }

                bool DoNotShowSendToMemoFormatWarning = Hidden.DoNotShowSendToMemoFormatWarning;
                if (Boolean.TryParse(GetIniValue("Hidden", "DoNotShowSendToMemoFormatWarning"), out DoNotShowSendToMemoFormatWarning))
                {
                    Hidden.DoNotShowSendToMemoFormatWarning = DoNotShowSendToMemoFormatWarning;
                }

                // Parsed with DateTime.TryParse in the current culture, matching DateTime.ToString
                // in Save.
                DateTime DoNotShowAlertVChatCreate = Hidden.DoNotShowAlertVChatCreate;
                if (DateTime.TryParse(GetIniValue("Hidden", "DoNotShowAlertVChatCreate"), out DoNotShowAlertVChatCreate))
                {
                    Hidden.DoNotShowAlertVChatCreate = DoNotShowAlertVChatCreate;
                }

                bool showTeamsGuide = Hidden.ShowTeamsGuide;
                // Unlike the other flags, a missing or invalid value does not keep the current
                // one; it resets to true.
                if (bool.TryParse(GetIniValue("Hidden", "ShowTeamsGuide"), out showTeamsGuide))
                    Hidden.ShowTeamsGuide = showTeamsGuide;
                else
                    Hidden.ShowTeamsGuide = true;



                // The side files load in the middle of the INI pass, so an exception thrown above
                // this point skips them as well.
                this.LoadGroupList();
                this.LoadFloatingBuddies();

                this.LoadInviteOptions();

                this.LoadFontOptions();
                this.LoadOptions();

                long teamsDeviceId = Hidden.TeamsDeviceId;
                if (long.TryParse(GetIniValue("Hidden", "TeamsDeviceId"), out teamsDeviceId))
                {
                    Hidden.TeamsDeviceId = teamsDeviceId;
                }

                bool isTopConversation = General.Conversation.IsTopConversation;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsTopConversation"), out isTopConversation))
                {
                    General.Conversation.IsTopConversation = isTopConversation;
                }

                bool isTopFloatingBuddy = General.Conversation.IsTopFloatingBuddy;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsTopFloatingBuddy"), out isTopFloatingBuddy))
                {
                    General.Conversation.IsTopFloatingBuddy = isTopFloatingBuddy;
                }

                bool isViewEmoticon = General.Conversation.IsViewEmoticon;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsViewEmoticon"), out isViewEmoticon))
                {
                    General.Conversation.IsViewEmoticon = isViewEmoticon;
                }

                bool isCloseCaution = General.Conversation.IsCloseCaution;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsCloseCaution"), out isCloseCaution))
                {
                    General.Conversation.IsCloseCaution = isCloseCaution;
                }

                bool isIMELoginLang = General.Conversation.IsIMELoginLang;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsIMELoginLang"), out isIMELoginLang))
                {
                    General.Conversation.IsIMELoginLang = isIMELoginLang;
                }

                bool isViewUserAccess = General.Conversation.IsViewUserAccess;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsViewUserAccess"), out isViewUserAccess))
                {
                    General.Conversation.IsViewUserAccess = isViewUserAccess;
                }

                // The MessengerSetting flags are stored under the General.Conversation section of
                // the INI.
                bool isTrayMinimize = General.MessengerSetting.IsTrayMinimize;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsTrayMinimize"), out isTrayMinimize))
                {
                    General.MessengerSetting.IsTrayMinimize = isTrayMinimize;
                }

                bool isOpenAtLogin = General.MessengerSetting.IsOpenAtLogin;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsOpenAtLogin"), out isOpenAtLogin))
                {
                    General.MessengerSetting.IsOpenAtLogin = isOpenAtLogin;
                }

                int cacheInterval = General.Cache.CacheInterval;
                if (Int32.TryParse(GetIniValue("General.Conversation", "CacheInterval"), out cacheInterval))
                {
                    General.Cache.CacheInterval = cacheInterval;
                }

                bool isInvitePopup = General.InviteSetting.IsPopup;
                // InviteSetting.IsPopup is stored under the key IsInvite, not under a key named
                // after the property.
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsInvite"), out isInvitePopup))
                {
                    General.InviteSetting.IsPopup = isInvitePopup;
                }

                bool isViewMeetingPopup = General.Conversation.IsShowMeetingPopup;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsShowMeetingPopup"), out isViewMeetingPopup))
                {
                    General.Conversation.IsShowMeetingPopup = isViewMeetingPopup;
                }

                bool isUseEnterKey = General.Conversation.IsUseEnterKey;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsUseEnterKey"), out isUseEnterKey))
                {
                    General.Conversation.IsUseEnterKey = isUseEnterKey;
                }

                // Stored as the enum's integer. The cast accepts any int, including one with no
                // named InviteCode member.
                int invitePeriod = (int)General.InvitePeriod.Period;
                if (Int32.TryParse(GetIniValue("General.Conversation", "InvitePeriod"), out invitePeriod))
                {
                    General.InvitePeriod.Period = (InviteCode)invitePeriod;
                }

                bool isShowMissedCallNotify = General.Conversation.IsMissedCallNotify;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsMissedCallNotify"), out isShowMissedCallNotify))
                {
                    General.Conversation.IsMissedCallNotify = isShowMissedCallNotify;
                }

                bool isShowSubtitle = General.Conversation.IsShowSubtitle;
                if (Boolean.TryParse(GetIniValue("General.Conversation", "IsShowSubtitle"), out isShowSubtitle))
                {
                    General.Conversation.IsShowSubtitle = isShowSubtitle;
                }

                // FontColor is parsed as a signed int. Color is rebuilt from it even when the key
                // is missing, so Color always matches FontColor after this step.
                int fontColor = ViewSkin.FontOption.FontColor;
                if (Int32.TryParse(GetIniValue("ViewSkin.Font", "FontColor"), out fontColor))
                {
                    ViewSkin.FontOption.FontColor = fontColor;
                }

                ViewSkin.FontOption.Color = Color.FromArgb(ViewSkin.FontOption.FontColor);

                // An empty saved name keeps the current font name.
                if (!string.IsNullOrEmpty(GetIniValue("ViewSkin.Font", "FontName")))
                {
                    ViewSkin.FontOption.FontName = GetIniValue("ViewSkin.Font", "FontName");
                }

                // One specific saved font name is swapped for FontUtility's default font for the
                // current language, so that name is never used as saved.
                if (ViewSkin.FontOption.FontName.Equals("굴림체"))
                {
                    ViewSkin.FontOption.FontName = FontUtility.DefaultFontName(AppResource.LangCode);
                }


                // The INI holds size × 96 / 72, because Save writes it that way, so the value is
                // scaled back by 72/96. Example: 10 pt saved as 13.333… reads back as 13.333… / 96
                // × 72 = 10. Parsing is culture-invariant and allows only a decimal point, so a
                // sign or an exponent makes TryParse fail and the current size stays.
                float fontSize = ViewSkin.FontOption.FontSize;
                if (float.TryParse(GetIniValue("ViewSkin.Font", "FontSize"), System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out fontSize))
                {
                    ViewSkin.FontOption.FontSize = fontSize / 96f * 72f;
                }

                // Save writes FontStyle.ToString(), so a combined style is stored as text like
                // "Bold, Italic".
                string fontStyleArr = GetIniValue("ViewSkin.Font", "FontStyle");

                // Starts at Regular, so when the key is missing the style becomes Regular rather
                // than keeping what was in memory.
                FontStyle fontStyle = FontStyle.Regular;
                if (!string.IsNullOrEmpty(fontStyleArr))
                {
                    // Each comma-separated name is parsed and OR-ed in, and Enum.Parse ignores the
                    // space after each comma. The loop applies the first name again, which leaves
                    // the flags unchanged. Example: "Bold, Italic" gives Bold | Italic. An unknown
                    // name throws and ends the load.
                    if (fontStyleArr.IndexOf(',') != -1)
                    {
                        string[] strs = fontStyleArr.Split(',');
                        fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), strs[0]);
                        for (int i = 0; i < strs.Length; i++)
                        {
                            fontStyle |= (FontStyle)Enum.Parse(typeof(FontStyle), strs[i]);
                        }
                    }
                    else if (!string.IsNullOrEmpty(fontStyleArr))
                    {
                        fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), fontStyleArr);
                    }
                }

                ViewSkin.FontOption.FontStyle = fontStyle;

                // The Font is rebuilt in points from the final name, size and style.
                ViewSkin.FontOption.Font = new Font(ViewSkin.FontOption.FontName, ViewSkin.FontOption.FontSize, ViewSkin.FontOption.FontStyle, GraphicsUnit.Point);

                // SkinStyle is stored by name, so an unknown name throws.
                string skinStyle = GetIniValue("ViewSkin.Font", "SkinStyle");
                if (!string.IsNullOrEmpty(skinStyle))
                {
                    ViewSkin.Skin.Style = (SkinStyle)Enum.Parse(typeof(SkinStyle), skinStyle);
                }

                string skin = GetIniValue("ViewSkin.Font", "Skin");
                if (!string.IsNullOrEmpty(skin))
                {
                    // One specific saved skin name is mapped to "old1". Any other non-empty name
                    // is kept as written.
                    if (skin == "왼쪽진한청색")
                    {
                        skin = "old1";
                    }
                    ViewSkin.Skin.Name = skin;
                }

                #region "[투명도 적용]"

                bool IsTotalOpacity = ViewSkin.OpacityGroup.IsTotalOpacity;
                if (Boolean.TryParse(GetIniValue("ViewSkin.Font", "IsTotalOpacity"), out IsTotalOpacity))
                {
                    ViewSkin.OpacityGroup.IsTotalOpacity = IsTotalOpacity;
                }

                // Each opacity is read with Double.TryParse in the current culture, matching the
                // culture-bound ToString in Save, and then clamped up to MINIMUMOPACITY. Example:
                // a saved 0.25 loads as 0.4, while 0.9 stays 0.9. There is no upper clamp.
                double totalOpacity = ViewSkin.OpacityGroup.TotalOpacity;
                if (Double.TryParse(GetIniValue("ViewSkin.Font", "TotalOpacity"), out totalOpacity))
                {
                    ViewSkin.OpacityGroup.TotalOpacity = totalOpacity;
                }

                // The clamp runs even when the key is missing, so an in-memory value below 0.4 is
                // raised too.
                if (ViewSkin.OpacityGroup.TotalOpacity < MINIMUMOPACITY)
                {
                    ViewSkin.OpacityGroup.TotalOpacity = MINIMUMOPACITY;
                }

                double mainOpacity = ViewSkin.OpacityGroup.MainOpacity;
                if (Double.TryParse(GetIniValue("ViewSkin.Font", "MainOpacity"), out mainOpacity))
                {
                    ViewSkin.OpacityGroup.MainOpacity = mainOpacity;
                }

                if (ViewSkin.OpacityGroup.MainOpacity < MINIMUMOPACITY)
                {
                    ViewSkin.OpacityGroup.MainOpacity = MINIMUMOPACITY;
                }

                double conversationOpacity = ViewSkin.OpacityGroup.ConversationOpacity;
                if (Double.TryParse(GetIniValue("ViewSkin.Font", "ConversationOpacity"), out conversationOpacity))
                {
                    ViewSkin.OpacityGroup.ConversationOpacity = conversationOpacity;
                }

                if (ViewSkin.OpacityGroup.ConversationOpacity < MINIMUMOPACITY)
                {
                    ViewSkin.OpacityGroup.ConversationOpacity = MINIMUMOPACITY;
                }

                double floatingBuddyOpacity = ViewSkin.OpacityGroup.FloatingBuddyOpacity;
                if (Double.TryParse(GetIniValue("ViewSkin.Font", "FloatingBuddyOpacity"), out floatingBuddyOpacity))
                {
                    ViewSkin.OpacityGroup.FloatingBuddyOpacity = floatingBuddyOpacity;
                }

                if (ViewSkin.OpacityGroup.FloatingBuddyOpacity < MINIMUMOPACITY)
                {
                    ViewSkin.OpacityGroup.FloatingBuddyOpacity = MINIMUMOPACITY;
                }

                double othersOpacity = ViewSkin.OpacityGroup.OthersOpacity;
                if (Double.TryParse(GetIniValue("ViewSkin.Font", "OthersOpacity"), out othersOpacity))
                {
                    ViewSkin.OpacityGroup.OthersOpacity = othersOpacity;
                }

                if (ViewSkin.OpacityGroup.OthersOpacity < MINIMUMOPACITY)
                {
                    ViewSkin.OpacityGroup.OthersOpacity = MINIMUMOPACITY;
                }
                #endregion

                bool isUseEventEffect = ViewSkin.Skin.IsUseEventEffect;
                if (Boolean.TryParse(GetIniValue("ViewSkin.Font", "IsUseEventEffect"), out isUseEventEffect))
                {
                    ViewSkin.Skin.IsUseEventEffect = isUseEventEffect;
                }

                // Parsed by name, matching NotificationType.ToString in Save. Unknown text throws.
                string enableNotification = GetIniValue("Notifications.Option", "EnableNotification");
                if (!string.IsNullOrEmpty(enableNotification))
                {
                    Notifications.NotificationUse.EnableNotification = (NotificationType)Enum.Parse(typeof(NotificationType), enableNotification);
                }

                // OffTimeOption uses Enum.Parse and the end time uses long.Parse, not TryParse, so
                // non-matching or non-numeric text throws and stops the load.
                string offTimeNotification = GetIniValue("Notifications.Option", "OffTimeNotification");
                if (!string.IsNullOrEmpty(offTimeNotification))
                {
                    Notifications.NotificationUse.OffTimeNotification = (OffTimeOption)Enum.Parse(typeof(OffTimeOption), offTimeNotification);
                }

                string offTimeEndTimeValue = GetIniValue("Notifications.Option", "OffTimeEndTimeValue");
                if (!string.IsNullOrEmpty(offTimeEndTimeValue))
                {
                    Notifications.NotificationUse.OffTimeEndTimeValue = long.Parse(offTimeEndTimeValue);
                }

                bool isViewConversation = Notifications.Sound.IsViewConversation;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "IsViewConversation"), out isViewConversation))
                {
                    Notifications.Sound.IsViewConversation = isViewConversation;
                }

                bool isKeepFlashing = Notifications.Flash.IsKeepFlashing;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "IsKeepFlashing"), out isKeepFlashing))
                {
                    Notifications.Flash.IsKeepFlashing = isKeepFlashing;
                }

                bool isShowToastMessage = Notifications.Toast.IsShowToastMessage;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "IsShowToastMessage"), out isShowToastMessage))
                {
                    Notifications.Toast.IsShowToastMessage = isShowToastMessage;
                }

                bool isBalloonView = Notifications.Balloon.IsBalloonView;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "IsBalloonView"), out isBalloonView))
                {
                    Notifications.Balloon.IsBalloonView = isBalloonView;
                }

                bool isNoticeMentionToMe = Notifications.NoticeMentionToMe.IsNoticeMentionToMe;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "IsNoticeMentionToMe"), out isNoticeMentionToMe))
                {
                    Notifications.NoticeMentionToMe.IsNoticeMentionToMe = isNoticeMentionToMe;
                }

                bool isTaskBarOff = Notifications.Balloon.IsTaskBarOff;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "IsTaskBarOff"), out isTaskBarOff))
                {
                    Notifications.Balloon.IsTaskBarOff = isTaskBarOff;
                }

                bool usePPTPresentation = Notifications.AutoDoNotDisturb.UsePPTPresentation;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "UsePPTPresentation"), out usePPTPresentation))
                {
                    Notifications.AutoDoNotDisturb.UsePPTPresentation = usePPTPresentation;
                }

                bool useMonitorCopy = Notifications.AutoDoNotDisturb.UseMonitorCopy;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "UseMonitorCopy"), out useMonitorCopy))
                {
                    Notifications.AutoDoNotDisturb.UseMonitorCopy = useMonitorCopy;
                }

                bool useDoNotDisturb = Notifications.AutoDoNotDisturb.UseDoNotDisturb;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "UseDoNotDisturb"), out useDoNotDisturb))
                {
                    Notifications.AutoDoNotDisturb.UseDoNotDisturb = useDoNotDisturb;
                }

                bool isMeetingNotification = Notifications.NotificationUse.EnableMeetingNotification;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "EnableMeetingNotification"), out isMeetingNotification))
                {
                    Notifications.NotificationUse.EnableMeetingNotification = isMeetingNotification;
                }

                bool isVipNotification = Notifications.NotificationUse.EnableVipNotification;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "EnableVipNotification"), out isVipNotification))
                {
                    Notifications.NotificationUse.EnableVipNotification = isVipNotification;
                }

                bool isKeywordNotification = Notifications.NotificationUse.EnableKeywordNotification;
                if (Boolean.TryParse(GetIniValue("Notifications.Option", "EnableKeywordNotification"), out isKeywordNotification))
                {
                    Notifications.NotificationUse.EnableKeywordNotification = isKeywordNotification;
                }

                // && binds tighter than ||, so the test reads (login id matches) or (company code
                // matches, upper-cased). For those users the ConversationIsShowDepartmentForSEM
                // key decides IsShowDepartment, not IsShowDepartmentForSEM, and defaults to true
                // when missing. Everyone else uses the IsShowDepartment key and keeps the current
                // value when it is missing.
                bool isShowDepartmentForSEM;
                bool isShowDepartment;
                if (!string.IsNullOrEmpty(loginId) && loginId.Equals("comp01@selvinix.co.kr") || !string.IsNullOrEmpty(compCode) && compCode.ToUpperInvariant() == "C20180525002")
                {
                    isShowDepartmentForSEM = ConversationUser.ConversationUserList.IsShowDepartmentForSEM;
                    if (Boolean.TryParse(GetIniValue("ConversationUser.ConversationUserList", "ConversationIsShowDepartmentForSEM"), out isShowDepartmentForSEM))
                    {
                        ConversationUser.ConversationUserList.IsShowDepartment = isShowDepartmentForSEM;
                    }
                    else
                    {
                        ConversationUser.ConversationUserList.IsShowDepartment = true;
                    }
                }
                else
                {
                    isShowDepartment = ConversationUser.ConversationUserList.IsShowDepartment;
                    if (Boolean.TryParse(GetIniValue("ConversationUser.ConversationUserList", "IsShowDepartment"), out isShowDepartment))
                    {
                        ConversationUser.ConversationUserList.IsShowDepartment = isShowDepartment;
                    }
                }

                bool isViewSimple = ConversationUser.ConversationUserList.IsViewSimple;
                if (Boolean.TryParse(GetIniValue("ConversationUser.ConversationUserList", "IsViewSimple"), out isViewSimple))
                {
                    ConversationUser.ConversationUserList.IsViewSimple = isViewSimple;
                }

                bool isWithGlobalName = ConversationUser.ConversationUserList.IsWithGlobalName;
                if (Boolean.TryParse(GetIniValue("ConversationUser.ConversationUserList", "IsWithGlobalName"), out isWithGlobalName))
                {
                    ConversationUser.ConversationUserList.IsWithGlobalName = isWithGlobalName;
                }

                bool isLocalName = ConversationUser.ConversationUserList.IsLocalName;
                if (Boolean.TryParse(GetIniValue("ConversationUser.ConversationUserList", "IsLocalName"), out isLocalName))
                {
                    ConversationUser.ConversationUserList.IsLocalName = isLocalName;
                }

                bool isGlobalName = ConversationUser.ConversationUserList.IsGlobalName;
                if (Boolean.TryParse(GetIniValue("ConversationUser.ConversationUserList", "IsGlobalName"), out isGlobalName))
                {
                    ConversationUser.ConversationUserList.IsGlobalName = isGlobalName;
                }

                bool isLocalAndGlobalName = ConversationUser.ConversationUserList.IsLocalAndGlobalName;
                if (Boolean.TryParse(GetIniValue("ConversationUser.ConversationUserList", "IsLocalAndGlobalName"), out isLocalAndGlobalName))
                {
                    ConversationUser.ConversationUserList.IsLocalAndGlobalName = isLocalAndGlobalName;
                }

                bool isSortByDefaultPresence = ConversationUser.ConversationUserList.IsSortByDefaultPresence;
                if (Boolean.TryParse(GetIniValue("ConversationUser.ConversationUserList", "IsSortByDefaultPresence"), out isSortByDefaultPresence))
                {
                    ConversationUser.ConversationUserList.IsSortByDefaultPresence = isSortByDefaultPresence;
                }

                bool ConversationIsAllGroup = ConversationUser.ConversationUserList.IsAllGroup;
                if (Boolean.TryParse(GetIniValue("ConversationUser.ConversationUserList", "IsAllGroup"), out ConversationIsAllGroup))
                {
                    ConversationUser.ConversationUserList.IsAllGroup = ConversationIsAllGroup;
                }

                // Reads EnableDrawExcel and sets the HtmlViewManager Excel style from it: true
                // selects Fixed, false selects Default.
                bool isEnableDrawExcel = Message.MessageDisplayAndSending.EnableDrawExcel;
                if (Boolean.TryParse(GetIniValue("Message.MessageDisplayAndSending", "EnableDrawExcel"), out isEnableDrawExcel))
                {
                    Message.MessageDisplayAndSending.EnableDrawExcel = isEnableDrawExcel;
                }

                if (Message.MessageDisplayAndSending.EnableDrawExcel)
                {
                    SingletonLazy<HtmlViewManager>.Instance.ExcelViewStyle = ExcelViewType.Fixed;
                }
                else
                {
                    SingletonLazy<HtmlViewManager>.Instance.ExcelViewStyle = ExcelViewType.Default;
                }

                // For the listed company codes with the given sub-organisation code and a
                // non-executive login, EnableDrawExcel is replaced by the
                // EnableDrawExcelForDisplay key, or by false when that key is missing, and the
                // Excel style is set again. These facts come from LoginInfo as captured in
                // UpdatePath, whereas SetSettingEntry checks SquareApiManager's SelfContact.
                if (!string.IsNullOrEmpty(compCode))
                {
                    if (compCode.ToUpperInvariant().Equals("C20160419001") || compCode.ToUpperInvariant().Equals("C20160414001"))
                    {
                        if (!string.IsNullOrEmpty(subOrgCode))
                        {
                            if (subOrgCode.ToUpperInvariant().Equals("2016092014021607205") && isExecutive == false)
                            {
                                isEnableDrawExcel = Message.MessageDisplayAndSending.EnableDrawExcel;
                                if (Boolean.TryParse(GetIniValue("Message.MessageDisplayAndSending", "EnableDrawExcelForDisplay"), out isEnableDrawExcel))
                                {
                                    Message.MessageDisplayAndSending.EnableDrawExcel = isEnableDrawExcel;
                                }
                                else
                                {
                                    Message.MessageDisplayAndSending.EnableDrawExcel = false;
                                }

                                if (Message.MessageDisplayAndSending.EnableDrawExcel)
                                {
                                    SingletonLazy<HtmlViewManager>.Instance.ExcelViewStyle = ExcelViewType.Fixed;
                                }
                                else
                                {
                                    SingletonLazy<HtmlViewManager>.Instance.ExcelViewStyle = ExcelViewType.Default;
                                }
                            }
                        }
                    }
                }

                bool isUseAutomaticResponse = Message.AutomaticResponse.AutomaticResponseGroup.IsUseAutomaticResponse;
                if (Boolean.TryParse(GetIniValue("Message.MessageDisplayAndSending", "IsUseAutomaticResponse"), out isUseAutomaticResponse))
                {
                    Message.AutomaticResponse.AutomaticResponseGroup.IsUseAutomaticResponse = isUseAutomaticResponse;
                }

                bool isNotHaveListResponse = Message.AutomaticResponse.AutomaticResponseGroup.IsNotHaveListResponse;
                if (Boolean.TryParse(GetIniValue("Message.MessageDisplayAndSending", "IsNotHaveListResponse"), out isNotHaveListResponse))
                {
                    Message.AutomaticResponse.AutomaticResponseGroup.IsNotHaveListResponse = isNotHaveListResponse;
                }

                bool isNotSendToastClickResponse = Message.AutomaticResponse.AutomaticResponseGroup.IsNotSendToastClickResponse;
                if (Boolean.TryParse(GetIniValue("Message.MessageDisplayAndSending", "IsNotSendToastClickResponse"), out isNotSendToastClickResponse))
                {
                    Message.AutomaticResponse.AutomaticResponseGroup.IsNotSendToastClickResponse = isNotSendToastClickResponse;
                }

                // Turns each config_secure_key occurrence back into Environment.NewLine, undoing
                // the replacement Save made.
                if (!string.IsNullOrEmpty(GetIniValue("Message.MessageDisplayAndSending", "AutomaticResponse")))
                {
                    Message.AutomaticResponse.AutomaticResponseGroup.AutomaticResponse = GetIniValue("Message.MessageDisplayAndSending", "AutomaticResponse").Replace(config_secure_key, Environment.NewLine);
                }

                bool isTalkSubmit = Message.CommonUseTalk.CommonUseTalkGroup.IsTalkSubmit;
                if (Boolean.TryParse(GetIniValue("Message.MessageDisplayAndSending", "IsTalkSubmit"), out isTalkSubmit))
                {
                    Message.CommonUseTalk.CommonUseTalkGroup.IsTalkSubmit = isTalkSubmit;
                }

                // The phrase list loads after IsTalkSubmit and before the reserve-message keys. It
                // also seeds defaults when needed.
                this.LoadCommonUseTalk();

                bool enableReserveMessage = Message.UseReserveMessage.EnableReserveMessage;
                if (Boolean.TryParse(GetIniValue("Message.MessageDisplayAndSending", "EnableReserveMessage"), out enableReserveMessage))
                {
                    Message.UseReserveMessage.EnableReserveMessage = enableReserveMessage;
                }

                // The reserve times are kept as strings. An empty value keeps the current string.
                if (!string.IsNullOrEmpty(GetIniValue("Message.MessageDisplayAndSending", "startHour")))
                {
                    Message.UseReserveMessage.startHour = GetIniValue("Message.MessageDisplayAndSending", "startHour").Replace(config_secure_key, Environment.NewLine);
                }

                if (!string.IsNullOrEmpty(GetIniValue("Message.MessageDisplayAndSending", "startMin")))
                {
                    Message.UseReserveMessage.startMin = GetIniValue("Message.MessageDisplayAndSending", "startMin").Replace(config_secure_key, Environment.NewLine);
                }

                if (!string.IsNullOrEmpty(GetIniValue("Message.MessageDisplayAndSending", "endHour")))
                {
                    Message.UseReserveMessage.endHour = GetIniValue("Message.MessageDisplayAndSending", "endHour").Replace(config_secure_key, Environment.NewLine);
                }

                if (!string.IsNullOrEmpty(GetIniValue("Message.MessageDisplayAndSending", "endMin")))
                {
                    Message.UseReserveMessage.endMin = GetIniValue("Message.MessageDisplayAndSending", "endMin").Replace(config_secure_key, Environment.NewLine);
                }

                // Reject messages load here, and then the SQLite runner is pointed at the .rmg
                // file.
                this.LoadRejectMessage();

                // This rebuilds the same path that rejectMessagePath holds. The static
                // SqliteRunner path is reset on every Load.
                SqliteDatabase.SqliteRunner.RejectMessagePath = Path.Combine(this.GetConfigDirPath(), userId + ".rmg");

                bool isLatestOrder = Message.ConversationListOrder.ConversationListOrderGroup.IsLatestOrder;
                if (Boolean.TryParse(GetIniValue("Message.MessageDisplayAndSending", "IsLatestOrder"), out isLatestOrder))
                {
                    Message.ConversationListOrder.ConversationListOrderGroup.IsLatestOrder = isLatestOrder;
                }

                bool isAutoDeregister = Device.Register.IsAutoDeregister;
                Device.Register.IsAutoDeregister = isAutoDeregister;

                bool isNotAskDeregisterAgain = Device.Register.IsNotAskDeregisterAgain;
                Device.Register.IsNotAskDeregisterAgain = isNotAskDeregisterAgain;

                bool usedReservationMessage = NewFeature.UsedReservationMessage;
                if (Boolean.TryParse(GetIniValue("NewFeature.Feature", "UsedReservationMessage"), out usedReservationMessage))
                {
                    NewFeature.UsedReservationMessage = usedReservationMessage;
                }

                bool isConfimChkBoxChecked = ShowAgainChkBox.Web_Conference_IsConfimChkBoxChecked;
                if (Boolean.TryParse(GetIniValue("Web_Conference", "Web_Conference_IsConfimChkBoxChecked"), out isConfimChkBoxChecked))
                {
                    ShowAgainChkBox.Web_Conference_IsConfimChkBoxChecked = isConfimChkBoxChecked;
                }


            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }

            // Raised after the catch, so listeners are notified even when loading stopped early.
            if (this.ConfigurationUpdated != null)
            {
                object result = DelegateExpansion.CrossInvoke(this.ConfigurationUpdated, this, EventArgs.Empty, true);
            }
        }

        /// <summary>
        /// Writes every group to the INI, encrypting each value. It also rewrites the floating
        /// buddies, phrase and reject files, plus the group list when isSaveGroupList is true.
        /// isCreatedIni changes only the department key. When IsServerSave is true and the user is
        /// not external, the values also go to the server. ConfigurationUpdated is raised inside
        /// the try, so an exception skips it, while keys written before the exception stay written.
        /// </summary>
        public void Save(bool isSaveGroupList = false, bool isCreatedIni = false, bool IsServerSave = true)
        {
            // Makes sure the config directory exists before any key is written. The returned flag
            // is ignored.
            bool isUse = this.CreateDirectoryConfigDir();

            try
            {
                #region [Hidden.Configuration]
                SetIniValue("Hidden", "IsAlwaysTopView", Hidden.IsAlwaysTopView.ToString());
                SetIniValue("Hidden", "IsShowMyLocation", Hidden.IsShowMyLocation.ToString());
                SetIniValue("Hidden", "SelectedMyLocationIndex", Hidden.SelectedMyLocationIndex.ToString());
                // Locations are joined with the array delimiter, and Load splits them apart again.
                SetIniValue("Hidden", "MyLocation", string.Join(config_secure_array_delimiter, Hidden.MyLocations.ToArray()));
                SetIniValue("Hidden", "IsSetFirstBaseCommonUseTalk", Hidden.IsSetFirstBaseCommonUseTalk.ToString());
                SetIniValue("Hidden", "IsSetFirstBaseRejectMessage", Hidden.IsSetFirstBaseRejectMessage.ToString());
                SetIniValue("Hidden", "IsOriginalTextTransfer", Hidden.IsOriginalTextTransfer.ToString());
                SetIniValue("Hidden", "MaintenanceAlertStartTime", Hidden.MaintenanceAlertStartTime.ToString());
                SetIniValue("Hidden", "MaintenanceAlertEndTime", Hidden.MaintenanceAlertEndTime.ToString());
                SetIniValue("Hidden", "DoNotShowSendToMemoFormatWarning", Hidden.DoNotShowSendToMemoFormatWarning.ToString());
                SetIniValue("Hidden", "DoNotShowAlertVChatCreate", Hidden.DoNotShowAlertVChatCreate.ToString());
                SetIniValue("Hidden", "ShowTeamsGuide", Hidden.ShowTeamsGuide.ToString());
                #endregion

                #region [GroupList]
                // The group list is written only on request. SetSettingEntry asks for it; the
                // first-run save in Load does not.
                if (isSaveGroupList) this.SaveGroupList();
                #endregion

                #region [Hidden.LastView]
                SetIniValue("Hidden", "LastView", Hidden.LastView.ToString());
                #endregion

                #region [FloatingView]
                this.SaveFloatingBuddies();
                #endregion

                #region [General.UserOption] [General.Conversation.Properties] [General.Conversation.Events]
                SetIniValue("General.Conversation", "IsTopConversation", General.Conversation.IsTopConversation.ToString());
                SetIniValue("General.Conversation", "IsTopFloatingBuddy", General.Conversation.IsTopFloatingBuddy.ToString());
                SetIniValue("General.Conversation", "IsViewEmoticon", General.Conversation.IsViewEmoticon.ToString());
                SetIniValue("General.Conversation", "IsCloseCaution", General.Conversation.IsCloseCaution.ToString());
                SetIniValue("General.Conversation", "IsIMELoginLang", General.Conversation.IsIMELoginLang.ToString());
                SetIniValue("General.Conversation", "IsViewUserAccess", General.Conversation.IsViewUserAccess.ToString());
                SetIniValue("General.Conversation", "IsTrayMinimize", General.MessengerSetting.IsTrayMinimize.ToString());
                SetIniValue("General.Conversation", "IsOpenAtLogin", General.MessengerSetting.IsOpenAtLogin.ToString());
                SetIniValue("General.Conversation", "CacheInterval", General.Cache.CacheInterval.ToString());
                SetIniValue("General.Conversation", "FileDownloadPath", General.FileDownloadPath.DownloadPath);

                SetIniValue("General.Conversation", "IsInvite", General.InviteSetting.IsPopup.ToString());
                SetIniValue("General.Conversation", "IsShowMeetingPopup", General.Conversation.IsShowMeetingPopup.ToString());
                SetIniValue("General.Conversation", "IsUseEnterKey", General.Conversation.IsUseEnterKey.ToString());
                // The enum is saved as its integer, matching Int32.TryParse in Load.
                SetIniValue("General.Conversation", "InvitePeriod", ((int)General.InvitePeriod.Period).ToString());

                SetIniValue("General.Conversation", "IsMissedCallNotify", General.Conversation.IsMissedCallNotify.ToString());
                SetIniValue("General.Conversation", "IsShowSubtitle", General.Conversation.IsShowSubtitle.ToString());
                #endregion

                #region [ViewSkin.Configuration]
                // FontColor is written as a decimal signed int via Convert.ToString, which
                // Int32.TryParse reads back.
                SetIniValue("ViewSkin.Font", "FontColor", Convert.ToString(ViewSkin.FontOption.FontColor));
                SetIniValue("ViewSkin.Font", "FontName", Convert.ToString(ViewSkin.FontOption.FontName));
                // Converts points to the INI's scale, size / 72 × 96, culture-invariant. Example:
                // 9 pt is stored as 12, and Load's 72/96 factor turns 12 back into 9.
                SetIniValue("ViewSkin.Font", "FontSize", (ViewSkin.FontOption.FontSize / 72 * 96).ToString(CultureInfo.InvariantCulture));
                // The flags enum becomes text, e.g. Bold | Underline becomes "Bold, Underline",
                // which Load splits on commas.
                SetIniValue("ViewSkin.Font", "FontStyle", ViewSkin.FontOption.FontStyle.ToString());
                SetIniValue("ViewSkin.Font", "SkinStyle", ViewSkin.Skin.Style.ToString());
                SetIniValue("ViewSkin.Font", "Skin", ViewSkin.Skin.Name);

                #region "[투명도 적용]"

                SetIniValue("ViewSkin.Font", "IsTotalOpacity", ViewSkin.OpacityGroup.IsTotalOpacity.ToString());
                // Opacity doubles use the current culture's ToString, and Load parses them in the
                // current culture too.
                SetIniValue("ViewSkin.Font", "TotalOpacity", ViewSkin.OpacityGroup.TotalOpacity.ToString());

                SetIniValue("ViewSkin.Font", "MainOpacity", ViewSkin.OpacityGroup.MainOpacity.ToString());
                SetIniValue("ViewSkin.Font", "ConversationOpacity", ViewSkin.OpacityGroup.ConversationOpacity.ToString());
                SetIniValue("ViewSkin.Font", "FloatingBuddyOpacity", ViewSkin.OpacityGroup.FloatingBuddyOpacity.ToString());
                SetIniValue("ViewSkin.Font", "OthersOpacity", ViewSkin.OpacityGroup.OthersOpacity.ToString());
                #endregion

                SetIniValue("ViewSkin.Font", "IsUseEventEffect", ViewSkin.Skin.IsUseEventEffect.ToString());

                // Enums are saved by name so that Load can read them with Enum.Parse.
                SetIniValue("Notifications.Option", "EnableNotification", Notifications.NotificationUse.EnableNotification.ToString());
                SetIniValue("Notifications.Option", "OffTimeNotification", Notifications.NotificationUse.OffTimeNotification.ToString());
                SetIniValue("Notifications.Option", "OffTimeEndTimeValue", Notifications.NotificationUse.OffTimeEndTimeValue.ToString());

                SetIniValue("Notifications.Option", "IsViewConversation", Notifications.Sound.IsViewConversation.ToString());
                SetIniValue("Notifications.Option", "IsShowToastMessage", Notifications.Toast.IsShowToastMessage.ToString());
                SetIniValue("Notifications.Option", "IsKeepFlashing", Notifications.Flash.IsKeepFlashing.ToString());

                SetIniValue("Notifications.Option", "IsBalloonView", Notifications.Balloon.IsBalloonView.ToString());
                SetIniValue("Notifications.Option", "IsNoticeMentionToMe", Notifications.NoticeMentionToMe.IsNoticeMentionToMe.ToString());
                SetIniValue("Notifications.Option", "IsTaskBarOff", Notifications.Balloon.IsTaskBarOff.ToString());
                SetIniValue("Notifications.Option", "UsePPTPresentation", Notifications.AutoDoNotDisturb.UsePPTPresentation.ToString());
                SetIniValue("Notifications.Option", "UseMonitorCopy", Notifications.AutoDoNotDisturb.UseMonitorCopy.ToString());
                SetIniValue("Notifications.Option", "UseDoNotDisturb", Notifications.AutoDoNotDisturb.UseDoNotDisturb.ToString());

                SetIniValue("Notifications.Option", "EnableMeetingNotification", Notifications.NotificationUse.EnableMeetingNotification.ToString());
                SetIniValue("Notifications.Option", "EnableVipNotification", Notifications.NotificationUse.EnableVipNotification.ToString());
                SetIniValue("Notifications.Option", "EnableKeywordNotification", Notifications.NotificationUse.EnableKeywordNotification.ToString());

                SetIniValue("ConversationUser.ConversationUserList", "IsViewSimple", ConversationUser.ConversationUserList.IsViewSimple.ToString());
                // Same login/company test as in Load. On the first-run save (isCreatedIni true)
                // the key is seeded from IsShowDepartmentForSEM. Later saves write
                // IsShowDepartment, the property Load fills from this key. Everyone else gets the
                // plain IsShowDepartment key.
                if (!string.IsNullOrEmpty(loginId) && loginId.Equals("comp01@selvinix.co.kr") || !string.IsNullOrEmpty(compCode) && compCode.ToUpperInvariant() == "C20180525002")
                {
                    if (isCreatedIni)
                    {
                        SetIniValue("ConversationUser.ConversationUserList", "ConversationIsShowDepartmentForSEM", ConversationUser.ConversationUserList.IsShowDepartmentForSEM.ToString());
                    }
                    else
                    {
                        SetIniValue("ConversationUser.ConversationUserList", "ConversationIsShowDepartmentForSEM", ConversationUser.ConversationUserList.IsShowDepartment.ToString());
                    }
                }
                else
                {
                    SetIniValue("ConversationUser.ConversationUserList", "IsShowDepartment", ConversationUser.ConversationUserList.IsShowDepartment.ToString());
                }

                SetIniValue("ConversationUser.ConversationUserList", "IsWithGlobalName", ConversationUser.ConversationUserList.IsWithGlobalName.ToString());
                SetIniValue("ConversationUser.ConversationUserList", "IsSortByDefaultPresence", ConversationUser.ConversationUserList.IsSortByDefaultPresence.ToString());
                SetIniValue("ConversationUser.ConversationUserList", "IsAllGroup", ConversationUser.ConversationUserList.IsAllGroup.ToString());
                SetIniValue("ConversationUser.ConversationUserList", "IsLocalAndGlobalName", ConversationUser.ConversationUserList.IsLocalAndGlobalName.ToString());
                SetIniValue("ConversationUser.ConversationUserList", "IsLocalName", ConversationUser.ConversationUserList.IsLocalName.ToString());
                SetIniValue("ConversationUser.ConversationUserList", "IsGlobalName", ConversationUser.ConversationUserList.IsGlobalName.ToString());

                SetIniValue("Message.MessageDisplayAndSending", "EnableDrawExcel", Message.MessageDisplayAndSending.EnableDrawExcel.ToString());
                // For the listed company codes the display key copies EnableDrawExcel, so Load's
                // override reads back what was saved. The sub-organisation and executive checks
                // that Load applies are not used when writing.
                if (!string.IsNullOrEmpty(compCode))
                {
                    if (compCode.ToUpperInvariant().Equals("C20160419001") || compCode.ToUpperInvariant().Equals("C20160414001"))
                    {
                        SetIniValue("Message.MessageDisplayAndSending", "EnableDrawExcelForDisplay", Message.MessageDisplayAndSending.EnableDrawExcel.ToString());
                    }
                }

                SetIniValue("Message.MessageDisplayAndSending", "IsUseAutomaticResponse", Message.AutomaticResponse.AutomaticResponseGroup.IsUseAutomaticResponse.ToString());
                SetIniValue("Message.MessageDisplayAndSending", "IsNotHaveListResponse", Message.AutomaticResponse.AutomaticResponseGroup.IsNotHaveListResponse.ToString());
                SetIniValue("Message.MessageDisplayAndSending", "IsNotSendToastClickResponse", Message.AutomaticResponse.AutomaticResponseGroup.IsNotSendToastClickResponse.ToString());
                // Line breaks are replaced by config_secure_key so the multi-line response fits in
                // one INI value.
                SetIniValue("Message.MessageDisplayAndSending", "AutomaticResponse", Message.AutomaticResponse.AutomaticResponseGroup.AutomaticResponse.Replace(Environment.NewLine, config_secure_key));
                SetIniValue("Message.MessageDisplayAndSending", "IsTalkSubmit", Message.CommonUseTalk.CommonUseTalkGroup.IsTalkSubmit.ToString());

                // These two files are rewritten on every Save. An IO error here throws to the
                // catch below, which skips the remaining keys, the server upload and the event.
                this.SaveCommonUseTalk();
                this.SaveRejectMessage();

                SetIniValue("Message.MessageDisplayAndSending", "EnableReserveMessage", Message.UseReserveMessage.EnableReserveMessage.ToString());
                SetIniValue("Message.MessageDisplayAndSending", "startHour", Message.UseReserveMessage.startHour.ToString());
                SetIniValue("Message.MessageDisplayAndSending", "startMin", Message.UseReserveMessage.startMin.ToString());
                SetIniValue("Message.MessageDisplayAndSending", "endHour", Message.UseReserveMessage.endHour.ToString());
                SetIniValue("Message.MessageDisplayAndSending", "endMin", Message.UseReserveMessage.endMin.ToString());

                SetIniValue("Message.MessageDisplayAndSending", "IsLatestOrder", Message.ConversationListOrder.ConversationListOrderGroup.IsLatestOrder.ToString());

                SetIniValue("Device.Register", "IsAutoDeregister", Device.Register.IsAutoDeregister.ToString());
                SetIniValue("Device.Register", "IsNotAskDeregisterAgain", Device.Register.IsNotAskDeregisterAgain.ToString());

                #endregion

                // Both conditions must hold for an upload: the caller asked for it and the user is
                // not external. Otherwise the settings stay local.
                if (IsServerSave)
                {
                    if (!ApplicationConfigFlag.IsExternalUser)
                    {
                        this.UpdateConfigurationSetting();
                    }
                }

                if (this.ConfigurationUpdated != null)
                {
                    object result = DelegateExpansion.CrossInvoke(this.ConfigurationUpdated, this, EventArgs.Empty, true);
                }
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns true when the directory already existed and false when it had to be created now.
        /// Loaders use false to skip reading, since a new directory holds no files; savers ignore
        /// the result. Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        private bool CreateDirectoryConfigDir()
        {
            string configPath = this.GetConfigDirPath();

            DirectoryInfo dirConfigInfo = new DirectoryInfo(configPath);

            if (!dirConfigInfo.Exists)
            {
                DirectoryInfo dirChat = Directory.CreateDirectory(configPath);
                return false;
            }

            return true;
        }
        /// <summary>
        /// The path is AppData, then configDirName, then appId.
        /// </summary>
        public string GetConfigDirPath()
        {
            // Built on every call from the current appId, so after UpdatePath the path follows the
            // new login. Example: appId "web" gives <roaming AppData>\toast\Configurations\web.
            string appDataDirPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string dir1 = Path.Combine(appDataDirPath, configDirName);
            string dir2 = Path.Combine(dir1, appId);

            return dir2;
        }

        /// <summary>
        /// Reads one key through KernalUtil.GetPrivateProfileString with an empty default and a
        /// 2048-character buffer. A missing or empty value is logged at Info and returned as
        /// string.Empty without decryption, which is what makes the callers' TryParse fail and keep
        /// current values. Any other value is decrypted with userId, the same key SetIniValue
        /// encrypts with.
        /// </summary>
        public string GetIniValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(2048);
            KernalUtil.GetPrivateProfileString(Section, Key, "", temp, 2048, inifilePath);

            if (string.IsNullOrEmpty(temp.ToString()))
            {
                AppLog.Info(string.Format("Not exist, Section:{0}, Key:{1}.", Section, Key));
                return string.Empty;
            }

            return temp.ToString().DecryptString(userId);
        }

        /// <summary>
        /// Encrypts the value with userId before writing it to the INI. The status returned by the
        /// write call is not checked.
        /// </summary>
        public void SetIniValue(string Section, string Key, string Value)
        {
            long result = KernalUtil.WritePrivateProfileString(Section, Key, Value.ToSecureString(userId), inifilePath);
        }
        #endregion
        /// <summary>
        /// Raised at the end of Load, after a Save that completes without an exception, and after
        /// each server update. Handlers are invoked through DelegateExpansion.CrossInvoke.
        /// </summary>
        public event EventHandler ConfigurationUpdated;

    }
}

/*
 * Holds the user's notification preferences as separate option groups, each of whose constructors
 * fills in default values. NotificationSetting builds one instance of every group, so a new
 * setting object starts fully populated. NotificationUseOption.IsUseNotification decides at read
 * time whether notifications are active by consulting the global settings and the user's own
 * presence through lazy singletons. OpacityChangedEventArgs carries two flags describing an
 * opacity change.
 */
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace evlaVo.Messenger.SquareApi.Config {
    /// <summary>
    /// Top-level container for the notification groups; each property replaces a whole group object
    /// rather than copying values into it.
    /// </summary>
    public class NotificationSetting {

        // 알림 사용 옵션
        NotificationUseOption _notificationUse;
        public NotificationUseOption NotificationUse {
            get { return _notificationUse; }
            set { _notificationUse = value; }
        }

        // 소리 기능 옵션
        SoundOption _sound;
        public SoundOption Sound {
            get { return _sound; }
            set { _sound = value; }
        }

        // 깜빡임 옵션
        FlashOption _flash;
        public FlashOption Flash {
            get { return _flash; }
            set { _flash = value; }
        }

        // 토스트 메시지 옵션
        ToastOption _toast;
        public ToastOption Toast {
            get { return _toast; }
            set { _toast = value; }
        }

        // 말풍선 기능 옵션
        BalloonOption _balloon;
        public BalloonOption Balloon {
            get { return _balloon; }
            set { _balloon = value; }
        }

        // 자동 방해 금지 옵션
        AutoDoNotDisturbOption _autoDoNotDisturb;
        public AutoDoNotDisturbOption AutoDoNotDisturb {
            get { return _autoDoNotDisturb; }
            set { _autoDoNotDisturb = value; }
        }

        // 나에게 멘션 알림 보기
        NoticeMentionToMeOption _noticeMentionToMe;
        public NoticeMentionToMeOption NoticeMentionToMe {
            get { return _noticeMentionToMe; }
            set { _noticeMentionToMe = value; }
        }

        /// <summary>
        /// Creates a fresh object for every group, so separate NotificationSetting instances never
        /// share option objects and each starts with the defaults set in those constructors.
        /// </summary>
        public NotificationSetting() {
            NotificationUse = new NotificationUseOption();
            Sound = new SoundOption();
            Flash = new FlashOption();
            Toast = new ToastOption();
            Balloon = new BalloonOption();
            AutoDoNotDisturb = new AutoDoNotDisturbOption();
            NoticeMentionToMe = new NoticeMentionToMeOption();
        }
    }

    // 알림 사용 옵션
    public class NotificationUseOption {
        private NotificationType _enableNotification;
        public NotificationType EnableNotification {
            get { return _enableNotification; }
            set { _enableNotification = value; }
        }

        private OffTimeOption _offTimeNotification;
        public OffTimeOption OffTimeNotification {
            get { return _offTimeNotification; }
            set { _offTimeNotification = value; }
        }

        /// <summary>
        /// Starts at 0 together with OffTimeOption.None; nothing in this file reads or interprets
        /// the value.
        /// </summary>
        private long _offTimeEndTimeValue;
        public long OffTimeEndTimeValue {
            get { return _offTimeEndTimeValue; }
            set { _offTimeEndTimeValue = value; }
        }

        private bool _enableMeetingNotification;
        public bool EnableMeetingNotification {
            get { return _enableMeetingNotification; }
            set { _enableMeetingNotification = value; }
        }

        private bool _enableVipNotification;
        public bool EnableVipNotification {
            get { return _enableVipNotification; }
            set { _enableVipNotification = value; }
        }

        private bool _enableKeywordNotification;
        public bool EnableKeywordNotification {
            get { return _enableKeywordNotification; }
            set { _enableKeywordNotification = value; }
        }

        /// <summary>
        /// Defaults: notifications use NotificationType.UseBoth, no off-time, and meeting, VIP and
        /// keyword notifications all enabled.
        /// </summary>
        public NotificationUseOption() {
            EnableNotification = NotificationType.UseBoth;
            OffTimeNotification = OffTimeOption.None;
            OffTimeEndTimeValue = 0;
            EnableMeetingNotification = true;
            EnableVipNotification = true;
            EnableKeywordNotification = true;
        }

        /// <summary>
        /// Returns false only when the global AutoDoNotDisturb.UseDoNotDisturb is on and the user's
        /// own presence is DoNotDisturb; every other combination returns true. It reads
        /// SettingManager's singleton rather than this instance's fields. EnableNotification and
        /// the off-time fields play no part here.
        /// </summary>
        public bool IsUseNotification {
            get {
                // The presence check sits inside this branch, so SquareApiManager is only touched
                // when the option is on. For example, with UseDoNotDisturb false the property
                // returns true even if the presence is DoNotDisturb.
                if (SingletonLazy<SettingManager>.Instance.Notifications.AutoDoNotDisturb.UseDoNotDisturb) {
                    if (SingletonLazy<SquareApiManager>.Instance.SelfContact.SquarePresence.State == Enumeration.PresenceState.DoNotDisturb) {
                        return false;
                    }
                }
                return true;
            }
        }
    }

    // 깜빡임 옵션
    public class FlashOption {
        private bool _isKeepFlashing;
        public bool IsKeepFlashing {
            get { return _isKeepFlashing; }
            set { _isKeepFlashing = value; }
        }

        /// <summary>
        /// Flashing continues by default.
        /// </summary>
        public FlashOption() {
            IsKeepFlashing = true;
        }
    }

    // 소리 기능 옵션
    public class SoundOption {
        private bool _isViewConversation;
        public bool IsViewConversation {
            get { return _isViewConversation; }
            set { _isViewConversation = value; }
        }

        /// <summary>
        /// Enabled by default.
        /// </summary>
        public SoundOption() {
            IsViewConversation = true;
        }
    }

    // 토스트 메시지 옵션
    public class ToastOption {
        private bool _isShowToastMessage;
        public bool IsShowToastMessage {
            get { return _isShowToastMessage; }
            set { _isShowToastMessage = value; }
        }

        /// <summary>
        /// Toast messages are shown by default.
        /// </summary>
        public ToastOption() {
            IsShowToastMessage = true;
        }
    }

    // 말풍선 기능 옵션
    public class BalloonOption {
        private bool _isBalloonView;
        public bool IsBalloonView {
            get { return _isBalloonView; }
            set { _isBalloonView = value; }
        }

        private bool _isTaskBarOff;
        public bool IsTaskBarOff {
            get { return _isTaskBarOff; }
            set { _isTaskBarOff = value; }
        }

        /// <summary>
        /// Balloons are shown by default, and IsTaskBarOff starts off.
        /// </summary>
        public BalloonOption() {
            IsBalloonView = true;
            IsTaskBarOff = false;
        }
    }

    // 자동 방해 금지 옵션
    public class AutoDoNotDisturbOption {
        private bool _usePPTPresentation;
        public bool UsePPTPresentation {
            get { return _usePPTPresentation; }
            set { _usePPTPresentation = value; }
        }

        private bool _useMonitorCopy;
        public bool UseMonitorCopy {
            get { return _useMonitorCopy; }
            set { _useMonitorCopy = value; }
        }

        private bool _useDoNotDisturb;
        public bool UseDoNotDisturb {
            get { return _useDoNotDisturb; }
            set { _useDoNotDisturb = value; }
        }

        /// <summary>
        /// Presentation and monitor-copy options start on. UseDoNotDisturb starts off, which makes
        /// IsUseNotification return true by default regardless of presence.
        /// </summary>
        public AutoDoNotDisturbOption() {
            UsePPTPresentation = true;
            UseMonitorCopy = true;
            UseDoNotDisturb = false;
        }
    }

    // 나에게 멘션 알림 보기
    public class NoticeMentionToMeOption {
        private bool _isNoticeMentionToMe;
        public bool IsNoticeMentionToMe {
            get { return _isNoticeMentionToMe; }
            set { _isNoticeMentionToMe = value; }
        }

        /// <summary>
        /// Mention notifications are on by default.
        /// </summary>
        public NoticeMentionToMeOption() {
            IsNoticeMentionToMe = true;
        }
    }

    /// <summary>
    /// Event data for an opacity change: IsApply and IsPreview are plain public fields that
    /// handlers can read or change.
    /// </summary>
    public class OpacityChangedEventArgs : System.EventArgs {
        /// <summary>
        /// These initializers are always overwritten by the only constructor, so in practice the
        /// values come from its arguments.
        /// </summary>
        public bool IsApply = true;
        public bool IsPreview = false;

        public OpacityChangedEventArgs(bool isApply, bool isPreview) {
            IsApply = isApply;
            IsPreview = isPreview;
        }

        /// <summary>
        /// Builds a new instance with apply on and preview off on every access, rather than
        /// returning one shared object, so a handler that changes the fields does not affect other
        /// callers.
        /// </summary>
        public static OpacityChangedEventArgs Empty {
            get { return new OpacityChangedEventArgs(true, false); }
        }
    }

}

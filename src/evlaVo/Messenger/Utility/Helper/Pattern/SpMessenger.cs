// Content types of the server's notification messages (compared in lower case).
namespace evlaVo.Messenger.Utility.Helper.Pattern
{
    public static class SpMessenger
    {
        public static class CONSTVAL
        {
            public static class Event
            {
                public static class Policy
                {
                    public const string CHEDULE_POLICY_CHANGED = "schedule_policy_changed";
                    public const string PASSWORD_POLICY_CHANGED = "password_policy_changed";
                    public const string USAGE_POLICY_CHANGED = "usage_policy_changed";
                    public const string OTP_POLICY_CHANGED = "otp_policy_changed";
                    public const string AUDITLOG_POLICY_CHANGED = "auditlog_policy_changed";
                    public const string SCREENCAPTURE_POLICY_CHANGED = "screencapture_policy_changed";
                    public const string DLP_POLICY_CHANGED = "dlp_policy_changed";
                    public const string SECUREDATA_POLICY_CHANGED = "securedata_policy_changed";
                    public const string ADDRESS_POLICY_CHANGED = "address_policy_changed";
                    public const string WIPE_ALL_POLICY_CHANGED = "wipe_all_policy_changed";
                }

                public static class Profile
                {
                    public const string PHOTO_CHANGE = "photo_change";
                    public const string NICKNAME_CHANGE = "nickname_change";
                }

                public static class Presence
                {
                    public const string FORCE_LOGOUT = "force_logout";
                    public const string FORCE_DEACTIVATED = "force_deactivated";
                }
            }
        }
    }
}

namespace evlaVo.Messenger.Utility
{
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.InfoStore;

    // The signed-in user, as the log-on stored it.
    public static class LoginInfo
    {
        public static string UserId
        {
            get { return SystemInfoStore.EpUserID; }
        }

        public static string LoginId
        {
            get { return SystemInfoStore.LoginID; }
        }

        public static string CompId
        {
            get { return SystemInfoStore.CompanyCode; }
        }

        public static string EpPlatform
        {
            get { return SystemInfoStore.EpPlatform; }
        }

        public static string SelfSubOrgCode
        {
            get
            {
                Contact self = GroupAndContactStore.FindContact(RegistrationInfoStore.SelfUserID);
                return self == null ? null : self.SubOrgCode;
            }
        }

        public static bool SelfIsExecutive
        {
            get
            {
                Contact self = GroupAndContactStore.FindContact(RegistrationInfoStore.SelfUserID);
                return self != null && self.IsExecutive;
            }
        }
    }
}

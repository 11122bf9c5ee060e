namespace evlaVo.Messenger.Utility.Helper.Pattern
{
    // Names of the stored registration values (the columns of the registration info).
    public static class RegistrationInfo
    {
        public const string RegistrationTimestamp = "RegistrationTimestamp";
        public const string SelfUserID = "SelfUserID";
        public const string RegisteredAppVersion = "RegisteredAppVersion";
        public const string RegisteredOsVersion = "RegisteredOsVersion";
        public const string RegisteredOsType = "RegisteredOsType";
        public const string RegisteredDeviceModel = "RegisteredDeviceModel";
    }
}

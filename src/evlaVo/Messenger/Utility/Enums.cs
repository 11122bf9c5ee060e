// Small enumerations and flags of the messenger utility layer.
namespace evlaVo.Messenger.Utility
{
    // Result of the update check; the numbers are the values stored in the registry.
    public enum UpdateStatus
    {
        None = 0,
        Inform = 1,
        CanUpdate = 2,
        Suspend = 3
    }

    // The "UpdateOption" application setting.
    public enum UpdateOptions
    {
        AutoUpdate,
        DisableAutoUpdate
    }

    // How the user signs in; Normal is user name and password.
    public enum LoginMode
    {
        Normal,
        SSO,
        KNOX,
        PIM_NOX_LOGIN,
        CPaaS
    }

    // Values of the secure grade feature policy.
    public enum PolicyValueCode
    {
        SECURE_DEFAULT = 0
    }

    // Parts of a video chat device type: notebook (PC) and mobile.
    public static class VChatDeviceDivision
    {
        public const string NB = "NB";
        public const string MB = "MB";
    }
}

// Shared constants: the config file's section and key of the server build number, and the
// error text reported when a log-on step fails without server detail.
namespace evlaVo.Messenger.Common
{
    using Presence2;

    public static class CommonConstant
    {
        public const string HIDEN_KEY = "";

        // The same section and key under which the configuration reply stores the build number.
        public static string CONFIG_MAIN
        {
            get { return StringResources.ReadPrefixedString(689); }
        }

        public static string CONFIG_SERVER_BUILD_NO
        {
            get { return StringResources.ReadPrefixedString(27644); }
        }
    }
}

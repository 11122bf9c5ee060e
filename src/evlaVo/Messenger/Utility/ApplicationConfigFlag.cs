// Switches read from the application's configuration file (appSettings); callers may override them.
namespace evlaVo.Messenger.Utility
{
    using System;
    using System.Configuration;

    public static class ApplicationConfigFlag
    {
        static ApplicationConfigFlag()
        {
            LoginMode loginMode;
            LoginMode = Enum.TryParse(Setting("LoginMode"), true, out loginMode) ? loginMode : LoginMode.Normal;
            SquareLoadTokenFromDB = Flag("SquareLoadTokenFromDB");
            SquareInstantSearchJsonFormat = Flag("SquareInstantSearchJsonFormat");
            PresenceDebugEnable = Flag("PresenceDebugEnable");
            IsExternalUser = Flag("IsExternalUser");
        }

        public static LoginMode LoginMode { get; set; }

        // Keep the tokens in the local database and reuse them at the next log-on.
        public static bool SquareLoadTokenFromDB { get; set; }

        // Send the personal instant search as a JSON body instead of a query string.
        public static bool SquareInstantSearchJsonFormat { get; set; }

        public static bool PresenceDebugEnable { get; set; }

        public static bool IsExternalUser { get; set; }

        private static string Setting(string name)
        {
            try
            {
                return ConfigurationManager.AppSettings[name];
            }
            catch (ConfigurationErrorsException)
            {
                return null;
            }
        }

        private static bool Flag(string name)
        {
            bool value;
            return bool.TryParse(Setting(name), out value) && value;
        }
    }
}

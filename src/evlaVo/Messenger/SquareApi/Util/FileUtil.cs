namespace evlaVo.Messenger.SquareApi.Util
{
    using System.IO;
    using System.Text;
    using evlaVo.Messenger.SquareApi.Config;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility;

    public static class FileUtil
    {
        // Keeps the user's configuration JSON in "{user id}.json" in the configuration folder and
        // hands it to the server (ConfigurationSettingFetchHandler, as ConfigurationUpdateContext
        // does), from where GetConfigurationSetting brings it back.
        public static void JsonToFileSaveSetting(string configurationJson)
        {
            string folder = SingletonLazy<SettingManager>.Instance.GetConfigDirPath();
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, LoginInfo.UserId + ".json"), configurationJson ?? string.Empty, Encoding.UTF8);
            new Presence2.ConfigurationSettingFetchHandler(configurationJson).ExecuteWithRetry();
        }
    }
}

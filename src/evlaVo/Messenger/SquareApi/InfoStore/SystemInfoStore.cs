/*
 * Keeps process-wide static login, device and environment values used when identifying this client
 * to the server. SaveLogonInfo or SaveLogonInfoEmailOnly must run first, because LoginID derives
 * from the email, and both the VDI device name and Model read LoginID. The device id and Model
 * switch on VdaRegistry.IsVirtualDesktop: every virtual desktop reports the same shared device id,
 * while a physical machine gets a hardware-based id cached for the process. The .NET version is
 * read from the local registry on each access.
 */
namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using System;
    using System.Globalization;
    using Microsoft.Win32;
    using Presence2;

    public class SystemInfoStore
    {
        internal const string LANGCODE_KOR = "ko_KR.EUC-KR";
        /// <summary>
        /// These two constants serve only as hash inputs. The first is used for every virtual
        /// desktop; the second is a last-resort id when the hardware keys cannot be read.
        /// </summary>
        internal const string SHARED_VDI_DEVICE_UNIQUE_ID = "BA587C88-F097-48AE-BFCA-A6B5E654A782";
        internal const string FIXED_UNIQUE_DEVICE_ID = "D57DF2C1-413E-48DD-97F4-D7D99E0BA669";

        /// <summary>
        /// Cache for DeviceUniqueID. Empty means not yet computed; on a virtual desktop it is
        /// overwritten on every read.
        /// </summary>
        private static string _deviceUniqueID = string.Empty;

        internal static string ClientID = "<CLIENT_ID>";

        internal static string ClientSecret = "<CLIENT_SECRET>";

        internal static string HashSaltKey = "<HASH_SALT_KEY>";

        internal static string DeviceType = "PC";

        internal static string OsType = "W";

        /// <summary>
        /// Upper-cases LoginID and appends a suffix; for example, LoginID abc gives ABC-2018.
        /// Reading it before LoginID is set throws NullReferenceException.
        /// </summary>
        internal static string SHARED_VDI_DEVICE_NAME { get { return LoginID.ToUpper() + "-2018"; } }

        internal static string SHARED_VDI_DEVICE_NAME_OLD { get { return LoginID.ToUpper() + "-2017"; } }

        internal static string DeviceUniqueID
        {
            get
            {
                if (VdaRegistry.IsVirtualDesktop)
                {
                    // Recomputed and logged on each read, ignoring any cached hardware-based
                    // value.
                    _deviceUniqueID = "W" + Convert.ToBase64String(MachineIdentity.ComputeMd5Hash(SHARED_VDI_DEVICE_UNIQUE_ID));
                    evlaVo.Messenger.Utility.Log.AppLog.Info("Use Device Unique Id : {0}", _deviceUniqueID);
                }
                else
                {
                    try
                    {
                        // The hardware-based id is computed once; later reads return the cached
                        // string.
                        if (string.IsNullOrEmpty(_deviceUniqueID))
                        {
                            _deviceUniqueID = "W" + Convert.ToBase64String(MachineIdentity.ComputeMd5Hash(
                                MachineIdentity.GetHardwareKey()
                                + "_"
                                + MachineIdentity.GetFallbackHardwareKey()
                                ));
                        }
                    }
                    catch (Exception ex)
                    {
                        evlaVo.Messenger.Utility.Log.AppLog.Error(ex.ToString());

                        // The fallback is cached too, so later reads return it without retrying
                        // the hardware keys.
                        if (string.IsNullOrEmpty(_deviceUniqueID))
                        {
                            _deviceUniqueID = "W" + Convert.ToBase64String(MachineIdentity.ComputeMd5Hash(FIXED_UNIQUE_DEVICE_ID));
                        }
                    }

                }

                return _deviceUniqueID;
            }
        }

        public static string Email { get; set; }

        public static string LoginID { get; set; }

        public static string Password { get; set; }

        public static string EpUserID { get; set; }

        public static string EpPlatform { get; set; }

        internal static string CompanyCode { get; set; }

        internal static string DeptCode { get; set; }

        internal static string EPID { get; set; }

        internal static string SecurityGradeCode { get; set; }

        internal static string SubOrgCode { get; set; }

        internal static string WebConferenceCd { get; set; }

        internal static string Model
        {
            get
            {
                // On a virtual desktop the model is the per-user shared name, so the same user
                // reports the same model from any pool machine.
                if (VdaRegistry.IsVirtualDesktop)
                {
                    evlaVo.Messenger.Utility.Log.AppLog.Info("Use Device Model : {0}", SHARED_VDI_DEVICE_NAME);

                    return SHARED_VDI_DEVICE_NAME;
                }

                return Environment.MachineName;
            }
        }
        internal static string Platform { get { return Environment.OSVersion.Platform.ToString(); } }
        internal static string OSVersion { get { return Environment.OSVersion.Version.ToString(); } }
        internal static string DotNetVersion
        {
            get
            {
                try
                {
                    // A Release value under v4\Full is taken as .NET 4 or later and reported as
                    // 4.0, with no finer detail.
                    string NetFramework_KeyName = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
                    using (RegistryKey localKey = Registry.LocalMachine)
                    {
                        using (RegistryKey sub = localKey.OpenSubKey(NetFramework_KeyName))
                        {
                            if (sub != null)
                                if (sub.GetValue("Release") != null) return "4.0";
                        }
                    }

                    string NetFramework_KeyName_legact = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";
                    double maxVersion = default(double);
                    using (RegistryKey sub = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "").OpenSubKey(NetFramework_KeyName_legact))
                    {
                        if (sub != null)
                        {
                            foreach (string key in sub.GetSubKeyNames())
                            {
                                if (key.StartsWith("v"))
                                {
                                    // Each v-prefixed subkey has every v removed, is trimmed to
                                    // three characters and is parsed invariantly. For example,
                                    // v3.5 gives 3.5 and v2.0.50727 gives 2.0; the largest value
                                    // wins.
                                    string version = key.Replace("v", "");
                                    if (version.Length > 3) version = version.Remove(3);

                                    double currentVersion = Convert.ToDouble(version, CultureInfo.InvariantCulture);

                                    maxVersion = Math.Max(maxVersion, currentVersion);
                                }
                            }
                        }
                    }

                    // A largest value below 2 reports LowerVersion; this covers a lone v1.1 key or
                    // no v keys at all. Any exception, including a subkey name that fails to
                    // parse, also reports LowerVersion.
                    if (maxVersion < 2) return "LowerVersion";
                    else return maxVersion.ToString();
                }
                catch (Exception ex)
                {
                    evlaVo.Messenger.Utility.Log.AppLog.Error(ex.Message);
                    return "LowerVersion";
                }
            }
        }

        internal static string OSDotNetVersion
        {
            get
            {
                return OSVersion + " / " + DotNetVersion;
            }
        }



        internal static string LangCode { get; set; }

        public static string EpToken { get; set; }

        internal static string EpDomain { get; set; }

        /// <summary>
        /// Compares case-insensitively against the same text as LANGCODE_KOR. Throws if LangCode
        /// was never set.
        /// </summary>
        internal static bool IsLangKorean
        {
            get
            {
                return "ko_KR.EUC-KR".ToLower() == LangCode.ToLower();
            }
        }

        internal static string GMT { get; set; }

        internal static string CntryCd { get; set; }

        internal static bool IsIntelNotiSender { get; set; }

        internal static void SaveLogonInfo(string email, string pw, string epUserId, string epPlatform, string langCode, string epToken, string epDomain)
        {
            Email = email;
            // LoginID is the text before the first '@'. An email without '@' is used whole, and a
            // null email throws.
            LoginID = email.Split('@')[0];
            Password = pw;
            EpUserID = epUserId;
            EpPlatform = epPlatform;
            LangCode = langCode;
            EpToken = epToken;
            EpDomain = epDomain;
        }

        /// <summary>
        /// Updates only Email and LoginID, leaving the password, tokens and language as they were.
        /// </summary>
        internal static void SaveLogonInfoEmailOnly(string email)
        {
            Email = email;
            LoginID = email.Split('@')[0];
        }
    }
}

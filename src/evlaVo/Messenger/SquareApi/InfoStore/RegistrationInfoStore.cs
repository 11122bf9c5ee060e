/*
 * Holds the result of device registration as static state shared by every caller: device ID, self
 * user ID, registration time, and the app version, OS version, OS type and device model in effect
 * at registration. Save fills these from a registration response, Load restores them from a string
 * dictionary, and Clear resets them. Each property other than DeviceID keeps its value in a
 * private static field. When a property gets a new value, it reports the mapped table name and its
 * own PropertyInfo through ApplicationInfoStore.OnTableStaticPropertyChanged;
 * RegisteredDeviceModel reports on every assignment. DeviceID has no field of its own: it reads
 * and writes the setting manager's hidden TeamsDeviceId.
 */
namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using System;
    using System.Collections.Generic;
    using Messenger.Utility.Helper.Pattern;
    using Messenger.Utility.Log;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Config;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.Persistance;
    using evlaVo.Messenger.SquareApi.Persistance.ChangedInterface;
    using evlaVo.Messenger.SquareApi.Util;

    /// <summary>
    /// Save is the override that receives a RegisterDeviceResponseEntry from the base store; the
    /// other members are static and can be used without an instance.
    /// </summary>
    public class RegistrationInfoStore : BaseHttpInfoStore<RegisterDeviceResponseEntry>
    {
        /// <summary>
        /// Store device ID
        /// </summary>
        private static long _deviceID = 0;

        /// <summary>
        /// Store user ID
        /// </summary>
        private static long _selfUserID = 0;

        /// <summary>
        /// Registration timestamp
        /// </summary>
        private static long _registrationTimestamp = 0;

        /// <summary>
        /// OS
        /// </summary>
        private static string _registeredOsVersion = string.Empty;

        /// <summary>
        /// Version
        /// </summary>
        private static string _registeredAppVersion = string.Empty;

        /// <summary>
        ///Equipment models
        /// </summary>
        private static string _registeredDeviceModel = string.Empty;

        /// <summary>
        /// Operating system type
        /// </summary>
        private static string _registeredOsType = string.Empty;

        /// <summary>
        /// Whether to skip the registration
        /// </summary>
        internal static bool SkipRegistration = false;

        /// <summary>
        /// Obtain or set the server device ID
        /// </summary>
        [PersistanceProperty("DeviceID")]
        public static long DeviceID
        {
            set
            {
                // The comparison is against the getter, that is the current setting, so assigning
                // the same ID again skips the INI write.
                if (DeviceID != value)
                {
                    // Writes the ID as decimal text to section "Hidden", key "TeamsDeviceId", and
                    // then updates the in-memory copy the getter reads; unlike the other
                    // properties, no table-change notification is raised.
                    SingletonLazy<SettingManager>.Instance.SetIniValue("Hidden", "TeamsDeviceId", value.ToString());
                    SingletonLazy<SettingManager>.Instance.Hidden.TeamsDeviceId = value;
                }
            }

            get
            {
                return SingletonLazy<SettingManager>.Instance.Hidden.TeamsDeviceId;
            }
        }

        /// <summary>
        /// Access to the registration timestamp
        /// </summary>
        [PersistanceProperty("RegistrationTimestamp")]
        public static long RegistrationTimestamp
        {
            set
            {
                // An equal value returns without raising anything, so reloading an unchanged
                // timestamp produces no notification.
                if (_registrationTimestamp != value)
                {
                    _registrationTimestamp = value;
                    // The property name string must match the declared property exactly, or
                    // GetProperty returns null and the handlers receive no PropertyInfo.
                    TableStaticPropertyChangedEventArgs args = new TableStaticPropertyChangedEventArgs() { TableName = TableMapper.GetTable(typeof(RegistrationInfoStore)), PropertyInfo = typeof(RegistrationInfoStore).GetProperty("RegistrationTimestamp") };
                    ApplicationInfoStore.OnTableStaticPropertyChanged(args);
                }
            }

            get
            {
                return _registrationTimestamp;
            }
        }

        /// <summary>
        /// Raised when the contact store has made the self contact.
        /// </summary>
        public static event EventHandler SelfUserCreated;

        internal static void InvokeEvent_SelfUserCreated()
        {
            // The event is static, so the sender is null; the null-conditional call means raising
            // it with no subscribers does nothing.
            SelfUserCreated?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Obtain or set the current teams User ID
        /// </summary>
        [PersistanceProperty("SelfUserID")]
        public static long SelfUserID
        {
            set
            {
                // Only a changed ID is stored and reported, so handlers see each new user ID once.
                if (_selfUserID != value)
                {
                    _selfUserID = value;
                    TableStaticPropertyChangedEventArgs args = new TableStaticPropertyChangedEventArgs() { TableName = TableMapper.GetTable(typeof(RegistrationInfoStore)), PropertyInfo = typeof(RegistrationInfoStore).GetProperty("SelfUserID") };
                    ApplicationInfoStore.OnTableStaticPropertyChanged(args);
                }
            }

            get
            {
                return _selfUserID;
            }
        }

        /// <summary>
        /// Obtain or set the current teams OS Version number
        /// </summary>
        [PersistanceProperty("RegisteredOsVersion")]
        public static string RegisteredOsVersion
        {
            set
            {
                // For strings, != compares contents, so assigning "10.0" twice reports once; null
                // and the empty string still count as different values.
                if (_registeredOsVersion != value)
                {
                    _registeredOsVersion = value;
                    TableStaticPropertyChangedEventArgs args = new TableStaticPropertyChangedEventArgs() { TableName = TableMapper.GetTable(typeof(RegistrationInfoStore)), PropertyInfo = typeof(RegistrationInfoStore).GetProperty("RegisteredOsVersion") };
                    ApplicationInfoStore.OnTableStaticPropertyChanged(args);
                }
            }

            get
            {
                return _registeredOsVersion;
            }
        }

        /// <summary>
        /// Obtain or set the current teams OS types
        /// </summary>
        [PersistanceProperty("RegisteredOsType")]
        public static string RegisteredOsType
        {
            set
            {
                if (_registeredOsType != value)
                {
                    _registeredOsType = value;
                    TableStaticPropertyChangedEventArgs args = new TableStaticPropertyChangedEventArgs() { TableName = TableMapper.GetTable(typeof(RegistrationInfoStore)), PropertyInfo = typeof(RegistrationInfoStore).GetProperty("RegisteredOsType") };
                    ApplicationInfoStore.OnTableStaticPropertyChanged(args);
                }
            }

            get
            {
                return _registeredOsType;
            }
        }

        /// <summary>
        /// Obtain or set the current teams version
        /// </summary>
        [PersistanceProperty("RegisteredAppVersion")]
        public static string RegisteredAppVersion
        {
            set
            {
                if (_registeredAppVersion != value)
                {
                    _registeredAppVersion = value;
                    TableStaticPropertyChangedEventArgs args = new TableStaticPropertyChangedEventArgs() { TableName = TableMapper.GetTable(typeof(RegistrationInfoStore)), PropertyInfo = typeof(RegistrationInfoStore).GetProperty("RegisteredAppVersion") };
                    ApplicationInfoStore.OnTableStaticPropertyChanged(args);
                }
            }

            get
            {
                return _registeredAppVersion;
            }
        }
        /// <summary>
        /// Obtain or set the current teams equipment model
        /// </summary>
        [PersistanceProperty("RegisteredDeviceModel")]
        public static string RegisteredDeviceModel
        {
            set
            {
                // This check guards only the field update; the notification below runs whether or
                // not the value changed.
                if (_registeredDeviceModel != value)
                {
                    _registeredDeviceModel = value;
                }

                // Raised on every assignment, so Save, Load and Clear always report this property
                // even when the model is unchanged.
                TableStaticPropertyChangedEventArgs args = new TableStaticPropertyChangedEventArgs() { TableName = TableMapper.GetTable(typeof(RegistrationInfoStore)), PropertyInfo = typeof(RegistrationInfoStore).GetProperty("RegisteredDeviceModel") };
                ApplicationInfoStore.OnTableStaticPropertyChanged(args);
            }

            get
            {
                return _registeredDeviceModel;
            }
        }


        /// <summary>
        /// Save registration information
        /// </summary>
        /// <param name="resultEntry">RegisterDeviceResponseEntry</param>
        internal override void Save(RegisterDeviceResponseEntry resultEntry)
        {
            // A null response leaves every stored value untouched.
            if (resultEntry == null)
            {
                return;
            }

            // Only the device ID and user ID come from the response; the remaining values are
            // captured from the current timestamp, application and system info at the moment of
            // saving.
            DeviceID = resultEntry.DeviceServerID;
            SelfUserID = resultEntry.UserID;
            RegistrationTimestamp = Timestamp.LongValue;
            RegisteredAppVersion = ApplicationInfoStore.AppVersion;
            RegisteredOsVersion = SystemInfoStore.OSDotNetVersion;
            RegisteredOsType = SystemInfoStore.OsType;
            RegisteredDeviceModel = SystemInfoStore.Model;
        }

        /// <summary>
        /// Clear the stored registration information
        /// </summary>
        internal static void Clear()
        {
            // Each assignment can reach the settings file or change handlers. If one throws, the
            // exception is logged and the properties after it keep their old values.
            try
            {
                DeviceID = 0;
                RegistrationTimestamp = 0;
                SelfUserID = 0;
                RegisteredAppVersion = string.Empty;
                RegisteredOsVersion = string.Empty;
                RegisteredOsType = string.Empty;
                RegisteredDeviceModel = string.Empty;
                // Resetting this flag too means a cleared store does not bypass the next
                // registration.
                SkipRegistration = false;
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Load Registration Info
        /// </summary>
        /// <param name="infoDictionary">registration information dictionary</param>
        internal static void Load(Dictionary<string, string> infoDictionary)
        {
            // Keys that are absent leave the current value in place. DeviceID is not read from the
            // dictionary; its value comes from the settings instead.
            if (infoDictionary.ContainsKey(RegistrationInfo.RegistrationTimestamp))
            {
                // long.Parse accepts decimal text such as "42" and throws on text like "abc" or on
                // values beyond the range of long. That exception is not caught here, so the keys
                // after it are not loaded.
                RegistrationTimestamp = long.Parse(infoDictionary[RegistrationInfo.RegistrationTimestamp]);
            }

            if (infoDictionary.ContainsKey(RegistrationInfo.SelfUserID))
            {
                // Parsed the same way as the timestamp; a value equal to the current one raises no
                // notification.
                SelfUserID = long.Parse(infoDictionary[RegistrationInfo.SelfUserID]);
            }

            if (infoDictionary.ContainsKey(RegistrationInfo.RegisteredAppVersion))
            {
                RegisteredAppVersion = infoDictionary[RegistrationInfo.RegisteredAppVersion];
            }

            if (infoDictionary.ContainsKey(RegistrationInfo.RegisteredOsVersion))
            {
                RegisteredOsVersion = infoDictionary[RegistrationInfo.RegisteredOsVersion];
            }

            if (infoDictionary.ContainsKey(RegistrationInfo.RegisteredOsType))
            {
                RegisteredOsType = infoDictionary[RegistrationInfo.RegisteredOsType];
            }

            if (infoDictionary.ContainsKey(RegistrationInfo.RegisteredDeviceModel))
            {
                // Assigned even when equal to the current value, so loading always raises a
                // notification for the device model.
                RegisteredDeviceModel = infoDictionary[RegistrationInfo.RegisteredDeviceModel];
            }
        }
    }
}

// The messenger's values in the current user's registry (HKCU\Software\SelvinixMessenger).
namespace evlaVo.Messenger.Utility.RegistryManager
{
    using System;
    using System.Security;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using Microsoft.Win32;

    public enum EvlaVoRegistryValueName
    {
        usePresenceSetData
    }

    public class EvlaVoRegistryManager : SingletonLazy<EvlaVoRegistryManager>
    {
        private const string KeyPath = @"Software\SelvinixMessenger";

        private EvlaVoRegistryManager()
        {
        }

        // The stored value, or null when the key or value is missing or can't be read.
        public object GetValue(EvlaVoRegistryValueName name)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath, false))
                {
                    return key == null ? null : key.GetValue(name.ToString());
                }
            }
            catch (SecurityException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}

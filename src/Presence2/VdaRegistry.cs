using System;
using System.Management;
using Microsoft.Win32;

namespace Presence2
{
    internal class VdaRegistry
    {
        private const string CitrixStateKeyPath = @"SOFTWARE\Citrix\VirtualDesktopAgent\State";
        private const string DesktopKindValueName = "DesktopKind";
        private const string SharedDesktopKind = "Shared";
        private const string PrivateDesktopKind = "Private";
        private const string AppKeyPath = @"Software\evlaVo\TeamsforSelvinix";
        private const string VdiValueName = "VDI";

        internal static bool IsVirtualDesktop
        {
            get
            {
                try
                {
                    using (var appKey = Registry.LocalMachine.OpenSubKey(StringResources.ReadPrefixedString(16030), false))
                    {
                        if (appKey != null)
                        {
                            object vdiValue = appKey.GetValue(StringResources.ReadPrefixedString(16091));
                            if (vdiValue != null && Convert.ToBoolean(vdiValue) == true)
                            {
                                return true;
                            }
                        }
                    }
                    using (var stateKey = Registry.LocalMachine.OpenSubKey(StringResources.ReadPrefixedString(16098), false))
                    {
                        if (stateKey == null) return false;

                        object desktopKind = stateKey.GetValue(StringResources.ReadPrefixedString(16181));
                        if (desktopKind == null) return false;

                        if (string.Compare(desktopKind.ToString(), StringResources.ReadPrefixedString(16204), true) == 0)
                            return true;

                        return false;
                    }
                }
                catch (Exception e)
                {
                    evlaVo.Messenger.Utility.Log.AppLog.Error(e.ToString());
                }
                return false;
            }
        }
    }
}

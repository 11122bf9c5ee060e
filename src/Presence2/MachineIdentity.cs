/*
 * Builds machine-specific strings by concatenating WMI property values, first from the processor
 * class and, as a fallback, from the computer system product class. It also hashes any string to
 * MD5 bytes. Both key methods go through QueryWmiProperty, which reads only the first instance and
 * turns any failure into an empty string, so a key can come back empty or partial instead of
 * throwing.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.Util;
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using System.Management;

    internal static class MachineIdentity
    {
        internal static byte[] ComputeMd5Hash(string input)
        {
            Byte[] result = null;
            using (MD5 md5Hash = MD5.Create())
            {
                try
                {
                    // The input is hashed as UTF-8 bytes; any exception, including from a null
                    // input, is swallowed and the caller receives null.
                    result = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
                }
                catch { }
            }
            return result;
        }

        internal static string GetHardwareKey()
        {
            string pw = QueryWmiProperty("Win32_Processor", "Vendor") + QueryWmiProperty("Win32_Processor", "Name") + QueryWmiProperty("Win32_Processor", "Manufacturer") + QueryWmiProperty("Win32_Processor", "IdentifyingNumber") + QueryWmiProperty("Win32_Processor", "Product") + QueryWmiProperty("Win32_Processor", "Manufacturer");

            return pw;
        }

        internal static string GetFallbackHardwareKey()
        {
            return QueryWmiProperty("Win32_ComputerSystemProduct", "UUID") + QueryWmiProperty("Win32_ComputerSystemProduct", "Vendor") + QueryWmiProperty("Win32_ComputerSystemProduct", "Name") + QueryWmiProperty("Win32_ComputerSystemProduct", "IdentifyingNumber");
        }

        private static string QueryWmiProperty(string className, string propertyName)
        {
            string UniqId = string.Empty;

            using (ManagementClass mcProcessor = new ManagementClass(className))
            {
                try
                {
                    ManagementObjectCollection moc = mcProcessor.GetInstances();
                    foreach (ManagementObject mo in moc)
                    {
                        // A null property leaves the result empty, and the loop stops after the
                        // first instance either way.
                        if (mo[propertyName] != null)
                            UniqId = mo[propertyName].ToString();

                        break; //just get the 1st value
                    }
                }
                catch { }
            }

            return UniqId;
        }
    }
}

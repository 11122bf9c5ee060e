// Companion of the generated Settings: each accessor asks for its value by a hidden key
// (StringResources), which names no setting. Such a key resolves, at run time, to the setting
// whose accessor passes that id; the id is read from the accessor's own IL, so inlining the
// accessor into its caller changes nothing.
namespace evlaVo.Messenger.SquareApi.Properties
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using global::Presence2;

    internal sealed partial class Settings
    {
        private static Dictionary<string, string> accessorKeys;

        public override object this[string propertyName]
        {
            get { return base[this.ResolveName(propertyName)]; }
            set { base[this.ResolveName(propertyName)] = value; }
        }

        private string ResolveName(string key)
        {
            if (this.Properties[key] != null)
            {
                return key;
            }

            if (accessorKeys == null)
            {
                accessorKeys = ReadAccessorKeys();
            }

            string name;
            return accessorKeys.TryGetValue(key, out name) ? name : key;
        }

        // The getters read "ldarg.0; ldc.i4 <id>; call StringResources...": take that id.
        private static Dictionary<string, string> ReadAccessorKeys()
        {
            var keys = new Dictionary<string, string>();
            foreach (PropertyInfo property in typeof(Settings).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                MethodBody body = property.GetGetMethod()?.GetMethodBody();
                byte[] il = body?.GetILAsByteArray();
                for (int i = 0; il != null && i + 5 < il.Length; i++)
                {
                    if (il[i] == 0x20 && il[i + 5] == 0x28)
                    {
                        keys[StringResources.ReadPrefixedString(BitConverter.ToInt32(il, i + 1))] = property.Name;
                        break;
                    }
                }
            }

            return keys;
        }
    }
}

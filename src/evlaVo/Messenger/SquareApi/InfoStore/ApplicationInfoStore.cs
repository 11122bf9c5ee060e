/*
 * Static holder for application-wide settings: the storage table name, the application name, the
 * running program's version, and a static event for table-level property changes. Load hands one
 * key/value dictionary first to RegistrationInfoStore and then to TokenStore.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.Persistance.ChangedInterface;
using evlaVo.Messenger.SquareApi.Util;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    
    internal class ApplicationInfoStore
    {
        public const string ApplicationInfoTableName = "TB_ApplicationInfo";

        public static event EventHandler<TableStaticPropertyChangedEventArgs> TableStaticPropertyChanged;
        public static void OnTableStaticPropertyChanged(TableStaticPropertyChangedEventArgs e)
        {
            // The event is raised with a null sender because there is no instance. The null check
            // skips the call when nothing is subscribed.
            if (TableStaticPropertyChanged != null)
                TableStaticPropertyChanged(null, e);
        }


        #region Properties

        internal static string ApplicationName = "evlavo";
        internal static string AppVersion
        {
            get
            {
                System.Reflection.AssemblyName entryAssemblyName = System.Reflection.Assembly.GetEntryAssembly().GetName();

                string appName = entryAssemblyName.Name;

                string appVersion = entryAssemblyName.Version.ToString();

                return appVersion;

            }
        }

        #endregion

        #region Methods

        internal static void Load(Dictionary<string, string> infoDictionary)
        {
            RegistrationInfoStore.Load(infoDictionary);
            TokenStore.Load(infoDictionary);
        }

        #endregion
    }
}

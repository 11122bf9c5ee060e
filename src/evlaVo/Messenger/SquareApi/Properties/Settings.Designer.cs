namespace evlaVo.Messenger.SquareApi.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://gld.prod.example")]
        public string GldServer_Product
        {
            get
            {
                return ((string)(this[global::Presence2.StringResources.ReadPrefixedString(71102)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71102)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://203.0.113.11:10080")]
        public string GldServer_Dev
        {
            get
            {
                return ((string)(this[global::Presence2.StringResources.ReadPrefixedString(71137)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71137)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://gld.devkt.example")]
        public string GldServer_DevKt
        {
            get
            {
                return ((string)(this[global::Presence2.StringResources.ReadPrefixedString(71164)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71164)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://gld.stage.example")]
        public string GldServer_Stage
        {
            get
            {
                return ((string)(this[global::Presence2.StringResources.ReadPrefixedString(71195)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71195)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>push1.dev.example</string>\r\n  <string>push2.dev.example</string>\r\n  <string>push3.dev.example</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection PushServer_Dev
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this[global::Presence2.StringResources.ReadPrefixedString(71226)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71226)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>push1.prod.example</string>\r\n  <string>push2.prod.example</string>\r\n  <string>push3.prod.example</string>\r\n  <string>push4.prod.example</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection PushServer_Prod
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this[global::Presence2.StringResources.ReadPrefixedString(71255)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71255)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>push1.stage.example</string>\r\n  <string>push2.stage.example</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection PushServer_Stage
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this[global::Presence2.StringResources.ReadPrefixedString(71286)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71286)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ServerEchoCheckInterval
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71319)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71319)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int ServerEchoSendInterval
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71366)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71366)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int TcpChannelIdleTimerInterval
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71411)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71411)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int TcpChannelIdleRecurringInterval
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71466)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71466)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public int VirtualContactAgingDays
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71529)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71529)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int MaxDeviceLimit
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71576)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71576)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        public int ShortTermCriteriaCount
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71605)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71605)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4500")]
        public int LongTermCriteriaCount
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71650)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71650)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ShortTermSeconds
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71693)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71693)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("900")]
        public int LongTermSeconds
        {
            get
            {
                return ((int)(this[global::Presence2.StringResources.ReadPrefixedString(71726)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71726)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://gld.dstage.example")]
        public string GldServer_DStage
        {
            get
            {
                return ((string)(this[global::Presence2.StringResources.ReadPrefixedString(71757)]));
            }
            set
            {
                this[global::Presence2.StringResources.ReadPrefixedString(71757)] = value;
            }
        }
    }
}

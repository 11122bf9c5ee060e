// The tables of the local database. Each is made from the [PersistanceProperty] marks of the
// type whose objects it stores; TB_LocalDownload and TB_ApplicationInfo hold plain name/value
// pairs.
namespace evlaVo.Messenger.SquareApi.Persistance
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using evlaVo.Messenger.SquareApi.Configuration;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.PersistableStore;
    using evlaVo.Messenger.SquareApi.Persistance.Serializer;
    using Presence2;

    internal static class TableMapper
    {
        internal sealed class Table
        {
            internal string Name;
            internal Type Type;
            internal string Key;
            // Column name and declared SQL type, in table order.
            internal List<KeyValuePair<string, string>> Columns = new List<KeyValuePair<string, string>>();
        }

        private static readonly string[] sessionColumns = typeof(DBColumns).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
            .Select(f => (string)f.GetRawConstantValue()).ToArray();

        // Read by ContactPersistanceManager's loader; no Contact property stores them.
        private static readonly string[] contactColumns = { "ChargeBiz", "ParticipantList" };

        private static readonly List<Table> tables = new List<Table>
        {
            FromType("TB_ReceivedMessage", typeof(ReceivedMessageEntry)),
            FromType("TB_SentMessage", typeof(SentMessageEntry)),
            FromType("TB_ImportantMessage", typeof(ImportantMessageEntry)),
            FromType("TB_Session", typeof(Session), sessionColumns),
            FromType("TB_Session_TEMP", typeof(Session), sessionColumns),
            FromType("TB_ChatroomAnnouncement", typeof(ChatroomAnnouncementPersistanceEntry)),
            FromType(StringResources.ReadPrefixedString(53747), typeof(AnnouncementPersistanceEntry)),
            FromType(SchemaMetaData.Current.DBConfigInfo.Messenger.SyncStore, typeof(MessageSyncEntry)),
            FromType(PersistableDefine.CONTACT_TABLE_NAME, typeof(Contact), contactColumns),
            FromType(PersistableDefine.VIRTUAL_CONTACT_TABLE_NAME, typeof(Contact), contactColumns),
            FromType(StringResources.ReadPrefixedString(54880), typeof(EmoticonDetailPersistanceEntry)),
            FromType(StringResources.ReadPrefixedString(55048), typeof(EmoticonInfoPersistanceEntry)),
            NameValue("TB_LocalDownload", null, ColumnName.Local.LocalPath, ColumnName.Local.ServerUrl),
            NameValue(ApplicationInfoTableInfo.TableName, typeof(RegistrationInfoStore), PersistanceHelper.FIELD_NAME, PersistanceHelper.FIELD_VALUE),
        };

        // The table that stores objects of the type, or null.
        public static string GetTable(Type type)
        {
            return Of(type).Select(t => t.Name).FirstOrDefault();
        }

        internal static IEnumerable<Table> All
        {
            get { return tables; }
        }

        internal static IEnumerable<Table> Of(Type type)
        {
            return tables.Where(t => t.Type == type);
        }

        internal static Table Find(string name)
        {
            return tables.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        // Columns read by a loader but written by no property are added untyped.
        private static Table FromType(string name, Type type, params string[] extraColumns)
        {
            Table table = new Table { Name = name, Type = type };
            foreach (PropertyInfo property in PersistanceHelper.GetStoredProperties(type))
            {
                PersistancePropertyAttribute attribute = PersistanceHelper.GetAttribute(property);
                if (attribute.IsKey)
                {
                    table.Key = attribute.ColumnName;
                }
                if (!table.Columns.Any(c => string.Equals(c.Key, attribute.ColumnName, StringComparison.OrdinalIgnoreCase)))
                {
                    table.Columns.Add(new KeyValuePair<string, string>(attribute.ColumnName, SqlType(property.PropertyType, attribute.SerializerType)));
                }
            }
            foreach (string column in extraColumns)
            {
                if (!table.Columns.Any(c => string.Equals(c.Key, column, StringComparison.OrdinalIgnoreCase)))
                {
                    table.Columns.Add(new KeyValuePair<string, string>(column, string.Empty));
                }
            }
            return table;
        }

        private static Table NameValue(string name, Type type, string keyColumn, string valueColumn)
        {
            Table table = new Table { Name = name, Type = type, Key = keyColumn };
            table.Columns.Add(new KeyValuePair<string, string>(keyColumn, "TEXT"));
            table.Columns.Add(new KeyValuePair<string, string>(valueColumn, "TEXT"));
            return table;
        }

        // The declared type follows what the serializer stores, so rows read back with stable
        // column types.
        private static string SqlType(Type propertyType, Type serializerType)
        {
            if (serializerType == typeof(BooleanPersistanceSerializer))
            {
                return "INTEGER";
            }
            if (serializerType != null)
            {
                return "TEXT";
            }
            Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
            {
                return "REAL";
            }
            if (type == typeof(byte[]))
            {
                return "BLOB";
            }
            if (type.IsEnum || type == typeof(bool) || (type.IsPrimitive && type != typeof(char)))
            {
                return "INTEGER";
            }
            return "TEXT";
        }
    }
}

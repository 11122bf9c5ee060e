using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Persistance.Repository;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Thumbnail;
using evlaVo.Messenger.SquareApi.Util;
using Presence2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;

namespace evlaVo.Messenger.SquareApi.Persistance.Implement
{
    public static class ImportantMessagePersistance
    {
        #region - Private Constants -

        private const string TABLE_NAME = "TB_ImportantMessage";

        #endregion

        #region - Public Method -

        //--------------------------------------------------
        // 에이징(TTL)
        //--------------------------------------------------
        public static void ApplyAging()
        {
            DelegateHooks.DeleteExpiredMessages(TABLE_NAME);
        }

        public static void Add(ImportantMessageEntry item)
        {
            if (item == null)
                return;

            _Insert(item);
            item.PropertyChanged += ImportantMessage_PropertyChanged;
        }

        /// <summary>
        /// 삭제는 Unbind를 콜하지 않고, 바로 자동 바인딩 제거시킨다.
        /// </summary>
        public static void Remove(ImportantMessageEntry item)
        {
            if (item == null)
                return;

            item.PropertyChanged -= ImportantMessage_PropertyChanged;
            _Delete(item);
        }

        /// <summary>
        /// 수정시는 Unbind -> (데이터수정, 수정된 데이터만 DB에 저장) -> Bind   순서.
        /// </summary>
        public static void Unbind(ImportantMessageEntry item)
        {
            if (item == null)
                return;

            item.PropertyChanged -= ImportantMessage_PropertyChanged;
        }

        private static void _Insert(ImportantMessageEntry item)
        {
            string query = SqliteDatabase.SqliteRunner.Unique(CommandQueryType.Insert, TABLE_NAME, string.Empty);

            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            List<string> parameterNames = PersistanceHelper.GetPersistanceProperties(item);
            foreach (var parameterName in parameterNames)
            {
                var persistanceInfo = PersistanceHelper.GetPersistanceInfo(item, parameterName);
                parameters.Add(new SQLiteParameter()
                {
                    ParameterName = persistanceInfo.Parameterize,
                    Value = persistanceInfo.Serializer.Serialize(persistanceInfo.Value),
                });
            }
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(query, parameters);
        }

        public static void OverwriteImportantMessageEntry(ImportantMessageEntry item)
        {
            var index = PersistanceHelper.GetPersistanceIndex(item);
            List<string> columns = new List<string>();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            parameters.Add(new SQLiteParameter()
            {
                ParameterName = index.Parameterize,
                Value = index.Serializer.Serialize(index.Value),
            });
            foreach (var parameterName in PersistanceHelper.GetPersistanceProperties(item))
            {
                var persistanceInfo = PersistanceHelper.GetPersistanceInfo(item, parameterName);
                columns.Add(persistanceInfo.ColumnName);
                parameters.Add(new SQLiteParameter()
                {
                    Value = persistanceInfo.Serializer.Serialize(persistanceInfo.Value),
                });
            }
            string query = SqliteDatabase.SqliteRunner.Unique(CommandQueryType.Update, TABLE_NAME, string.Empty, columns);
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(query, parameters);
        }

        private static void _Delete(ImportantMessageEntry item)
        {
            var index = PersistanceHelper.GetPersistanceIndex(item);
            Message msg = SingletonLazy<SquareApiManager>.Instance.GetImportantMessageById(item.MessageId);
            if (msg.Recalled)
            {
                ThumbnailManager.DeleteMessageThumbnail(item.ChatroomId, item.MessageId);
            }
            
            // IsDeleted
            {
                string query = SqliteDatabase.SqliteRunner.Unique(CommandQueryType.Update, TABLE_NAME, string.Empty);
                SqliteDatabase.SqliteRunner.ExecuteNonQuery(query,
                    new SQLiteParameter[] {
                        new SQLiteParameter()
                        {
                            ParameterName = index.Parameterize,
                            Value = index.Serializer.Serialize(index.Value),      // ParameterSerialize 전용
                        }
                    });
            }

            // delete not downloaded entry
            {
                string query = SqliteDatabase.SqliteRunner.Unique(CommandQueryType.Delete, TABLE_NAME, string.Empty);
                SqliteDatabase.SqliteRunner.ExecuteNonQuery(query,
                    new SQLiteParameter[] {
                        new SQLiteParameter()
                        {
                            ParameterName = index.Parameterize,
                            Value = index.Serializer.Serialize(index.Value),      // ParameterSerialize 전용
                        }
                    });
            }
        }

        private static void ImportantMessage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = sender as ImportantMessageEntry;

            var properyInfo = PersistanceHelper.GetPersistanceInfo(item, e.PropertyName);
            var index = PersistanceHelper.GetPersistanceIndex(item);

            string query = SqliteDatabase.SqliteRunner.Unique(CommandQueryType.Update, TABLE_NAME, string.Empty, new string[] { properyInfo.ColumnName });
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(query,
                new SQLiteParameter[] {
                    new SQLiteParameter()
                    {
                        ParameterName = index.Parameterize,
                        Value = index.Serializer.Serialize(index.Value),      // ParameterSerialize 전용
                    },
                    new SQLiteParameter()
                    {
                        ParameterName = ColumnNameFormat.ParameterizeFormat,
                        Value = properyInfo.Serializer.Serialize(properyInfo.Value),
                    }
                });
        }

        private static void ImportantMessage_PropertyChanged(object sender, List<PropertyChangedEventArgs> eventArgList)
        {
            try
            {
                var item = sender as ImportantMessageEntry;
                var index = PersistanceHelper.GetPersistanceIndex(item);

                List<string> columnNames = new List<string>();
                List<SQLiteParameter> parameters = new List<SQLiteParameter>();
                parameters.Add(
                    new SQLiteParameter()
                    {
                        ParameterName = index.Parameterize,
                        Value = index.Serializer.Serialize(index.Value),      // ParameterSerialize 전용
                    });

                for (int i = 0; i < eventArgList.Count; ++i)
                {
                    var eventArg = eventArgList[i];
                    var propertyInfo = PersistanceHelper.GetPersistanceInfo(item, eventArg.PropertyName);

                    if (propertyInfo.ColumnName == "IsDeleted")
                    {
#if DEBUG
                        Debug.Assert(propertyInfo.IsValueType);
#endif
                        ImportantMessagePersistance._Delete(item);
                        continue;
                    }

                    columnNames.Add(propertyInfo.ColumnName);
                    parameters.Add(
                        new SQLiteParameter()
                        {
                            ParameterName = string.Format(ParameterFormat.RepeatedUniqueWithIndex, i),
                            Value = propertyInfo.Serializer.Serialize(propertyInfo.Value),      // ParameterSerialize 전용
                        }
                    );
                }

                if (columnNames.Count > 0)
                {
                    string query = SqliteDatabase.SqliteRunner.Unique(CommandQueryType.Update, TABLE_NAME, string.Empty, columnNames);
                    SqliteDatabase.SqliteRunner.ExecuteNonQuery(query, parameters);
                }
            }
            catch { }
        }

        public static void Load()
        {
            var query = SqliteDatabase.SqliteRunner.Unique(CommandQueryType.Select, TABLE_NAME, string.Empty);
            var dataTable = SqliteDatabase.SqliteRunner.ExecuteQuery(query);

            var encryptSerializer = new EncryptStringPersistanceSerializer();
            foreach (DataRow row in dataTable.Rows)
            {
                long chatroomId = NumericExtension.AsLong(row[PersistanceName.Common.ChatroomId]);
                long messageId = NumericExtension.AsLong(row[PersistanceName.Common.MessageId]);
                MsgType type = MsgType.TEXT;
                try { type = (MsgType)Enum.Parse(typeof(MsgType), row[PersistanceName.Common.Type].AsString()); }
                catch { }

                bool isEncrypted = row[PersistanceName.Effective.IsEncrypted].AsBool();
                string content = row[PersistanceName.Common.Content].AsString();
                string decryptContent = string.Empty;
                if (isEncrypted == true)
                {
                    decryptContent = (string)encryptSerializer.Deserialize(content);
                    // 1. 기존 HamToken2은 Encrypt된 디비에 저장된 상태로 로더를 탄다.
                    //      -> decryptContent == null 검사로 IsEncrypted는 true를 유지한채 메모리 조회.
                    // 2. 패치된 새로운 Hamtoken은 Content가 Base64 String으로 저장돼있으며 IsEncrypted는 false로 저장된다.
                    //      -> 위 검사를 타고 통과해 아래에서 Note 확인할 수 있다. 이후 IsEncrypted를 false로 저장.
                    if (decryptContent == null)
                    {
                        bool isValidBase64 = false;
                        try
                        {
                            byte[] t = Convert.FromBase64String(content);
                            isValidBase64 = true;
                        }
                        catch (FormatException)
                        {
                            decryptContent = content;
                            isValidBase64 = false;
                        }
                        if (isValidBase64 == true)
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    decryptContent = encryptSerializer.Deserialize(content) as string ?? content;
                }

                string mediaType = row[PersistanceName.Common.MediaType].AsString();
                string url = row[PersistanceName.Common.URL].AsString();
                string fileName = row[PersistanceName.Common.FileName].AsString();
                long size = NumericExtension.AsLong(row[PersistanceName.Common.Size]);
                bool isDownloaded = row[PersistanceName.Effective.IsDownloaded].AsBool();
                string downloadFullPath = row[PersistanceName.Common.DownloadFullPath].AsString();

                bool isOpenGraph = row[PersistanceName.Common.IsOpenGraph].AsBool();
                string openGraphTitle = row[PersistanceName.Common.OpenGraphTitle].AsString();
                string openGraphContent = row[PersistanceName.Common.OpenGraphContent].AsString();

                bool success = row[PersistanceName.Common.Success].AsBool();
                long senderId = NumericExtension.AsLong(row[PersistanceName.Common.Sender]);
                bool recalled = row[PersistanceName.Common.Recalled].AsBool();
                bool deleted = row[PersistanceName.Common.Deleted].AsBool();

                long alarmTime = NumericExtension.AsLong(row[PersistanceName.Common.AlarmTime]);
                long registTime = NumericExtension.AsLong(row[PersistanceName.Common.RegistTime]);

                ImportantMessageEntry item = new ImportantMessageEntry(chatroomId,
                    messageId,
                    type,
                    decryptContent,
                    /*size*/senderId,
                    success,
                    registTime);

                item.Success = success;
                item.Sender = senderId;
                item.Recalled = recalled;
                item.Deleted = deleted;

                item.MediaType = mediaType;
                item.URL = url;
                item.FileName = fileName;
                item.Size = size;
                item.IsDownloaded = isDownloaded;
                item.DownloadFullPath = downloadFullPath;

                item.IsOpenGraph = isOpenGraph;
                item.OpenGraphTitle = openGraphTitle;
                item.OpenGraphContent = openGraphContent;

                item.IsEncrypted = isEncrypted;

                if (DateTime.Now > Timestamp.TimestampToDateTime(alarmTime))
                {
                    alarmTime = 0;
                }
                item.AlarmTime = alarmTime;
                item.RegistTime = registTime;

                // Bind
                ImportantMessageStore.ImportantMessageStorage[item.MessageId] = item;
                item.ClearChangedProperty();
                item.PropertyChanged += ImportantMessage_PropertyChanged;

                // Re-save (upgrade structure)
                if (isEncrypted == true)
                {
                    #region - Synchronomously 마이그레이션 할 때 -

                    item.IsEncrypted = false;
                    item.ChangedProperties.Add(new PropertyChangedEventArgs(PersistanceName.Effective.IsEncrypted));
                    item.ChangedProperties.Add(new PropertyChangedEventArgs(PersistanceName.Common.Content));

                    #endregion
                }
            }
        } 

        #endregion
    }
}

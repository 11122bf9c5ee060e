/*
 * Keeps sent-message entries in step with the TB_SentMessage SQLite table. Add inserts a row and
 * then subscribes a static handler, so each later property change becomes an UPDATE keyed by the
 * entry's index column. Remove unsubscribes and then deletes the row from the main table and from
 * the "_Info" companion table. Load reads every row and rebuilds the entries, decrypting content
 * where flagged. It puts each entry into ChatMessageStore.SentMessageStorage and attaches the
 * batched handler, so changes from then on are written as one multi-column UPDATE.
 * SelectSentMessageCount is a one-value query that reports failure as -1.
 */
using System;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Persistance.Repository;
using evlaVo.Messenger.Utility;
using Presence2;

namespace evlaVo.Messenger.SquareApi.Persistance.Implement
{
    using Log = evlaVo.Messenger.Utility.Log;
    public static class SentMessagePersistance
    {
        /// <summary>
        /// Every command in this class targets this table, and RemoveSentMessageEntry appends
        /// "_Info" to it to reach the companion table.
        /// </summary>
        private const string TableName = "TB_SentMessage";

        /// <summary>
        /// Only forwards the table name to DelegateHooks.DeleteExpiredMessages. No rows are touched here.
        /// </summary>
        public static void ApplyAging()
        {
            DelegateHooks.DeleteExpiredMessages(TableName);
        }

        public static void Add(SentMessageEntry item)
        {
            // A null item is ignored silently: nothing is inserted and no handler is attached.
            if (item == null) return;

            InsertSentMessageEntry(item);
            // The handler is attached only after the row exists, so values set before Add go into
            // the INSERT and later changes become UPDATEs. Calling Add twice for one entry
            // attempts a second insert and attaches the handler twice.
            item.PropertyChanged += Item_PropertyChanged;
        }

        public static void Remove(SentMessageEntry item)
        {
            if (item == null) return;

            // The handler is detached before the delete, so change events raised afterwards
            // produce no UPDATE for the removed row.
            item.PropertyChanged -= Item_PropertyChanged;
            RemoveSentMessageEntry(item);
        }

        public static void Unbind(SentMessageEntry item)
        {
            if (item == null) return;

            // The handler is detached but the row stays in the table, so later changes to the
            // entry are no longer saved.
            item.PropertyChanged -= Item_PropertyChanged;
        }

        #region Core

        public static void InsertSentMessageEntry(SentMessageEntry item)
        {
            // The INSERT text is built from the table name alone with an empty key column. The
            // parameters, named by each property's Parameterize value, supply the columns.
            var commandText = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Insert, TableName, "");
            var paramerters = new System.Collections.Generic.List<System.Data.SQLite.SQLiteParameter>();

            // Each persisted property contributes one parameter, and its value is passed through
            // that property's own serializer before it is bound.
            var persistanceProperties = PersistanceHelper.GetPersistanceProperties(item);
            foreach (var property in persistanceProperties)
            {
                // get column, value
                var persistanceInfo = PersistanceHelper.GetPersistanceInfo(item, property);
                paramerters.Add(new System.Data.SQLite.SQLiteParameter
                {
                    ParameterName = persistanceInfo.Parameterize,
                    Value = persistanceInfo.Serializer.Serialize(persistanceInfo.Value),
                });
            }

            // insert to db
            SqliteDatabase.SqliteRunner.Execute(commandText, paramerters);
        }

        /// <summary>
        /// Binds the index parameter and writes every persisted column of the entry.
        /// </summary>
        public static void OverwriteSentMessageEntry(SentMessageEntry item)
        {
            // The index info supplies the key column name, its parameter name and the serialized
            // key value used in the WHERE clause.
            var index = PersistanceHelper.GetPersistanceIndex(item);
            var columns = new System.Collections.Generic.List<string>();
            var parameters = new System.Collections.Generic.List<System.Data.SQLite.SQLiteParameter>
            {
                new System.Data.SQLite.SQLiteParameter
                {
                    ParameterName = index.Parameterize,
                    Value = index.Serializer.Serialize(index.Value)
                },
            };
            foreach (var property in PersistanceHelper.GetPersistanceProperties(item))
            {
                var persistanceInfo = PersistanceHelper.GetPersistanceInfo(item, property);
                columns.Add(persistanceInfo.ColumnName);
                // Column parameters get no name, so they must line up by position with the columns
                // list filled in the same loop, after the named index parameter.
                parameters.Add(new System.Data.SQLite.SQLiteParameter { Value = persistanceInfo.Serializer.Serialize(persistanceInfo.Value) });
            }
            var update = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Update, TableName, index.ColumnName, columns);
            SqliteDatabase.SqliteRunner.Execute(update, parameters);
        }

        public static void RemoveSentMessageEntry(SentMessageEntry item)
        {
            var index = PersistanceHelper.GetPersistanceIndex(item);
            // The first command is an UPDATE built with only the index column and no column list,
            // bound to the index parameter. The two deletes follow it.
            var update = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Update, TableName, index.ColumnName);
            SqliteDatabase.SqliteRunner.Execute(
                update,
                new[]
                {
                    new System.Data.SQLite.SQLiteParameter
                    {
                        ParameterName = index.Parameterize,
                        Value = index.Serializer.Serialize(index.Value)
                    },
                });
            var delete = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Delete, TableName, index.ColumnName);
            SqliteDatabase.SqliteRunner.Execute(
                delete,
                new[]
                {
                    new System.Data.SQLite.SQLiteParameter
                    {
                        ParameterName = index.Parameterize,
                        Value = index.Serializer.Serialize(index.Value)
                    }
                });
            // The companion-table delete binds the same serialized key under the fixed name "@ID"
            // rather than index.Parameterize.
            var deleteMessageInfo = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Delete, TableName + "_Info", index.ColumnName);
            SqliteDatabase.SqliteRunner.Execute(
                deleteMessageInfo,
                new[]
                {
                    new System.Data.SQLite.SQLiteParameter
                    {
                        ParameterName = "@ID",
                        Value = index.Serializer.Serialize(index.Value)
                    }
                });
        }

        private static void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // If sender is not a SentMessageEntry, `as` yields null, and that null is passed on to
            // the helper calls below.
            var item = sender as SentMessageEntry;

            var persistanceInfo = PersistanceHelper.GetPersistanceInfo(item, e.PropertyName);
            var index = PersistanceHelper.GetPersistanceIndex(item);

            // A single-property change updates one column. Its value parameter is named "@" plus
            // the property name, so the generated command text must use that name.
            var commandText = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Update, TableName, index.ColumnName, new[] { persistanceInfo.ColumnName });
            SqliteDatabase.SqliteRunner.Execute(
                commandText,
                new[]
                {
                    new System.Data.SQLite.SQLiteParameter
                    {
                        ParameterName = index.Parameterize,
                        Value = index.Serializer.Serialize(index.Value)
                    },
                    new System.Data.SQLite.SQLiteParameter
                    {
                        ParameterName = "@" + persistanceInfo.PropertyName,
                        Value = persistanceInfo.Serializer.Serialize(persistanceInfo.Value)
                    },
                });
        }

        /// <summary>
        /// This batched overload is attached in Load through PropertyChangedEventHandlerEx. It
        /// writes every property in the list with a single UPDATE.
        /// </summary>
        private static void Item_PropertyChanged(object sender, System.Collections.Generic.List<System.ComponentModel.PropertyChangedEventArgs> e)
        {
            var item = sender as SentMessageEntry;

            var index = PersistanceHelper.GetPersistanceIndex(item);
            var columns = new System.Collections.Generic.List<string>();
            var paramerters = new System.Collections.Generic.List<System.Data.SQLite.SQLiteParameter>();

            paramerters.Add(new System.Data.SQLite.SQLiteParameter
            {
                ParameterName = index.Parameterize,
                Value = index.Serializer.Serialize(index.Value)
            });

            // Example: changes to properties A and B give columns [A, B] and parameters @param0
            // and @param1 in that order, after the index parameter.
            for (var i = 0; i < e.Count; ++i)
            {
                var persistanceInfo = PersistanceHelper.GetPersistanceInfo(item, e[i].PropertyName);

                columns.Add(persistanceInfo.ColumnName);
                paramerters.Add(new System.Data.SQLite.SQLiteParameter
                {
                    ParameterName = string.Format("@param{0}", i),
                    Value = persistanceInfo.Serializer.Serialize(persistanceInfo.Value),
                });
            }

            var commandText = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Update, TableName, index.ColumnName, columns);

            SqliteDatabase.SqliteRunner.Execute(commandText, paramerters);
        }


        public static void Load()
        {
            var queryText = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Select, TableName, "");
            var dataTable = SqliteDatabase.SqliteRunner.GetDataTable(queryText);

            // One EncryptStringPersistanceSerializer instance is shared by every row in the loop.
            var serializer = new Serializer.EncryptStringPersistanceSerializer();

            foreach (System.Data.DataRow dataRow in dataTable.Rows)
            {
                var messageId = Convert.ToInt64(dataRow["MessageId"]);
                var createTime = Convert.ToInt64(dataRow["SentTime"]);
                var messageType =
                    Serializer.Deserializer.ToEnum<evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType>(dataRow["MessageType"].ToString());

                string body;
                // For rows flagged as encrypted, a null result from Deserialize means decryption
                // failed.
                if (Convert.ToBoolean(dataRow["IsEncrypted"]))
                {
                    body = (string)serializer.Deserialize(Convert.ToString(dataRow["Content"]));

                    // decrypt fail
                    if (body == null)
                    {

                        bool errorHandeld = false;
                        try
                        {
                            // A Base64 check decides what happens after a failed decryption.
                            // Content that is not valid Base64 is kept as plain text. Content that
                            // is valid Base64 but could not be decrypted is skipped, and that row
                            // is not loaded at all.
                            Convert.FromBase64String(Convert.ToString(dataRow["Content"]));
                        }
                        catch (FormatException)
                        {
                            // body is plain text and put it into db, not notice user. 
                            // but, if body is plain text and encrypted at first time, user can see body
                            body = Convert.ToString(dataRow["Content"]);
                            errorHandeld = true;
                        }
                        // this body is encrypted and user cannot see, so skip this message
                        if (errorHandeld == false) continue;
                    }
                }
                else
                {
                    // Unencrypted content is still run through the serializer, and the raw column
                    // text is used whenever the result is not a string.
                    body = serializer.Deserialize(dataRow["Content"]) as string ?? Convert.ToString(dataRow["Content"]);
                }
                var mediaType = Convert.ToString(dataRow["MediaType"]);
                var url = Convert.ToString(dataRow["URL"]);
                var fileName = Convert.ToString(dataRow["FileName"]);
                var size = Convert.ToInt64(dataRow["Size"]);
                var success = Convert.ToBoolean(dataRow["Success"]);
                var chatRoomId = Convert.ToInt64(dataRow["ChatRoomId"]);
                var recalled = Convert.ToBoolean(dataRow["Recalled"]);
                var deleted = Convert.ToBoolean(dataRow["Deleted"]);
                var ackedUsers =
                    Serializer.Deserializer.FromJson<System.Collections.ObjectModel.ObservableCollection<long>>(Convert.ToString(dataRow["AckedUsers"]));
                var isDownloaded = Convert.ToBoolean(dataRow["IsDownloaded"]);
                var downloadFullPath = Convert.ToString(dataRow["DownloadFullPath"]);
                var isEncrypted = Convert.ToBoolean(dataRow["IsEncrypted"]);
                var isOpenGraph = Convert.ToBoolean(dataRow["IsOpenGraph"]);
                var openGraphTitle = Convert.ToString(dataRow["OpenGraphTitle"]);
                var openGraphContent = Convert.ToString(dataRow["OpenGraphContent"]);
                var reservedTime = Convert.ToInt64(dataRow["ReservedTime"]);
                var caption = Convert.ToString(dataRow["Caption"]);
                var mentionedUserIds = Convert.ToString(dataRow["MentionedUserIdsList"]);
                var msgKey = Convert.ToInt64(dataRow["MsgKey"]);
                var reactionJson = Convert.ToString(dataRow["ReactionJson"]);

                // The constructor takes the core fields, and the braces that follow are only a
                // scope for setting the remaining properties. Success is assigned a second time
                // there.
                var empty = new SentMessageEntry(chatRoomId, messageId, messageType, body, createTime, success);
                {
                    empty.Success = success;
                    empty.AckedUsers = ackedUsers;
                    empty.Recalled = recalled;
                    empty.Deleted = deleted;
                    empty.MediaType = mediaType;
                    empty.URL = url;
                    empty.FileName = fileName;
                    empty.Size = size;
                    empty.IsDownloaded = isDownloaded;
                    empty.DownloadFullPath = downloadFullPath;
                    empty.IsEncrypted = isEncrypted;
                    empty.IsOpenGraph = isOpenGraph;
                    empty.OpenGraphTitle = openGraphTitle;
                    empty.OpenGraphContent = openGraphContent;
                    empty.ReservedTime = reservedTime;
                    // An empty or null Caption falls back to the message body.
                    empty.Caption = string.IsNullOrEmpty(caption) ? body : caption;

                    // When the mentioned-user or reaction JSON column is empty, the property keeps
                    // whatever value the constructor gave it.
                    if (!string.IsNullOrEmpty(mentionedUserIds))
                        empty.MentionedUserIdsList = Serializer.Deserializer.FromJson<System.Collections.ObjectModel.ObservableCollection<long>>(mentionedUserIds);

                    if (!string.IsNullOrEmpty(reactionJson))
                        empty.ReactionJson = Serializer.Deserializer.FromJson<System.Collections.ObjectModel.ObservableCollection<ReactionEntry>>(reactionJson);

                    empty.MsgKey = msgKey;
                };

                // The indexer assignment replaces any entry already stored under the same
                // MessageId.
                ChatMessageStore.SentMessageStorage[empty.MessageId] = empty;

                // Clearing the change list after all properties are assigned stops the values
                // loaded from the row from counting as pending changes. The handler is attached
                // only after that.
                empty.ClearChangedProperty();
                empty.PropertyChanged += new PropertyChangedEventHandlerEx(Item_PropertyChanged);

                // load이 저장된 상태만 가져오는 것의 잘못. 로드하자마자 목표값은
                // unsecured로 고침.
                if (isEncrypted)
                {
                    // For rows loaded as encrypted, IsEncrypted is switched off after the clear.
                    // IsEncrypted and Content are then added to ChangedProperties by hand, marking
                    // those columns as changed.
                    empty.IsEncrypted = false;
                    empty.ChangedProperties.Add(new System.ComponentModel.PropertyChangedEventArgs("IsEncrypted"));
                    empty.ChangedProperties.Add(new System.ComponentModel.PropertyChangedEventArgs("Content"));
                }
            }
        }

        #endregion Core


        #region special handle of backGround
        /// <summary>
        /// Returns the first column of the first row of the select, converted to int. It returns -1
        /// whenever anything throws, for example when there are no rows (Rows[0] fails) or the
        /// value is DBNull (Convert.ToInt32 fails). The error is logged.
        /// </summary>
        internal static int SelectSentMessageCount(long msgKey)
        {
            int isTransfered = -1;
            try
            {
                var queryText = SqliteDatabase.SqliteRunner.MakeCommandText(CommandQueryType.Select, TableName, "IsTransfered");
                var parameters = new System.Collections.Generic.List<System.Data.SQLite.SQLiteParameter>();
                parameters.Add(new System.Data.SQLite.SQLiteParameter
                {
                    ParameterName = "@MsgKey",
                    Value = msgKey
                });
                var result = SqliteDatabase.SqliteRunner.GetDataTable(queryText, parameters);
                var temp = result.Rows[0][0];
                isTransfered = Convert.ToInt32(temp);

            }
            catch (Exception ex)
            {
                Log.AppLog.Error(ex.ToString());
            }

            return isTransfered;
        }
        #endregion special handle of backGround
    }
}

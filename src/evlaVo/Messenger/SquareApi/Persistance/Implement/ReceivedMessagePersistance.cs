/*
 * Keeps received chat messages in a SQLite table in step with their in-memory entry objects. Add
 * inserts a row and subscribes to the entry's PropertyChanged, so each later change is written
 * back as an update of that column keyed on the message key. Remove and Unbind detach that
 * handler, and Remove also deletes the row. Load reads every row, decrypts the message text,
 * rebuilds the entries into ChatMessageStore.ReceivedMessageStorage and subscribes them the same
 * way. Column names, parameter names and serialized values for entries come from
 * PersistanceHelper, and the class keeps no state of its own beyond the table name.
 */
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Thumbnail;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.Persistance.Repository;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using Presence2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;

namespace evlaVo.Messenger.SquareApi.Persistance.Implement
{
    public static class ReceivedMessagePersistance
    {
        /// <summary>
        /// Table used by every query here, including aging and the media count query.
        /// </summary>
        private const string TABLE_NAME = "TB_ReceivedMessage";

        /// <summary>
        /// Hands this table name to DelegateHooks, which removes the expired rows; nothing in
        /// memory is touched here.
        /// </summary>
        public static void ApplyAging()
        {
            DelegateHooks.DeleteExpiredMessages(TABLE_NAME);
        }

        public static void Add(ReceivedMessageEntry item)
        {
            // A null entry is ignored, with no row and no subscription.
            if (item == null) return;

            // The row is inserted before the handler is attached, so the insert cannot be followed
            // by an update for a row that does not exist yet. Each call attaches one more handler,
            // so adding the same entry twice makes every change run twice.
            insert_received_message(item);
            item.PropertyChanged += item_PropertyChanged;
        }

        public static void Remove(ReceivedMessageEntry item)
        {
            if (item == null) return;
            // The handler is detached before the row is deleted, so property changes made during
            // or after removal no longer produce updates.
            item.PropertyChanged -= item_PropertyChanged;
            delete_received_message(item);
        }

        public static void Unbind(ReceivedMessageEntry item)
        {
            if (item == null) return;
            // Detaches change tracking only and leaves the stored row as it is.
            item.PropertyChanged -= item_PropertyChanged;
        }

        private static void insert_received_message(ReceivedMessageEntry item)
        {
            // An empty condition asks GetQuery for a plain insert into the table.
            string insert_query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Insert, TABLE_NAME, string.Empty);
            List<SQLiteParameter> pspara = new List<SQLiteParameter>();
            // Every persisted property becomes one parameter, named by its Parameterize value and
            // holding the value produced by that property's own serializer.
            List<string> properties = PersistanceHelper.GetPersistanceProperties(item);

            foreach (string property in properties)
            {
                PersistanceInfo ptr_info = PersistanceHelper.GetPersistanceInfo(item, property);
                pspara.Add(new SQLiteParameter
                {
                    ParameterName = ptr_info.Parameterize,
                    Value = ptr_info.Serializer.Serialize(ptr_info.Value)
                });
            }

            SqliteDatabase.SqliteRunner.ExecuteNonQuery(insert_query, pspara);
        }
        public static void OverwriteReceivedMessageEntry(ReceivedMessageEntry item)
        {
            // The message key is always parameter 0 and is serialized with its own serializer,
            // just like the columns.
            PersistanceInfo pidx = PersistanceHelper.GetPersistanceIndex(item);
            // Runs an update keyed on the message key that writes every persisted column of the
            // entry.
            List<string> columnName = new List<string>();
            List<SQLiteParameter> param = new List<SQLiteParameter>();

            param.Add(new SQLiteParameter
            {
                ParameterName = pidx.Parameterize,
                Value = pidx.Serializer.Serialize(pidx.Value)
            });

            List<string> properties = PersistanceHelper.GetPersistanceProperties(item);
            for (int i = 0; i < properties.Count; ++i)
            {
                PersistanceInfo ptr_info = PersistanceHelper.GetPersistanceInfo(item, properties[i]);
                // Column names and parameters are appended in the same loop, so the i-th column
                // lines up with the parameter named by formatting UNKNOWN_PARAM with i; three
                // properties give the names for 0, 1 and 2.
                columnName.Add(ptr_info.ColumnName);
                param.Add(new SQLiteParameter
                {
                    ParameterName = string.Format(Constants.UNKNOWN_PARAM, i),
                    Value = ptr_info.Serializer.Serialize(ptr_info.Value)
                });
            }

            string update_query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Update, TABLE_NAME, Constants.MSG_KEY, columnName);

            SqliteDatabase.SqliteRunner.ExecuteNonQuery(update_query, param);
        }
        private static void delete_received_message(ReceivedMessageEntry item)
        {
            PersistanceInfo pidx = PersistanceHelper.GetPersistanceIndex(item);
            // The in-memory message is looked up by id to decide whether its thumbnail is removed
            // along with the row.
            ISquareMessage msg = SingletonLazy<SquareApiManager>.Instance.GetMessageById(item.MessageId);
            if (msg.Recalled)
            {
                // The thumbnail is removed only for a recalled message, before any query runs.
                ThumbnailManager.DeleteMessageThumbnail(item.ChatroomId, item.MessageId);
            }
            // Runs an update keyed on MSG_KEY, then the delete of the row, then a second update.
            string update_query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Update, TABLE_NAME, Constants.MSG_KEY);

            SqliteDatabase.SqliteRunner.ExecuteNonQuery(update_query, new SQLiteParameter[]
            {
                new SQLiteParameter
                {
                    ParameterName = pidx.Parameterize,
                    Value = pidx.Serializer.Serialize(pidx.Value)
                }
            });

            // The delete is filtered by WHERE_MSG_KEY and reuses the same serialized key value as
            // the first update.
            string delete_query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Delete, TABLE_NAME, Constants.WHERE_MSG_KEY);

            SqliteDatabase.SqliteRunner.ExecuteNonQuery(delete_query, new SQLiteParameter[]
            {
                new SQLiteParameter
                {
                    ParameterName = pidx.Parameterize,
                    Value = pidx.Serializer.Serialize(pidx.Value)
                }
            });

            string update_reply_query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Update, TABLE_NAME, Constants.MSG_KEY);

            SqliteDatabase.SqliteRunner.ExecuteNonQuery(update_reply_query, new SQLiteParameter[]
            {
                new SQLiteParameter
                {
                    // This update binds the entry's key value under the reply-key parameter name
                    // instead of the key's own Parameterize name.
                    ParameterName = Constants.RPLY_MSG_KEY,
                    Value = pidx.Serializer.Serialize(pidx.Value)
                }
            });
        }

        /// <summary>
        /// Handles one changed property. The update writes only that property's column, keyed on
        /// the message key, with the new value bound under the unformatted UNKNOWN_PARAM name.
        /// </summary>
        static void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ReceivedMessageEntry so = sender as ReceivedMessageEntry;

            PersistanceInfo ptr_info = PersistanceHelper.GetPersistanceInfo(so, e.PropertyName);
            PersistanceInfo pidx = PersistanceHelper.GetPersistanceIndex(so);

            string update_query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Update, TABLE_NAME, Constants.MSG_KEY, new string[] { ptr_info.ColumnName });
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(update_query, new SQLiteParameter[]
            {
                new SQLiteParameter
                {
                    ParameterName = pidx.Parameterize,
                    Value = pidx.Serializer.Serialize(pidx.Value)
                },
                new SQLiteParameter
                {
                    ParameterName = Constants.UNKNOWN_PARAM,
                    Value = ptr_info.Serializer.Serialize(ptr_info.Value)
                }
            });
        }

        /// <summary>
        /// Writes a batch of property changes as one update. A change to the recalled column
        /// deletes the row through delete_received_message instead of being written, and the loop
        /// moves on to the remaining changes.
        /// </summary>
        static void item_PropertyChanged(object cb_instance, List<PropertyChangedEventArgs> cb_additionalarg)
        {
            try
            {
                ReceivedMessageEntry so = cb_instance as ReceivedMessageEntry;

                PersistanceInfo pidx = PersistanceHelper.GetPersistanceIndex(so);

                List<string> columnName = new List<string>();
                List<SQLiteParameter> param = new List<SQLiteParameter>();

                // Parameter 0 is the message key, and each later parameter name is formatted with
                // the change's position i in the incoming list.
                param.Add(new SQLiteParameter
                {
                    ParameterName = pidx.Parameterize,
                    Value = pidx.Serializer.Serialize(pidx.Value)
                });

                for (int i = 0; i < cb_additionalarg.Count; ++i)
                {
                    PersistanceInfo ptr_info = PersistanceHelper.GetPersistanceInfo(so, cb_additionalarg[i].PropertyName);

                    if (ptr_info.ColumnName == Constants.RECALLED)
                    {
                        delete_received_message(so);
                        continue;
                    }

                    columnName.Add(ptr_info.ColumnName);
                    param.Add(new SQLiteParameter
                    {
                        ParameterName = string.Format(Constants.UNKNOWN_PARAM, i),
                        Value = ptr_info.Serializer.Serialize(ptr_info.Value)
                    });
                }
                // When every change in the batch was a recall, or the list is empty, no update is
                // run.
                if (columnName.Count > 0)
                {
                    string update_query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Update, TABLE_NAME, Constants.MSG_KEY, columnName);

                    SqliteDatabase.SqliteRunner.ExecuteNonQuery(update_query, param);
                }
            }
            catch
            {

            }
        }

        #region --> Load

        /// <summary>
        /// Rebuilds every stored row into a ReceivedMessageEntry and registers it in memory. A
        /// single serializer instance decrypts the message text of all rows.
        /// </summary>
        public static void Load()
        {
            string query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Select, TABLE_NAME, string.Empty);

            DataTable dt = SqliteDatabase.SqliteRunner.List(query);

            EncryptStringPersistanceSerializer encryptStringSerializer = new EncryptStringPersistanceSerializer();

            foreach (DataRow item in dt.Rows)
            {
                long rmid = Converter.Convert<long>(item[Constants.MESSAGE_ID]);
                long chatroom_id = Converter.Convert<long>(item[Constants.CHATROOM_ID]);

                // A missing or unknown type name leaves the message as TEXT instead of failing the
                // row.
                MsgType mtype = MsgType.TEXT;
                try
                {
                    mtype = (MsgType)Enum.Parse(typeof(MsgType), Converter.Convert<string>(item[Constants.MESSAGE_TYPE]));
                }
                catch
                {
                }

                bool isEncrypted = Converter.Convert<bool>(item[Constants.IS_ENCRYPTED]);
                string message = Converter.Convert<string>(item[Constants.MESSAGE]);

                string decryptMessage = string.Empty;

                // For a row flagged encrypted, the serializer's result is used when it gives back
                // a string. Otherwise the raw text is tested as Base64: text that is not valid
                // Base64 is kept as plain text, while valid Base64 that still could not be
                // decrypted causes the whole row to be skipped.
                if (isEncrypted)
                {
                    decryptMessage = encryptStringSerializer.Deserialize(message) as string;

                    if (decryptMessage == null)
                    {
                        bool convertResult = false;

                        try
                        {
                            Convert.FromBase64String(message);
                        }
                        catch (FormatException)
                        {
                            convertResult = true;
                            decryptMessage = message;
                        }
                        if (convertResult == false) continue;
                    }
                }
                else
                {
                    // Rows written by Add hold the Content serializer's cipher text with IsEncrypted false.
                    decryptMessage = encryptStringSerializer.Deserialize(message) as string ?? message;
                }

                string mediaType = Converter.Convert<string>(item[Constants.MEDIA_TYPE]);

                string preview_url = Converter.Convert<string>(item[Constants.PREVIEW_URL]);
                string fileName = Converter.Convert<string>(item[Constants.FILE_NAME]);
                long fileSize = Converter.Convert<long>(item[Constants.FILE_SIZE]);

                bool success = Converter.Convert<bool>(item[Constants.SUCCESS]);
                long in_reply_to = Converter.Convert<long>(item[Constants.INREPLYTO]);
                bool acked = Converter.Convert<bool>(item[Constants.ACKED]);
                long sender_account = Converter.Convert<long>(item[Constants.SENDER]);
                bool recalled = Converter.Convert<bool>(item[Constants.RECALLED]);
                bool deleted = Converter.Convert<bool>(item[Constants.DELETED]);
                bool is_downloaded = Converter.Convert<bool>(item[Constants.IS_DOWNLOADED]);
                string downloaded_full_path = Converter.Convert<string>(item[Constants.DOWNLOADED_FULL_PATH]);
                bool is_opengraph = Converter.Convert<bool>(item[Constants.IS_OPENGRAPH]);
                string opengraph_title = Converter.Convert<string>(item[Constants.OPENGRAPH_TITLE]);
                string opengraph_content = Converter.Convert<string>(item[Constants.OPENGRAPH_CONTENT]);
                string caption = Converter.Convert<string>(item[Constants.CAPTION]);
                string mentionedUserIdsJson = Converter.Convert<string>(item[Constants.MENTIONED_USER_IDS_LIST]);
                string cpaasMsgTypeString = Converter.Convert<string>(item[Constants.CPAAS_MSG_TYPE]);
                long msgKey = Converter.Convert<long>(item["MsgKey"]);
                string reactionJsonArrayString = Converter.Convert<string>(item[Constants.REACTION_LIST]);

                // Success is passed to the constructor and also set again below, together with the
                // other fields read from the row.
                var Model = new ReceivedMessageEntry(chatroom_id, rmid, mtype, decryptMessage, in_reply_to, success);

                Model.Success = success;
                Model.Acked = acked;

                Model.Sender = sender_account;
                Model.Recalled = recalled;
                Model.Deleted = deleted;
                Model.MediaType = mediaType;

                Model.URL = preview_url;
                Model.FileName = fileName;
                Model.Size = fileSize;

                Model.IsDownloaded = is_downloaded;
                Model.DownloadFullPath = downloaded_full_path;

                Model.IsEncrypted = isEncrypted;

                Model.IsOpenGraph = is_opengraph;
                Model.OpenGraphTitle = opengraph_title;
                Model.OpenGraphContent = opengraph_content;
                Model.Caption = caption;

                // An empty or null JSON column leaves the entry's list as the constructor set it.
                if (!string.IsNullOrEmpty(mentionedUserIdsJson))
                {
                    Model.MentionedUserIdsList = Deserializer.FromJson<ObservableCollection<long>>(mentionedUserIdsJson);
                }

                if (!string.IsNullOrEmpty(cpaasMsgTypeString))
                {
                    try
                    {
                        // An unparsable stored name leaves CPaasMessageType unset, and the row is
                        // still loaded.
                        Model.CPaasMessageType = (CpaasMsgType)Enum.Parse(typeof(CpaasMsgType), cpaasMsgTypeString);
                    }
                    catch
                    {

                    }
                }

                if (!string.IsNullOrEmpty(reactionJsonArrayString))
                {
                    Model.ReactionJson = Deserializer.FromJson<ObservableCollection<ReactionEntry>>(reactionJsonArrayString);
                }

                Model.MsgKey = msgKey;

                // Assigning by message id replaces any entry already stored under that id, so if
                // two rows share an id the later one wins.
                ChatMessageStore.ReceivedMessageStorage[Model.MessageId] = Model;
                // Clearing after all setters run keeps the values just loaded from counting as
                // changes. Subscribing only afterwards means those setters write nothing back to
                // the table.
                Model.ClearChangedProperty();
                Model.PropertyChanged += item_PropertyChanged;

                // A row that was stored encrypted is marked as not encrypted after the clear, and
                // the flag and message columns are recorded as changed, so the decrypted text is
                // pending to be written.
                if (isEncrypted)
                {
                    Model.IsEncrypted = false;
                    Model.ChangedProperties.Add(new PropertyChangedEventArgs(Constants.IS_ENCRYPTED));
                    Model.ChangedProperties.Add(new PropertyChangedEventArgs(Constants.MESSAGE));
                }
            }
        }

        #endregion

        #region --> Queries

        /// <summary>
        /// Counts rows for one chatroom using the QUERY_CHATROOM_MEDIA_MSGCOUNT select and reads
        /// the first cell of the first row. Any failure, including an empty result, is logged and
        /// -1 is returned, so callers can tell an error apart from a count of 0.
        /// </summary>
        internal static int GetRowCount(long chatRoomId)
        {
            int result = -1;
            try
            {
                string query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Select, TABLE_NAME, Constants.QUERY_CHATROOM_MEDIA_MSGCOUNT);
                List<SQLiteParameter> param = new List<SQLiteParameter>();

                param.Add(new SQLiteParameter
                {
                    ParameterName = Constants.PARAM_CHATROOM_ID,
                    Value = chatRoomId
                });

                DataTable dt = SqliteDatabase.SqliteRunner.List(query, param);

                object count = dt.Rows[0][0];
                result = Convert.ToInt32(count);
            }
            catch (Exception e)
            {
                AppLog.Error(e.ToString());
            }

            return result;
        }

        #endregion
    }
}

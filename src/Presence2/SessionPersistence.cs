/*
 * Mirrors chat sessions between memory and the SQLite table TB_Session and a companion
 * TB_Session_TEMP table. CreateSessionTable ensures the table exists, and LoadSessions reads every
 * row back into Session objects, registers them in ChatroomStore and subscribes to their changes.
 * After that, each property change is written straight back as an UPDATE keyed by the session's
 * index column. AttachSession registers column syncs and subscribes a new session. RemoveSession
 * unsubscribes before deleting the rows and thumbnails, while StopTrackingSession only
 * unsubscribes and leaves stored data in place.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Data.SQLite;
using Newtonsoft.Json;
using evlaVo.Messenger.SquareApi.Helper;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Thumbnail;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    static class SessionPersistence
    {
        /// <summary>
        /// Table name shared by every query here; the temporary table name is built by appending
        /// "_TEMP" to it.
        /// </summary>
        private const String TABLE_NAME = "TB_Session";

        public static void CreateSessionTable()
        {
            DelegateHooks.EnsureTable(TABLE_NAME);
        }

        public static void AttachSession(Session chatroom)
        {
            if (chatroom == null)
            {
                return;
            }

            // Syncs are registered before the handler is attached, so column metadata for the
            // session is in place when the first change arrives; Dictionary.Add throws if two
            // properties map to the same column name.
            AddPropertyChangedSyncs(chatroom);
            chatroom.PropertyChanged += session_PropertyChanged;
        }

        public static void RemoveSession(Session chatroom)
        {
            if (chatroom == null)
            {
                return;
            }

            // Unsubscribing first means no UPDATE for this session can be issued once its rows are
            // being deleted.
            chatroom.PropertyChanged -= session_PropertyChanged;
            DeletePropertyChangedSyncs(chatroom);
        }

        public static void StopTrackingSession(Session chatroom)
        {
            if (chatroom == null)
            {
                return;
            }

            // Only detaches the handler; unlike RemoveSession, the stored row, temporary row and
            // thumbnails remain.
            chatroom.PropertyChanged -= session_PropertyChanged;
        }


        public static void LoadSessions()
        {
            // Reads all rows at once; each row is rebuilt independently so one bad row does not
            // stop the rest.
            DataTable sessionTable = SqliteDatabase.SqliteRunner.GetDataTable("SELECT * FROM [" + TABLE_NAME + "]");

            foreach (DataRow row in sessionTable.Rows)
            {
                try
                {
                    // Participants are stored as a JSON array of user IDs, e.g. "[101,102]"
                    // becomes a two-element list.
                    List<long> participants = JsonConvert.DeserializeObject<List<long>>(DelegateHooks.ToText(row[DBColumns.participants]));

                    Boolean isValid = true;
                    // A participant is accepted if it is a known contact, a virtual contact, or
                    // the self user; while the self contact is still null, unknown IDs are only
                    // logged and do not reject the row.
                    foreach (Int64 uid in participants)
                    {
                        if (!GroupAndContactStore.ContactStorage.ContainsKey(uid))
                        {
                            if (!GroupAndContactStore.VirtualContactStorage.ContainsKey(uid))
                            {
                                if (GroupAndContactStore._selfContact == null)
                                {
                                    AppLog.Info("Self Contact is Loading .. Self ChatroomID: {0}, user ID: {1}", JsonConvert.DeserializeObject<long>(DelegateHooks.ToText(row[DBColumns.chatroomID])), uid);
                                }

                                if (GroupAndContactStore._selfContact != null)
                                {
                                    if (GroupAndContactStore._selfContact.UserID != uid)
                                    {
                                        AppLog.Info("Have Invalid Contact .. Self ChatroomID: {0}", JsonConvert.DeserializeObject<long>(DelegateHooks.ToText(row[DBColumns.chatroomID])));
                                        // One unmatched participant is enough to skip the whole
                                        // row; the loop keeps running but the flag stays false.
                                        isValid = false;
                                    }
                                }
                            }
                        }
                    }

                    if (!isValid)
                    {
                        continue;
                    }

                    Session chatroom = new Session();

                    chatroom.ChatroomID = DelegateHooks.ToInt64(row[DBColumns.chatroomID]);
                    // A default is set before each Enum.Parse so an empty or unrecognised stored
                    // value leaves SINGLE instead of aborting the row.
                    chatroom.ChatroomType = ChatType.SINGLE;
                    try
                    {
                        chatroom.ChatroomType = (ChatType)Enum.Parse(typeof(ChatType), DelegateHooks.ToText(row[DBColumns.chatroomType]));
                    }
                    catch { }
                    chatroom.LastMsgBody = DelegateHooks.ToText(row[DBColumns.lastMsgBody]);
                    chatroom.LastMsgTime = DelegateHooks.ToInt64(row[DBColumns.lastMsgTime]);
                    chatroom.LastMsgId = DelegateHooks.ToInt64(row[DBColumns.lastMsgId]);
                    // Same fallback pattern: TEXT is kept if the stored message type does not
                    // parse.
                    chatroom.LastMsgType = MsgType.TEXT;
                    try
                    {
                        chatroom.LastMsgType = (MsgType)Enum.Parse(typeof(MsgType), DelegateHooks.ToText(row[DBColumns.lastMsgType]));
                    }
                    catch { }
                    chatroom.LastMsgMediaType = DelegateHooks.ToText(row[DBColumns.lastMsgMediaType]);
                    chatroom.LastMsgUrl = DelegateHooks.ToText(row[DBColumns.lastMsgUrl]);
                    chatroom.LastMsgFileName = DelegateHooks.ToText(row[DBColumns.lastMsgFileName]);

                    try
                    {
                        // No default is assigned here, so a failed parse leaves whatever value
                        // Session starts with.
                        chatroom.LastCpaasMsgType = (CpaasMsgType)Enum.Parse(typeof(CpaasMsgType), DelegateHooks.ToText(row[DBColumns.lastCpaasMsgType]));
                    }
                    catch { }

                    chatroom.NeedIncomingSesssionNoti = DelegateHooks.ToBoolean(row[DBColumns.isNeedIncomingSessionNoti]);
                    chatroom.Owner = DelegateHooks.ToInt64(row[DBColumns.owner]);
                    // InstantMessasing is kept when the stored session type cannot be parsed.
                    chatroom.Type = SessionType.InstantMessasing;
                    try
                    {
                        chatroom.Type = (SessionType)Enum.Parse(typeof(SessionType), DelegateHooks.ToText(row[DBColumns.type]));
                    }
                    catch { }
                    chatroom.IsLimitShow = DelegateHooks.ToBoolean(row[DBColumns.isLimitShow]);
                    chatroom.OriginTitle = DelegateHooks.ToText(row[DBColumns.originTitle]);
                    chatroom.Nickname = DelegateHooks.ToText(row[DBColumns.nickName]);
                    chatroom.CreatorUserID = DelegateHooks.ToInt64(row[DBColumns.creatorUserID]);

                    chatroom.IsEscalation = DelegateHooks.ToBoolean(row[DBColumns.isEscalation]);
                    chatroom.LocalConferenceID = DelegateHooks.ToText(row[DBColumns.localConferenceId]);
                    chatroom.OriginalChatroomID = DelegateHooks.ToInt64(row[DBColumns.originalChatroomId]);
                    chatroom.IsUseAlarm = DelegateHooks.ToBoolean(row[DBColumns.isUseAlarm]);
                    chatroom.CreateTime = DelegateHooks.ToInt64(row[DBColumns.createTime]);
                    chatroom.IsFavorite = DelegateHooks.ToBoolean(row[DBColumns.isMyFavorite]);
                    // The per-participant timestamps are stored as JSON and deserialized into a
                    // dictionary keyed by user ID.
                    chatroom.ParticipantMsgTimeStamp = JsonConvert.DeserializeObject<ExtendedDictionary<Int64, Int64>>(DelegateHooks.ToText(row[DBColumns.participantMsgTimeStamp]));
                    chatroom.CacheMsg = DelegateHooks.ToText(row[DBColumns.cacheMsg]);

                    // Participants are added only after the other fields are set, with false
                    // passed as the second argument.
                    chatroom.AddMultipleParticipant(participants, false);

                    
                    bool success = ChatroomStore.AddChatroom(chatroom);

                    int unreadCountSum = chatroom.UpdateUnreadCount();

                    // The change handler is attached only after every field above has been
                    // assigned, so loading values from the row does not route them back through
                    // session_PropertyChanged.
                    chatroom.ClearChangedProperty();
                    chatroom.PropertyChanged += new PropertyChangedEventHandlerEx(session_PropertyChanged);
                }
                catch (Exception e)
                {
                    // Any failure for this row, including bad JSON, is logged and the row is
                    // skipped; the session is not created or subscribed.
                    AppLog.Info("Get Participants Failed: {0}", e.Message);
                }
            }
        }

        internal static bool IsAlarmEnabled(long chatroomId)
        {
            // Looks up one session directly in the database rather than in ChatroomStore.
            String query = String.Format("SELECT * FROM [TB_Session] WHERE [CHATROOMID]={0}", chatroomId);
            DataTable result = SqliteDatabase.SqliteRunner.GetDataTable(query);

            //default 
            bool bUseAlarm = true;

            // If the query returns no table, no rows, or zero rows, the default of true is
            // returned.
            if (result != null)
            {
                if (result.Rows != null)
                {
                    if (result.Rows.Count > 0)
                    {
                        DataRow row = result.Rows[0];

                        bUseAlarm = Convert.ToBoolean(row[DBColumns.isUseAlarm]);
                    }
                }
            }

            return bUseAlarm;
        }

        static void session_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Writes a single changed property: e.g. a change mapped to column C produces "UPDATE
            // [TB_Session] SET C=@C WHERE K=@K", where K is the index column and both values pass
            // through their serializers.
            Session session = sender as Session;

            PersistanceInfo info = PersistanceHelper.GetPersistanceInfo(session, e.PropertyName);
            PersistanceInfo index = PersistanceHelper.GetPersistanceIndex(session);

            String query = "UPDATE [TB_Session] SET "+
                info.ColumnName + "=@" + info.ColumnName + " " +
                "WHERE " + index.ColumnName + "=@" + index.ColumnName;
            SqliteDatabase.SqliteRunner.Execute(query, new SQLiteParameter[] { new SQLiteParameter("@" + info.ColumnName, info.Serializer.Serialize(info.Value)), new SQLiteParameter("@" + index.ColumnName, index.Serializer.Serialize(index.Value)) });
        }

        /// <summary>
        /// Batched form: every changed property becomes one column in a single UPDATE, so several
        /// changes cost one statement.
        /// </summary>
        static void session_PropertyChanged(object sender, List<PropertyChangedEventArgs> e)
        {
            Session session = sender as Session;
            
            PersistanceInfo index = PersistanceHelper.GetPersistanceIndex(session);
            List<String> columns = new List<string>();

            List<SQLiteParameter> arguments = new List<SQLiteParameter>();
            // The index parameter is added first, using the name given by index.Parameterize, and
            // is referenced in the WHERE condition passed below.
            arguments.Add(new SQLiteParameter(index.Parameterize, index.Serializer.Serialize(index.Value)));

            for (int i = 0; i < e.Count; i++)
            {
                PersistanceInfo info = PersistanceHelper.GetPersistanceInfo(session, e[i].PropertyName);
                columns.Add(info.ColumnName);
                // Parameters are named by position, e.g. three changes give @specified_0,
                // @specified_1 and @specified_2, matching the order of the columns list built
                // alongside.
                arguments.Add(new SQLiteParameter(String.Format("@specified_{0}", i), info.Serializer.Serialize(info.Value)));
            }

            // The columns list and the @specified_ parameters must stay in the same order, since
            // the query builder receives only the column names.
            String query = SqliteDatabase.SqliteRunner.GetCommandQueryString(Repository.CommandQueryType.Update, TABLE_NAME, string.Format("{0}={1}", index.ColumnName, index.Parameterize), columns);
            SqliteDatabase.SqliteRunner.Execute(query, arguments);
        }

        static void AddPropertyChangedSyncs(Session chatroom)
        {
            Dictionary<String, PersistanceInfo> syncs = new Dictionary<string, PersistanceInfo>();

            // Collects every persisted property of the session and keys its metadata by column
            // name for SetSyncs.
            List<String> properties = PersistanceHelper.GetPersistanceProperties(chatroom);
            foreach (String propertyName in properties)
	        {
                PersistanceInfo info = PersistanceHelper.GetPersistanceInfo(chatroom, propertyName);
		        syncs.Add(info.ColumnName, info);
	        }

            SqliteDatabase.SqliteRunner.SetSyncs(TABLE_NAME, syncs);
        }

        static void DeletePropertyChangedSyncs(Session chatroom)
        {
            PersistanceInfo index = PersistanceHelper.GetPersistanceIndex(chatroom);

            //Thumbnail 삭제
            ThumbnailManager.DeleteChatroomThumbnails(chatroom.ChatroomID);

            // The key condition is passed prefixed with "AND " and bound to the session's index
            // value through index.Parameterize.
            String query = SqliteDatabase.SqliteRunner.GetCommandQueryString(Repository.CommandQueryType.Delete, TABLE_NAME, "AND " + string.Format("{0}={1}", index.ColumnName, index.Parameterize));
            SqliteDatabase.SqliteRunner.Execute(query, new SQLiteParameter[] { new SQLiteParameter(index.Parameterize, index.Serializer.Serialize(index.Value)) });

            // The same session row is also deleted from the temporary table, using the index
            // column name as the parameter name.
            String temporaryTableQuery = "DELETE FROM [" + SessionPersistence.TABLE_NAME +"_TEMP] WHERE " +
                index.ColumnName + " = @" + index.ColumnName;
            SqliteDatabase.SqliteRunner.Execute(temporaryTableQuery, new SQLiteParameter[] { new SQLiteParameter("@" + index.ColumnName, index.Serializer.Serialize(index.Value)) });

        }

        internal static void ClearAllSessions()
        {
            // Deletes every row of TB_Session with no condition.
            String query = SqliteDatabase.SqliteRunner.GetCommandQueryString(Repository.CommandQueryType.Delete, TABLE_NAME);
            SqliteDatabase.SqliteRunner.Execute(query);

            String temporaryTableQuery = "DELETE FROM [" + SessionPersistence.TABLE_NAME + "_TEMP]";
            SqliteDatabase.SqliteRunner.Execute(temporaryTableQuery);

            //Thumbnail 삭제
            ThumbnailManager.DeleteAllChatroomThumbnails();

        }

        /// <summary>
        /// Empties TB_Session and TB_Session_TEMP but leaves thumbnails untouched.
        /// </summary>
        internal static void ClearSessionTable()
        {
            String query = SqliteDatabase.SqliteRunner.GetCommandQueryString(Repository.CommandQueryType.Delete, TABLE_NAME);
            SqliteDatabase.SqliteRunner.Execute(query);

            String temporaryTableQuery = "DELETE FROM [" + SessionPersistence.TABLE_NAME + "_TEMP]";
            SqliteDatabase.SqliteRunner.Execute(temporaryTableQuery);
        }
    }
}

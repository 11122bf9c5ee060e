namespace SquareApi.Tests
{
    using System;
    using System.Data;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Persistance;
    using evlaVo.Messenger.SquareApi.Persistance.Implement;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using Presence2;
    using Xunit;

    // Round trips through the persisters and the local database as log-on opens it
    // (DelegateHooks.OpenDatabaseAsync), in a temporary folder; the static stores are reset around
    // each test.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class PersistenceTests : IDisposable
    {
        // Log-on names the file after the EP user id and keys it with the same id.
        private const string Password = "4711";
        private const long Self = 11;
        private const long Peer = 22;
        private const long Room = 5001;

        private readonly string folder = Path.Combine(Path.GetTempPath(), "squareapi-persistence-" + Guid.NewGuid().ToString("N"));
        private readonly string databasePath;

        public PersistenceTests()
        {
            Reset();
            RegistrationInfoStore.SelfUserID = Self;
            GroupAndContactStore._selfContact = Contact.Create(ContactType.Self, Self, "me@example.com", "Me");
            GroupAndContactStore.AddContact(Contact.Create(ContactType.Contact, Peer, "peer@example.com", "Peer"));
            databasePath = Path.Combine(folder, Password + ".ttf");
            LogOn();
        }

        public void Dispose()
        {
            SqliteDatabase.SqliteRunner.Release();
            Reset();
            Directory.Delete(folder, true);
        }

        private static void Reset()
        {
            ChatroomStore.Clear();
            ChatMessageStore.Clear();
            EmoticonDownloadStore.EmoticonInfoStorage.Clear();
            GroupAndContactStore.Clear();
            RegistrationInfoStore.SelfUserID = 0;
        }

        private void LogOn()
        {
            DelegateHooks.OpenDatabaseAsync(databasePath, Password).Wait();
        }

        // A later log-on: the file is closed and opened again with the same password.
        private void LogOnAgain()
        {
            SqliteDatabase.SqliteRunner.Release();
            LogOn();
        }

        [Fact]
        public void SessionKeepsItsFieldsAndAChangedFavoriteAcrossALogOn()
        {
            Session session = Session.Create(ChatType.GROUP, Room, new[] { Self, Peer }, Self, "Team", "me");
            SessionPersistence.AttachSession(session);

            // As SetChatroomFavoriteRequest applies the server's answer.
            session.IsFavorite = true;
            session.PersistProperties();
            ChatroomStore.Clear();
            LogOnAgain();
            SessionPersistence.LoadSessions();

            Session loaded = ChatroomStore.FindSession(Room);
            Assert.NotNull(loaded);
            Assert.NotSame(session, loaded);
            Assert.Equal(ChatType.GROUP, loaded.ChatroomType);
            Assert.Equal(Self, loaded.Owner);
            Assert.Equal("Team", loaded.OriginTitle);
            Assert.Equal("me", loaded.Nickname);
            Assert.Equal(new[] { Self, Peer }, loaded.ParticipantList.ToArray());
            Assert.True(loaded.IsFavorite);
        }

        [Fact]
        public void RemovedSessionIsNotLoadedAgain()
        {
            Session session = Session.Create(ChatType.GROUP, Room, new[] { Self, Peer }, Self, "Team", "me");
            SessionPersistence.AttachSession(session);

            SessionPersistence.RemoveSession(session);
            ChatroomStore.Clear();
            SessionPersistence.LoadSessions();

            Assert.Null(ChatroomStore.FindSession(Room));
        }

        [Fact]
        public void ReceivedMessageKeepsItsFieldsAndTheDownloadAcrossALogOn()
        {
            InboxEntry inbox = InboxEntry.CreateBuilder().SetMsgId(900).SetMsgType(MsgType.TEXT).SetChatMsg("hello")
                .SetSender(Peer).SetReceiver(Self).SetSentTime(1700000000000).SetMsgKey(77).Build();
            ReceivedMessageEntry entry = new ReceivedMessageEntry(Room, inbox);
            ReceivedMessagePersistance.Add(entry);
            ChatMessageStore.ReceivedMessageStorage[entry.MessageId] = entry;
            entry.ReactionJson.Add(new ReactionEntry { ReactionId = 3, Count = 1 });
            entry.PersistProperties();

            ChatMessageStore.SetMessageDownloaded(900, "/downloads/a.png");
            ChatMessageStore.Clear();
            LogOnAgain();
            ReceivedMessagePersistance.Load();

            ReceivedMessageEntry loaded = ChatMessageStore.GetReceivedMessage(900);
            Assert.NotNull(loaded);
            Assert.NotSame(entry, loaded);
            Assert.Equal(Room, loaded.ChatroomId);
            Assert.Equal(900, loaded.MessageId);
            Assert.Equal("hello", loaded.Content);
            Assert.Equal(Peer, loaded.Sender);
            Assert.Equal(1700000000000, loaded.SentTime);
            Assert.Equal(77, loaded.MsgKey);
            Assert.True(loaded.IsDownloaded);
            Assert.Equal("/downloads/a.png", loaded.DownloadFullPath);
            Assert.Equal(3, Assert.Single(loaded.ReactionJson).ReactionId);
        }

        [Fact]
        public void RegisteredEmoticonEntryIsStoredAsARow()
        {
            EmoticonInfoPersistanceEntry entry = new EmoticonInfoPersistanceEntry(31, "Smile", "Smile EN", "d", "d EN", 1700000000000, "http://e/set.zip", 4096, "http://e/d.png", "http://e/l.png", 2, true, "hash");

            EmoticonInfoPersister.Register(entry);

            DataTable rows = SqliteDatabase.SqliteRunner.GetTableAsDatatable(TableMapper.GetTable(typeof(EmoticonInfoPersistanceEntry)));
            DataRow row = Assert.Single(rows.Rows.Cast<DataRow>());
            Assert.Equal(31, DelegateHooks.ToInt64(row["EmoticonID"]));
            Assert.Equal("Smile", DelegateHooks.ToText(row["Name"]));
            Assert.Equal("http://e/set.zip", DelegateHooks.ToText(row["SetUrl"]));
            Assert.Equal(4096, DelegateHooks.ToInt64(row["SetSize"]));
            Assert.Equal(2, DelegateHooks.ToInt32(row["EmoticonOrder"]));
            Assert.True(DelegateHooks.ToBoolean(row["IsLocal"]));
            Assert.Equal("hash", DelegateHooks.ToText(row["EmoticonHashData"]));
        }

        // A file downloaded again to the same path replaces the record of where it came from.
        [Fact]
        public void RecordedDownloadPathIsKnownAndARepeatReplacesItsUrl()
        {
            LocalDownloadPersistance.InsertOrReplace("/downloads/a.png", "http://files/1");
            LocalDownloadPersistance.InsertOrReplace("/downloads/a.png", "http://files/2");

            Assert.True(LocalDownloadPersistance.IsExists("/downloads/a.png"));
            Assert.False(LocalDownloadPersistance.IsExists("/downloads/b.png"));
            DataRow row = Assert.Single(SqliteDatabase.SqliteRunner.GetTableAsDatatable("TB_LocalDownload").Rows.Cast<DataRow>());
            Assert.Equal("http://files/2", DelegateHooks.ToText(row["ServerUrl"]));
        }

        [Fact]
        public void LogOnReportsAFileThatIsNoDatabaseAsNotADb()
        {
            SqliteDatabase.SqliteRunner.Release();
            File.WriteAllText(databasePath, "this file was written by something else and holds no database at all");

            SQLiteException error = Assert.Throws<SQLiteException>(() => LogOn());

            Assert.Equal(SQLiteErrorCode.NotADb, error.ResultCode);
        }
    }
}

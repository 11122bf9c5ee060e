namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.Utility.Emoticon;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Statistics;
    using Presence2;
    using Xunit;
    using static LogonTests.StandIn;

    // Files (jobs 25, 26, 28, 40) through SquareApiManager.Instance and the session of a room,
    // logged on against the stand-in of the log-on fixture, whose file server keeps what is put
    // to it and prints a line with the SHA-256 of each file it stores.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class FileJobTests : LogOnPerTest
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "filejobs-" + Guid.NewGuid().ToString("N"));
        private readonly long roomId = DateTime.UtcNow.Ticks % 1000000000 + 5000;

        public FileJobTests(LogonTests.StandIn server)
            : base(server)
        {
            Directory.CreateDirectory(folder);
            server.LogOn();
        }

        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(folder, true);
            string room = Path.GetDirectoryName(FileDownloadStore.GetDownloadFilePath(roomId, "x"));
            if (Directory.Exists(room))
            {
                Directory.Delete(room, true);
            }
        }

        // The session of a one-person room, as the library keeps it for a room it knows.
        private ISession Room()
        {
            return Session.Create(evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.MONOLOGUE, roomId, new[] { RegistrationInfoStore.SelfUserID }, RegistrationInfoStore.SelfUserID, 0, string.Empty, string.Empty);
        }

        private FileInfo NewFile(string name, int size)
        {
            var content = new byte[size];
            new Random(size).NextBytes(content);
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, content);
            return new FileInfo(path);
        }

        private static string Sha256(byte[] content)
        {
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(content)).Replace("-", string.Empty);
            }
        }

        // FileUpload queues each file after its key request, FileUploadRun puts them in order;
        // the results, keyed by the local conference and message id of the start event.
        private List<EventArgs> Upload(params FileInfo[] files)
        {
            var events = new List<EventArgs>();
            var signal = new CountdownEvent(files.Length);
            FileUploadStartEventHandler onStart = (sender, e) => { lock (events) events.Add(e); };
            FileUploadSucceedEventHandler onSucceed = (sender, e) => { lock (events) events.Add(e); signal.Signal(); };
            FileUploadFailEventHandler onFail = (sender, e) => { lock (events) events.Add(e); signal.Signal(); };
            Api.FileUploadStart += onStart;
            Api.FileUploadSucceed += onSucceed;
            Api.FileUploadFail += onFail;
            try
            {
                for (int i = 0; i < files.Length; i++)
                {
                    Api.FileUpload("local-" + i, files[i]);
                }
                Api.FileUploadRun();
                Assert.True(signal.Wait(Wait), "not every upload ended");
                lock (events)
                {
                    return events.ToList();
                }
            }
            finally
            {
                Api.FileUploadStart -= onStart;
                Api.FileUploadSucceed -= onSucceed;
                Api.FileUploadFail -= onFail;
            }
        }

        // Waits for a download to leave InProgress.
        private static DownloadState Finish(FileDownloader downloader)
        {
            Until(() => downloader.State != DownloadState.InProgress);
            return downloader.State;
        }

        [Fact]
        public void UploadedFilesDownloadAgainByteForByte()
        {
            FileInfo[] files = { NewFile("report.bin", 150000), NewFile("notes.txt", 700), NewFile("README", 300) };

            List<EventArgs> events = Upload(files);

            var started = events.OfType<FileUploadStartEventHandlerArgs>().ToList();
            var succeeded = events.OfType<FileUploadSucceedEventHandlerArgs>().ToList();
            Assert.Equal(new[] { "local-0", "local-1", "local-2" }, started.Select(e => e.LocalConferenceId));
            Assert.Equal(new[] { "local-0", "local-1", "local-2" }, succeeded.Select(e => e.LocalConferenceId));
            Assert.Equal(started.Select(e => e.MsgId), succeeded.Select(e => e.MsgId));
            Assert.NotEqual(succeeded[0].DownloadUrl, succeeded[1].DownloadUrl);
            Assert.All(succeeded, e => Assert.Equal(string.Empty, e.StreamingUrl));

            ISession room = Room();
            for (int i = 0; i < files.Length; i++)
            {
                byte[] content = File.ReadAllBytes(files[i].FullName);
                Assert.True(server.WaitFor("SHA-256 " + Sha256(content)), "the server did not store " + files[i].Name);
                long reported = -1;
                string target = Path.Combine(folder, "down-" + files[i].Name);
                FileDownloader downloader = room.DownloadFile(succeeded[i].DownloadUrl, files[i].Name, succeeded[i].MsgId, target);
                downloader.ProgressChanged += (sender, e) => reported = downloader.CurrentSize;

                Assert.Equal(DownloadState.Success, Finish(downloader));
                Assert.Equal(content, File.ReadAllBytes(target));
                Assert.Equal(content.Length, downloader.TotalSize);
                Assert.True(Until(() => reported == content.Length, 1), "no progress of the full size");
            }
        }

        // The server refuses an empty file with its code, which the failure event carries.
        [Fact]
        public void EmptyFileUploadFailsWithTheFileServersCode()
        {
            List<EventArgs> events = Upload(NewFile("empty.txt", 0));

            Assert.Empty(events.OfType<FileUploadSucceedEventHandlerArgs>());
            FileUploadFailEventHandlerArgs fail = events.OfType<FileUploadFailEventHandlerArgs>().Single();
            Assert.Equal("local-0", fail.LocalConferenceId);
            Assert.Equal("empty.txt", fail.File.Name);
            Assert.Equal(Constants.FSErrorCode.A_LOCAL_SIZE_IS_NULL_OR_EMPTY, fail.FailedStatusCode);
        }

        // A media upload the server can stream gets a streaming URL built from the server's media
        // parameters; an image's is its download URL.
        [Fact]
        public void StreamableUploadGetsAStreamingUrlAndAnImageItsDownloadUrl()
        {
            FileInfo video = NewFile("clip.mp4", 4000);
            // A picture goes through System.Drawing before it is sent: a real PNG of 1 x 1 pixel.
            FileInfo image = new FileInfo(Path.Combine(folder, "photo.png"));
            File.WriteAllBytes(image.FullName, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));

            var succeeded = Upload(video, image).OfType<FileUploadSucceedEventHandlerArgs>().ToList();

            Assert.Equal(2, succeeded.Count);
            string url = succeeded[0].DownloadUrl;
            Assert.StartsWith(url + "?authkey=", succeeded[0].StreamingUrl);
            Assert.Contains("&uri=" + url + "&streaming&chunk=0:4001/v2_000/sccp/127.0.0.1:", succeeded[0].StreamingUrl);
            Assert.Equal(string.Empty, succeeded[1].StreamingUrl);
            Assert.Equal(succeeded[1].DownloadUrl, Api.GetStreamingUrl(succeeded[1].DownloadUrl, image.Length));
            Assert.Equal(string.Empty, Api.GetStreamingUrl(url.Replace("=", "=9"), video.Length));
        }

        // A forward copies the stored file on the server to a new name: the contacts' event gets
        // the copy's URL, the conversation's event the session; both report the copy done.
        [Fact]
        public void ForwardCopiesTheStoredFileForContactsAndForAConversation()
        {
            FileInfo file = NewFile("forward.bin", 2048);
            string source = Upload(file).OfType<FileUploadSucceedEventHandlerArgs>().Single().DownloadUrl;
            ISession room = Room();
            var copied = new List<FileCopyFailedEventHandlerArgs>();
            StartFileForwardbyContactEventHandlerArgs byContact = null;
            StartFileForwardbyConversationEventHandlerArgs byConversation = null;
            FileCopyFailedEventHandler onCopy = (sender, e) => { lock (copied) copied.Add(e); };
            StartFileForwardbyContactEventHandler onContact = (sender, e) => byContact = e;
            StartFileForwardbyConversationEventHandler onConversation = (sender, e) => byConversation = e;
            Api.FileCopyFailed += onCopy;
            Api.StartFileForwardbyContact += onContact;
            Api.StartFileForwardbyConversation += onConversation;
            try
            {
                int stored = server.Count("SHA-256 " + Sha256(File.ReadAllBytes(file.FullName)));
                Api.FileForward(new[] { Api.SelfContact }, file.FullName, "file", file.Length, source, "to you");
                Assert.True(Until(() => { lock (copied) return copied.Count == 1; }), "no copy result");
                Api.FileForward(room, file.FullName, "file", file.Length, source, "to the room");
                Assert.True(Until(() => { lock (copied) return copied.Count == 2; }), "no second copy result");

                Assert.All(copied, e => Assert.True(e.MultiFile));
                Assert.All(copied, e => Assert.Equal(source, e.FilePath));
                Assert.Equal(new IContact[] { Api.SelfContact }, byContact.Contacts);
                Assert.Equal(file.FullName, byContact.UserId);
                Assert.Equal(file.Length, byContact.FileSize);
                Assert.NotEqual(source, byContact.FileId);
                Assert.Equal("to you", byContact.RetryFlag);
                Assert.Same(room, byConversation.Session);
                Assert.NotEqual(byContact.FileId, byConversation.FileId);
                Assert.True(server.WaitFor("SHA-256 " + Sha256(File.ReadAllBytes(file.FullName)), stored + 2), "the server made no copies");
            }
            finally
            {
                Api.FileCopyFailed -= onCopy;
                Api.StartFileForwardbyContact -= onContact;
                Api.StartFileForwardbyConversation -= onConversation;
            }
        }

        // A file the server does not have: the copy fails with the server's code and no forward
        // starts.
        [Fact]
        public void ForwardOfAnUnknownFileFailsWithTheServersCode()
        {
            string unknown = Upload(NewFile("gone.bin", 10)).OfType<FileUploadSucceedEventHandlerArgs>().Single().DownloadUrl.Replace("=", "=9");
            FileCopyFailedEventHandlerArgs result = null;
            bool started = false;
            FileCopyFailedEventHandler onCopy = (sender, e) => result = e;
            StartFileForwardbyConversationEventHandler onConversation = (sender, e) => started = true;
            Api.FileCopyFailed += onCopy;
            Api.StartFileForwardbyConversation += onConversation;
            try
            {
                Api.FileForward(Room(), "gone.bin", "file", 10, unknown, string.Empty);

                Assert.True(Until(() => result != null), "no copy result");
                Assert.False(result.MultiFile);
                Assert.Equal(unknown, result.FilePath);
                Assert.Equal(StringResources.ReadPrefixedString(32282), result.RoomId);
                Assert.False(started);
            }
            finally
            {
                Api.FileCopyFailed -= onCopy;
                Api.StartFileForwardbyConversation -= onConversation;
            }
        }

        // The states a download ends in other than success: a file the server does not have
        // expired; a target that exists already is left alone without asking the server. A
        // thumbnail goes to the room's folder, where GetFilePath finds a file named after its
        // message.
        [Fact]
        public void DownloadStatesAndTheRoomsDownloadFolder()
        {
            FileInfo file = NewFile("pic.bin", 5000);
            FileUploadSucceedEventHandlerArgs uploaded = Upload(file).OfType<FileUploadSucceedEventHandlerArgs>().Single();
            ISession room = Room();

            FileDownloader expired = room.DownloadFile(uploaded.DownloadUrl.Replace("=", "=9"), "x", 1, Path.Combine(folder, "x"));
            Assert.Equal(DownloadState.FileExpired, Finish(expired));
            Assert.False(File.Exists(Path.Combine(folder, "x")));

            // A link whose key the server refuses fails at once instead of staying pending.
            Assert.Equal(DownloadState.WebException, Finish(room.DownloadFile(uploaded.DownloadUrl + "/", "y", 3, Path.Combine(folder, "y"))));

            FileDownloader existing = room.DownloadFile(uploaded.DownloadUrl, file.Name, 2, file.FullName);
            Assert.Equal(DownloadState.FileAlreadyExist, Finish(existing));

            long messageId = uploaded.MsgId;
            string target = room.GetDownloadFilePath(messageId + "_" + file.Name);
            Assert.Equal(string.Empty, room.GetFilePath(messageId));
            Assert.Equal(DownloadState.Success, Finish(room.DownloadFile(uploaded.DownloadUrl, file.Name, messageId, target)));
            Assert.Equal(target, room.GetFilePath(messageId));
            Assert.Equal(File.ReadAllBytes(file.FullName), File.ReadAllBytes(target));

            FileDownloader thumbnail = room.DownloadFile(uploaded.DownloadUrl, file.Name, messageId, null, true);
            Assert.Equal(DownloadState.Success, Finish(thumbnail));
            Assert.Equal(File.ReadAllBytes(file.FullName), File.ReadAllBytes(room.GetDownloadFilePath(thumbnail.FileName)));
        }

        // The day's statistics go up zipped; the server gets the archive the library made.
        [Fact]
        public void AnalyticsUploadSendsTheZippedStatistics()
        {
            string statistics = Path.Combine(AppStatistics.GetStatisticsBaseDirectory(), AppStatistics.GetStatisticsFilename());
            bool existed = File.Exists(statistics);
            AppStatistics.Write((AppStatisticsKey)1, "filejobs " + Guid.NewGuid().ToString("N"));

            Assert.True(Api.AnalyticsFileUpload());

            string archive = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(AppStatistics.GetStatisticsFilename()) + ".zip");
            byte[] content = File.ReadAllBytes(archive);
            File.Delete(archive);
            if (!existed)
            {
                File.Delete(statistics);
            }
            Assert.True(server.WaitFor("File analytics of " + server.Login + ": " + content.Length + " bytes, SHA-256 " + Sha256(content)), "the server did not get the archive");
        }
    
        // The catalogue's packs come with the list event; a pack's images go to the store, where
        // they are found by pack and by name, and each image downloads as a picture, also as the
        // file of a received emoticon. A pack the server does not know stores nothing; a picture
        // it does not have fails the download.
        [Fact]
        public void EmoticonCatalogueDetailsAndImages()
        {
            GetEmoticonListDoneEventHandlerArgs listed = null;
            GetEmoticonListDoneEventHandler onList = (sender, e) => listed = e;
            Api.GetEmoticonListDone += onList;
            try
            {
                Assert.True(Api.GetEmoticonInfoList(true));
            }
            finally
            {
                Api.GetEmoticonListDone -= onList;
            }
            Assert.Equal(new[] { "Smiles", "Animals" }, listed.Emoticons.Select(e => e.Name));
            Assert.Equal(new long[] { 101, 102 }, listed.Emoticons.Select(e => e.EmoticonID));
            Assert.All(listed.Emoticons, e => Assert.True(e.SetSize > 0));
            try
            {
                Assert.True(Api.GetEmoticonDetailList(101));
                Assert.True(Api.GetEmoticonDetailList(102));
                Assert.False(Api.GetEmoticonDetailList(999));

                Assert.Equal(new[] { "smile", "wink", "grin" }, Api.GetEmoticonDetailEntry(101).Select(e => e.Name));
                Assert.Equal(new[] { "cat", "dog" }, Api.GetEmoticonDetailEntry(102).Select(e => e.Name));
                Assert.Empty(Api.GetEmoticonDetailEntry(999));
                EmoticonDetailPersistanceEntry wink = Api.GetEmoticonDetailItembyName(101, "wink");
                Assert.Equal("wink.png", wink.FileName);
                Assert.Null(Api.GetEmoticonDetailItembyName(102, "wink"));

                using (System.Drawing.Image image = Api.DownloadThumbImage(wink.Url, EmoticonSize.small))
                {
                    Assert.Equal(2, image.Width);
                }

                // A received emoticon names its picture by the file server's address.
                string target = Path.Combine(folder, "emoticon", "grin.png");
                string url = ServerInfoStore.GetServerAddressLocal(StatusCode.Failed) + Api.GetEmoticonDetailItembyName(101, "grin").Url;
                FileDownloader downloader = Room().DownloadEmoticonFile(url, "grin.png", target);
                Assert.Equal(DownloadState.Success, Finish(downloader));
                Assert.Equal(target, downloader.FilePath);
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(target))
                {
                    Assert.Equal(3, image.Width);
                }
                Assert.Equal(DownloadState.WebException, Finish(Room().DownloadEmoticonFile(url.Replace("image=", "image=9"), "x.png", Path.Combine(folder, "x.png"))));
            }
            finally
            {
                Api.RemoveEmoticonFromDB(101);
                Api.RemoveEmoticonFromDB(102);
            }
            Assert.Empty(Api.GetEmoticonDetailEntry(101));
        }

        // A pack of the list downloads as an archive, unpacked into the pack's folder; the first
        // download registers the pack with the hash of its files, fetches its images and says
        // so. A stored pack can be downloaded again.
        [Fact]
        public void EmoticonPackDownloadsUnpacksAndRegisters()
        {
            GetEmoticonListDoneEventHandlerArgs listed = null;
            GetEmoticonListDoneEventHandler onList = (sender, e) => listed = e;
            long done = 0;
            EmoticonFileDownloadDoneEventHandler onDone = (sender, e) => done = e.SetID;
            Api.GetEmoticonListDone += onList;
            Api.EmoticonFileDownloadDone += onDone;
            string folder102 = Path.Combine(EmoticonValueSet.EMOTICON_FOLDER_PATH, "102");
            try
            {
                Assert.True(Api.GetEmoticonInfoList(true));
                EmoticonInfoPersistanceEntry animals = listed.Emoticons.Single(e => e.EmoticonID == 102);

                FileDownloader downloader = Api.DownloadEmoticon(animals);

                Assert.True(Until(() => done == 102), "no EmoticonFileDownloadDone");
                Assert.Equal(DownloadState.Success, Finish(downloader));
                Assert.Equal(animals.SetSize, downloader.CurrentSize);
                Assert.True(File.Exists(Path.Combine(folder102, EmoticonValueSet.LARGE_PATH, "dog.png")));
                EmoticonInfoPersistanceEntry stored = Api.GetEmoticonInfoByID(102);
                Assert.Equal("Animals", stored.Name);
                Assert.Contains("dog.png", stored.EmoticonHashData);
                Assert.Equal(new[] { "cat", "dog" }, Api.GetEmoticonDetailEntry(102).Select(e => e.Name));

                // Downloading a stored pack again restores its files.
                string dog = Path.Combine(folder102, EmoticonValueSet.LARGE_PATH, "dog.png");
                File.Delete(dog);
                Api.DownloadPreviewEmoticon(102);
                Assert.True(Until(() => File.Exists(dog)), "the pack was not downloaded again");
                Assert.Equal(FileDownloaderState.Downloading, Api.GetEmoticonInfoByID(102).DownloaderState);
            }
            finally
            {
                Api.GetEmoticonListDone -= onList;
                Api.EmoticonFileDownloadDone -= onDone;
                if (Directory.Exists(folder102))
                {
                    Directory.Delete(folder102, true);
                }
                Api.RemoveEmoticonFromDB(102);
            }
        }

        // Local packs in the store: found by id, listed as local, reordered, and removed, the
        // packs behind a removed one moving up; DeleteEmoticon also removes the pack's folder and
        // tells so. An unknown id is found nowhere and its delete fails.
        [Fact]
        public void LocalEmoticonsAreOrderedRemovedAndDeleted()
        {
            long[] ids = { 9001, 9002, 9003 };
            try
            {
                for (int i = 0; i < ids.Length; i++)
                {
                    Api.AddLocalEmoticon(ids[i], "local" + i, i + 1);
                }
                Api.AddLocalEmoticon(ids[0], "again", 3);

                Assert.Equal("local0", Api.GetEmoticonInfoByID(ids[0]).Name);
                Assert.Null(Api.GetEmoticonInfoByID(9999));
                Assert.Equal(ids, Api.GetLocalEmoticons().Select(e => e.EmoticonID).Where(ids.Contains).OrderBy(id => id));
                Assert.Equal(ids, Api.GetAllEmoticonInfoEntry().Select(e => e.EmoticonID).Where(ids.Contains).OrderBy(id => id));

                Api.SetEmoticonOrder(ids[2], 1);
                Assert.Equal(new[] { 2, 3, 1 }, ids.Select(id => Api.GetEmoticonInfoByID(id).EmoticonOrder));

                string folder9002 = Path.Combine(EmoticonValueSet.EMOTICON_FOLDER_PATH, ids[1].ToString());
                Directory.CreateDirectory(folder9002);
                long deleted = 0;
                DeleteEmoticonDoneEventHandler onDelete = (sender, e) => deleted = e.SetID;
                Api.DeleteEmoticonDone += onDelete;
                try
                {
                    Assert.True(Api.DeleteEmoticon(ids[1]));
                    Assert.False(Api.DeleteEmoticon(9999));
                }
                finally
                {
                    Api.DeleteEmoticonDone -= onDelete;
                }
                Assert.Equal(ids[1], deleted);
                Assert.False(Directory.Exists(folder9002));
                Assert.Null(Api.GetEmoticonInfoByID(ids[1]));

                Api.RemoveEmoticonFromDBAndReorder(ids[2]);
                Assert.Null(Api.GetEmoticonInfoByID(ids[2]));
                Assert.Equal(1, Api.GetEmoticonInfoByID(ids[0]).EmoticonOrder);
            }
            finally
            {
                foreach (long id in ids)
                {
                    Api.RemoveEmoticonFromDB(id);
                }
            }
            Assert.Equal(Path.Combine(EmoticonValueSet.GetTempPath(SystemInfoStore.EpPlatform), "7", "a.png"), Api.GetEmoticonTmpPath(7, "a.png"));
        }

        // A pack's preview fetches its images in display order into the emoticon temp folder,
        // telling each; an image already there is taken from the folder.
        [Fact]
        public void PreviewEmoticonTellsEachImageAndKeepsItInTheTempFolder()
        {
            string temp = Path.GetDirectoryName(Api.GetEmoticonTmpPath(101, "x"));
            if (Directory.Exists(temp))
            {
                Directory.Delete(temp, true);
            }
            var widths = new List<int>();
            EmoticonPreviewImageDownloadDoneEventHandler onPreview = (sender, e) => { lock (widths) widths.Add(e.PreviewImg.Width); };
            Api.EmoticonPreviewImageDownloadDone += onPreview;
            try
            {
                Api.DownloadPreviewEmoticon(101);
                Assert.True(Until(() => { lock (widths) return widths.Count == 3; }), "not every preview image");
                Assert.Equal(new[] { 1, 2, 3 }, widths);
                using (System.Drawing.Image wink = System.Drawing.Image.FromFile(Api.GetEmoticonTmpPath(101, "wink.png")))
                {
                    Assert.Equal(2, wink.Width);
                }

                File.Copy(Api.GetEmoticonTmpPath(101, "grin.png"), Api.GetEmoticonTmpPath(101, "smile.png"), true);
                Api.DownloadPreviewEmoticon(101);
                Assert.True(Until(() => { lock (widths) return widths.Count == 6; }), "no second preview");
                Assert.Equal(new[] { 3, 2, 3 }, widths.Skip(3));
            }
            finally
            {
                Api.EmoticonPreviewImageDownloadDone -= onPreview;
                Api.RemoveEmoticonFromDB(101);
                Directory.Delete(temp, true);
            }
        }
    }
}

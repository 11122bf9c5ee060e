namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Config;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.Helper;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Manager;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.SquareApi.Persistance.Repository;
    using evlaVo.Messenger.SquareApi.Properties;
    using evlaVo.Messenger.Utility;
    using Presence2;
    using Xunit;
    using static LogonTests.StandIn;

    // The board jobs (polls, announcements and service desk, disclaimer, chatbots, calendar and
    // Slack policy, settings, app update, stores) through SquareApiManager.Instance and the
    // managers and stores it hands out, logged on once for the class against the stand-in server
    // of LogonTests. What an administrator publishes goes to the server's "board/KIND" routes.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class BoardJobTests : IClassFixture<LogonTests.LoggedOn>
    {
        private readonly LogonTests.StandIn server;

        public BoardJobTests(LogonTests.LoggedOn server)
        {
            this.server = server;
        }

        // Subscribes a handler that keeps the event's arguments, runs the action, and returns them
        // (or null when none came within the wait).
        private static T Raised<T>(Action<Action<T>> subscribe, Action<Action<T>> unsubscribe, Action action, TimeSpan? wait = null) where T : class
        {
            T args = null;
            var signal = new ManualResetEventSlim();
            Action<T> handler = e => { args = e; signal.Set(); };
            subscribe(handler);
            try
            {
                action();
                signal.Wait(wait ?? Wait);
                return args;
            }
            finally
            {
                unsubscribe(handler);
            }
        }

        private string NewRoom()
        {
            return "room" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private string CreatePoll(string room, string title, bool addible, bool multiple, params string[] options)
        {
            CreatePollDoneEventHandler handler = null;
            var done = Raised<CreatePollDoneEventHandlerArgs>(
                h => Api.CreatePollDone += handler = (s, e) => h(e),
                h => Api.CreatePollDone -= handler,
                () => Api.CreatePoll(room, title, options.ToList(), "2030-01-31 18:00", false, addible, multiple));
            Assert.Equal(room, done.ChatroomId);
            Assert.Equal(title, done.Title);
            return done.SrvyId;
        }

        private Poll ReadList(string room)
        {
            ReadPollListDoneEventHandler handler = null;
            var list = Raised<ReadPollListDoneEventHandlerArgs>(
                h => Api.ReadPollListDone += handler = (s, e) => h(e),
                h => Api.ReadPollListDone -= handler,
                () => Api.ReadPollList(room));
            Assert.NotNull(list);
            return Assert.Single(list.PollList);
        }

        // A poll from creation to deletion: the options as sent, a vote that the list, the poll
        // and its respondents show, the end, and a deleted poll that can no longer be read.
        [Fact]
        public void PollIsCreatedAnsweredEndedAndDeleted()
        {
            string room = NewRoom();
            string pollId = CreatePoll(room, "Lunch?", false, false, "Noodles", "Rice");

            Poll poll = ReadList(room);
            Assert.Equal(pollId, poll.PollID);
            Assert.Equal(new[] { "Noodles", "Rice" }, poll.OptionList.Select(o => o.Content));
            Assert.True(poll.IsOwner);
            Assert.False(poll.IsVoted);
            Assert.Equal(1, Api.GetOngoingPollCount(room));

            string rice = poll.OptionList[1].ID;
            ResponsePollDoneEventHandler responded = null;
            var answer = Raised<ResponsePollDoneEventHandlerArgs>(
                h => Api.ResponsePollDone += responded = (s, e) => h(e),
                h => Api.ResponsePollDone -= responded,
                () => Assert.True(Api.RespPoll(room, pollId, poll.QuestionID, new List<ExampleVO> { new ExampleVO { RspsExmpId = rice } })));
            Assert.Equal(pollId, answer.MessageId);

            ReadPollDoneEventHandler read = null;
            var one = Raised<ReadPollDoneEventHandlerArgs>(h => Api.ReadPollDone += read = (s, e) => h(e), h => Api.ReadPollDone -= read, () => Api.ReadPoll(room, pollId));
            Assert.True(one.IsSuccess);
            Assert.Equal("1", one.PollItem.rspndEmpNum);
            Assert.Equal(new[] { "0", "1" }, one.PollItem.exampleVOs.Select(o => o.ChosenFlag));

            RespondentPollDoneEventHandler listed = null;
            var voters = Raised<RespondentPollDoneEventHandlerArgs>(
                h => Api.RespondentPollDone += listed = (s, e) => h(e),
                h => Api.RespondentPollDone -= listed,
                () => Api.RespondentPoll(room, pollId, poll.QuestionID, rice, 0));
            Assert.Equal(rice, voters.Rspsexmpid);
            Assert.Equal(new[] { server.Email }, voters.Voters);
            string emptyPage = "GET ap " + StringResources.ReadPrefixedString(22497) + " -> 204";
            int emptyPages = server.Count(emptyPage);
            Assert.Null(Raised<RespondentPollDoneEventHandlerArgs>(
                h => Api.RespondentPollDone += listed = (s, e) => h(e),
                h => Api.RespondentPollDone -= listed,
                () => Api.RespondentPoll(room, pollId, poll.QuestionID, rice, 1),
                TimeSpan.Zero));
            Assert.True(server.WaitFor(emptyPage, emptyPages + 1));

            EndPollDoneEventHandler ended = null;
            var end = Raised<EndPollDoneEventHandlerArgs>(h => Api.EndPollDone += ended = (s, e) => h(e), h => Api.EndPollDone -= ended, () => Api.EndPoll(room, pollId));
            Assert.Equal(pollId, end.SrvyId);
            Assert.Equal(0, Api.GetOngoingPollCount(room));
            Assert.True(ReadList(room).IsClosed);

            DeletePollDoneEventHandler deleted = null;
            var delete = Raised<DeletePollDoneEventHandlerArgs>(h => Api.DeletePollDone += deleted = (s, e) => h(e), h => Api.DeletePollDone -= deleted, () => Api.DeletePoll(room, pollId, "Lunch?"));
            Assert.Equal(pollId, delete.SrvyId);
            var gone = Raised<ReadPollDoneEventHandlerArgs>(h => Api.ReadPollDone += read = (s, e) => h(e), h => Api.ReadPollDone -= read, () => Api.ReadPoll(room, pollId));
            Assert.False(gone.IsSuccess);
            Assert.Null(gone.PollItem);
        }

        // An option added to a poll that allows it is chosen at once; a poll with fixed options
        // refuses one, which the client reports as a poll failure.
        [Fact]
        public void OptionIsAddedOnlyWhereThePollAllowsIt()
        {
            string room = NewRoom();
            string open = CreatePoll(room, "Where?", true, true, "Park");
            Poll poll = ReadList(room);
            AddRespPollDoneEventHandler added = null;
            var done = Raised<AddRespPollDoneEventHandlerArgs>(
                h => Api.AddRespPollDone += added = (s, e) => h(e),
                h => Api.AddRespPollDone -= added,
                () => Api.AddRespPoll(room, open, poll.QuestionID, "Where?", true, new List<ExampleVO> { new ExampleVO { RspsExmpCn = "Beach", RspsExmpAlignNo = 1, RespVO = new ResponseVO() } }));
            Assert.Equal(open, done.SrvyId);
            Poll after = ReadList(room);
            Assert.Equal(new[] { "Park", "Beach" }, after.OptionList.Select(o => o.Content));
            Assert.True(after.IsVoted);

            string room2 = NewRoom();
            string fixedPoll = CreatePoll(room2, "When?", false, false, "Monday");
            PollFailedEventHandler failed = null;
            var failure = Raised<PollFailedEventHandlerArgs>(
                h => Api.PollFailed += failed = (s, e) => h(e),
                h => Api.PollFailed -= failed,
                () => Api.AddRespPoll(room2, fixedPoll, ReadList(room2).QuestionID, "When?", false, new List<ExampleVO> { new ExampleVO { RspsExmpCn = "Friday" } }));
            Assert.Equal(fixedPoll, failure.MessageId);
        }

        // The server's limit of open polls in a room is reported as such, for that room.
        [Fact]
        public void PollBeyondTheOpenLimitRaisesMaximumCountFail()
        {
            string room = NewRoom();
            CreatePollMaximumCountFail handler = null;
            CreatePollMaximumCountFailEventHandlerArgs refused = null;
            for (int i = 0; i < 11 && refused == null; i++)
            {
                refused = Raised<CreatePollMaximumCountFailEventHandlerArgs>(
                    h => Api.CreatePollMaximumCountFail += handler = (s, e) => h(e),
                    h => Api.CreatePollMaximumCountFail -= handler,
                    () => Api.CreatePoll(room, "Poll " + i, new List<string> { "a", "b" }, "2030-01-31 18:00", false, false, false),
                    TimeSpan.Zero);
            }
            Assert.NotNull(refused);
            Assert.Equal(room, refused.ChatroomId);
            Assert.Equal(10, Api.GetOngoingPollCount(room));
        }
        // Published announcements reach the local store, newest first, and each can be read by
        // its id; an id the server never gave reads as none.
        [Fact]
        public void AnnouncementsAreSyncedIntoTheStore()
        {
            long first = (long)server.Publish("announcement", new { title = "Maintenance", text = "Sunday 2-4", sender = "IT" })["id"];
            Thread.Sleep(5);
            long second = (long)server.Publish("announcement", new { title = "Holiday", text = "Office closed", sender = "HR" })["id"];

            Assert.True(Api.GetAnnouncementListFromServer());

            var stored = Api.GetAllAnnouncementList().Where(a => a.MessageID == first || a.MessageID == second).ToList();
            Assert.Equal(new[] { second, first }, stored.Select(a => a.MessageID));
            Assert.Equal("Maintenance", Api.GetAnnouncementMessage(first).Title);
            Assert.Null(Api.GetAnnouncementMessage(second + 1000));
        }

        // The service desk list is fetched once when the cache is empty and then kept; its
        // entries carry what was published.
        [Fact]
        public void ServicedeskListIsFetchedWhenNotCached()
        {
            ServicedeskInfoStore.ServicedeskInfos = null;
            int before = Api.GetServicedeskInfoList().Count();
            server.Publish("servicedesk", new { name = "IT help" });
            server.Publish("servicedesk", new { name = "Facilities" });

            Assert.Equal(before, Api.GetServicedeskInfoList().Count());
            Assert.True(Api.GetServicedeskInfo());
            Assert.Equal(new[] { "IT help", "Facilities" }, Api.GetServicedeskInfoList().Skip(before).Select(s => (string)s.Fields["name"]));
        }

        // The disclaimer comes from the disclaimer servers the directory names; accepting it
        // sends its id back, which the server takes only for the current one.
        [Fact]
        public void DisclaimerIsFetchedAndAccepted()
        {
            string id = server.Publish("disclaimer", new { text = "Terms v1" })["id"].ToString();

            Assert.True(Api.GetDisclaimerServer());
            Assert.Equal(ServerInfoStore.PrimaryAppProxyServer, DisclaimerServerInfoStore.PrimaryAppProxyServer);
            Assert.Equal(id, Api.GetDisclaimer().DisclaimerID);
            Assert.True(Api.SetDisclaimer());

            server.Publish("disclaimer", new { text = "Terms v2" });
            Assert.False(Api.SetDisclaimer());
        }

        // A bot's commands come with the room they were asked for; an unknown bot answers with
        // none. The assistant's drawer menu of the bot id comes with the drawer menu event.
        [Fact]
        public void BotCommandsAndDrawerMenuOfAPublishedBot()
        {
            long bot = 900000 + DateTime.Now.Millisecond;
            server.Publish("bot", new { botId = bot, commands = new[] { new { command = "/help" }, new { command = "/weather" } }, menu = new { title = "Assistant" } });
            GetBotCommandListEventHandler handler = null;
            Func<long, GetBotCommandListEventHandlerArgs> commands = id => Raised<GetBotCommandListEventHandlerArgs>(
                h => Api.GetBotCommandListDone += handler = (s, e) => h(e),
                h => Api.GetBotCommandListDone -= handler,
                () => Api.GetBotCommandList("room-1", id));

            var known = commands(bot);
            Assert.Equal("room-1", known.TeamId);
            Assert.Equal(new[] { "/help", "/weather" }, known.Commands.Select(c => (string)c.Fields["command"]));
            Assert.Null(commands(bot + 1).Commands);

            GetPADrawerMenuEventHandler menu = null;
            Func<long, GetPADrawerMenuEventHandlerArgs> drawer = id => Raised<GetPADrawerMenuEventHandlerArgs>(
                h => Api.GetPADrawerMenuEvent += menu = (s, e) => h(e),
                h => Api.GetPADrawerMenuEvent -= menu,
                () => Api.GetPADrawerMenu(id),
                TimeSpan.Zero);
            Assert.Equal("Assistant", (string)drawer(bot).DrawerMenu.Fields["title"]);
            Assert.Null(drawer(bot + 1));
        }

        // Today's schedule of a target is asked for with the day's range and brings the target's
        // schedules of that day; the Slack policy reports the agreement the user gave last.
        [Fact]
        public void ScheduleOfTodayAndSlackPolicyAgreement()
        {
            string now = DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"), later = DateTimeOffset.Now.AddDays(2).ToString("yyyy-MM-ddTHH:mm:sszzz");
            server.Publish("schedule", new { target = "team-7", start = now, end = now, title = "Stand-up" });
            server.Publish("schedule", new { target = "team-7", start = later, end = later, title = "Review" });
            server.Publish("schedule", new { target = "team-8", start = now, end = now, title = "Lunch" });
            GetScheduleListDoneEventHandler scheduled = null;
            var today = Raised<GetScheduleListDoneEventHandlerArgs>(
                h => Api.GetScheduleListDone += scheduled = (s, e) => h(e),
                h => Api.GetScheduleListDone -= scheduled,
                () => Api.GetScheduleListToday("team-7"));
            Assert.Equal("team-7", today.TargetID);
            Assert.Equal("Stand-up", (string)Assert.Single(today.ResultEntry.Schedules)["title"]);
            var wrong = Raised<GetScheduleListDoneEventHandlerArgs>(
                h => Api.GetScheduleListDone += scheduled = (s, e) => h(e),
                h => Api.GetScheduleListDone -= scheduled,
                () => Api.GetScheduleList("tomorrow", "later", "team-7", string.Empty),
                TimeSpan.Zero);
            Assert.Null(wrong);

            server.Publish("slackpolicy", new { title = "Slack use", text = "Be nice" });
            GetSlackServicePolicyDoneEventHandler policy = null;
            Func<GetSlackServicePolicyEventArgs> get = () => Raised<GetSlackServicePolicyEventArgs>(
                h => Api.GetSlackServicePolicyDone += policy = (s, e) => h(e),
                h => Api.GetSlackServicePolicyDone -= policy,
                () => Api.GetSlackServicePolicy("room-2"));
            Api.SetSlackServicePolicy(true);
            var agreed = get();
            Assert.True(agreed.AgreementStatus);
            Assert.Equal("Slack use", agreed.PolicyTitle);
            Assert.Equal("room-2", agreed.ChatroomId);
            Api.SetSlackServicePolicy(false);
            Assert.False(get().AgreementStatus);
        }

        // What one run saves (ini values and the side files, encrypted with the user id) the
        // next run loads; the server copy comes back through GetConfigurationSetting.
        [Fact]
        public void SettingsSavedByOneRunLoadInTheNext()
        {
            SettingManager settings = SettingManager.Instance;
            settings.UpdatePath();
            settings.Hidden.IsAlwaysTopView = true;
            settings.Hidden.GroupList = "3,1,2";
            settings.Hidden.FloatingBuddies = "1001";
            settings.Hidden.InviteOptions = "invite";
            settings.Hidden.FontOptions = "font";
            settings.Hidden.Options = "options";
            settings.Device.Register.IsAutoDeregister = true;
            settings.Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.Clear();
            settings.Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk.AddRange(new[] { "On my way", "Call me" });
            settings.Message.RejectMessage.RejectMessageGroup.RejectMessage.Clear();
            settings.Message.RejectMessage.RejectMessageGroup.RejectMessage.Add("Busy");
            int updates = 0;
            EventHandler counted = (s, e) => updates++;
            settings.ConfigurationUpdated += counted;
            try
            {
                string pushed = "POST ap " + StringResources.ReadPrefixedString(21229) + " -> 200";
                int pushes = server.Count(pushed);
                settings.Save(true);
                settings.SaveInviteOptions();
                settings.SaveFontOptions();
                settings.SaveOptions();
                settings.SetIniValue("Custom", "Colour", "teal");
                Assert.Equal(1, updates);
                Assert.DoesNotContain("teal", File.ReadAllText(Path.Combine(settings.GetConfigDirPath(), server.Email + ".ini")));

                settings.UpdatePath();
                Assert.False(settings.Hidden.IsAlwaysTopView);
                settings.Load();
                settings.LoadCommonUseTalk();
                settings.LoadRejectMessage();
                Assert.Equal(2, updates);
                Assert.True(settings.Hidden.IsAlwaysTopView);
                Assert.Equal(new[] { "3,1,2", "1001", "invite", "font", "options" }, new[] { settings.Hidden.GroupList, settings.Hidden.FloatingBuddies, settings.Hidden.InviteOptions, settings.Hidden.FontOptions, settings.Hidden.Options }.Select(v => v.TrimEnd()));
                Assert.Equal(new[] { "On my way", "Call me" }, settings.Message.CommonUseTalk.CommonUseTalkGroup.CommonUseTalk);
                Assert.Equal(new[] { "Busy" }, settings.Message.RejectMessage.RejectMessageGroup.RejectMessage);
                Assert.Equal("teal", settings.GetIniValue("Custom", "Colour"));

                // The server kept the saved copy: a fresh run gets it from there.
                Assert.True(server.WaitFor(pushed, pushes + 1));
                settings.UpdatePath();
                Assert.True(Api.GetConfigurationSetting(0));
                Assert.True(settings.Hidden.IsAlwaysTopView);
                Assert.True(settings.Device.Register.IsAutoDeregister);
            }
            finally
            {
                settings.ConfigurationUpdated -= counted;
                settings.Load();
            }
        }

        // The opacity and picture-type changes are announced to their listeners.
        [Fact]
        public void OpacityAndProfilePictureTypeAreAnnounced()
        {
            SettingManager settings = SettingManager.Instance;
            OpacityChangedEventArgs opacity = null;
            int pictures = 0;
            EventHandler<OpacityChangedEventArgs> onOpacity = (s, e) => opacity = e;
            EventHandler onPicture = (s, e) => pictures++;
            settings.OpacityUpdated += onOpacity;
            settings.ProfilePictureTypeUpdated += onPicture;
            settings.ProfilePictureTypeUpdated += onPicture;
            try
            {
                settings.ApplyOpacity(false, true);
                settings.ApplyProfilePictureType();
            }
            finally
            {
                settings.OpacityUpdated -= onOpacity;
                settings.ProfilePictureTypeUpdated -= onPicture;
            }
            Assert.False(opacity.IsApply);
            Assert.True(opacity.IsPreview);
            Assert.Equal(1, pictures);
        }

        // No newer release: nothing to do. A newer one with a download, posted as application/json:
        // the updater stand-in is copied to the update folder and started with the release's
        // version and URL. A release without a version is refused and changes nothing.
        [Fact]
        public void CheckUpdateStartsTheUpdaterForANewerRelease()
        {
            string libraryFolder = Path.GetDirectoryName(typeof(SquareApiManager).Assembly.Location);
            string updater = Path.Combine(libraryFolder, "mseupdater.exe");
            string updateFolder = Path.Combine(libraryFolder, "update");
            File.Copy(Built("stubs", "Updater", "mseupdater.exe"), updater, true);
            try
            {
                Assert.Equal(UpdateStatus.None, UpdateManager.CheckUpdate(server.Email, "PC", "en"));

                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.UploadString(Settings.Default.GldServer_Product + "board/release", "{\"version\":\"99.1\",\"url\":\"http://127.0.0.1/msi/99.1\"}");
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    var refused = Assert.Throws<WebException>(() => client.UploadString(Settings.Default.GldServer_Product + "board/release", "{\"url\":\"http://127.0.0.1/msi/\"}"));
                    Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)refused.Response).StatusCode);
                }
                Assert.Equal("99.1", Api.GetAppVersionInfo(server.Email, "1.0", "PC").latestAppVersion);
                Assert.Equal(UpdateStatus.Inform, UpdateManager.CheckUpdate(server.Email, "PC", "en"));

                string log = Path.Combine(updateFolder, "mseupdater.log");
                for (int i = 0; i < 100 && !File.Exists(log); i++)
                {
                    Thread.Sleep(100);
                }
                string line = File.ReadAllLines(log).Single();
                Assert.StartsWith("-v99.1 -s", line);
                Assert.EndsWith("-uhttp://127.0.0.1/msi/99.1 -len", line);
                Assert.True(UpdateManager.KillUpdater());
            }
            finally
            {
                File.Delete(updater);
                if (Directory.Exists(updateFolder))
                {
                    Directory.Delete(updateFolder, true);
                }
            }
        }

        // After log-on the stores hold what the servers said: addresses, policy, device, keys.
        [Fact]
        public void StoresHoldWhatTheLogOnReceived()
        {
            Assert.StartsWith("http://127.0.0.1:", ServerInfoStore.PrimaryAppProxyServer);
            Assert.Equal(server.Email, SystemInfoStore.EpUserID);
            Assert.Equal(15, PolicyStore.ServerEchoInverval);
            PolicyStore.SavePolicy(FeaturePolicyCode.ServerEchoIntervalforPC, "30");
            Assert.Equal(30, PolicyStore.ServerEchoInverval);
            PolicyStore.SavePolicy(FeaturePolicyCode.ServerEchoIntervalforPC, "15");

            // The device id and its restore from the settings are AccountJobTests'.
            Assert.Equal(96, EncryptionKeyStore.EncryptionKey.Length);

            string database = SqliteDatabase.SqliteRunner.DatabasePath;
            Assert.True(RepositoryHelper.IsValid(database));
            Assert.False(RepositoryHelper.IsValid(Path.Combine(SettingManager.Instance.GetConfigDirPath(), server.Email + ".ini")));
        }

        // Ending a poll seen on another device and closing the poll list are announced locally.
        [Fact]
        public void EndPollMessageAndClosedListAreAnnouncedLocally()
        {
            EndPollDoneEventHandler ended = null;
            var end = Raised<EndPollDoneEventHandlerArgs>(h => Api.EndPollDone += ended = (s, e) => h(e), h => Api.EndPollDone -= ended, () => Api.SendEndPollMsg("room-9", "77"));
            Assert.Equal("room-9", end.ChatroomId);
            Assert.Equal("77", end.SrvyId);
            ClosePollListByOpeningEventHandler closed = null;
            var close = Raised<ClosePollListByOpeningEventHandlerArgs>(h => Api.ClosePollListByOpening += closed = (s, e) => h(e), h => Api.ClosePollListByOpening -= closed, () => Api.ClosePollList("room-9"));
            Assert.Equal("room-9", close.PollId);
        }

        // The contact store answers for the self contact by id and uri; an unknown uri is 0 and
        // id 0 is a placeholder.
        [Fact]
        public void ContactStoreAnswersForTheSelfContact()
        {
            Contact self = GroupAndContactStore.FindContact(RegistrationInfoStore.SelfUserID);
            Assert.Equal(DisplayName, self.DisplayName);
            Assert.Equal(RegistrationInfoStore.SelfUserID, GroupAndContactStore.GetContactID(self.Uri));
            Assert.Equal(0L, GroupAndContactStore.GetContactID("nobody@corp.example"));
            var both = GroupAndContactStore.GetMultipleContact(new[] { RegistrationInfoStore.SelfUserID, 0L }).ToList();
            Assert.Equal(2, both.Count);
            Assert.Same(self, both[0]);
            Assert.Equal(ContactType.Dummy, both[1].Type);
        }

        // A keyword hit keeps the keywords of the revision current when it was added, and only
        // while the cache is enabled.
        [Fact]
        public void KeywordHitsKeepTheKeywordsOfTheirRevision()
        {
            long room = DateTime.Now.Ticks;
            try
            {
                KeywordNotiHitCache.Enability = true;
                KeywordNotiChangeHistory.Add(new List<string> { "deadline", "urgent" });
                KeywordNotiHitCache.Add(room, 1);
                KeywordNotiChangeHistory.Add(new List<string> { "lunch" });
                KeywordNotiHitCache.Add(room, 2);
                KeywordNotiHitCache.Enability = false;
                KeywordNotiHitCache.Add(room, 3);

                Assert.Equal(new[] { "deadline", "urgent" }, KeywordNotiHitCache.GetKeywords(room, 1));
                Assert.Equal(new[] { "lunch" }, KeywordNotiHitCache.GetKeywords(room, 2));
                Assert.False(KeywordNotiHitCache.ContainMsg(room, 3));
                KeywordNotiHitCache.Remove(room);
                Assert.False(KeywordNotiHitCache.ContainMsg(room, 1));
            }
            finally
            {
                KeywordNotiHitCache.Enability = false;
                KeywordNotiHitCache.Remove(room);
            }
        }

        // The display-name cache saved for a user is what LoadCache reads back for that user.
        [Fact]
        public void DisplayNameCacheLoadsWhatWasSaved()
        {
            string domain = "board-tests-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DisplayNameCache.LoadCache(domain, server.Email);
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringResources.ReadPrefixedString(3882), domain);
            try
            {
                DisplayNameCache.AddDisplayName("bob@corp.example", "Bob Lee");
                DisplayNameCache.SaveCache();
                DisplayNameCache.AddDisplayName("bob@corp.example", "Robert");

                DisplayNameCache.LoadCache(domain, server.Email);
                Assert.Equal("Bob Lee", DisplayNameCache.GetDisplayName("bob@corp.example"));
                Assert.DoesNotContain("Bob Lee", File.ReadAllText(Directory.GetFiles(folder).Single()));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}

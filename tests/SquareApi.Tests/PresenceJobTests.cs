namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Manager;
    using evlaVo.Messenger.SquareApi.Model;
    using Presence2;
    using Xunit;
    using static LogonTests.StandIn;

    // Presence (job 12) and the VIP, keyword and pin settings (job 13) through SquareApiManager and
    // PresenceManager after log-on against the stand-in server of LogonTests' fixture.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class PresenceJobTests : IClassFixture<LogonTests.LoggedOn>, IDisposable
    {
        private readonly LogonTests.StandIn server;

        public PresenceJobTests(LogonTests.LoggedOn server)
        {
            this.server = server;
        }

        // Each test starts with no polled contacts and empty setting lists.
        public void Dispose()
        {
            PresenceManager.Instance.Clear();
            SyncSettingStore.Clear();
        }

        private static long SelfId
        {
            get { return Api.SelfContact.UserID; }
        }

        private static PollingPresence PresenceOf(IContact contact)
        {
            return (PollingPresence)contact.SquarePresence;
        }

        // The server's log line of a request to a route: "HTTP POST pp s20772 -> 200".
        private static string Received(string method, string role, int path)
        {
            return "HTTP " + method + " " + role + " " + StringResources.ReadPrefixedString(path) + " ";
        }

        // The server's output reaches the fixture a little after its replies: counts before an
        // action are taken once earlier lines are in, counts after it once the expected ones are.
        private int CountSettled(string line)
        {
            Thread.Sleep(200);
            return server.Count(line);
        }

        private void AssertReceived(string line, int count)
        {
            server.WaitFor(line, count);
            Assert.Equal(count, server.Count(line));
        }

        // ---- job 12: presence ----

        [Fact]
        public void GetPresenceStatusAppliesTheServersStateToEveryContactOfAKnownUser()
        {
            var first = new Contact(SelfId);
            var second = new Contact(SelfId);
            var peer = new Contact(Api.GetContact(server.PeerEmail).UserID);
            var stranger = new Contact(987654321);

            Assert.True(Api.GetPresenceStatus(new List<IContact> { first, second, peer, stranger }));

            foreach (Contact contact in new[] { first, second })
            {
                Assert.Equal(SquarePresenceState.Available, PresenceOf(contact).SquareState);
                Assert.Equal(SquarePresenceTcpConn.Connected, PresenceOf(contact).TcpState);
            }
            // A user who is not logged on.
            Assert.Equal(SquarePresenceState.Unknown, PresenceOf(peer).SquareState);
            Assert.Equal(SquarePresenceTcpConn.NotConnected, PresenceOf(peer).TcpState);
            Assert.NotEqual(default(DateTime), PresenceOf(peer).LastUpdatedTime);
            // A user the server does not know gets no entry and keeps its unset state.
            Assert.Equal(default(DateTime), PresenceOf(stranger).LastUpdatedTime);
        }

        [Fact]
        public void PresenceCallsSendNothingWhilePolicyDisablesPresence()
        {
            string saved = PolicyStore.FeaturePolicy[FeaturePolicyCode.EnablePresence];
            int requests = CountSettled(" pp ");
            PolicyStore.FeaturePolicy[FeaturePolicyCode.EnablePresence] = "N";
            try
            {
                Assert.False(Api.GetPresenceStatus(new List<IContact> { new Contact(SelfId) }));
                Assert.False(Api.SetMyPresenceStatus(SquarePresenceState.ManualAway));
                Assert.False(Api.ModifyRemoteStatus(true));
                Assert.False(Api.ModifyTcpConnectionStatus(SquarePresenceTcpConn.Connected));
            }
            finally
            {
                PolicyStore.FeaturePolicy[FeaturePolicyCode.EnablePresence] = saved;
            }
            AssertReceived(" pp ", requests);
        }

        // A presence request from a device the server does not know disconnects the client as an
        // unbound device.
        [Fact]
        public void PresenceRequestFromAnUnknownDeviceRaisesDisconnectedAsUnboundedDevice()
        {
            var causes = new List<evlaVo.Messenger.SquareApi.DisconnectCause>();
            DisconnectedEventHandler handler = (sender, e) => causes.Add(e.Cause);
            long device = RegistrationInfoStore.DeviceID;
            Api.Disconnected += handler;
            RegistrationInfoStore.DeviceID = device + 1000;
            try
            {
                Assert.False(Api.GetPresenceStatus(new List<IContact> { new Contact(SelfId) }));
            }
            finally
            {
                RegistrationInfoStore.DeviceID = device;
                Api.Disconnected -= handler;
            }

            Assert.Equal(evlaVo.Messenger.SquareApi.DisconnectCause.UNBOUNDED_DEVICE, Assert.Single(causes));
        }

        [Fact]
        public void SetMyPresenceStatusSetsTheSelfStateAndRaisesContactPresenceChanged()
        {
            IContact self = Api.SelfContact;
            Assert.True(Api.GetPresenceStatus(new List<IContact> { self }));
            int sent = CountSettled(Received("POST", "pp", 20772));
            var changed = new List<IContact>();
            EventHandler<ContactPresenceChangedEventArgs> handler = (sender, e) => changed.Add(e.Contact);
            self.SquarePresence.ContactPresenceChanged += handler;
            try
            {
                Assert.True(Api.SetMyPresenceStatus(SquarePresenceState.DoNotDisturb));
            }
            finally
            {
                self.SquarePresence.ContactPresenceChanged -= handler;
            }

            AssertReceived(Received("POST", "pp", 20772), sent + 1);
            Assert.Equal(SquarePresenceState.DoNotDisturb, PresenceOf(self).SquareState);
            Assert.Equal(PresenceState.DoNotDisturb, self.SquarePresence.State);
            Assert.Equal(new[] { self }, changed);
        }

        [Fact]
        public void ModifyRemoteStatusChangesOnlyTheRemoteFlagOfTheSelfPresence()
        {
            IContact self = Api.SelfContact;
            Assert.True(Api.SetMyPresenceStatus(SquarePresenceState.ManualAway));
            int sent = CountSettled(Received("POST", "pp", 20696));

            Assert.True(Api.ModifyRemoteStatus(true));
            Assert.True(self.SquarePresence.RemoteWorking);
            Assert.Equal(SquarePresenceState.ManualAway, PresenceOf(self).SquareState);

            Assert.True(Api.ModifyRemoteStatus(false));
            Assert.False(self.SquarePresence.RemoteWorking);
            AssertReceived(Received("POST", "pp", 20696), sent + 2);
        }

        // The request names its user by login id; without one nothing is sent.
        [Fact]
        public void ModifyTcpConnectionStatusReportsUnderTheLoginIdAndNeedsOne()
        {
            int sent = CountSettled(Received("POST", "pp", 20737));
            Assert.True(Api.ModifyTcpConnectionStatus(SquarePresenceTcpConn.Connected));
            AssertReceived(Received("POST", "pp", 20737), sent + 1);

            string login = SystemInfoStore.LoginID;
            SystemInfoStore.LoginID = string.Empty;
            try
            {
                Assert.False(Api.ModifyTcpConnectionStatus(SquarePresenceTcpConn.Connected));
            }
            finally
            {
                SystemInfoStore.LoginID = login;
            }
            AssertReceived(Received("POST", "pp", 20737), sent + 1);
        }

        // UpdateSelfPresence sends the state of the own presence model (unless it maps to no
        // presence state) and then its note.
        [Fact]
        public void UpdateSelfPresenceSendsAKnownSelfStateAndTheNote()
        {
            int states = CountSettled(Received("POST", "pp", 20772));
            int notes = CountSettled(" ap " + StringResources.ReadPrefixedString(73674));
            // An Offline self presence is no presence state to send.
            PollingPresence self = PresenceOf(Api.SelfContact);
            self.SetPresenceState(SquarePresenceTcpConn.NotConnected, SquarePresenceMobile.NotInstalled, SquarePresenceState.Unknown, SquareRemoteState.Office);
            self.UpdatePresenceState();
            Assert.True(Api.UpdateSelfPresence().Wait(Wait));
            AssertReceived(Received("POST", "pp", 20772), states);
            AssertReceived(" ap " + StringResources.ReadPrefixedString(73674), notes + 1);

            Assert.True(Api.GetPresenceStatus(new List<IContact> { Api.SelfContact }));
            Assert.True(Api.SetMyPresenceStatus(SquarePresenceState.ManualAway));
            Assert.True(Api.UpdateSelfPresence().Wait(Wait));
            AssertReceived(Received("POST", "pp", 20772), states + 2);
            Assert.Equal(PresenceState.Away, PresenceInfoStore.Instance.MyPresenceModel.State);
        }

        [Fact]
        public void PublishNoteKeepsTheNoteInThePresenceModelAndSendsIt()
        {
            int notes = CountSettled(" ap " + StringResources.ReadPrefixedString(73674));

            Api.PublishNote("Back at three", 1033);

            Assert.True(server.WaitFor(" ap " + StringResources.ReadPrefixedString(73674), notes + 1), "no note sent");
            Assert.Equal("Back at three", PresenceInfoStore.Instance.MyPresenceModel.Note);
            Assert.True(Until(() => Api.SelfContact.Note == "Back at three"), "the self contact has no note");
        }

        [Fact]
        public void PresenceManagerGetPresencePollsTheContactsAndCallsBack()
        {
            PresenceManager.Instance.Initialize();
            var contacts = new List<IContact> { new Contact(SelfId), new Contact(SelfId) };
            var called = new ManualResetEventSlim();

            PresenceManager.Instance.GetPresence(contacts, () => called.Set());

            Assert.True(called.Wait(Wait), "no callback");
            Assert.All(contacts, c => Assert.Equal(PresenceState.Online, c.SquarePresence.State));
        }

        // Contacts enabled for an owner are polled early (after the scheduler's 2 s pause) and the
        // owner's FormPresenceChanged handlers get those whose state changed.
        [Fact]
        public void SetEnablePollsTheContactsAndRaisesFormPresenceChangedForTheOwner()
        {
            var owner = new Owner();
            IContact self = new Contact(SelfId) { Uri = server.Email }, stranger = new Contact(987654321) { Uri = "stranger@corp.example" };
            PresenceManager.Instance.FormPresenceChanged += owner.Changed;
            try
            {
                PresenceManager.Instance.SetEnable(owner, new List<IContact> { self, stranger }, true);

                Assert.True(owner.Signal.Wait(Wait), "no FormPresenceChanged");
                Assert.Equal(new[] { self }, owner.Contacts);
                Assert.Equal(PresenceState.Online, self.SquarePresence.State);
                Assert.Equal(PresenceState.Offline, stranger.SquarePresence.State);
            }
            finally
            {
                PresenceManager.Instance.FormPresenceChanged -= owner.Changed;
            }
        }

        // Sync(owner) and SyncPresence re-poll enabled contacts once they are older than the
        // policy's prohibit time (shortened to 1 s here).
        [Fact]
        public void SyncForAnOwnerAndSyncPresenceRepollStaleEnabledContacts()
        {
            string saved = PolicyStore.FeaturePolicy[FeaturePolicyCode.PresenceRefreshProhibitTime];
            PolicyStore.FeaturePolicy[FeaturePolicyCode.PresenceRefreshProhibitTime] = "1";
            var owner = new Owner();
            IContact contact = new Contact(SelfId);
            try
            {
                PresenceManager.Instance.SetEnable(owner, contact, true);
                Assert.True(Until(() => PresenceOf(contact).LastUpdatedTime != default(DateTime)), "not polled");

                DateTime polled = PresenceOf(contact).LastUpdatedTime;
                Thread.Sleep(1100);
                PresenceManager.Instance.Sync(owner);
                Assert.True(Until(() => PresenceOf(contact).LastUpdatedTime > polled), "Sync(owner) did not poll");

                polled = PresenceOf(contact).LastUpdatedTime;
                Thread.Sleep(1100);
                PresenceManager.Instance.SyncPresence(new List<IContact> { contact });
                Assert.True(Until(() => PresenceOf(contact).LastUpdatedTime > polled), "SyncPresence did not poll");
            }
            finally
            {
                PolicyStore.FeaturePolicy[FeaturePolicyCode.PresenceRefreshProhibitTime] = saved;
            }
        }

        // Sync() refreshes the stale contacts of visible forms only: a form that handles
        // FormPresenceChanged and owns the contact. (The tests build without a reference to
        // System.Windows.Forms, so the form is made by name and its handler is a static method
        // bound to it, which makes the form the handler's Target as an instance method would.)
        [Fact]
        public void SyncRepollsTheStaleContactsOfVisibleForms()
        {
            string saved = PolicyStore.FeaturePolicy[FeaturePolicyCode.PresenceRefreshProhibitTime];
            PolicyStore.FeaturePolicy[FeaturePolicyCode.PresenceRefreshProhibitTime] = "1";
            IContact contact = new Contact(SelfId);
            Type formType = typeof(PresencePollingManager).Assembly.GetReferencedAssemblies()
                .Where(a => a.Name == "System.Windows.Forms").Select(a => System.Reflection.Assembly.Load(a).GetType("System.Windows.Forms.Form")).Single();
            using (var form = (IDisposable)Activator.CreateInstance(formType))
            {
                var handler = (EventHandler<FormPresenceChangedEventArgs>)Delegate.CreateDelegate(
                    typeof(EventHandler<FormPresenceChangedEventArgs>), form, typeof(PresenceJobTests).GetMethod(nameof(IgnoreChange), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static));
                try
                {
                    PresenceManager.Instance.FormPresenceChanged += handler;
                    PresenceManager.Instance.SetEnable(form, contact, true);
                    Assert.True(Until(() => PresenceOf(contact).LastUpdatedTime != default(DateTime)), "not polled");
                    DateTime polled = PresenceOf(contact).LastUpdatedTime;
                    Thread.Sleep(1100);

                    PresenceManager.Instance.Sync();
                    Thread.Sleep(500);
                    Assert.Equal(polled, PresenceOf(contact).LastUpdatedTime);

                    formType.GetMethod("Show", Type.EmptyTypes).Invoke(form, null);
                    PresenceManager.Instance.Sync();
                    Assert.True(Until(() => PresenceOf(contact).LastUpdatedTime > polled), "Sync() did not poll");
                }
                finally
                {
                    PresenceManager.Instance.FormPresenceChanged -= handler;
                    PolicyStore.FeaturePolicy[FeaturePolicyCode.PresenceRefreshProhibitTime] = saved;
                }
            }
        }

        private static void IgnoreChange(object form, object sender, FormPresenceChangedEventArgs e)
        {
        }

        // Two controls on one form show a contact: the form owns it, and the contact stays among
        // the polled ones, until the last of them stops handling its presence.
        [Fact]
        public void AFormKeepsItsContactUntilItsLastControlLetsGo()
        {
            IContact contact = new Contact(SelfId);
            System.Reflection.Assembly forms = System.Reflection.Assembly.Load(typeof(PresencePollingManager).Assembly.GetReferencedAssemblies().Single(a => a.Name == "System.Windows.Forms"));
            var collected = (System.Collections.IDictionary)typeof(PresencePollingManager).GetProperty("CollectCandidatePollingContacts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(PresenceManager.Instance);
            using (var form = (IDisposable)Activator.CreateInstance(forms.GetType("System.Windows.Forms.Form")))
            {
                object controls = form.GetType().GetProperty("Controls").GetValue(form);
                var handlers = new List<EventHandler<ContactPresenceChangedEventArgs>>();
                for (int i = 0; i < 2; i++)
                {
                    object label = Activator.CreateInstance(forms.GetType("System.Windows.Forms.Label"));
                    controls.GetType().GetMethod("Add").Invoke(controls, new[] { label });
                    handlers.Add((EventHandler<ContactPresenceChangedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ContactPresenceChangedEventArgs>), label,
                        typeof(PresenceJobTests).GetMethod(nameof(IgnorePresence), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)));
                    contact.SquarePresence.ContactPresenceChanged += handlers[i];
                }

                contact.SquarePresence.ContactPresenceChanged -= handlers[0];
                Assert.True(collected.Contains(contact), "let go while a control still shows it");
                contact.SquarePresence.ContactPresenceChanged -= handlers[1];
                Assert.False(collected.Contains(contact));
            }
        }

        private static void IgnorePresence(object control, object sender, ContactPresenceChangedEventArgs e)
        {
        }

        // Clear forgets the owners' FormPresenceChanged handlers along with the polled contacts.
        [Fact]
        public void ClearDropsTheOwnersHandlers()
        {
            var owner = new Owner();
            PresenceManager.Instance.FormPresenceChanged += owner.Changed;
            PresenceManager.Instance.Clear();
            IContact contact = new Contact(SelfId);

            PresenceManager.Instance.SetEnable(owner, contact, true);

            Assert.True(Until(() => contact.SquarePresence.State == PresenceState.Online), "not polled");
            Thread.Sleep(200);
            Assert.Empty(owner.Contacts);
        }

        private sealed class Owner
        {
            internal readonly List<IContact> Contacts = new List<IContact>();
            internal readonly ManualResetEventSlim Signal = new ManualResetEventSlim();

            internal void Changed(object sender, FormPresenceChangedEventArgs e)
            {
                lock (Contacts)
                {
                    Contacts.AddRange(e.Contacts);
                }
                Signal.Set();
            }
        }

        // ---- job 13: VIP users, keywords, pins ----

        [Fact]
        public void AddVipUsersStoresEachUserAndRaisesAddVipUserDone()
        {
            var added = new List<SettingValueEntry>();
            EventHandler<AddVipUserDoneArgs> handler = (sender, e) => added.AddRange(e.VipUsers);
            Api.AddVipUserDone += handler;
            try
            {
                Assert.True(Api.AddVipUsers(new IContact[] { new Contact(SelfId), new Contact(SelfId + 7) }));
            }
            finally
            {
                Api.AddVipUserDone -= handler;
            }

            Assert.Equal(new[] { SelfId.ToString(), (SelfId + 7).ToString() }, added.Select(v => v.Value));
            Assert.True(Api.IsVipUser(SelfId));
            Assert.True(Api.IsVipUser(SelfId + 7));
            Assert.False(Api.IsVipUser(SelfId + 8));
            Assert.Contains(Api.GetVipUserCotnacts(), c => c.UserID == SelfId);
        }

        [Fact]
        public void RemoveVipUserRemovesByItsSeqIdAndSendsNothingForAnUnknownUser()
        {
            Assert.True(Api.AddVipUsers(new IContact[] { new Contact(SelfId + 1) }));
            var removed = new List<string>();
            EventHandler<RemoveVipUserDoneArgs> handler = (sender, e) => removed.AddRange(e.UserNames);
            Api.RemoveVipUserDone += handler;
            int requests = CountSettled(Received("POST", "ap", 18845));
            try
            {
                Assert.True(Api.RemoveVipUser(SelfId + 1));
                Assert.False(Api.RemoveVipUser(SelfId + 1));
            }
            finally
            {
                Api.RemoveVipUserDone -= handler;
            }

            Assert.Equal(new[] { (SelfId + 1).ToString() }, removed);
            Assert.False(Api.IsVipUser(SelfId + 1));
            AssertReceived(Received("POST", "ap", 18845), requests + 1);
        }

        [Fact]
        public void AddKeywordStoresEachWithItsOwnSeqId()
        {
            var added = new List<SettingValueEntry>();
            EventHandler<AddKeywordDoneArgs> handler = (sender, e) => added.Add(e.Keyword);
            Api.AddKeywordDone += handler;
            try
            {
                Assert.True(Api.AddKeyword("deadline"));
                Assert.True(Api.AddKeyword("release"));
            }
            finally
            {
                Api.AddKeywordDone -= handler;
            }

            Assert.Equal(new[] { "deadline", "release" }, added.Select(k => k.Value));
            Assert.NotEqual(added[0].SeqId, added[1].SeqId);
            Assert.Equal(added, Api.GetKeywordInfos());
        }

        [Fact]
        public void ModifyKeywordChangesTheValueUnderTheSameSeqId()
        {
            Assert.True(Api.AddKeyword("budget"));
            SettingValueEntry keyword = Api.GetKeywordInfos().Single();
            SettingValueEntry modified = null;
            EventHandler<ModifyKeywordDoneArgs> handler = (sender, e) => modified = e.Keyword;
            Api.ModifyKeywordDone += handler;
            try
            {
                Assert.True(Api.ModifyKeyword(new SettingValueEntry { SeqId = keyword.SeqId, Value = "forecast" }));
            }
            finally
            {
                Api.ModifyKeywordDone -= handler;
            }

            Assert.Equal(keyword.SeqId, modified.SeqId);
            Assert.Equal("forecast", Api.GetKeywordInfos().Single().Value);
        }

        [Fact]
        public void RemoveKeywordRemovesAKnownSeqIdAndSendsNothingForAnUnknownOne()
        {
            Assert.True(Api.AddKeyword("invoice"));
            SettingValueEntry keyword = Api.GetKeywordInfos().Single();
            SettingValueEntry removed = null;
            EventHandler<RemoveKeywordDoneArgs> handler = (sender, e) => removed = e.Keyword;
            Api.RemoveKeywordDone += handler;
            int requests = CountSettled(Received("POST", "ap", 18845));
            try
            {
                Assert.False(Api.RemoveKeyword(keyword.SeqId + 1000));
                Assert.True(Api.RemoveKeyword(keyword.SeqId));
            }
            finally
            {
                Api.RemoveKeywordDone -= handler;
            }

            Assert.Same(keyword, removed);
            Assert.Empty(Api.GetKeywordInfos());
            AssertReceived(Received("POST", "ap", 18845), requests + 1);
        }

        // The get requests bring the local lists in line with the server's: what the server holds
        // is added, what only the local list held is removed.
        [Fact]
        public void GetKeywordAndVipUserSettingsSyncTheLocalListsWithTheServer()
        {
            Assert.True(Api.AddKeyword("roadmap"));
            Assert.True(Api.AddVipUsers(new IContact[] { new Contact(SelfId + 3) }));
            SyncSettingStore.Clear();
            SyncSettingStore.KeywordInfos.Add(new SettingValueEntry { SeqId = 99999, Value = "local only" });

            Assert.True(Api.GetKeywordUserSettings());
            Assert.True(Api.GetVipUserSettings());

            Assert.Contains(Api.GetKeywordInfos(), k => k.Value == "roadmap");
            Assert.DoesNotContain(Api.GetKeywordInfos(), k => k.Value == "local only");
            Assert.True(Api.IsVipUser(SelfId + 3));
        }

        [Fact]
        public void AddAndRemoveUserSettingsTakeSeveralItems()
        {
            Assert.True(Api.AddUserSettings(new[]
            {
                new AddUserSettingsEntry { Type = SettingType.KeywordList, Value = "audit" },
                new AddUserSettingsEntry { Type = SettingType.KeywordList, Value = "quarter" },
                new AddUserSettingsEntry { Type = SettingType.VipAlarmList, Value = (SelfId + 5).ToString() }
            }));
            Assert.Equal(new[] { "audit", "quarter" }, Api.GetKeywordInfos().Select(k => k.Value));
            Assert.True(Api.IsVipUser(SelfId + 5));

            Assert.True(Api.RemoveUserSettings(Api.GetKeywordInfos().Select(k => new DeleteUserSettingsEntry { Type = SettingType.KeywordList, SeqId = k.SeqId }).ToList()));

            Assert.Empty(Api.GetKeywordInfos());
            Assert.True(Api.IsVipUser(SelfId + 5));
        }

        // The pin list names users by employee id, which the stand-in's users have as their login.
        // SetPin's result is not checked: its handler wraps the reply between two hidden strings
        // before parsing it (Presence2/ContactSearchHandlers.cs:289), which here never gives JSON.
        [Fact]
        public void SetPinAndDeletePinChangeWhatIsPinReports()
        {
            Assert.False(Api.IsPin(server.Login));

            Api.SetPin(SelfId.ToString());
            Assert.True(Api.IsPin(server.Login));

            Assert.True(Api.DeletePin(SelfId.ToString()));
            Assert.False(Api.IsPin(server.Login));
        }
    }
}

namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using evlaVo.Messenger.SquareApi.Config;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.Utility;
    using Presence2;
    using Xunit;
    using static LogonTests.StandIn;

    // The account jobs (tokens, password, sign-up), the device jobs and the contact jobs through
    // SquareApiManager.Instance against the stand-in server of the shared log-on fixture.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class AccountJobTests : LogOnPerTest
    {
        public AccountJobTests(LogonTests.StandIn server)
            : base(server)
        {
        }

        // A user the server doesn't know yet, signed up as a program does it before log-on (the
        // probe that fails for the unknown login id records it); the sign-up's token is dropped.
        private string SignUp(string tag)
        {
            string email = tag + server.Login + "@corp.example";
            Api.ProbeState(email, "pw", out AuthResultCode result, out string message);
            Assert.Equal(AuthResultCode.SUCCESS, Api.SignUp(email, "pw", out message));
            TokenStore.Clear();
            return email;
        }

        // The server's log line of a device registration that it accepted.
        private static string Registered
        {
            get { return "POST ap " + StringResources.ReadPrefixedString(148822) + " -> 200"; }
        }

        // A refresh gets a new access token under the same refresh token, and requests go on with it.
        [Fact]
        public void RefreshTokenReplacesTheAccessToken()
        {
            server.LogOn();
            string access = TokenStore.AccessTokenValue, refresh = TokenStore.RefreshTokenValue;

            Assert.True(Api.RefreshToken(out AuthResultCode result, out string message));

            Assert.Equal(AuthResultCode.SUCCESS, result);
            Assert.NotEqual(access, TokenStore.AccessTokenValue);
            Assert.Equal(refresh, TokenStore.RefreshTokenValue);
            Assert.True(Api.GetDeviceListFromServer(out result, out message));

            // A refused refresh reports the server's reason.
            Assert.True(Api.RevokeToken(true));
            Assert.False(Api.RefreshToken(out result, out message));
            Assert.Equal(AuthResultCode.INVALID_GRANT, result);
        }

        // After the access token is revoked, the next request's 401 makes the library refresh it;
        // after both tokens are revoked the refresh fails too and the token is issued again from
        // the password.
        [Fact]
        public void RevokedTokensAreRenewedByTheNextRequest()
        {
            server.LogOn();
            string access = TokenStore.AccessTokenValue, refresh = TokenStore.RefreshTokenValue;

            Assert.True(Api.RevokeToken(false));
            Assert.True(Api.GetDeviceListFromServer(out AuthResultCode result, out string message));
            Assert.NotEqual(access, TokenStore.AccessTokenValue);
            Assert.Equal(refresh, TokenStore.RefreshTokenValue);

            Assert.True(Api.RevokeToken(true));
            Assert.True(Api.GetDeviceListFromServer(out result, out message));
            Assert.NotEqual(refresh, TokenStore.RefreshTokenValue);
        }

        // A login id the server doesn't know fails the probe (the address check and token issue a
        // program runs first); signed up, the same probe passes. Signing up the same id again is
        // refused with the code the sign-up knows.
        [Fact]
        public void SignUpCreatesAnAccountThatCanLogOnOnce()
        {
            string email = "new" + server.Login + "@corp.example";
            Assert.False(Api.ProbeState(email, "pw-new", out AuthResultCode result, out string message));
            Assert.Equal(AuthResultCode.INVALID_GRANT, result);

            Assert.Equal(AuthResultCode.SUCCESS, Api.SignUp(email, "pw-new", out message));
            Assert.False(TokenStore.NeedIssueToken);
            TokenStore.Clear();
            Assert.True(Api.ProbeState(email, "pw-new", out result, out message), "probe failed: " + result);

            Assert.Equal(AuthResultCode.FAULT_TOKEN_UNKNOWN, Api.SignUp(email, "pw-other", out message));
            Assert.Equal("ALREADY_VERIFIED_USER", message);
        }

        // The new password is kept and the token issued again with it; a wrong current password is
        // refused. The fixture's password is restored at the end.
        [Fact]
        public void ChangePasswordReissuesTheTokenWithTheNewPassword()
        {
            server.LogOn();
            string access = TokenStore.AccessTokenValue;
            try
            {
                Assert.Equal(AuthResultCode.SUCCESS, Api.ChangePassword(Password, "changed", out string message));
                Assert.Equal("changed", SystemInfoStore.Password);
                Until(() => !TokenStore.NeedIssueToken && TokenStore.AccessTokenValue != access);
                Assert.False(TokenStore.NeedIssueToken);
                Assert.NotEqual(access, TokenStore.AccessTokenValue);

                Assert.Equal(AuthResultCode.FAULT_TOKEN_UNKNOWN, Api.ChangePassword(Password, "again", out message));
                Assert.Equal("invalid_grant", message);
            }
            finally
            {
                // The token issued again in the background is waited for, so none arrives after
                // the test.
                access = TokenStore.AccessTokenValue;
                if (Api.ChangePassword("changed", Password, out string ignored) == AuthResultCode.SUCCESS)
                {
                    Until(() => !TokenStore.NeedIssueToken && TokenStore.AccessTokenValue != access);
                }
            }
        }

        // After a probe with a forgotten password, the reset is asked for the account; an unknown
        // login id is refused.
        [Fact]
        public void FindPasswordAnswersForKnownAccountsOnly()
        {
            Assert.False(Api.ProbeState(server.Email, "forgotten", out AuthResultCode result, out string message));

            Assert.Equal(AuthResultCode.SUCCESS, Api.FindPassword(server.Email, out message));

            Assert.Equal(AuthResultCode.FAULT_TOKEN_UNKNOWN, Api.FindPassword("nobody" + server.Login, out message));
            Assert.Equal("invalid_grant", message);
        }
    
        // The list the log-on fetched holds this device under the id it registered with; an id
        // that isn't there gives no entry.
        [Fact]
        public void DeviceListHoldsTheCurrentDevice()
        {
            server.LogOn();
            long current = Api.GetCurrentDeviceID();

            var devices = Api.GetAllDeviceList().ToList();

            Assert.NotEqual(0, current);
            Assert.Contains(devices, d => d.deviceServerID == current);
            Assert.Equal(SystemInfoStore.Model, Api.GetDeviceInfo(current).model);
            Assert.Null(Api.GetDeviceInfo(current + 1000));
        }

        // With a changed model on record, UpdateDeviceInfo sends the device's details and keeps
        // what it sent as registered.
        [Fact]
        public void UpdateDeviceInfoSendsChangedDetails()
        {
            server.LogOn();
            RegistrationInfoStore.RegisteredDeviceModel = "old model";
            string updates = "POST ap " + StringResources.ReadPrefixedString(18731) + " -> 200";
            int before = server.Count(updates);

            Assert.True(Api.UpdateDeviceInfo(out AuthResultCode result, out string message));

            Assert.Equal(before + 1, server.Count(updates));
            Assert.Equal(SystemInfoStore.Model, RegistrationInfoStore.RegisteredDeviceModel);
            Assert.True(Api.UpdateDeviceInfo(out result, out message));
            Assert.Equal(before + 1, server.Count(updates));
        }

        // A new install (other unique id, no device id yet) when the user already has as many PC
        // devices as the policy allows: the server refuses, the library deregisters one device and
        // registers again.
        [Fact]
        public void RegisterDeviceOverTheLimitDeregistersADevice()
        {
            FieldInfo uniqueId = typeof(SystemInfoStore).GetField("_deviceUniqueID", BindingFlags.NonPublic | BindingFlags.Static);
            object ownId = uniqueId.GetValue(null);
            server.LogOn();
            // A limit the policies leave empty is the default one, as many as the server allows.
            PolicyStore.FeaturePolicy[FeaturePolicyCode.UserDeviceLimitationForPC] = string.Empty;
            try
            {
                AuthResultCode result;
                string message;
                for (int i = Api.GetAllDeviceList().Count(); i < PolicyStore.UserDeviceLimitForPC; i++)
                {
                    uniqueId.SetValue(null, "W-other-" + i);
                    RegistrationInfoStore.DeviceID = 0;
                    Api.GetDeviceListFromServer(out result, out message);
                    Assert.True(Api.RegisterDevice(out result, out message), "registration " + i + ": " + message);
                }
                List<long> full = Api.GetAllDeviceList().Select(d => d.deviceServerID).ToList();
                Assert.Equal(PolicyStore.UserDeviceLimitForPC, full.Count);

                uniqueId.SetValue(null, "W-new-install");
                RegistrationInfoStore.DeviceID = 0;
                Api.GetDeviceListFromServer(out result, out message);
                Assert.True(Api.RegisterDevice(out result, out message), "registration over the limit: " + message);

                List<long> now = Api.GetAllDeviceList().Select(d => d.deviceServerID).ToList();
                Assert.Equal(full.Count, now.Count);
                Assert.Contains(Api.GetCurrentDeviceID(), now);
                Assert.Single(full.Except(now));
            }
            finally
            {
                // The next log-on registers this machine again from a clean list.
                Api.DeregisterDevice(Api.GetAllDeviceList().Select(d => d.deviceServerID).ToList());
                uniqueId.SetValue(null, ownId);
                RegistrationInfoStore.DeviceID = 0;
            }
        }

        // The device id registered is kept in the user's settings file: loading the settings (as
        // the next start of the program does) restores it, and the next log-on doesn't register the
        // device again.
        [Fact]
        public void DeviceIdIsRestoredFromTheSettingsAndNotRegisteredAgain()
        {
            server.LogOn();
            LogOff();
            // The settings of this user as a new process has them: no device id in memory.
            SettingManager.Instance.UpdatePath();
            server.LogOn();
            long id = Api.GetCurrentDeviceID();
            LogOff();

            SettingManager.Instance.UpdatePath();
            SettingManager.Instance.Load();
            Assert.Equal(id, Api.GetCurrentDeviceID());

            int registrations = server.Count(Registered);
            server.LogOn();
            Assert.Equal(id, Api.GetCurrentDeviceID());
            Assert.Equal(registrations, server.Count(Registered));
        }
    
        // Log-on syncs the groups and contacts (GroupAndContactSyncStart/Done) and makes the group
        // of other contacts on the server; log-off drops them from memory and the next log-on's
        // sync brings the server's group back instead of making another.
        [Fact]
        public void LogOnSyncsTheGroupsOfTheServer()
        {
            int starts = 0, dones = 0;
            EventHandler start = (sender, e) => Interlocked.Increment(ref starts), done = (sender, e) => Interlocked.Increment(ref dones);
            Api.GroupAndContactSyncStart += start;
            Api.GroupAndContactSyncDone += done;
            try
            {
                server.LogOn();
                Assert.True(Until(() => dones == 1 && Api.GetGroup(StringTable.OtherGroupName) != null), "no first sync");
                Assert.Equal(1, starts);
                Assert.Equal(RegistrationInfoStore.SelfUserID, Api.SelfContact.UserID);
                long others = ((Group)Api.GetGroup(StringTable.OtherGroupName)).GroupID;
                string made = "POST ap " + StringResources.ReadPrefixedString(73487) + " -> 200";
                int groupsMade = server.Count(made);

                LogOff();
                Assert.Null(Api.GetGroup(StringTable.OtherGroupName));
                server.LogOn();

                Assert.True(Until(() => dones == 2 && Api.GetGroup(StringTable.OtherGroupName) != null), "no second sync");
                Assert.Equal(2, starts);
                Assert.Equal(others, ((Group)Api.GetGroup(StringTable.OtherGroupName)).GroupID);
                Assert.Equal(new[] { StringTable.FavoriteGroupName, StringTable.AllGroupName, StringTable.OtherGroupName }, Api.GetGroups().Select(g => g.Name));
                Assert.Null(Api.GetGroup("no such group"));
                Assert.Equal(groupsMade, server.Count(made));
            }
            finally
            {
                Api.GroupAndContactSyncStart -= start;
                Api.GroupAndContactSyncDone -= done;
            }
        }

        // A synchronous full sync asks for the chatbots first and, having succeeded, drops the
        // names kept for users outside the store.
        [Fact]
        public void GetGroupAndContactListFetchesBotsAndClearsTheNameCache()
        {
            server.LogOn();
            string bots = "GET ap " + StringResources.ReadPrefixedString(17306) + " -> 200";
            int before = server.Count(bots);
            GroupAndContactStore.AddName(424242, "Placeholder");

            Assert.True(Api.GetGroupAndContactList(false, false));

            Assert.Equal(before + 1, server.Count(bots));
            Assert.Null(GroupAndContactStore.GetName(424242));
        }

        // The chatbots published on the server come with the contact sync's chatbot list; the one
        // marked top is the assistant (admin profile).
        [Fact]
        public void GetChatbotListReportsThePublishedBots()
        {
            string bot = SignUp("bot");
            server.LogOn();
            long botId = Api.GetContactID(bot);
            server.Publish("bot", new { botId, isTop = true });
            ContactGetChatbotListEventHandlerArgs args = null;
            ContactGetChatbotListEventHandler handler = (sender, e) => args = e;
            Api.ContactGetChatbotListDone += handler;
            try
            {
                Assert.True(Api.GetChatbotList());
            }
            finally
            {
                Api.ContactGetChatbotListDone -= handler;
            }

            Assert.Contains(botId, args.ChatbotUserIds);
            Assert.Equal(botId, args.AdminProfileID);
        }

        // An address that isn't a contact is looked up by its login id on the server and kept as a
        // virtual contact; the same user by id is that contact. A blank or unknown address gives an
        // empty contact (id 0).
        [Fact]
        public void GetContactResolvesAnAddressThroughTheServer()
        {
            string cid = SignUp("cid");
            server.LogOn();

            IContact contact = Api.GetContact(cid);

            Assert.NotEqual(0, contact.UserID);
            Assert.Equal("cid" + server.Login, contact.DisplayName);
            Assert.Equal(contact.UserID, Api.GetContactID(cid));
            Assert.Same(contact, Api.GetContact(contact.UserID));
            Assert.Contains(contact, Api.VirtualContacts);
            Assert.DoesNotContain(contact, Api.Contacts);
            Assert.Equal(0, Api.GetContact(string.Empty).UserID);
            Assert.Equal(0, Api.GetContactID("nobody" + server.Login + "@corp.example"));
        }

        // Addresses known locally and addresses only the server knows are resolved in one call; a
        // blank one keeps its slot as an empty contact.
        [Fact]
        public void GetMultipleContactResolvesKnownAndUnknownAddresses()
        {
            string dan = SignUp("dan"), eve = SignUp("eve");
            server.LogOn();
            long danId = Api.GetContactID(dan);

            List<IContact> contacts = Api.GetMultipleContact(new List<string> { dan, " ", eve });

            Assert.Equal(3, contacts.Count);
            Assert.Equal(danId, contacts[0].UserID);
            Assert.Equal(0, contacts[1].UserID);
            Assert.Equal("eve" + server.Login, contacts[2].DisplayName);
            Assert.Equal(contacts[2].UserID, GroupAndContactStore.GetContactID(eve));
        }

        // UpdateProfile fetches the profiles of the addresses it knows and looks up the others, which
        // are then known too.
        [Fact]
        public void UpdateProfileFetchesKnownAndLooksUpUnknownAddresses()
        {
            string fay = SignUp("fay"), gus = SignUp("gus");
            server.LogOn();
            Api.GetContactID(fay);
            string profiles = "POST ap " + StringResources.ReadPrefixedString(17409) + " -> 200";
            int before = server.Count(profiles);
            Assert.Equal(0, GroupAndContactStore.GetContactID(gus));

            Api.UpdateProfile(new List<string> { fay, gus });

            Assert.Equal(before + 1, server.Count(profiles));
            Assert.NotEqual(0, GroupAndContactStore.GetContactID(gus));
        }
    }
}

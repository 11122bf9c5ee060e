namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.Utility;
    using evlaVo.Messenger.Utility.Picture;
    using Presence2;
    using Xunit;
    using static LogonTests.StandIn;

    // Jobs 8-11 (contacts, groups, searches, profiles) through SquareApiManager.Instance, logged on
    // against the stand-in server of LogonTests' fixture; each test adds users of its own to it.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class ContactJobTests : LogOnPerTest
    {
        private static readonly string SyncRequest = "GET ap /" + nameof(GroupAndContactListRequest) + " ->";

        public ContactJobTests(LogonTests.StandIn server)
            : base(server)
        {
            var synced = new ManualResetEventSlim();
            EventHandler syncDone = (sender, e) => synced.Set();
            Api.GroupAndContactSyncDone += syncDone;
            try
            {
                server.LogOn();
                Assert.True(synced.Wait(Wait), "no GroupAndContactSyncDone");
            }
            finally
            {
                Api.GroupAndContactSyncDone -= syncDone;
            }
            // The log-on's sync may go on with a full one in the background, whose late reply would
            // undo a test's changes in the store: wait until the server sees no more sync requests.
            int syncs;
            do
            {
                syncs = server.Count(SyncRequest);
                Thread.Sleep(300);
            }
            while (server.Count(SyncRequest) != syncs);
        }

        // A new user of the server, known to the client by email only; returns the email.
        private string NewUser(string name)
        {
            string email = name.ToLowerInvariant() + Guid.NewGuid().ToString("N").Substring(0, 8) + "@corp.example";
            server.Command("user " + email + ":pw:" + name, "Added user " + email);
            return email;
        }

        private static Contact Contact(string email)
        {
            return (Contact)Api.GetContact(email);
        }

        // Adds the emails as contacts and waits for their ContactAdded events.
        private static List<ContactEventHandlerArgs> AddContacts(params string[] emails)
        {
            var added = new List<ContactEventHandlerArgs>();
            ContactAddedEventHandler handler = (sender, e) => { lock (added) added.Add(e); };
            Api.ContactAdded += handler;
            try
            {
                Api.AddContact(emails.ToList());
                Assert.True(Until(() => { lock (added) return emails.All(m => added.Any(e => string.Equals(e.Uri, m, StringComparison.OrdinalIgnoreCase) || (e.Contact != null && e.Contact.Mail == m))); }), "no ContactAdded for every email");
                lock (added) return added.ToList();
            }
            finally
            {
                Api.ContactAdded -= handler;
            }
        }

        // AddContact into a group; waits until the group has them all.
        private static void AddContacts(Group group, params string[] emails)
        {
            Api.AddContact(emails.ToList(), group);
            Assert.True(Until(() => emails.All(m => group.HasContact(Api.GetContactID(m)))), "the contacts are not in " + group.Name);
        }

        // AddGroup; the group of the GroupAdded event, once its Success is as expected.
        private static Group AddGroup(string name, bool success = true)
        {
            GroupEventHandlerArgs args = null;
            GroupAddedEventHandler handler = (sender, e) => { if (e.Name == name) args = e; };
            Api.GroupAdded += handler;
            try
            {
                Api.AddGroup(name);
                Assert.True(Until(() => args != null), "no GroupAdded");
                Assert.Equal(success, args.Success);
                return (Group)args.Group;
            }
            finally
            {
                Api.GroupAdded -= handler;
            }
        }

        [Fact]
        public void AddContactMakesTheUsersContactsAndAnUnknownEmailFails()
        {
            string ann = NewUser("Ann"), ben = NewUser("Ben"), nobody = "nobody" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@corp.example";

            List<ContactEventHandlerArgs> added = AddContacts(ann, ben, nobody);

            Assert.False(added.Single(e => e.Uri == nobody).Success);
            foreach (string email in new[] { ann, ben })
            {
                Contact contact = Contact(email);
                Assert.True(added.Any(e => e.Success && e.Contact != null && e.Contact.UserID == contact.UserID), "no successful ContactAdded for " + email);
                Assert.True(GroupAndContactStore.IsRealContact(contact.UserID));
            }

            // A contact in none of the groups would be dropped by the next full sync; the server
            // keeps it in the group of other contacts.
            Assert.True(Api.GetGroupAndContactList(false, false));
            Assert.True(GroupAndContactStore.IsRealContact(Api.GetContactID(ann)));
            Assert.True(GroupAndContactStore.GetGroup(StringTable.OtherGroupName).HasContact(Api.GetContactID(ben)));
        }

        // A user who blocks this one is refused as a contact: ContactAdded fails for it and
        // ContactAddBlocked tells of the batch.
        [Fact]
        public void AddingAUserWhoBlocksUsRaisesContactAddBlocked()
        {
            string ann = NewUser("Ann");
            server.Command("block " + ann.Split('@')[0] + " " + server.Login, "Block " + ann.Split('@')[0] + " " + server.Login + ": done");
            int blocked = 0;
            ContactAddBlockedEventHandler handler = (sender, e) => Interlocked.Increment(ref blocked);
            Api.ContactAddBlocked += handler;
            try
            {
                Assert.False(AddContacts(ann).Single().Success);
                Assert.True(Until(() => blocked == 1), "no ContactAddBlocked");
            }
            finally
            {
                Api.ContactAddBlocked -= handler;
            }
            Assert.False(GroupAndContactStore.IsRealContact(Api.GetContactID(ann)));
        }

        [Fact]
        public void AddContactIntoAGroupAndAddGroupOfAKnownNameGivesTheSameGroup()
        {
            string ann = NewUser("Ann"), ben = NewUser("Ben"), name = "Team" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Group team = AddGroup(name);

            AddContacts(team, ann, ben);

            Assert.True(GroupAndContactStore.IsRealContact(Api.GetContactID(ann)));
            Assert.Same(team, AddGroup(name));
        }

        [Fact]
        public void AddGroupWithAnEmptyNameFails()
        {
            AddGroup(string.Empty, false);
            Assert.Null(GroupAndContactStore.GetGroup(string.Empty));
        }

        [Fact]
        public void AddContactToGroupPutsAContactIntoTheNamedGroup()
        {
            string ann = NewUser("Ann"), ben = NewUser("Ben");
            AddContacts(ann, ben);
            Group team = AddGroup("Team" + Guid.NewGuid().ToString("N").Substring(0, 6));
            IContact a = Api.GetContact(ann), b = Api.GetContact(ben);

            Api.AddContactToGroup(new List<IContact> { a, b }, team.Name);

            Assert.True(Until(() => team.HasContact(a.UserID) && team.HasContact(b.UserID)), "the contacts are not in the group");
        }

        [Fact]
        public void MoveContactLeavesTheSourceGroupAndCopyContactKeepsIt()
        {
            string ann = NewUser("Ann"), ben = NewUser("Ben");
            Group from = AddGroup("From" + Guid.NewGuid().ToString("N").Substring(0, 6)), to = AddGroup("To" + Guid.NewGuid().ToString("N").Substring(0, 6));
            AddContacts(from, ann, ben);
            IContact a = Api.GetContact(ann), b = Api.GetContact(ben);

            ContactMovedEventHandlerArgs moved = null;
            ContactCopiedEventHandlerArgs copied = null;
            ContactMovedEventHandler onMoved = (sender, e) => moved = e;
            ContactCopiedEventHandler onCopied = (sender, e) => copied = e;
            Api.ContactMoved += onMoved;
            Api.ContactCopied += onCopied;
            try
            {
                Api.MoveContact(from, to, new[] { a });
                Assert.True(Until(() => moved != null), "no ContactMoved");
                Api.CopyContact(from, to, new[] { b });
                Assert.True(Until(() => copied != null), "no ContactCopied");
            }
            finally
            {
                Api.ContactMoved -= onMoved;
                Api.ContactCopied -= onCopied;
            }
            Assert.Equal(new[] { a.UserID }, moved.Contacts.Select(c => c.UserID));
            Assert.Equal(to.GroupID, ((Group)moved.NewGroup).GroupID);
            Assert.False(from.HasContact(a.UserID));
            Assert.True(to.HasContact(a.UserID));
            Assert.Equal(new[] { b.UserID }, copied.Contacts.Select(c => c.UserID));
            Assert.True(from.HasContact(b.UserID));
            Assert.True(to.HasContact(b.UserID));
        }

        [Fact]
        public void RemoveContactFromGroupKeepsTheContactAndRemoveContactDropsIt()
        {
            string ann = NewUser("Ann"), ben = NewUser("Ben");
            Group team = AddGroup("Team" + Guid.NewGuid().ToString("N").Substring(0, 6));
            AddContacts(team, ann, ben);
            IContact a = Api.GetContact(ann), b = Api.GetContact(ben);

            Api.RemoveContactFromGroup(a, team.Name);
            Assert.True(Until(() => !team.HasContact(a.UserID)), "still in the group");
            Assert.True(GroupAndContactStore.IsRealContact(a.UserID));

            var removed = new List<ContactEventHandlerArgs>();
            ContactRemovedEventHandler handler = (sender, e) => { lock (removed) removed.Add(e); };
            Api.ContactRemoved += handler;
            try
            {
                Api.RemoveContact(new List<IContact> { a, b });
                Assert.True(Until(() => { lock (removed) return removed.Count >= 2; }), "no ContactRemoved for both");
            }
            finally
            {
                Api.ContactRemoved -= handler;
            }
            Assert.Equal(new[] { a.UserID, b.UserID }.OrderBy(i => i), removed.Select(e => e.Contact.UserID).OrderBy(i => i));
            Assert.False(GroupAndContactStore.IsRealContact(a.UserID));
            Assert.False(team.HasContact(b.UserID));
        }

        [Fact]
        public void RemoveGroupRemovesItAndModifyGroupOrderReordersTheRest()
        {
            Group first = AddGroup("First" + Guid.NewGuid().ToString("N").Substring(0, 6)), second = AddGroup("Second" + Guid.NewGuid().ToString("N").Substring(0, 6)), gone = AddGroup("Gone" + Guid.NewGuid().ToString("N").Substring(0, 6));

            GroupEventHandlerArgs removed = null;
            GroupRemovedEventHandler handler = (sender, e) => { if (e.Group == gone) removed = e; };
            Api.GroupRemoved += handler;
            try
            {
                Api.RemoveGroup(gone);
                Assert.True(Until(() => removed != null), "no GroupRemoved");
            }
            finally
            {
                Api.GroupRemoved -= handler;
            }
            Assert.True(removed.Success);
            Assert.Null(GroupAndContactStore.GetGroup(gone.Name));

            Assert.True(Api.ModifyGroupOrder(new List<IGroup> { second, first }));
            Assert.True(Until(() => second.Order < first.Order), "the order did not change");
        }

        [Fact]
        public void ModifyGroupMemberSetsTheMembersOnTheServer()
        {
            string ann = NewUser("Ann"), ben = NewUser("Ben");
            Group team = AddGroup("Team" + Guid.NewGuid().ToString("N").Substring(0, 6));
            AddContacts(team, ann);
            long a = Api.GetContactID(ann), b = Api.GetContactID(ben);

            Api.ModifyGroupMember(team.GroupID, new[] { b });
            Assert.True(Api.GetGroupAndContactList(true, false));

            Assert.True(Until(() => { Group synced = GroupAndContactStore.GetGroup(team.Name); return synced != null && synced.HasContact(b) && !synced.HasContact(a); }), "the synced group does not have the new members");
        }

        // A delta sync, sent with the sync time of the full one before it, keeps the contacts and
        // groups: the client takes its reply for the whole list.
        [Fact]
        public void DeltaSyncKeepsTheContactsAndGroups()
        {
            string ann = NewUser("Ann");
            Group team = AddGroup("Team" + Guid.NewGuid().ToString("N").Substring(0, 6));
            AddContacts(team, ann);
            Assert.True(Api.GetGroupAndContactList(false, false));

            int removed = 0;
            ContactRemovedEventHandler onContact = (sender, e) => Interlocked.Increment(ref removed);
            GroupRemovedEventHandler onGroup = (sender, e) => Interlocked.Increment(ref removed);
            Api.ContactRemoved += onContact;
            Api.GroupRemoved += onGroup;
            try
            {
                Assert.True(Api.GetGroupAndContactList(false, true));
            }
            finally
            {
                Api.ContactRemoved -= onContact;
                Api.GroupRemoved -= onGroup;
            }
            Assert.Contains(Api.Contacts, c => c.Mail == ann);
            Assert.True(GroupAndContactStore.GetGroup(team.Name).HasContact(Api.GetContactID(ann)));
            Assert.Equal(0, removed);
        }

        [Fact]
        public void ContactSearchPagesTheMatchingUsers()
        {
            string tag = "Srch" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string[] emails = { NewUser(tag + "A"), NewUser(tag + "B"), NewUser(tag + "C") };

            ContactSearchResult first = Api.ContactSearch(tag, 1, 2), second = Api.ContactSearch(tag, 2, 2);

            Assert.Equal(3, first.TotalResultCount);
            Assert.True(first.HasMore);
            Assert.False(second.HasMore);
            Assert.Equal(emails, first.Contacts.Concat(second.Contacts).Select(c => c.Mail).OrderBy(m => m));
        }

        [Fact]
        public void InstantSearchFindsTheUsersAndWithoutAKeywordFindsNone()
        {
            string tag = "Inst" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string[] emails = { NewUser(tag + "A"), NewUser(tag + "B") };
            bool saved = ApplicationConfigFlag.SquareInstantSearchJsonFormat;
            ApplicationConfigFlag.SquareInstantSearchJsonFormat = true;
            try
            {
                SquareInstantSearchResult found = Api.InstantSearch(tag, 0, 10, 0);
                Assert.Equal(2, found.TotalResultCount);
                Assert.Equal(emails, found.SearchResultList.Select(r => r.email).OrderBy(m => m));

                Assert.Empty(Api.InstantSearch(" ", 0, 10, 0).SearchResultList ?? new List<InstantSearchResult>());
            }
            finally
            {
                ApplicationConfigFlag.SquareInstantSearchJsonFormat = saved;
            }
        }

        [Fact]
        public void PortalSearchesFindUsersGroupsAndAGroupsMembers()
        {
            string tag = "Port" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string ann = NewUser(tag + "A"), ben = NewUser(tag + "B");
            Group team = AddGroup(tag + "Team");
            AddContacts(team, ann, ben);

            PortalContactGroupListSearchResult users = Api.PortalContactUserSearch(tag, 1, 10);
            Assert.Equal(new[] { ann, ben }, users.SearchResultList.Select(r => r.EMAIL).OrderBy(m => m));
            Assert.Equal(tag + "A/,,", Api.GetPortalContact(users.SearchResultList.Single(r => r.EMAIL == ann)).DisplayName);

            PortalGroupListSearchResult group = Api.PortalContactGroupListSearch(tag, 1, 10).SearchResultList.Single();
            Assert.Equal(team.Name, group.TITLE);
            Assert.Equal(ContactType.PortalGroup, Api.GetPortalContact(group).Type);
            Assert.Equal(team.Name, Api.GetPortalContact(group).DisplayName);
            // A portal contact has no time zone: its local time is the UTC time given.
            Assert.Equal(new DateTime(2026, 1, 1), Api.GetPortalContact(group).GetMyLocalTime(new DateTime(2026, 1, 1)));

            PortalContactGroupDetailSearchResult members = Api.PortalContactGroupDetailSearch(group.UID, 1, 10);
            Assert.Equal(2, members.TotalResultCount);
            Assert.Equal(new[] { ann, ben }, members.SearchResultList.Select(r => r.EMAIL).OrderBy(m => m));

            Assert.Empty(Api.PortalContactGroupDetailSearch("-5", 1, 10).SearchResultList);
        }

        [Fact]
        public void ProfilesAreFetchedIntoTheProfileStore()
        {
            string ann = NewUser("Ann"), ben = NewUser("Ben");
            long a = Api.GetContactID(ann), b = Api.GetContactID(ben);

            Assert.True(Api.GetProfile(a));
            Assert.Equal(ann, ProfileStore.GetProfile(a).email);

            Assert.True(Api.GetMultipleProfile(new[] { a, b }));
            Assert.Equal(ben, ProfileStore.GetProfile(b).email);

            AuthResultCode code;
            string message;
            Assert.True(Api.GetSelfProfile(out code, out message));
            Assert.Equal(server.Email, ProfileStore.GetProfile(RegistrationInfoStore.SelfUserID).email);

            AddContacts(ann);
            Api.GetProfileUpdateTime(new[] { a });
            Assert.True(Contact(ann)._isGetProfileUpdateTime);
        }

        [Fact]
        public void ProfileImageOfAContactDownloadsFromTheFileServer()
        {
            string ann = NewUser("Ann");
            AddContacts(ann);

            SquarePhotoSearchResult photo = Api.DownloadProfileImage(Contact(ann));

            Assert.True(photo.Success);
            Assert.Equal(8 + (int)(Api.GetContactID(ann) % 8), photo.Body.Width);
            Assert.Equal(HttpStatusCode.NoContent, Api.DownloadProfileImage((IContact)null).StatusCode);
        }

        [Fact]
        public void UpdateByNameAndModifyStatusMessageReachTheProfiles()
        {
            string ann = NewUser("Ann");
            long a = Api.GetContactID(ann);
            ProfileByNameUpdatedEventHandlerArgs byName = null;
            ProfileByNameUpdatedEventHandler handler = (sender, e) => byName = e;
            Api.ProfileByNameUpdated += handler;
            try
            {
                Assert.True(Api.UpdateByName(a, "Annie"));
            }
            finally
            {
                Api.ProfileByNameUpdated -= handler;
            }
            Assert.Equal(a, byName.UserID);
            Assert.True(Api.GetProfile(a));
            Assert.Equal("Annie", ProfileStore.GetProfile(a).byname);

            Api.ModifyStatusMessage("Out of office");
            Assert.Equal("Out of office", Api.SelfContact.Note);
            Assert.True(Api.GetProfile(RegistrationInfoStore.SelfUserID));
            Assert.Equal("Out of office", ProfileStore.GetProfile(RegistrationInfoStore.SelfUserID).statusMsg);
        }
    }
}

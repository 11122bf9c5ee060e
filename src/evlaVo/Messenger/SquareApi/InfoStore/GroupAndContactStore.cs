/*
 * Keeps the client's contacts, groups and the signed-in user's own contact in static storage
 * shared by the whole process, with contacts and groups linked to each other in both directions.
 * Server results are merged into the persisted dictionaries: contact-list syncs, add-contact and
 * make-group replies, and profile and search results. Change events are then raised through
 * SquareApiManager or the entities themselves. Contacts sit in one of three stores (real, virtual
 * and self), and lookups try self, then real, then virtual. Groups 0 and -1 are built in the
 * static constructor and put back after each clear. Locks cover snapshots and diffs, while most
 * persistence and event firing happens after they are released.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper.Pattern;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using Log = evlaVo.Messenger.Utility.Log;
    public class GroupAndContactStore : BaseHttpInfoStore<HttpResponseEntry.GetGroupAndContactListResponseEntry>
    {
        /// <summary>
        /// _contactStorageLock guards multi-step reads and diffs of both the real and the virtual
        /// contact dictionaries. Several single-key writes elsewhere in this class happen without
        /// it.
        /// </summary>
        private static object _contactStorageLock = new object();
        /// <summary>
        /// Taken around group-storage snapshots and diffs. It is held separately from the contact
        /// lock, so Save takes the two one after the other and never nests them.
        /// </summary>
        private static object _groupStorageLock = new object();
        /// <summary>
        /// Serialises whole Save runs, so two contact-list syncs never diff and rebuild memberships
        /// at the same time.
        /// </summary>
        private static object _saveLock = new object();

        /// <summary>
        /// Holds at most the one self contact, keyed by its user id. It is filled together with
        /// _selfContact in CreateContact and emptied with it by Clear and ClearAll.
        /// </summary>
        private static PersistanceConcurrentDictionary<long, Entity.Contact> _selfContactStorage = new PersistanceConcurrentDictionary<long, Entity.Contact>();
        /// <summary>
        /// Null until the first profile whose userId equals RegistrationInfoStore.SelfUserID passes
        /// through CreateContact. Lookups compare against it before touching the other stores.
        /// </summary>
        internal static Entity.Contact _selfContact;

        /// <summary>
        /// Group id 0, which every real contact is linked to. AddGroupOrOverwrite can swap in a new
        /// object with that id, and later calls then use the replacement.
        /// </summary>
        private static Entity.Group _allGroup;
        /// <summary>
        /// Group id -1, holding contacts whose _isFavorite flag is set. It can also be replaced by
        /// AddGroupOrOverwrite.
        /// </summary>
        private static Entity.Group _favoriteGroup;

        /// <summary>
        /// Real contacts, the ones on the server contact list. Save diffs this against each sync
        /// result, and IsRealContact tests membership here.
        /// </summary>
        private static PersistanceConcurrentDictionary<long, Entity.Contact> _contactStorage = new PersistanceConcurrentDictionary<long, Entity.Contact>();
        /// <summary>
        /// Virtual contacts are users known only from profiles, searches or room member lists. They
        /// are created on lookup misses and are never linked into groups by this class.
        /// </summary>
        private static PersistanceConcurrentDictionary<long, Entity.Contact> _virtualContactStorage = new PersistanceConcurrentDictionary<long, Entity.Contact>();
        private static PersistanceConcurrentDictionary<long, Entity.Group> _groupStorage = new PersistanceConcurrentDictionary<long, Entity.Group>();
        /// <summary>
        /// A plain concurrent dictionary, unlike the persisted ones above. Neither Clear nor
        /// ClearAll empties it; only ClearInterfaceCacheData does.
        /// </summary>
        private static ConcurrentDictionary<long, string> _nameStorage = new ConcurrentDictionary<long, string>();

        /// <summary>
        /// Empty until a full Save run finishes, then set to the response's SyncTime as text. Clear
        /// and ClearAll reset it to empty.
        /// </summary>
        public static string syncTime = string.Empty;

        #region getter
        /// <summary>
        /// These getters return the live dictionaries rather than copies, so callers enumerating
        /// them share them with every writer in this class.
        /// </summary>
        internal static PersistanceConcurrentDictionary<long, Entity.Contact> ContactStorage
        {
            get { return _contactStorage; }
        }

        internal static PersistanceConcurrentDictionary<long, Entity.Contact> VirtualContactStorage
        {
            get { return _virtualContactStorage; }
        }

        internal static PersistanceConcurrentDictionary<long, Entity.Group> GroupStorage
        {
            get { return _groupStorage; }
        }

        internal static PersistanceConcurrentDictionary<long, Entity.Contact> SelfContactStorage
        {
            get { return _selfContactStorage; }
        }
        #endregion


        /// <summary>
        /// The favourite group gets Order -1, so the ascending sort in GetAllGroups lists it ahead
        /// of every group whose Order is 0 or more. Both fixed groups are stored under their ids
        /// before any other member can run.
        /// </summary>
        static GroupAndContactStore()
        {
            _allGroup = Entity.Group.Create(0, StringTable.AllGroupName);
            _favoriteGroup = Entity.Group.Create(-1, StringTable.FavoriteGroupName);
            _favoriteGroup.Order = -1;

            _groupStorage[_allGroup._groupID] = _allGroup;
            _groupStorage[_favoriteGroup._groupID] = _favoriteGroup;
        }

        #region Name
        /// <summary>
        /// Overwrites any earlier name for the id, so the last caller wins.
        /// </summary>
        internal static void AddName(long userID, string name)
        {
            _nameStorage[userID] = name;
            Log.AppLog.Debug("AddName({0}, {1})", userID, name);
        }

        /// <summary>
        /// ConcurrentDictionary.TryGetValue sets the out value to null on a miss, overwriting the
        /// empty-string initialiser. An unknown id therefore returns null, not string.Empty.
        /// </summary>
        internal static string GetName(long userID)
        {
            string name = string.Empty;
            _nameStorage.TryGetValue(userID, out name);

            if (!string.IsNullOrEmpty(name))
            {
                Log.AppLog.Debug("HasName({0}, {1})", userID, name);
            }

            return name;
        }

        /// <summary>
        /// Drops the cached user-id-to-name view after a successful contact sync, so later
        /// placeholder names come from fresh invite notices and profiles, not from before the sync.
        /// </summary>
        internal static void ClearInterfaceCacheData()
        {
            _nameStorage.Clear();
        }
        #endregion

        #region Contact
        /// <summary>
        /// Stores or replaces the contact under its UserID and links it both ways to the all group,
        /// and to the favourite group when flagged. Unlike the response overload, it does not
        /// persist anything or fire events, and it takes no lock.
        /// </summary>
        internal static void AddContact(Entity.Contact contact)
        {
            _contactStorage[contact.UserID] = contact;

            bool existed1 = contact.AddGroup(_allGroup);

            bool existed2 = _allGroup.AddContact(contact);

            if (contact._isFavorite)
            {
                bool existed = contact.AddGroup(_favoriteGroup);
                _favoriteGroup.AddContact(contact);
            }
        }

        /// <summary>
        /// Turns an add-contact reply into real contacts and reports blocked users separately. Each
        /// accepted user becomes a fresh contact object that replaces any stored one under the same
        /// id. It is linked to the fixed groups and, when groupID is not 0, to that group on the
        /// contact side only. It is then persisted and its profile image is announced. The fixed
        /// groups are persisted once after the loop rather than per contact.
        /// </summary>
        internal static void AddContact(AddContactResponseEntry resultEntry, long groupID = 0)
        {
            // Null lists from the response are treated as empty, so a reply with neither list does
            // nothing but persist the two fixed groups.
            var users = resultEntry.Users ?? new List<AddContactResponseEntry.InternalUser>();
            var blockedList = resultEntry.BlockedList ?? new List<AddContactResponseEntry.InternalUser>();

            foreach (var u in users)
            {
                var contact = Entity.Contact.Create(u);

                Entity.Contact vContact = null;
                // A virtual entry for the same user supplies GMT and TimeZone, so time-zone data
                // learned while the user was virtual carries over. The virtual entry itself stays
                // in virtual storage.
                bool existed = _virtualContactStorage.TryGetValue(contact._userID, out vContact);

                if (vContact != null)
                {
                    contact.GMT = vContact.GMT;
                    contact.TimeZone = vContact.TimeZone;
                }

                _contactStorage[contact._userID] = contact;

                bool existed1 = contact.AddGroup(_allGroup);

                if (contact._isFavorite)
                {
                    bool existed2 = contact.AddGroup(_favoriteGroup);

                    bool existed3 = _favoriteGroup.AddContact(contact);
                }

                // Group 0 is the all group, already linked above, so the default argument skips
                // this step.
                if (groupID != 0)
                {
                    Entity.Group group = _groupStorage[groupID];
                    bool existed4 = contact.AddGroup(group);
                }

                contact.PersistProperties();

                bool existed5 = _allGroup.AddContact(contact);

                contact.NotifyProfileImageUpdated();
            }

            _allGroup.PersistProperties();
            _favoriteGroup.PersistProperties();

            // Each blocked user raises ContactAdded with a null contact and only the email. The
            // flags passed (false, true) are the same for every blocked entry.
            foreach (var u in blockedList)
            {
                Log.AppLog.Info("AddContact() - User blocked. {0}", u);
                SingletonLazy<SquareApiManager>.Instance.RaiseContactAdded(null, u.Email, false, true);
            }

            // Blocked users also get fresh contact objects, which are handed to
            // HandleContactsLoaded but not stored. For example, two accepted and one blocked user
            // give isEmpty false and a one-element list. Zero accepted and one blocked give
            // isEmpty true.
            if (blockedList.Count() > 0)
            {
                bool isEmpty = (users.Count() == 0);
                var contacts = new List<Entity.Contact>();

                foreach (var u in blockedList)
                {
                    var contact = Entity.Contact.Create(u);
                    contacts.Add(contact);
                }

                SingletonLazy<SquareApiManager>.Instance.HandleContactsLoaded(isEmpty, contacts);
            }
        }

        /// <summary>
        /// Only ids already in real storage are used, and other ids are ignored. Contains runs over
        /// userIDs once per stored contact, so a lazily built sequence is re-evaluated each time.
        /// Both sides are linked and each contact is persisted outside the lock, and the favourite
        /// group is persisted once at the end.
        /// </summary>
        internal static void AddContactToFavorite(IEnumerable<long> userIDs)
        {
            Log.AppLog.Debug("AddContactToFavorite() - Before AddContact");

            List<Entity.Contact> contacts = null;
            lock (_contactStorageLock)
            {
                contacts = _contactStorage.Where(kv => userIDs.Contains(kv.Key)).Select(kv => kv.Value).ToList();
            }

            Log.AppLog.Debug("AddContactToFavorite() - After AddContact");

            foreach (var c in contacts)
            {
                _favoriteGroup.AddContact(c);

                bool existed = c.AddGroup(_favoriteGroup);
                c.PersistProperties();
            }

            _favoriteGroup.PersistProperties();
        }

        /// <summary>
        /// The target group is read by indexer before anything else. Ids not in real storage are
        /// skipped. A contact is persisted only when its AddGroup returns true, but the group-side
        /// AddContact runs for every contact and the group is persisted once.
        /// </summary>
        internal static void AddContactToGroup(long toGroupID, IEnumerable<long> userIDs)
        {
            Entity.Group toGroup = _groupStorage[toGroupID];

            List<Entity.Contact> contacts = new List<Entity.Contact>();

            Log.AppLog.Debug("GroupAndContactStore.AddContactToGroup() - Trying...");

            lock (_contactStorageLock)
            {
                foreach (var userID in userIDs)
                {
                    if (_contactStorage.ContainsKey(userID))
                    {
                        contacts.Add(_contactStorage[userID]);
                    }
                }
            }

            Log.AppLog.Debug("GroupAndContactStore.AddContactToGroup() - Done");

            foreach (var c in contacts)
            {
                bool added = c.AddGroup(toGroup);
                if (added)
                {
                    c.PersistProperties();
                }

                bool existed2 = toGroup.AddContact(c);
            }

            toGroup.PersistProperties();
        }

        /// <summary>
        /// Converts the make-group reply and keeps only the groups that Group.Comparer matches
        /// against no stored group. For example, if the reply holds two groups and the comparer
        /// matches the first to a stored one, only the second is stored and announced. The
        /// GroupAdded events fire after the group lock is released.
        /// </summary>
        internal static void AddGroup(MakeGroupResponseEntry resultEntry)
        {
            Log.AppLog.Debug("GroupAndContactStore.AddGroup() - Trying...");
            List<Entity.Group> adding;

            lock (_groupStorageLock)
            {
                var list = (resultEntry.GroupList ?? new List<MakeGroupResponseEntry.InternalGroup>());
                var newGroups = list.Select(g => Entity.Group.Create(g)).ToList();

                var comparer = new Entity.Group.Comparer();
                adding = newGroups.Except(_groupStorage.Values, comparer).ToList();

                foreach (var g in adding)
                {
                    _groupStorage[g._groupID] = g;
                }
            }

            Log.AppLog.Debug("GroupAndContactStore.AddGroup() - Release");

            foreach (var g in adding)
            {
                SquareApiManager.RaiseGroupAdded(g, g.Name, true);
            }
        }

        /// <summary>
        /// Ids 0 and -1 replace the fixed-group references as well as the storage entry, so
        /// AddContact, Save and the clears use the new object from then on. GroupAdded is raised
        /// even when an existing group is overwritten.
        /// </summary>
        internal static void AddGroupOrOverwrite(Entity.Group group)
        {
            if (group._groupID == 0)
            {
                _allGroup = group;
            }
            else if (group._groupID == -1)
            {
                _favoriteGroup = group;
            }

            _groupStorage[group.GroupID] = group;

            SquareApiManager.RaiseGroupAdded(group, group.Name, true);
        }

        /// <summary>
        /// The fixed groups survive the clear: their contact lists are emptied first, the stores
        /// are wiped, and both are put back under their ids. SelfUserCreated is then raised through
        /// RegistrationInfoStore. Any exception is logged and swallowed, so a failure part way
        /// leaves the later stores as they were.
        /// </summary>
        internal static void Clear()
        {
            try
            {
                _allGroup.ClearContacts();
                _favoriteGroup.ClearContacts();

                _contactStorage.Clear();
                _selfContactStorage.Clear();
                _selfContact = null;
                _virtualContactStorage.Clear();
                _groupStorage.Clear();

                _groupStorage[_allGroup._groupID] = _allGroup;
                _groupStorage[_favoriteGroup._groupID] = _favoriteGroup;
                
                syncTime = string.Empty;

                RegistrationInfoStore.InvokeEvent_SelfUserCreated();
            }
            catch (Exception ex)
            {
                Log.AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Identical to Clear except that ClearAll is called on each persisted dictionary instead
        /// of Clear.
        /// </summary>
        internal static void ClearAll()
        {
            try
            {
                _allGroup.ClearContacts();
                _favoriteGroup.ClearContacts();

                _contactStorage.ClearAll();
                _selfContactStorage.ClearAll();
                _selfContact = null;
                _virtualContactStorage.ClearAll();
                _groupStorage.ClearAll();

                _groupStorage[_allGroup._groupID] = _allGroup;
                _groupStorage[_favoriteGroup._groupID] = _favoriteGroup;

                syncTime = string.Empty;

                RegistrationInfoStore.InvokeEvent_SelfUserCreated();
            }
            catch (Exception ex)
            {
                Log.AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns one line per real contact with the final newline trimmed. An empty store instead
        /// gives a fixed message that keeps its trailing CRLF.
        /// </summary>
        public static string ContactStorageToString()
        {
            if (_contactStorage.Count == 0)
                return "Contact storage is empty.\r\n";

            StringBuilder sb = new StringBuilder();
            foreach (var kv in _contactStorage.Values)
            {
                sb.Append(kv.ToString()).AppendLine();
            }

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Merges one profile into whichever stores know the user, collecting touched contacts
        /// while holding the contact lock. ProfileInfoUpdated then fires for each touched contact
        /// and ContactPropertyUpdated for each one whose merge changed something. Both fire after
        /// the lock is released, so handlers run without holding _contactStorageLock. An exception
        /// inside is logged, and contacts collected before it still get their events.
        /// </summary>
        internal static void CreateContact(GetProfileResponseEntry profile)
        {
            List<Entity.Contact> changedContacts = new List<Entity.Contact>();
            List<Entity.Contact> contacts = new List<Entity.Contact>();

            Log.AppLog.Debug("CreateContact(GetProfileResponseEntry profile) - trying...");

            lock (_contactStorageLock)
            {
                try
                {
                    if (profile.userId == RegistrationInfoStore.SelfUserID)
                    {
                        // The first self profile creates the self contact and clears its change
                        // flags, so the _modifiedField check below sees the state after that
                        // reset. Later self profiles are merged and persisted instead.
                        if (_selfContact == null)
                        {
                            _selfContact = Entity.Contact.Create(Enumeration.ContactType.Self, profile);
                            _selfContactStorage[_selfContact.UserID] = _selfContact;
                            _selfContact.ClearChangedProperty();
                        }
                        else
                        {
                            // The returned flags are not used here; the check further down reads
                            // _selfContact._modifiedField instead.
                            Enumeration.ContactModifiedField modifiedField = _selfContact.MergeInfo(profile);
                            _selfContact.PersistProperties();
                        }

                        _selfContact.NotifyProfileImageUpdated();

                        contacts.Add(_selfContact);

                        if (_selfContact._modifiedField != Enumeration.ContactModifiedField.NotModified)
                        {
                            changedContacts.Add(_selfContact);
                        }
                    }
                    else
                    {
                        // A user can be held in both real and virtual storage, for example after
                        // AddContact copied a virtual entry's time zone. Each copy is merged,
                        // persisted and announced separately.
                        Entity.Contact contact = null;
                        Entity.Contact vContact = null;

                        if (_contactStorage.TryGetValue(profile.userId, out contact))
                        {
                            Enumeration.ContactModifiedField rc = contact.MergeInfo(profile);
                            contact.PersistProperties();
                            contact.NotifyProfileImageUpdated();

                            contacts.Add(contact);

                            if (rc != Enumeration.ContactModifiedField.NotModified)
                            {
                                changedContacts.Add(contact);
                            }
                        }

                        if (_virtualContactStorage.TryGetValue(profile.userId, out vContact))
                        {
                            Enumeration.ContactModifiedField vrc = vContact.MergeInfo(profile);
                            vContact.PersistProperties();
                            vContact.NotifyProfileImageUpdated();

                            contacts.Add(vContact);

                            if (vrc != Enumeration.ContactModifiedField.NotModified)
                            {
                                changedContacts.Add(vContact);
                            }
                        }

                        // A user known to neither store becomes a virtual contact with its change
                        // flags cleared. This is the step that GetContact and GetMultipleContact
                        // rely on when they re-check virtual storage after a profile request.
                        if (contact == null && vContact == null)
                        {
                            contact = Entity.Contact.Create(Enumeration.ContactType.Virtual, profile);

                            _virtualContactStorage[contact._userID] = contact;

                            contact.ClearChangedProperty();
                            contact.NotifyProfileImageUpdated();

                            contacts.Add(contact);

                            if (contact._modifiedField != Enumeration.ContactModifiedField.NotModified)
                            {
                                changedContacts.Add(contact);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.AppLog.Error(ex.ToString());
                }
            }

            Log.AppLog.Debug("CreateContact(GetProfileResponseEntry profile) - done");

            foreach (var c in contacts)
            {
                c.FireProfileInfoUpdated();
            }

            if (changedContacts.Count > 0)
            {
                foreach (var c in changedContacts)
                {
                    c.FireContactPropertyUpdated(c._modifiedField, null, true);
                }
            }
        }

        /// <summary>
        /// Each user result is passed on as a profile. A null response, a null user list or an
        /// empty user list returns at once.
        /// </summary>
        internal static void CreateContact(SearchLoginIDResponseEntry resultEntry)
        {
            if (resultEntry == null || resultEntry.UserSearchResults == null || resultEntry.UserSearchResults.Users == null || resultEntry.UserSearchResults.Users.Count() == 0)
                return;

            foreach (var u in resultEntry.UserSearchResults.Users)
            {
                var profile = u;

                CreateContact(profile);
            }
        }

        /// <summary>
        /// Skips when searchResultCount is 0 even if SearchResultList holds entries. Otherwise
        /// every entry goes through the profile merge.
        /// </summary>
        internal static void CreateContact(SearchByCategoryResponseEntry resultEntry)
        {
            if (resultEntry == null || resultEntry.SearchResultList == null || resultEntry.searchResultCount == 0)
                return;

            foreach (var u in resultEntry.SearchResultList)
            {
                var profile = u;

                CreateContact(profile);
            }
        }

        internal static void CreateContact(SearchContactResponseEntry resultEntry)
        {
            if (resultEntry == null || resultEntry.UserSearchResults == null || resultEntry.UserSearchResults.Users == null || resultEntry.UserSearchResults.Users.Count() == 0)
                return;

            foreach (var u in resultEntry.UserSearchResults.Users)
            {
                var profile = u;

                CreateContact(profile);
            }
        }

        /// <summary>
        /// Ids are matched against real storage only, so virtual and self contacts are untouched.
        /// Each matched contact is unlinked from all its groups before removal, and any exception
        /// from Remove is swallowed so the loop carries on.
        /// </summary>
        internal static void DeleteContact(IEnumerable<long> userIDs)
        {
            List<Entity.Contact> removed = null;
            Log.AppLog.Debug("GroupAndContactStore.DeleteContact - Trying...");
            lock (_contactStorageLock)
            {
                removed = _contactStorage.Where(kv => userIDs.Contains(kv.Key)).Select(kv => kv.Value).ToList();
            }
            Log.AppLog.Debug("GroupAndContactStore.DeleteContact - Done");

            if (removed != null)
            {
                foreach (var c in removed)
                {
                    c.RemoveSelfFromGroups();

                    try
                    {
                        bool existed = _contactStorage.Remove(c._userID);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Unlinks the listed real contacts from one group on both sides and persists each contact
        /// and the group. If the group id is not stored, nothing changes. The contacts stay in real
        /// storage and in the all group.
        /// </summary>
        internal static void DeleteContactFromGroup(IEnumerable<long> userIDs, long groupID)
        {

            List<Entity.Contact> deletedContacts = null;

            Log.AppLog.Debug("GroupAndContactStore.DeleteContactFromGroup() - Trying...");

            lock (_contactStorageLock)
            {
                deletedContacts = _contactStorage.Where(kv => userIDs.Contains(kv.Key)).Select(kv => kv.Value).ToList();
            }

            Log.AppLog.Debug("GroupAndContactStore.DeleteContactFromGroup() - Done");

            Entity.Group deletedGroup = null;

            lock (_groupStorageLock)
            {
                if (_groupStorage.ContainsKey(groupID))
                {
                    deletedGroup = _groupStorage[groupID];
                }
            }

            if (deletedGroup != null)
            {
                foreach (var c in deletedContacts)
                {
                    deletedGroup.RemoveContact(c);
                    c.RemoveGroup(deletedGroup);
                    c.PersistProperties();
                }

                deletedGroup.PersistProperties();
            }
        }

        /// <summary>
        /// Id -1 is the favourite group created in the static constructor.
        /// </summary>
        internal static void DeleteContactFromFavorite(IEnumerable<long> userIDs)
        {
            DeleteContactFromGroup(userIDs, -1);
        }

        /// <summary>
        /// Stored ids are removed under the group lock, then each removed group is unlinked from
        /// its contacts and announced after release. Ids 0 and -1 are handled like any other id
        /// here, unlike Save, which never deletes them. GetAllGroups is called inside the lock only
        /// to log the names that remain.
        /// </summary>
        internal static void DeleteGroup(IEnumerable<long> groupIDs)
        {
            List<Entity.Group> removedGroup = new List<Entity.Group>();
            Log.AppLog.Debug("GroupAndContactStore.DeleteGroup() - Before DeleteGroup");
            lock (_groupStorageLock)
            {
                foreach (var groupID in groupIDs)
                {
                    if (_groupStorage.ContainsKey(groupID))
                    {
                        removedGroup.Add(_groupStorage[groupID]);

                        bool existed = _groupStorage.Remove(groupID);
                    }
                }

                foreach (var g in GetAllGroups())
                {
                    Log.AppLog.Debug("GroupAndContactStore.DeleteGroup()   group = " + g.Name);
                }
            }
            Log.AppLog.Debug("GroupAndContactStore.DeleteGroup() - After DeleteGroup");


            foreach (var g in removedGroup)
            {
                g.RemoveSelfFromContacts();

                SquareApiManager.RaiseGroupRemoved(g, g.Name, true);
            }
        }

        /// <summary>
        /// Called at the end of Save with every real contact. Those reporting NotInAnyGroup are
        /// dropped from the all group and from real storage. Their ids, possibly none, are passed
        /// to SquareApiManager.DeleteContact, whose result is not used.
        /// </summary>
        internal static void DeleteContactNotInGroup(List<Entity.Contact> contacts)
        {
            List<long> deletedUserIDs = new List<long>();

            foreach (var c in contacts)
            {
                if (c.NotInAnyGroup)
                {
                    deletedUserIDs.Add(c._userID);

                    _allGroup.RemoveContact(c);
                    bool existed = _contactStorage.Remove(c._userID);
                }
            }

            bool result = SingletonLazy<SquareApiManager>.Instance.DeleteContact(deletedUserIDs);
        }

        /// <summary>
        /// Virtual storage is guarded by the contact lock too. A failure on one id is logged and
        /// the remaining ids are still processed.
        /// </summary>
        internal static void DeleteVirtualContact(IEnumerable<long> userIDs)
        {
            Log.AppLog.Debug("GroupAndContactStore.DeleteVirtualContact() - Trying...");

            lock (_contactStorageLock)
            {
                foreach (var userID in userIDs)
                {
                    try
                    {
                        if (_virtualContactStorage.ContainsKey(userID))
                        {
                            bool existed = _virtualContactStorage.Remove(userID);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.AppLog.Error(ex.ToString());
                    }
                }
            }

            Log.AppLog.Debug("GroupAndContactStore.DeleteVirtualContact() - Done");
        }

        /// <summary>
        /// Never creates a contact; GetContact is the creating lookup. The self id returns
        /// _selfContact even while it is still null, without trying the other stores.
        /// </summary>
        public static Entity.Contact FindContact(long userID)
        {
            Entity.Contact contact = null;

            if (userID == RegistrationInfoStore.SelfUserID)
            {
                return _selfContact;
            }

            if (_contactStorage.TryGetValue(userID, out contact))
            {
                return contact;
            }

            if (_virtualContactStorage.TryGetValue(userID, out contact))
            {
                return contact;
            }

            return contact;
        }

        /// <summary>
        /// Uses the same store order as FindContact, but falls through to real and virtual storage
        /// when the self contact has not been created yet. An unknown id changes nothing. Otherwise
        /// ProfileImgUpdateTime becomes 0 and the contact is persisted.
        /// </summary>
        public static void InitializeProfileImgUpdateTime(long userID)
        {
            Entity.Contact contact = null;

            if (userID == RegistrationInfoStore.SelfUserID)
                contact = _selfContact;

            if (contact == null)
            {
                bool existed = _contactStorage.TryGetValue(userID, out contact);
            }

            if (contact == null)
                _virtualContactStorage.TryGetValue(userID, out contact);

            if (contact != null)
            {
                contact.ProfileImgUpdateTime = 0;
                contact.PersistProperties();
            }
        }

        /// <summary>
        /// The catch sets done to true, which repeats the copy, so the loop ends only after a
        /// snapshot of the values completes without throwing. The copy is then sorted ascending by
        /// Order, using the difference cast to int. For example, favourite Order -1 against a group
        /// with Order 3 gives -4, so the favourite group comes first.
        /// </summary>
        internal static List<Model.IGroup> GetAllGroups()
        {
            List<Model.IGroup> groups = null;

            bool done = false;
            do
            {
                done = false;

                try
                {
                    groups = _groupStorage.Values.Select<Entity.Group, Model.IGroup>(g => g).ToList();
                }
                catch
                {
                    done = true;
                }
            } while (done);

            groups.Sort((first, second) => (int)(first.Order - second.Order));

            return groups;
        }

        /// <summary>
        /// Uses the same repeat-until-no-exception copy as GetAllGroups, but without sorting, so
        /// the order follows dictionary enumeration.
        /// </summary>
        internal static List<Model.IContact> GetAllContacts()
        {
            List<Model.IContact> contacts = null;

            bool done = false;
            do
            {
                done = false;

                try
                {
                    contacts = _contactStorage.Values.Select<Entity.Contact, Model.IContact>(c => c).ToList();
                }
                catch
                {
                    done = true;
                }
            } while (done);

            return contacts;
        }

        internal static List<Model.IContact> GetAllVirtualContacts()
        {
            List<Model.IContact> contacts = null;

            bool done = false;
            do
            {
                done = false;

                try
                {
                    contacts = _virtualContactStorage.Values.Select<Entity.Contact, Model.IContact>(c => c).ToList();
                }
                catch
                {
                    done = true;
                }
            } while (done);

            return contacts;
        }

        /// <summary>
        /// The member a room's member list names by the placeholder id 100: the signed-in user.
        /// </summary>
        internal static long MemberID
        {
            get { return RegistrationInfoStore.SelfUserID; }
        }
        
        /// <summary>
        /// The self contact is checked first. Id 0 yields a new Dummy contact on every call, and
        /// that contact is never stored. After that come real and then virtual storage. Only a miss
        /// in all of them reaches the branch below, where id -100 gets a fixed virtual contact
        /// stored for reuse.
        /// </summary>
        internal static Entity.Contact GetContact(long userID, string uri = "", bool bSync = true)
        {
            if (_selfContact != null)
            {
                if (userID == _selfContact._userID)
                    return _selfContact;
            }

            if (userID == 0)
            {
                return Entity.Contact.Create(Enumeration.ContactType.Dummy, userID, uri, "");
            }

            Entity.Contact resultContact = null;

            if (_contactStorage.TryGetValue(userID, out resultContact) == true)
            {
            }
            else if (_virtualContactStorage.TryGetValue(userID, out resultContact) == true)
            {
            }
            else
            {
                if (userID == -100)
                {
                    resultContact = Entity.Contact.Create(Enumeration.ContactType.Virtual, userID, "BririmexBot", "bririmex");
                    _virtualContactStorage[userID] = resultContact;
                    return resultContact;
                }

                // GetProfile runs synchronously first. The re-check looks only in virtual storage,
                // which is where CreateContact(GetProfileResponseEntry) puts a profile for an id
                // held nowhere else. If the contact is still not there, GetProfileFailed is raised
                // and a placeholder virtual contact with the uri is stored and returned.
                if (bSync)
                {
                    SingletonLazy<SquareApiManager>.Instance.GetProfile(userID);

                    Log.AppLog.Debug("GetContact() - Trying...");
                    lock (_contactStorageLock)
                    {
                        if (_virtualContactStorage.TryGetValue(userID, out resultContact) == true)
                        {
                            Log.AppLog.Debug("GetContact() - Request profile Failed and Found in _virtualContactStorage2");
                            return resultContact;
                        }

                        SingletonLazy<SquareApiManager>.Instance.RaiseGetProfileFailed(userID, uri);

                        resultContact = Entity.Contact.Create(Enumeration.ContactType.Virtual, userID, uri, "bririmex");
                        _virtualContactStorage[userID] = resultContact;

                        Log.AppLog.Debug("GroupAndContactStore - Create New VirtualContact: ID={0}", userID);
                        Log.AppLog.Debug("GetContact() - Release");

                        return resultContact;
                    }
                }
                else
                {
                    // Without sync, a placeholder is stored and returned at once, and its profile
                    // is requested on a background task. When that profile arrives through
                    // CreateContact, it merges into this placeholder.
                    resultContact = Entity.Contact.Create(Enumeration.ContactType.Virtual, userID, uri, "");

                    if (resultContact._userID != 0)
                        _virtualContactStorage[resultContact._userID] = resultContact;

                    if ((userID != -100) && (userID != 0))
                    {
                        SquareApiManager.SafeTaskStart(() =>
                        {
                            bool existed = SingletonLazy<SquareApiManager>.Instance.GetProfile(userID);
                        }, TaskCreationOptions.None);
                    }
                }
            }

            return resultContact;
        }

        /// <summary>
        /// One pass under the lock returns stored contacts in input order and collects the misses.
        /// With bSync true, the misses are requested together and then appended after the hits, as
        /// their virtual entries or as new placeholders. For example, ids 5, 9 and 7 with only 9
        /// unknown come back as 5, 7, 9. Ids that are still unfound are reported through
        /// RaiseGetProfileFailedList.
        /// </summary>
        public static IEnumerable<Entity.Contact> GetMultipleContact(IEnumerable<long> userIDs, bool bSync = true, long chatRoomId = 0)
        {
            List<Entity.Contact> contacts = new List<Entity.Contact>();
            List<long> profileList = new List<long>();

            Log.AppLog.Debug("GroupAndContactStore.GetMultipleContact() - Trying...");
            lock (_contactStorageLock)
            {
                foreach (var userID in userIDs)
                {
                    Entity.Contact contact = null;

                    if (_selfContact != null && _selfContact._userID == userID)
                    {
                        contacts.Add(_selfContact);
                    }
                    else if (userID == 0)
                    {
                        // This branch adds the Dummy contact itself and leaves contact null, so
                        // the check after the chain does not add it twice.
                        contacts.Add(Entity.Contact.Create(Enumeration.ContactType.Dummy, userID, "", ""));
                    }
                    else if (_contactStorage.TryGetValue(userID, out contact) == true)
                    {
                    }
                    else if (_virtualContactStorage.TryGetValue(userID, out contact) == true)
                    {
                    }
                    else
                    {
                        if (userID == -100)
                        {
                            contact = Entity.Contact.Create(Enumeration.ContactType.Virtual, userID, "BririmexBot", "");
                            _virtualContactStorage[userID] = contact;
                            contacts.Add(contact);
                            continue;
                        }

                        // With bSync false, the placeholder is stored and added in this pass. Its
                        // id still goes to profileList for the background request, which passes 0
                        // rather than chatRoomId.
                        if (bSync == false)
                        {
                            contact = Entity.Contact.Create(Enumeration.ContactType.Virtual, userID, "", "");
                            _virtualContactStorage[contact._userID] = contact;
                        }

                        profileList.Add(userID);
                    }

                    if (contact != null)
                    {
                        contacts.Add(contact);
                    }
                }
            }

            Log.AppLog.Debug("GroupAndContactStore.GetMultipleContact() - Release");

            if (profileList.Count > 0)
            {
                if (bSync)
                {
                    bool existed = SingletonLazy<SquareApiManager>.Instance.GetMultipleProfile(profileList, chatRoomId);
                    List<long> requestRequiredIDs = new List<long>();

                    Log.AppLog.Debug("GroupAndContactStore.GetMultipleContact() - Trying...");

                    lock (_contactStorageLock)
                    {
                        foreach (long id in profileList)
                        {
                            Entity.Contact c = null;
                            if (_virtualContactStorage.TryGetValue(id, out c) == true)
                            {
                                contacts.Add(c);
                            }
                            else
                            {
                                requestRequiredIDs.Add(id);

                                c = Entity.Contact.Create(Enumeration.ContactType.Virtual, id, string.Empty, "bririmex");
                                _virtualContactStorage[id] = c;

                                Log.AppLog.Debug("GroupAndContactStore - Create New VirtualContact: ID={0}", id);
                                contacts.Add(c);
                            }
                        }
                    }

                    Log.AppLog.Debug("GroupAndContactStore.GetMultipleContact() - Release");

                    if (requestRequiredIDs.Count > 0)
                    {
                        SingletonLazy<SquareApiManager>.Instance.RaiseGetProfileFailedList(requestRequiredIDs);
                    }

                    return contacts;
                }
                else
                {
                    SquareApiManager.SafeTaskStart(() => 
                    {
                        bool existed = SingletonLazy<SquareApiManager>.Instance.GetMultipleProfile(profileList, 0);
                    }, TaskCreationOptions.None);
                }
            }


            return contacts;
        }

        /// <summary>
        /// Follows the same flow as the id overload. Here, Dummy and no-sync placeholders carry the
        /// member's Uri and Name, and profile requests always pass room 0. After a failed sync, the
        /// placeholder takes the member's Uri, but its fourth argument is a fixed string rather
        /// than memberInfo.Name.
        /// </summary>
        internal static IEnumerable<Model.IContact> GetMultipleContact(IEnumerable<SessionMemberInfo> memberInfos, bool bSync = true)
        {
            List<Model.IContact> contacts = new List<Model.IContact>();
            List<SessionMemberInfo> profileList = new List<SessionMemberInfo>();


            Log.AppLog.Debug("GroupAndContactStore.GetMultipleContact(IEnumerable<SessionMemberInfo> memberInfos, bool bSync) - Trying...");

            lock (_contactStorageLock)
            {
                foreach (var memberInfo in memberInfos)
                {
                    Entity.Contact contact = null;

                    if (_selfContact != null)
                    {
                        if (_selfContact._userID == memberInfo.UserID)
                        {
                            contacts.Add(_selfContact);
                            continue;
                        }
                    }

                    if (memberInfo.UserID == 0)
                    {
                        contacts.Add(Entity.Contact.Create(Enumeration.ContactType.Dummy, memberInfo.UserID, memberInfo.Uri, memberInfo.Name));
                    }
                    else if (_contactStorage.TryGetValue(memberInfo.UserID, out contact) == true)
                    {
                    }
                    else if (_virtualContactStorage.TryGetValue(memberInfo.UserID, out contact) == true)
                    {
                    }
                    else
                    {
                        if (memberInfo.UserID == -100)
                        {
                            contact = Entity.Contact.Create(Enumeration.ContactType.Virtual, memberInfo.UserID, "BririmexBot", "bririmex");
                            _virtualContactStorage[memberInfo.UserID] = contact;
                            contacts.Add(contact);
                            continue;
                        }

                        if (bSync == false)
                        {
                            contact = Entity.Contact.Create(Enumeration.ContactType.Virtual, memberInfo.UserID, memberInfo.Uri, memberInfo.Name);
                            _virtualContactStorage[contact._userID] = contact;
                        }

                        profileList.Add(memberInfo);
                    }

                    if (contact != null)
                    {
                        contacts.Add(contact);
                    }
                }
            }

            Log.AppLog.Debug("GroupAndContactStore.GetMultipleContact(IEnumerable<SessionMemberInfo> memberInfos, bool bSync) - Release");


            if (profileList.Count > 0)
            {
                if (bSync)
                {
                    bool existed = SingletonLazy<SquareApiManager>.Instance.GetMultipleProfile(profileList.Select(p => p.UserID).ToList(), 0);
                    List<long> requestRequiredIDs = new List<long>();

                    Log.AppLog.Debug("GroupAndContactStore.GetMultipleContact(IEnumerable<SessionMemberInfo> memberInfos, bool bSync) - Trying...");

                    lock (_contactStorageLock)
                    {
                        foreach (var memberInfo in profileList)
                        {
                            Entity.Contact c = null;
                            if (_virtualContactStorage.TryGetValue(memberInfo.UserID, out c) == true)
                            {
                                contacts.Add(c);
                            }
                            else
                            {
                                requestRequiredIDs.Add(memberInfo.UserID);

                                c = Entity.Contact.Create(Enumeration.ContactType.Virtual, memberInfo.UserID, memberInfo.Uri, "bririmex");
                                _virtualContactStorage[memberInfo.UserID] = c;

                                Log.AppLog.Debug("GroupAndContactStore - Create New VirtualContact: ID={0}", memberInfo.UserID);
                                contacts.Add(c);
                            }
                        }
                    }

                    Log.AppLog.Debug("GroupAndContactStore.GetMultipleContact(IEnumerable<SessionMemberInfo> memberInfos, bool bSync) - Release");

                    if (requestRequiredIDs.Count > 0)
                    {
                        SingletonLazy<SquareApiManager>.Instance.RaiseGetProfileFailedList(requestRequiredIDs);
                    }

                    return contacts;
                }
                else
                {
                    // The ids are copied into a finished list before the task starts, so the
                    // background request sees exactly the ids collected in this call.
                    List<long> userIDs = (from p in profileList select p.UserID).ToList();
                    SquareApiManager.SafeTaskStart(() =>
                    {
                        bool existed = SingletonLazy<SquareApiManager>.Instance.GetMultipleProfile(userIDs, 0);
                    }, TaskCreationOptions.None);
                }
            }


            return contacts;
        }

        /// <summary>
        /// Matches the self Uri first, then the first real contact with that Uri, then the first
        /// virtual one, each in enumeration order. FirstOrDefault over long gives 0 when nothing
        /// matches, so 0 means not found. A failed enumeration resets userID and repeats the scan.
        /// </summary>
        public static long GetContactID(string uri)
        {
            if (_selfContact != null)
            {
                if (uri == _selfContact.Uri)
                {
                    return _selfContact._userID;
                }
            }

            long userID = 0;

            bool done = false;
            do
            {
                done = false;

                try
                {
                    userID = (from c in _contactStorage.Values
                              where c.Uri == uri
                              select c._userID).FirstOrDefault();

                    if (userID == 0)
                    {
                        userID = (from c in _virtualContactStorage.Values
                                  where c.Uri == uri
                                  select c._userID).FirstOrDefault();
                    }
                }
                catch
                {
                    userID = 0;
                    done = true;
                }
            } while (done);

            return userID;
        }
        #endregion

        #region Group
        /// <summary>
        /// Follows the same format as ContactStorageToString: one line per group, trimmed, or a
        /// fixed message when the store is empty.
        /// </summary>
        public static string GroupStorageToString()
        {
            if (_groupStorage.Count == 0)
                return "Group storage is empty.\r\n";

            StringBuilder sb = new StringBuilder();
            foreach (var kv in _groupStorage.Values)
            {
                sb.AppendFormat("{0}", kv.ToString()).AppendLine();
            }

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Returns the first group whose Name equals groupName exactly, in enumeration order, or
        /// null. An exception during enumeration restarts the scan from the beginning.
        /// </summary>
        internal static Entity.Group GetGroup(string groupName)
        {
            bool done = false;
            do
            {
                done = false;
                try
                {
                    foreach (var kv in _groupStorage.Values)
                    {
                        if (kv.Name == groupName)
                            return kv;
                    }
                }
                catch
                {
                    done = true;
                }
            } while (done);

            return null;
        }

        /// <summary>
        /// Plain indexer read, so an unknown id behaves as PersistanceConcurrentDictionary's
        /// indexer does.
        /// </summary>
        internal static Entity.Group GetGroup(long groupID)
        {
            return _groupStorage[groupID];
        }
        #endregion

        /// <summary>
        /// True only for membership in real storage. A contact held only in virtual or self storage
        /// gives false.
        /// </summary>
        internal static bool IsRealContact(Model.IContact c)
        {
            return _contactStorage.ContainsKey((c as Entity.Contact)._userID);
        }

        internal static bool IsRealContact(long userID)
        {
            return _contactStorage.ContainsKey(userID);
        }

        /// <summary>
        /// Runs at the end of each Save. When no stored group carries StringTable.OtherGroupName,
        /// creation is requested through SquareApiManager.AddGroup. That result comes back through
        /// the normal add-group path, not here.
        /// </summary>
        internal static void MakeOtherContactsGroup()
        {
            Log.AppLog.Debug("GroupAndContactStore.MakeOtherContactsGroup() - Trying...");
            Entity.Group otherGroup = null;
            lock (_groupStorageLock)
            {
                otherGroup = _groupStorage.Values.FirstOrDefault(g => g.Name == StringTable.OtherGroupName);
            }
            Log.AppLog.Debug("GroupAndContactStore.MakeOtherContactsGroup() - Release");

            if (otherGroup == null)
            {
                SingletonLazy<SquareApiManager>.Instance.AddGroup(StringTable.OtherGroupName);
            }
        }

        /// <summary>
        /// Reads the group by indexer, sets the name, persists it and fires NameChanged. No lock is
        /// taken, and no duplicate-name check is made.
        /// </summary>
        internal static void ModifyGroupName(long groupID, string newName)
        {
            Entity.Group group = _groupStorage[groupID];

            group.Name = newName;

            group.PersistProperties();

            group.FireGroupPropertyUpdated(Enumeration.GroupPropertyUpdatedField.NameChanged, newName, true);
        }

        /// <summary>
        /// Only locally stored groups whose Order actually differs are updated, persisted and
        /// announced with the new order as text. Unknown ids are logged and skipped. The collected
        /// lines for every found entry are logged once at the end.
        /// </summary>
        internal static void ModifyGroupOrder(ModifyGroupOrderResponseEntry entry)
        {
            Log.AppLog.Info("GroupAndContactStore.ModifyGroupOrder() - Start");
            StringBuilder sb = new StringBuilder();

            foreach (var newGroupOrder in entry.GroupList)
            {
                Entity.Group group = null;
                if (_groupStorage.TryGetValue(newGroupOrder.GroupID, out group))
                {
                    sb.AppendFormat("group.ID = {0}, group.Name = {1}, group.Order = {2}", newGroupOrder.GroupID, newGroupOrder.GroupName, newGroupOrder.Order).AppendLine();

                    if (group.Order != newGroupOrder.Order)
                    {
                        group.Order = newGroupOrder.Order;
                        group.PersistProperties();

                        group.FireGroupPropertyUpdated(Enumeration.GroupPropertyUpdatedField.OrderChanged, group.Order.ToString(), true);
                    }
                }
                else
                {
                    Log.AppLog.Debug("GroupAndContactStore.ModifyGroupOrder() - Group({0}, {1}) not found.", newGroupOrder.GroupName, newGroupOrder.GroupID, newGroupOrder.Order);
                }
            }

            Log.AppLog.Debug(sb.ToString());
        }

        /// <summary>
        /// Both groups are read by indexer before any change. Only real contacts named in userIDs
        /// move. Each is unlinked from the source and linked to the target on the contact side and
        /// persisted. The group lists are updated after it, and both groups are persisted once at
        /// the end.
        /// </summary>
        internal static void MoveContactToGroup(long fromGroupID, long toGroupID, IEnumerable<long> userIDs)
        {
            Entity.Group fromGroup = _groupStorage[fromGroupID];
            Entity.Group toGroup = _groupStorage[toGroupID];
            List<Entity.Contact> contacts;

            Log.AppLog.Debug("GroupAndContactStore.MoveContactToGroup() - Trying...");

            lock (_contactStorageLock)
            {
                contacts = _contactStorage.Where(kv => userIDs.Contains(kv.Key)).Select(kv => kv.Value).ToList();
            }

            Log.AppLog.Debug("GroupAndContactStore.MoveContactToGroup() - Release");

            foreach (var c in contacts)
            {
                c.RemoveGroup(fromGroup);
                c.AddGroup(toGroup);
                c.PersistProperties();

                fromGroup.RemoveContact(c);
                bool existed = toGroup.AddContact(c);
            }

            fromGroup.PersistProperties();
            toGroup.PersistProperties();
        }


        /// <summary>
        /// Applies a full contact-and-group sync. First a best-effort diagnostic log is written,
        /// then the method stops if SquareApiManager.CurrentState is 0 or the sync was cancelled.
        /// Under _saveLock, real contacts are diffed and merged, then groups are diffed and merged.
        /// Every contact's memberships are rebuilt from the response, every group's contact list is
        /// rebuilt from the contacts, and ungrouped contacts are deleted. Finally syncTime is
        /// recorded and the other-contacts group is ensured.
        /// </summary>
        internal override void Save(HttpResponseEntry.GetGroupAndContactListResponseEntry resultEntry)
        {
            // A null result becomes an empty entry, and the save still runs. Diffing against empty
            // lists then deletes every real contact and every group except ids 0 and -1.
            if (resultEntry == null)
            {
                resultEntry = new GetGroupAndContactListResponseEntry();
            }
            else
            {
                // This block only logs, and its empty catch means any failure here, such as a null
                // ContactList in the Where below, skips the rest of the logging without stopping
                // the save.
                try
                {
                    List<GetGroupAndContactListResponseEntry.InternalContact> blockList = resultEntry.ContactList.Where(c => c.UserStatusCode == UserStatusCode.Resignation).ToList();

                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("GroupAndContactStore.Save() - BlockList.Count = {0}, Result.Users.Count = {1}, Result.BlockedList.Count = {2}",
                                    resultEntry.ContactList == null ? 0 : resultEntry.ContactList.Count(),
                                    blockList.Count(),
                                    resultEntry.GroupList == null ? 0 : resultEntry.GroupList.Count()).AppendLine();

                    if (resultEntry.GroupList != null)
                    {
                        foreach (var group in resultEntry.GroupList)
                        {
                            sb.AppendFormat("group = {0}, Order = {1}, member = {2}, group.ID = {3}",
                                                group.GroupName,
                                                group.Order,
                                                (group.UserIds == null) ? 0 : group.UserIds.Distinct().Count(),
                                                group.GroupId).AppendLine();
                        }
                    }

                    Log.AppLog.Debug(sb.ToString());

                    if (resultEntry.GroupList != null)
                    {
                        foreach (var group in resultEntry.GroupList)
                        {
                            // Group.Contacts is a list of user ids. The server list and the local
                            // list are compared by count only. A larger server list logs the ids
                            // it adds, a smaller one logs the ids it drops, and equal counts log
                            // nothing even when the members differ.
                            if ((group.UserIds != null) && _groupStorage.ContainsKey(group.GroupId))
                            {
                                int cnt1 = group.UserIds.Count;
                                int cnt2 = _groupStorage[group.GroupId].Contacts.Count;

                                if (cnt1 > cnt2)
                                {
                                    List<long> deleted = _groupStorage[group.GroupId].Contacts;
                                    var added = group.UserIds.Except(deleted);
                                    sb.Length = 0;
                                    sb.AppendFormat("Group({0}) Add...", group.GroupName);

                                    foreach (var userID in added)
                                    {
                                        sb.AppendFormat("{0}, ", userID);
                                    }

                                    Log.AppLog.Debug(sb.ToString());
                                }
                                else if (cnt1 < cnt2)
                                {
                                    var removed = _groupStorage[group.GroupId].Contacts.Except(group.UserIds);
                                    sb.Length = 0;
                                    sb.AppendFormat("Group({0}) remove...", group.GroupName);

                                    foreach (var userID in removed)
                                    {
                                        sb.AppendFormat("{0},", userID);
                                    }

                                    Log.AppLog.Debug(sb.ToString());
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // Returns before any lock or change, leaving storage and syncTime as they were.
            if (SquareApiManager.CurrentState == 0)
                return;

            CancellationToken token = SingletonLazy<SquareApiManager>.Instance.CancellationToken;
            // A cancelled token throws OperationCanceledException out of Save before anything has
            // been stored.
            token.ThrowIfCancellationRequested();

            lock (_saveLock)
            {
                var users = (resultEntry.ContactList ?? new List<GetGroupAndContactListResponseEntry.InternalContact>());

                var groups = (resultEntry.GroupList ?? new List<GetGroupAndContactListResponseEntry.InternalGroup>());

                // Users with Resignation status are deleted through
                // SquareApiManager.DeleteContact. They are also excluded from newContacts below,
                // so any still stored falls into the deleting set as well.
                List<long> blockedUserIDs = users.Where(c => c.UserStatusCode == UserStatusCode.Resignation)
                                                .Select(c => c.UserId).ToList();

                if (blockedUserIDs.Count > 0)
                    SingletonLazy<SquareApiManager>.Instance.DeleteContact(blockedUserIDs);

                var newContacts = users.Where(c => c.UserId != RegistrationInfoStore.SelfUserID && c.UserStatusCode != UserStatusCode.Resignation)
                                   .Select(c => Entity.Contact.Create(c)).ToList();

                var comparer = new Entity.Contact.Comparer();

                List<Entity.Contact> changedContacts = new List<Entity.Contact>();

                List<Entity.Contact> adding, deleting, modifying;

                Log.AppLog.Debug("GroupAndContactStore.Save()3 - Trying...");

                lock (_contactStorageLock)
                {
                    // The sets are computed with Contact.Comparer. For example, if stored contacts
                    // A and B meet response contacts B and C, C is added, A is deleted and B is
                    // modified. Modified contacts are merged into the stored object, so objects
                    // already held by groups and callers remain the ones in storage.
                    adding = newContacts.Except(_contactStorage.Values, comparer).ToList();
                    deleting = _contactStorage.Values.Except(newContacts, comparer).ToList();
                    modifying = newContacts.Intersect(_contactStorage.Values, comparer).ToList();

                    Log.AppLog.Debug("GroupAndContactStore.Save()3 - OK");

                    // New contacts are stored with no group links. Their memberships are set in
                    // the rebuild after the group diff.
                    foreach (var a in adding)
                    {
                        _contactStorage[a._userID] = a;
                        a.NotifyProfileImageUpdated();
                    }

                    Log.AppLog.Debug("GroupAndContactStore.Save()3 - adding for loop done");

                    // Deleted contacts leave storage here. They drop out of group lists when each
                    // group's contacts are rebuilt from storage further down.
                    foreach (var d in deleting)
                    {
                        bool existed = _contactStorage.Remove(d._userID);
                    }

                    Log.AppLog.Debug("GroupAndContactStore.Save()3 - deleting for loop done, modifying = {0}", modifying.Count);

                    int count = 0;
                    foreach (var m in modifying)
                    {
                        Entity.Contact existed = _contactStorage[m._userID];

                        Enumeration.ContactModifiedField rc = existed.MergeInfo(m);

                        existed.PersistProperties();

                        existed.NotifyProfileImageUpdated();

                        if (rc != Enumeration.ContactModifiedField.NotModified)
                        {
                            changedContacts.Add(existed);
                        }

                        count++;
                        Log.AppLog.Debug("GroupAndContactStore.Save()3 - {0}/{1}", count, modifying.Count);
                    }
                }

                Log.AppLog.Debug("GroupAndContactStore.Save() - FireContactPropertyUpdated");
                // Property events fire after the contact lock is released and before any group
                // work starts.
                if (changedContacts.Count > 0)
                {
                    foreach (var c in changedContacts)
                    {
                        c.FireContactPropertyUpdated(c._modifiedField, null, true);
                    }
                }

                List<Entity.Group> groupsNeedNotificate = new List<Entity.Group>();

                int changedCount = 0;

                List<Entity.Group> deletingGroups, addingGroups, modifyingGroups;
                Log.AppLog.Debug("GroupAndContactStore.Save() - Trying...");

                lock (_groupStorageLock)
                {
                    var newGroups = groups.Select(g => Entity.Group.Create(g)).ToList();

                    var groupComparer = new Entity.Group.Comparer();

                    addingGroups = newGroups.Except(_groupStorage.Values, groupComparer).ToList();
                    // Groups 0 and -1 are never in the server list, so they are filtered out of
                    // the deleting set and survive every sync. Each remaining deletion is mapped
                    // back to the stored instance by id.
                    deletingGroups = _groupStorage.Values.Except(newGroups, groupComparer)
                                                         .Where(g => (g._groupID != 0) && (g._groupID != -1))
                                                         .Select(g => _groupStorage[g._groupID]).ToList();
                    modifyingGroups = newGroups.Intersect(_groupStorage.Values, groupComparer).ToList();

                    // Counts name clashes before storage changes. For example, stored group "Work"
                    // with id 4, replaced in the response by "Work" with id 9, adds 1 here because
                    // a kept group shares the added name. A rename onto an existing name adds to
                    // the count below.
                    changedCount += _groupStorage.Values.Except(addingGroups, groupComparer)
                                                        .Select(localGroup => localGroup.Name)
                                                        .Intersect(addingGroups.Select(addedGroup => addedGroup.Name)).Count();

                    changedCount += _groupStorage.Values.Except(deletingGroups, groupComparer)
                                                        .Select(localGroup => localGroup.Name)
                                                        .Intersect(deletingGroups.Select(removedGroup => removedGroup.Name)).Count();

                    foreach (var g in addingGroups)
                    {
                        _groupStorage[g._groupID] = g;
                    }

                    foreach (var d in deletingGroups)
                    {
                        bool existed = _groupStorage.Remove(d._groupID);
                    }

                    // MergeInfo writes into the stored group. Only groups whose merge reports a
                    // change are persisted and queued for notification.
                    foreach (var m in modifyingGroups)
                    {
                        Entity.Group modifiedGroup = _groupStorage[m._groupID];
                        Enumeration.GroupPropertyUpdatedField rc = modifiedGroup.MergeInfo(m);

                        if (rc == Enumeration.GroupPropertyUpdatedField.NameChanged)
                        {
                            changedCount += _groupStorage.Values.Count(localGroup => (localGroup._groupID != modifiedGroup._groupID) && (localGroup.Name == modifiedGroup.Name));
                        }

                        if (rc != Enumeration.GroupPropertyUpdatedField.NotModified)
                        {
                            groupsNeedNotificate.Add(modifiedGroup);
                            modifiedGroup.PersistProperties();
                        }
                    }
                }

                // Any name clash replaces all per-group events with a single RaiseRefreshed2. On
                // the other path, removals fire first, then additions, then name and order
                // changes. _modifiedField is cleared only after its events fire on that path.
                if (changedCount > 0)
                {
                    SquareApiManager.RaiseRefreshed2();
                }
                else
                {
                    Log.AppLog.Debug("GroupAndContactStore.Save() - Fire GroupPropertyUpdated");

                    foreach (var g in deletingGroups)
                        SquareApiManager.RaiseGroupRemoved(g, g.Name, true);

                    foreach (var g in addingGroups)
                        SquareApiManager.RaiseGroupAdded(g, g.Name, true);

                    if (groupsNeedNotificate.Count > 0)
                    {
                        foreach (var g in groupsNeedNotificate)
                        {
                            if ((g._modifiedField & Enumeration.GroupPropertyUpdatedField.NameChanged) == Enumeration.GroupPropertyUpdatedField.NameChanged)
                            {
                                g.FireGroupPropertyUpdated(Enumeration.GroupPropertyUpdatedField.NameChanged, g.Name, true);
                            }

                            if ((g._modifiedField & Enumeration.GroupPropertyUpdatedField.OrderChanged) == Enumeration.GroupPropertyUpdatedField.OrderChanged)
                            {
                                g.FireGroupPropertyUpdated(Enumeration.GroupPropertyUpdatedField.OrderChanged, g.Order.ToString(), true);
                            }

                            g._modifiedField = Enumeration.GroupPropertyUpdatedField.NotModified;
                        }
                    }
                }

                Log.AppLog.Debug("GroupAndContactStore.Save() - Release");

                List<Entity.Contact> contacts;
                lock (_contactStorageLock)
                {
                    // Snapshot of all real contacts after the diff. It drives the membership
                    // rebuild and the final ungrouped-contact cleanup.
                    contacts = _contactStorage.Values.ToList();
                }

                Log.AppLog.Debug("GroupAndContactStore.Save() - FavoriteGroup adding");

                // Each contact's group set is replaced by: the all group, the favourite group when
                // flagged, and every response group whose UserIds contain it. For example,
                // favourite contact 42 listed in group 7 ends with all, favourite and 7. The
                // favourite group's own list is updated here too, and a failure on one contact is
                // swallowed so the rest still run.
                foreach (var c in contacts)
                {
                    List<Entity.Group> addGroups = new List<Entity.Group>();
                    addGroups.Add(_allGroup);

                    try
                    {
                        if (c._isFavorite)
                        {
                            addGroups.Add(_favoriteGroup);
                            bool existed = _favoriteGroup.AddContact(c);
                        }
                        else
                        {
                            _favoriteGroup.RemoveContact(c);
                        }

                        addGroups.AddRange(groups.Where(g => ((g.UserIds != null) && (g.UserIds.Contains(c._userID)))).Select(g => _groupStorage[g.GroupId]));

                        c.UpdateGroups(addGroups);
                        c.PersistProperties();

                        bool existed2 = _allGroup.AddContact(c);
                    }
                    catch
                    {
                    }
                }

                Log.AppLog.Debug("GroupAndContactStore.Save() - FavoriteGroup adding done");

                List<Entity.Group> currentGroups;
                lock (_groupStorageLock)
                {
                    currentGroups = _groupStorage.Values.ToList();
                }

                Log.AppLog.Debug("GroupAndContactStore.Save() - GroupStorage updating");

                // Each group's contact list is rebuilt from real storage using InGroup, so the
                // group side mirrors the memberships just set, and contacts deleted earlier drop
                // out. The storage read here takes no lock.
                foreach (var g in currentGroups)
                {
                    var validContact = _contactStorage.Values.Where(c => c.InGroup(g)).ToList();

                    g.UpdateContacts(validContact);
                    g.PersistProperties();
                }

                DeleteContactNotInGroup(contacts);

                // syncTime changes only when a run reaches this point. Runs stopped by state or
                // cancellation leave the previous value.
                syncTime = resultEntry.SyncTime.ToString();
                MakeOtherContactsGroup();
            }
        }
    }
}

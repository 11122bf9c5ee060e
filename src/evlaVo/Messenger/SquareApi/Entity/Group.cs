/*
 * Models one contact group in the messenger. Name, order, type and ID are change-notifying
 * properties marked for persistence. Members live in an observable collection of Contact objects,
 * guarded by a lock. Every add or remove on that collection runs OnContactCollectionChanged, which
 * raises per-contact events and then a "Contacts" property change. The IGroup add, remove and
 * rename calls hand the work to SquareApiManager. Static Create factories build groups from server
 * response entries, and MergeInfo copies name and order across, returning flags for what changed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Collections.Specialized;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Model;
using System.Linq;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.Entity
{
    internal class Group : NotifyPropertyChangedImpl, IGroup
    {
        /// <summary>
        /// Same value as DUMMY_GROUP_ID (both 0), so a group made from a null response entry takes
        /// the DUMMY branch in OnContactCollectionChanged.
        /// </summary>
        internal const long DEFAULT_GROUP_ID = 0;
        internal const String DEFAULT_GROUP_NAME = "~#^&$~";

        internal const long PINNED_CONTACTS_GROUP_ID = -1;
        internal const String PINNED_CONTACTS_GROUP_NAME = "$PINNEDCONTACTS$";

        internal const String FIXED_GROUP_NAME_PROFILE = "$$Profile$$";
        internal const String FIXED_GROUP_NAME_OTHERCONTACTS = "$OTHERCONTACTS$";

        internal const long DUMMY_GROUP_ID = 0;
        internal long _groupID;

        private String _name = string.Empty;
        private String _oldName = string.Empty;
        private String _type = "CONTACTS";
        private long _order;

        /// <summary>
        /// Inside this class it is written only by MergeInfo(Group), which stores the flags of its
        /// last merge here.
        /// </summary>
        internal GroupPropertyUpdatedField _modifiedField;

        /// <summary>
        /// The add accessor removes the delegate before adding it, so subscribing the same handler
        /// twice still leaves one subscription and one call per event; removing a handler that is
        /// not subscribed does nothing.
        /// </summary>
        event GroupPropertyUpdatedEventHandler IGroup.GroupPropertyUpdated
        {
            add
            {
                this._groupPropertyUpdated -= value;
                this._groupPropertyUpdated += value;
            }
            remove
            {
                this._groupPropertyUpdated -= value;
            }
        }

        /// <summary>
        /// Taken by every member that enumerates or changes _contacts except HasContact, so
        /// snapshots and edits do not interleave.
        /// </summary>
        private readonly Object _contactsLock = new Object();

        private ObservableCollection<Contact> _contacts = new ObservableCollection<Contact>();

        /// <summary>
        /// Private, so groups are built only through the Create factories; the subscription means
        /// each Add or Remove on _contacts synchronously raises group events on the calling thread.
        /// </summary>
        private Group(long grouID)
        {
            GroupID = grouID;
            _contacts.CollectionChanged += this.OnContactCollectionChanged;
        }

        void IGroup.AddContactToGroup(IContact contact)
        {
            SquareApiManager.Instance.AddSingleContactToGroup(contact, this, true);
        }

        void IGroup.RemoveContactFromGroup(IContact contact)
        {
            SquareApiManager.Instance.RemoveContactFromGroup(contact, this);
        }

        void IGroup.RenameGroup(String newName)
        {
            SquareApiManager.Instance.RenameGroup(this, newName);
        }

        /// <summary>
        /// Returns a new list of the contacts' local names, so the caller can iterate it without
        /// the lock, and editing it does not change the group.
        /// </summary>
        List<string> IGroup.Contacts
        {
            get
            {
                AppLog.Debug("+IGroup.Contacts");
                lock (_contactsLock)
                {
                    // ToList runs inside the lock so enumeration finishes before another thread
                    // can modify the collection.
                    List<string> list = _contacts.Select(c => c._localName).ToList<string>();
                    AppLog.Debug("-IGroup.Contacts");
                    return list;
                }
            }
        }

        List<IContact> IGroup.IContacts
        {
            get
            {
                AppLog.Debug("+IGroup.IContacts");
                lock (_contactsLock)
                {
                    List<IContact> list = _contacts.Select(c => (IContact)c).ToList<IContact>();
                    AppLog.Debug("-IGroup.IContacts");
                    return list;
                }
            }
        }

        /// <summary>
        /// Defaults to "CONTACTS" and raises PropertyChanged only when the value actually differs.
        /// </summary>
        [PersistanceProperty("Type")]
        public String Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Type"));
                }
            }
        }

        [PersistanceProperty("OldName")]
        public String OldName
        {
            get { return _oldName; }
            // Unlike the other setters, this raises PropertyChanged even when the value is
            // unchanged.
            set
            {
                _oldName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("OldName"));
            }
        }

        [PersistanceProperty("Name")]
        public String Name
        {
            get { return _name; }
            // Saves the previous name into the field, not through OldName, so no OldName
            // notification fires; renaming "A" to "B" leaves OldName "A", and setting "B" again
            // changes nothing.
            set
            {
                if (_name != value)
                {
                    _oldName = _name;
                    _name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Name"));
                }
            }
        }

        /// <summary>
        /// Marked as the persistence key; the Comparer below also uses this ID alone for group
        /// equality.
        /// </summary>
        [PersistanceProperty("GroupID", IsKey = true)]
        public long GroupID
        {
            get { return _groupID; }
            set
            {
                if (_groupID != value)
                {
                    _groupID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("GroupID"));
                }
            }
        }
        [PersistanceProperty("Order")]
        public long Order
        {
            get { return _order; }
            set
            {
                if (_order != value)
                {
                    _order = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Order"));
                }
            }
        }

        /// <summary>
        /// Persisted as a JSON list of user IDs in collection order; contacts with UserID 5 then 9
        /// give [5, 9]. There is no setter, so this property cannot refill membership.
        /// </summary>
        [PersistanceProperty("Contacts", typeof(JsonPersistanceSerializer<List<long>>))]
        public List<long> Contacts
        {
            get
            {
                AppLog.Debug("+get Contacts");
                lock (_contactsLock)
                {
                    List<long> list = _contacts.Select(c => c.UserID).ToList<long>();

                    AppLog.Debug("-get Contacts");
                    return list;
                }
            }
        }

        /// <summary>
        /// Returns false without side effects when Contains (Contact's equality) finds it already
        /// present; otherwise the Add raises the collection events inside the lock before relation
        /// management runs.
        /// </summary>
        internal bool AddContact(Contact contact)
        {
            AppLog.Debug("+Contact(Group) AddContact");
            lock (_contactsLock)
            {
                if (_contacts.Contains(contact))
                {
                    AppLog.Debug("-Contact(Group) AddContact - group already has contact");
                    return false;
                }

                _contacts.Add(contact);
                SquareApiManager.Instance.DoRelationManagementForGroupContac(this, contact,ContactModifiedField.AddedToGroup);
                AppLog.Debug("-Contact(Group) AddContact");
                return true;
            }
        }

        /// <summary>
        /// Reads without taking _contactsLock; any exception from the search sets retry and the
        /// lookup runs again, so the loop ends only by returning a result from the try block.
        /// </summary>
        internal bool HasContact(long userID)
        {
            bool retry;
            do
            {
                retry = false;
                try
                {
                    Contact list = this._contacts.FirstOrDefault(c => c._userID == userID);
                    return list != null;
                }
                catch
                {
                    retry = true;
                }
            } while (retry);

            return false;
        }

        /// <summary>
        /// Removing a contact that is absent raises no collection event, but OnContactGroupUpdated
        /// is still called for it.
        /// </summary>
        internal void RemoveContact(Contact contact)
        {
            AppLog.Debug("+Contact(Group) RemoveContact");
            lock (_contactsLock)
            {
                _contacts.Remove(contact);
                SquareApiManager.Instance.OnContactGroupUpdated(this, contact,ContactModifiedField.RemovedFromGroup);
            }
            AppLog.Debug("-Contact(Group) RemoveContact");
        }

        /// <summary>
        /// Set difference by Contact equality: current {A,B} and new {B,C} give removeList {A} and
        /// addList {C}, with additions applied before removals. Unlike AddContact and
        /// RemoveContact, no SquareApiManager relation call is made.
        /// </summary>
        internal void UpdateContacts(List<Contact> newContacts)
        {
            AppLog.Debug("+Contact(Group) UpdateContacts");
            lock (_contactsLock)
            {
                // Both lists are materialised before the collection is edited, because Except is
                // lazy and the loops below change _contacts.
                List<Contact> removeList = this._contacts.Except(newContacts).ToList();
                List<Contact> addList = newContacts.Except(this._contacts).ToList();

                foreach (Contact contact in addList)
                {
                    _contacts.Add(contact);
                }

                foreach (Contact contact in removeList)
                {
                    _contacts.Remove(contact);
                }
            }
            AppLog.Debug("-Contact(Group) RemoveContact");
        }

        /// <summary>
        /// Clear raises a Reset action, which OnContactCollectionChanged ignores, so no per-contact
        /// removal events and no "Contacts" property change follow.
        /// </summary>
        internal void ClearContacts()
        {
            AppLog.Debug("+Contact(Group) ClearContacts");
            lock (_contactsLock)
            {
                _contacts.Clear();
            }
            AppLog.Debug("-Contact(Group) ClearContacts");
        }

        /// <summary>
        /// Leaves _contacts itself untouched; each member drops this group from its own side and
        /// persists that change.
        /// </summary>
        internal void RemoveSelfFromContacts()
        {
            AppLog.Debug("+Contact(Group) RemoveSelfFromContacts");
            lock (_contactsLock)
            {
                foreach (Contact c in this._contacts)
                {
                    c.RemoveGroup(this);
                    c.PersistProperties();
                }
            }
            AppLog.Debug("-Contact(Group) RemoveSelfFromContacts");
        }

        /// <summary>
        /// 그룹 소속이 하나도 없는 연락처는 삭제
        /// </summary>
        internal void DeleteContactsNotInGroup()
        {
            // User IDs are gathered under the lock, and the delete request is made after releasing
            // it; an empty list is still passed on when no member qualifies.
            var list = new List<long>();
            AppLog.Debug("+Contact(Group) DeleteContactsNotInGroup");
            lock (this._contactsLock)
            {
                foreach (Contact c in this._contacts)
                {
                    if (c.NotInAnyGroup)
                    {
                        list.Add(c._userID);
                    }
                }
            }
            AppLog.Debug("-Contact(Group) DeleteContactsNotInGroup");

            bool result = SquareApiManager.Instance.DeleteContact(list);
        }

        /// <summary>
        /// Setting Name through the property moves the empty initial name into OldName and raises a
        /// Name change on the new object.
        /// </summary>
        internal static Group Create(long groupID, String groupName)
        {
            Group grp = new Group(groupID);
            grp.Name = groupName;
            return grp;
        }

        /// <summary>
        /// A null entry yields a group with ID 0, empty name and order 0; otherwise the ID check in
        /// MergeInfo always passes, since the group was built with entry.GroupId.
        /// </summary>
        internal static Group Create(GetGroupAndContactListResponseEntry.InternalGroup entry)
        {
            if (null == entry)
            {
                return new Group(Group.DEFAULT_GROUP_ID);
            }
            Group newGroup = new Group(entry.GroupId);
            newGroup.MergeInfo(entry);
            return newGroup;
        }

        /// <summary>
        /// Same as the overload above, but this MergeInfo overload does not compare IDs.
        /// </summary>
        internal static Group Create(MakeGroupResponseEntry.InternalGroup entry)
        {
            if (null == entry)
            {
                return new Group(Group.DEFAULT_GROUP_ID);
            }

            Group newGroup = new Group(entry.GroupId);
            newGroup.MergeInfo(entry);
            return newGroup;
        }

        /// <summary>
        /// Event args carry the current Name, and the string value is placed by field. OrderChanged
        /// parses it as Int64 ("3" gives 3), so a non-numeric value throws before any handler runs.
        /// Fields outside the switch carry only UpdateField. Local subscribers are invoked first,
        /// then the manager-wide notification.
        /// </summary>
        internal void FireGroupPropertyUpdated(GroupPropertyUpdatedField updatedField, String value, bool success)
        {
            GroupEventHandlerArgs args = new GroupEventHandlerArgs(this, this.Name, success);

            args.UpdateField = updatedField;

            switch (updatedField)
            {
                case GroupPropertyUpdatedField.ContactAdded:
                    args.AddedContact = value;
                    break;
                case GroupPropertyUpdatedField.ContactRemoved:
                    args.RemovedContact = value;
                    break;
                case GroupPropertyUpdatedField.OrderChanged:
                    args.Order = Int64.Parse(value);
                    break;
                case GroupPropertyUpdatedField.NameChanged:
                    args.NewName = value;
                    break;
                case GroupPropertyUpdatedField.ExtensionChanged:
                    args.Extension = value;
                    break;
                case GroupPropertyUpdatedField.ExternalUriChanged:
                    args.ExternalUri = value;
                    break;
            }

            DelegateExpansion.CrossInvoke(_groupPropertyUpdated, this, args, false);
            SquareApiManager.RaiseGroupPropertyUpdated(this, updatedField, value, success);
        }

        private event GroupPropertyUpdatedEventHandler _groupPropertyUpdated;

        /// <summary>
        /// Flags combine with |=; when the name matches and order goes from 2 to 5, only
        /// OrderChanged is returned. The setters raise their own PropertyChanged as values are
        /// copied.
        /// </summary>
        private GroupPropertyUpdatedField MergeInfo(MakeGroupResponseEntry.InternalGroup entry)
        {
            GroupPropertyUpdatedField modifiedField = GroupPropertyUpdatedField.NotModified;

            if (this.Name != entry.GroupName)
            {
                modifiedField |= GroupPropertyUpdatedField.NameChanged;
                this.Name = entry.GroupName;
            }

            if (this.Order != entry.Order)
            {
                modifiedField |= GroupPropertyUpdatedField.OrderChanged;
                this.Order = entry.Order;
            }

            return modifiedField;
        }

        /// <summary>
        /// Throws when the entry belongs to a different group, so data from one group is never
        /// merged into another.
        /// </summary>
        private GroupPropertyUpdatedField MergeInfo(GetGroupAndContactListResponseEntry.InternalGroup entry)
        {
            if (this.GroupID != entry.GroupId)
            {
                throw new Exception("groupID not matched");
            }

            GroupPropertyUpdatedField modifiedField = GroupPropertyUpdatedField.NotModified;

            if (this.Name != entry.GroupName)
            {
                modifiedField |= GroupPropertyUpdatedField.NameChanged;
                this.Name = entry.GroupName;
            }

            if (this.Order != entry.Order)
            {
                modifiedField |= GroupPropertyUpdatedField.OrderChanged;
                this.Order = entry.Order;
            }

            return modifiedField;
        }

        /// <summary>
        /// Also records the result in _modifiedField for later reads.
        /// </summary>
        internal GroupPropertyUpdatedField MergeInfo(Group other)
        {
            if (this.GroupID != other.GroupID)
            {
                throw new Exception("groupID not matched");
            }

            GroupPropertyUpdatedField modifiedField = GroupPropertyUpdatedField.NotModified;

            if (this.Name != other.Name)
            {
                modifiedField |= GroupPropertyUpdatedField.NameChanged;
                this.Name = other.Name;
            }

            if (this.Order != other.Order)
            {
                modifiedField |= GroupPropertyUpdatedField.OrderChanged;
                this.Order = other.Order;
            }

            this._modifiedField = modifiedField;

            return modifiedField;
        }

        /// <summary>
        /// Runs synchronously on whatever thread changed the collection, usually while it holds
        /// _contactsLock.
        /// </summary>
        private void OnContactCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool contactsChanged = false;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (Object contact in e.NewItems)
                    {
                        Contact c = (Contact)contact;
                        // Group ID 0 reports the change as a manager-wide contact added event
                        // using the contact's Uri. Other groups fire their own ContactAdded event
                        // with the local name.
                        if (this._groupID == DUMMY_GROUP_ID)
                        {
                            SquareApiManager.Instance.RaiseContactAdded(c, c.Uri, true, false);
                        }
                        else
                        {
                            this.FireGroupPropertyUpdated(GroupPropertyUpdatedField.ContactAdded, c._localName, true);
                        }
                    }

                    contactsChanged = true;
                    break;

                // Uses the same ID 0 split as adding, with the manager's contact removed event or
                // this group's ContactRemoved event.
                case NotifyCollectionChangedAction.Remove:
                    foreach (Object contact in e.OldItems)
                    {
                        Contact c = (Contact)contact;
                        if (this._groupID == DUMMY_GROUP_ID)
                        {
                            SquareApiManager.Instance.RaiseContactRemoved(c, true);
                        }
                        else
                        {
                            this.FireGroupPropertyUpdated(GroupPropertyUpdatedField.ContactRemoved, c._localName, true);
                        }
                    }

                    contactsChanged = true;
                    break;

                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                // These actions raise no contact events and leave contactsChanged false, so no
                // "Contacts" property change follows.
                default:
                    break;
            }

            if (contactsChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Contacts"));
            }
        }

        /// <summary>
        /// Lists group ID and name, then each member's local name and user ID, read under the lock.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("GroupID[{0}], GroupName[{1}] contains [", this._groupID, this._name);
            lock (this._contactsLock)
            {
                foreach (Contact c in this._contacts)
                {
                    sb.AppendFormat("Name[{0}]/UserID[{1}] ", c._localName, c._userID);
                }
            }

            return sb.ToString();
        }

        #region IEqualityComparer<Group> 멤버

        /// <summary>
        /// Equality rests on group ID alone, so two instances with the same ID but different names
        /// or orders are treated as the same group. The hash uses the same ID, keeping them
        /// consistent, and a null group hashes to 0.
        /// </summary>
        internal class Comparer : IEqualityComparer<Group>
        {
            #region IEqualityComparer<Group> 멤버

            public bool Equals(Group x, Group y)
            {
                return x._groupID == y._groupID;
            }

            public int GetHashCode(Group obj)
            {
                if (Object.ReferenceEquals(obj, null)) return 0;

                int hashProduct = obj._groupID.GetHashCode();

                return hashProduct;
            }

            #endregion
        }

        #endregion
    }
}

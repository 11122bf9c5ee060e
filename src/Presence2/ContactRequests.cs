/*
 * Builds the HTTP requests for contact, group and favorite operations. The GetRequest subclasses
 * only fill in the method, path, query parameters and body. The ApiRequestBase subclasses pair a
 * RequestKind with an input object. On a parsed result, OnResult applies the change to
 * GroupAndContactStore. On an error body, HandleErrorBody first defers to the base handler. If the
 * base does not set isIgnore, it matches the body against known markers, each of which may trigger
 * a contact list reload, a local deletion or a refresh flag.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Log;
using System.Collections.Generic;
using System.Linq;

namespace Presence2
{
    internal class TextRequest : GetRequest
    {
        internal TextRequest(string name)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(73487);
            queryParams[StringResources.ReadPrefixedString(73516)] = name;
        }
    }

    internal class IdAndListRequest : GetRequest
    {
        public IdAndListRequest(long id, IEnumerable<long> contactList)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(73535);
            body[StringResources.ReadPrefixedString(18394)] = id;
            body[StringResources.ReadPrefixedString(73592)] = contactList;
        }
    }

    internal class FormattedUrlRequest : GetRequest
    {
        public FormattedUrlRequest(long groupID, string name)
        {
            method = HttpMethod.POST;
            pathSuffix = string.Format(StringResources.ReadPrefixedString(73613), groupID);
            queryParams[StringResources.ReadPrefixedString(73516)] = name;
        }
    }

    internal class GroupContactsRequest : GetRequest
    {
        /// <summary>
        /// A sourceID of 0 leaves the source parameter out of the query. targetID is always sent.
        /// </summary>
        internal GroupContactsRequest(long sourceID, long targetID, IEnumerable<long> contactList)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(73730);
            if (sourceID != 0)
            {
                queryParams[StringResources.ReadPrefixedString(73767)] = sourceID;
            }
            queryParams[StringResources.ReadPrefixedString(73790)] = targetID;

            // Wraps each ID in its own one-key dictionary, so the body carries a list of objects
            // rather than a bare ID list; for example, IDs [5, 9] give two single-entry maps.
            IList<IDictionary<string, long>> contacts = new List<IDictionary<string, long>>();
            foreach (var contactID in contactList)
            {
                IDictionary<string, long> contact = new Dictionary<string, long>();
                contact[StringResources.ReadPrefixedString(17293)] = contactID;
                contacts.Add(contact);
            }
            body[StringResources.ReadPrefixedString(17426)] = contacts;
        }
    }

    internal class AddContactRequest : ApiRequestBase<AddContactInput, AddContactResponseEntry>
    {
        /// <summary>
        /// Snapshot of the requested IDs. OnResult uses it to work out group members, and
        /// HandleErrorBody uses it to decide whether single-contact recovery applies.
        /// </summary>
        private List<long> _contactList { get; set; }
        private long _groupID { get; set; }
        /// <summary>
        /// Set only when the body matches one particular error marker; nothing in this class reads
        /// it back.
        /// </summary>
        internal bool needsRefresh;

        internal AddContactRequest(IEnumerable<long> contactList, long groupID = 0)
        {
            base.Mode = RequestKind.AddContact;
            base.Request = new AddContactInput(contactList, groupID);
            _contactList = contactList.ToList();
            _groupID = groupID;
        }

        protected override bool OnResult(AddContactResponseEntry addContactResponseEntry)
        {
            // A null entry still counts as success, but the store is left unchanged.
            if (addContactResponseEntry == null)
                return true;

            GroupAndContactStore.AddContact(addContactResponseEntry, _groupID);
            // A groupID of 0 means no group was given, so only the plain contact add above
            // happens.
            if (_groupID != 0)
            {
                var responseContact = addContactResponseEntry.BlockedList.Select(x => x.UserId);
                // Users the response lists as blocked are excluded from the group; for example,
                // requested [1, 2, 3] with blocked [2] adds 1 and 3 to the group.
                var realContact = _contactList.Except(responseContact);
                GroupAndContactStore.AddContactToGroup(_groupID, realContact);
            }

            return true;
        }

        protected override bool HandleErrorBody(string responseBody, out bool isIgnore)
        {
            bool isSuccess = base.HandleErrorBody(responseBody, out isIgnore);

            // The base handler already dealt with the body, so its verdict is returned unchanged.
            if (isIgnore)
                return isSuccess;

            // From here the body counts as a failure that is handled here. isIgnore is reset to
            // false at the end only if no marker matches.
            isSuccess = false;
            isIgnore = true;

            // This marker is also checked by DeleteContactRequest. Here it reloads the group and
            // contact list.
            if (responseBody.Contains(StringResources.ReadPrefixedString(26089)))
            {
                AppLog.Info(StringResources.ReadPrefixedString(73877));

                SquareApiManager.Instance.GetGroupAndContactList(true, false);
            }
            else if (responseBody.Contains(StringResources.ReadPrefixedString(74045)))
            {
                // Recovery is attempted only for a single-ID request. In that case the result
                // entry is rebuilt locally from stored profiles and fed through OnResult as if the
                // server had returned it.
                if (_contactList.Count() == 1)
                {
                    var entry = new AddContactResponseEntry();
                    entry.Users = new List<AddContactResponseEntry.InternalUser>();
                    SquareApiManager.Instance.GetMultipleProfile(_contactList, 0);

                    foreach (var id in _contactList)
                    {
                        // The user's own ID is skipped, so a request naming only oneself yields an
                        // empty Users list.
                        if (id != RegistrationInfoStore.SelfUserID)
                        {
                            var profile = ProfileStore.GetProfile(id);
                            var user = new AddContactResponseEntry.InternalUser();
                            user.Department = profile.department;
                            user.Email = profile.email;
                            user.GlobalName = profile.globalName;
                            user.IsContact = profile.isContact;
                            user.IsFavorite = profile.isFavorite;
                            user.LocalName = profile.localName;
                            user.PhoneNumber = profile.phoneNumber;
                            user.Position = profile.position;
                            // Presence is set to 0 rather than copied from the profile.
                            user.Presence = 0;
                            user.ProfileImageUrl = profile.ProfileImageUrl;
                            user.ProfileImgUpdateTime = profile.ProfileImgUpdateTime;
                            user.StatusMessage = profile.statusMsg;
                            user.UserId = profile.userId;
                            ((List<AddContactResponseEntry.InternalUser>)entry.Users).Add(user);
                        }
                    }
                    isSuccess = OnResult(entry);
                }
                else
                    isSuccess = false;

                AppLog.Info(StringResources.ReadPrefixedString(74066));
                SquareApiManager.Instance.GetGroupAndContactList(true, false);
            }
            else if (responseBody.Contains(StringResources.ReadPrefixedString(74246)))
            {
                // Only a single-ID request removes the virtual contact locally; with more IDs
                // nothing changes.
                if (_contactList.Count == 1)
                {
                    GroupAndContactStore.DeleteVirtualContact(_contactList);
                }
            }
            else if (responseBody.Contains(StringResources.ReadPrefixedString(74267)))
            {
                AppLog.Info(StringResources.ReadPrefixedString(74288));
                needsRefresh = true;
            }
            else if (responseBody.Contains(StringResources.ReadPrefixedString(74409)))
            {
            }
            else
            {
                // An unmatched body is handed back with isIgnore false.
                isIgnore = false;
            }

            return isSuccess;
        }

    }

    internal class AddFavoriteRequest : ApiRequestBase<AddFavoriteInput, BaseJsonEntry>
    {
        /// <summary>
        /// Kept exactly as passed, without copying, and enumerated again when OnResult runs.
        /// </summary>
        private IEnumerable<long> _contactList { get; set; }

        internal AddFavoriteRequest(IEnumerable<long> contactList)
        {
            base.Mode = RequestKind.AddFavorite;
            base.Request = new AddFavoriteInput(contactList);
            _contactList = contactList;
        }

        protected override bool OnResult(BaseJsonEntry resultEntry)
        {
            GroupAndContactStore.AddContactToFavorite(_contactList);
            return true;
        }

        protected override bool HandleErrorBody(string responseBody, out bool isIgnore)
        {
            bool isSuccess = base.HandleErrorBody(responseBody, out isIgnore);
            if (isIgnore)
                return isSuccess;

            isSuccess = false;
            isIgnore = true;

            // Only this one marker is absorbed here. Any other error body resets isIgnore to
            // false.
            if (responseBody.Contains(StringResources.ReadPrefixedString(74430)))
            {
                isSuccess = false;
            }
            else
            {
                isIgnore = false;
            }

            return isSuccess;
        }
    }

    internal class DeleteContactRequest : ApiRequestBase<DeleteContactInput, DeleteContactResponseEntry>
    {
        private List<long> _contactList { get; set; }
        private long _groupID { get; set; }
        internal DeleteContactRequest(IEnumerable<long> contactList, long groupID = 0)
        {
            base.Mode = RequestKind.DeleteContact;
            base.Request = new DeleteContactInput(contactList, groupID);
            _contactList = contactList.ToList();
            _groupID = groupID;
        }

        protected override bool OnResult(DeleteContactResponseEntry resultEntry)
        {
            // A groupID of 0 deletes the contacts outright; otherwise they are only removed from
            // that group.
            if (_groupID == 0)
                GroupAndContactStore.DeleteContact(_contactList);
            else
            {
                GroupAndContactStore.DeleteContactFromGroup(_contactList, _groupID);
            }
            return true;
        }

        protected override bool HandleErrorBody(string responseBody, out bool isIgnore)
        {
            bool isSuccess = base.HandleErrorBody(responseBody, out isIgnore);
            if (isIgnore)
                return isSuccess;

            isSuccess = false;
            isIgnore = true;

            // Same marker as in AddContactRequest, leading to the same reload of the group and
            // contact list.
            if (responseBody.Contains(StringResources.ReadPrefixedString(26089)))
            {
                isSuccess = false;
                AppLog.Info(StringResources.ReadPrefixedString(74451));
                SquareApiManager.Instance.GetGroupAndContactList(true, false);
            }
            else if (responseBody.Contains(StringResources.ReadPrefixedString(74430)))
            {
                isSuccess = false;
            }
            else
            {
                isIgnore = false;
            }

            return isSuccess;
        }
    }

    internal class DeleteFavoriteRequest : ApiRequestBase<DeleteFavoriteInput, BaseJsonEntry>
    {
        private List<long> _contactList { get; set; }
        internal DeleteFavoriteRequest(IEnumerable<long> contactList)
        {
            base.Mode = RequestKind.DeleteFavorite;
            base.Request = new DeleteFavoriteInput(contactList);
            _contactList = contactList.ToList();
        }
        protected override bool OnResult(BaseJsonEntry resultEntry)
        {
            GroupAndContactStore.DeleteContactFromFavorite(_contactList);
            return true;
        }

        protected override bool HandleErrorBody(string responseBody, out bool isIgnore)
        {
            bool isSuccess = base.HandleErrorBody(responseBody, out isIgnore);
            if (isIgnore)
                return isSuccess;

            isSuccess = false;
            isIgnore = true;

            if (responseBody.Contains(StringResources.ReadPrefixedString(74430)))
            {
                isSuccess = false;
            }
            else
            {
                isIgnore = false;
            }

            return isSuccess;
        }
    }
}

/*
 * Exposes the manager's contact, group, emoticon, search, password and message-sync operations.
 * The emoticon methods read and change two in-memory stores directly: emoticon info entries keyed
 * by emoticon ID, and detail entries keyed by detail ID. Deleting an emoticon removes its folder
 * first, then its info and detail entries, then shifts the order of the remaining emoticons. Group
 * and contact changes run as state objects on background tasks started by SafeTaskStart and are
 * not awaited. Searches, password calls and message syncs run their request handlers synchronously
 * with ExecuteWithRetry, and most searches fall back to an empty result object when no result
 * arrives.
 */
using evlaVo.Messenger.SquareApi.FileLog;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper;
using evlaVo.Messenger.Utility.Log;
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Helper.StringRegex;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Helper;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Emoticon;
using Newtonsoft.Json;
using Google.ProtocolBuffers;
using evlaVo.Messenger.Common;
using evlaVo.Messenger.SquareApi.FileLog;
using Presence2;

namespace evlaVo.Messenger.SquareApi {
    using Pattern = evlaVo.Messenger.Utility.Helper.Pattern;
    public partial class SquareApiManager : Pattern.SingletonLazy<SquareApiManager>, IDisposable {

        /// <summary>
        /// Starts the group resolution on a background task and returns at once, so the caller gets
        /// no result and no completion signal from this method.
        /// </summary>
        public void AddGroup(string groupName) {
            SafeTaskStart(() =>
            {
                new AddGroupState { GroupName = groupName }.ResolveGroup();
            });
        }

        /// <summary>
        /// Adds an entry only when the ID is not stored yet; an existing entry keeps its name and
        /// order. The same name is passed for both name parameters of the entry.
        /// </summary>
        public void AddLocalEmoticon(long emoticonID, string emoticonName, int order) {
            EmoticonInfoPersistanceEntry emoticonEntry;
            if (!EmoticonDownloadStore.EmoticonInfoStorage.TryGetValue(emoticonID, out emoticonEntry)) {
                emoticonEntry = new EmoticonInfoPersistanceEntry(emoticonID, emoticonName, emoticonName, order);

                EmoticonDownloadStore.EmoticonInfoStorage[emoticonID] = emoticonEntry;
            }
        }

        public IEnumerable<EmoticonInfoPersistanceEntry> GetAllEmoticonInfoEntry() {
            return EmoticonDownloadStore.EmoticonInfoStorage.Values;
        }

        /// <summary>
        /// Returns null when the ID is not in the info storage.
        /// </summary>
        public EmoticonInfoPersistanceEntry GetEmoticonInfoByID(long emoticonID) {
            EmoticonInfoPersistanceEntry emoticonEntry = null;
            bool isExist = EmoticonDownloadStore.EmoticonInfoStorage.TryGetValue(emoticonID, out emoticonEntry);

            return emoticonEntry;
        }

        /// <summary>
        /// The Where query is lazy, so the IsLocal filter runs against the storage as it is when
        /// the caller enumerates.
        /// </summary>
        public IEnumerable<EmoticonInfoPersistanceEntry> GetLocalEmoticons() {
            return EmoticonDownloadStore.EmoticonInfoStorage.Values.Where(e => {
                return e.IsLocal;
            });
        }

        /// <summary>
        /// Lazily selects one emoticon's detail entries, sorted by EmoticonDetailID in ascending
        /// order; RemoveEmoticonFromDB uses it to find the details to delete.
        /// </summary>
        public IEnumerable<EmoticonDetailPersistanceEntry> GetEmoticonDetailEntry(long emoticonID) {
            return EmoticonDetailDownlaodStore.EmoticonDetailStorage.Values.Where(e => {
                return e.EmoticonID == emoticonID;
            }).OrderBy(e => e.EmoticonDetailID);
        }

        /// <summary>
        /// Removes only store entries and leaves files alone. If the ID is not stored, the info
        /// removal has no effect and any detail entries with that emoticon ID are still removed.
        /// </summary>
        public void RemoveEmoticonFromDB(long emoticonID) {
            bool removed = EmoticonDownloadStore.EmoticonInfoStorage.Remove(emoticonID);
            //여기서는 storage에서 리소스정보만 삭제함
            foreach (var entry in GetEmoticonDetailEntry(emoticonID)) {
                bool removeDetail = EmoticonDetailDownlaodStore.EmoticonDetailStorage.Remove(entry.EmoticonDetailID);
            }
        }

        public void RemoveEmoticonFromDBAndReorder(long emoticonID) {
            // The entry is read before removal because its order is needed after it has left the
            // storage.
            EmoticonInfoPersistanceEntry entry = EmoticonDownloadStore.EmoticonInfoStorage[emoticonID];

            RemoveEmoticonFromDB(emoticonID);

            //emoticonOrder 갱신
            foreach (
                var instance in
                    EmoticonDownloadStore.EmoticonInfoStorage.Values.Where(
                        e => e.EmoticonOrder >= entry.EmoticonOrder && e.EmoticonID != emoticonID)) {
                // Every remaining emoticon at or above the removed order moves down by one and is
                // persisted. Example: orders 0, 1, 2, 3 with order 1 removed become 0, 1, 2.
                instance.EmoticonOrder -= 1;
                instance.PersistProperties();
            }
        }

        public bool DeleteEmoticon(long emoticonID) {
            bool result = true;

            try {
                // The folder named by the ID under EMOTICON_FOLDER_PATH is deleted recursively
                // first. If that throws, for example because the folder does not exist, the store
                // entries stay, no done event is raised and the method returns false.
                Directory.Delete(Path.Combine(EmoticonValueSet.EMOTICON_FOLDER_PATH, emoticonID.ToString()), true);
                RemoveEmoticonFromDBAndReorder(emoticonID);
                // The done event is raised only after the folder and the store entries are both
                // removed.
                RaiseDeleteEmoticonDone(emoticonID);

            }
            catch (Exception e) {
                // Any exception from the three steps is logged and turned into a false result
                // instead of being rethrown.
                result = false;
                AppLog.Error(e.ToString());
            }

            return result;
        }

        public EmoticonDetailPersistanceEntry GetEmoticonDetailItembyName(long emoticonID, string emoticonName) {
            // Returns the first detail whose emoticon ID and name both match, using ordinal string
            // equality, or null when none match.
            return
                EmoticonDetailDownlaodStore.EmoticonDetailStorage.Values.FirstOrDefault(
                    e => e.EmoticonID == emoticonID && e.Name == emoticonName);
        }

        public void ChangeActiveConnection(Boolean isActive){
            SafeTaskStart(() => {
                // Logs the flag change as an error-level notification event before applying it;
                // both steps run on the background task.
                FileNotificationLogManager.Instance.BroadcastNotificationServerLogEvent(NotificationServerLogLevel.Error, POCTEnums.NotificationErrorType.ActiveConnectionChanged, isActive.ToString(), "ChangeActiveConnection");
                new ConnectionState { Enabled = isActive }.Execute();
            });
        }

        public AuthResultCode ChangePassword(string oldPassword, string newPassword, out string authResultMessage)
        {
            // Runs synchronously. The handler's error message goes out through the out parameter,
            // and its result code is returned.
            PasswordTokenRequest changePasswordApi = new PasswordTokenRequest(oldPassword, newPassword);
            changePasswordApi.ExecuteWithRetry();
            authResultMessage = changePasswordApi.ErrorMessage;
            return changePasswordApi.ResultCode;
        }
        
        public void CopyContact(IGroup fromGroup, IGroup toGroup, IEnumerable<IContact> contacts) {
            // Runs on a background task that is not awaited, so the copy may still be in progress
            // when this method returns.
            Task copyGroup = SafeTaskStart(() => {
                new CopyContactState { Manager = this, SourceGroup = fromGroup, TargetGroup = toGroup, Contacts2 = contacts }.Run();
            });
        }

        public ContactSearchResult ContactSearch(string keyword, int pageNo, int size) {
            SearchByCategoryHandler contactSearchApi = new SearchByCategoryHandler(keyword, pageNo, size);
            // Runs synchronously. It then logs a debug summary with a header line for the paging
            // values, followed by one line per contact with local name and mail.
            contactSearchApi.ExecuteWithRetry();

            var retVal = contactSearchApi.searchResult;

            StringBuilder sb = new StringBuilder();
            var perf = sb.AppendFormat("ContactSearch[{0}][PageNo:{1}][PageSize:{2}][HasMore:{3}][TotalResultCount:{4}]", retVal.Keyword, retVal.PageNumber, retVal.Size, retVal.HasMore, retVal.TotalResultCount);
            perf.AppendLine();
            foreach (var contact in retVal.Contacts) {
                sb.AppendFormat("{0:16} | {1}", contact.LocalName, contact.Mail).AppendLine();
            }

            AppLog.Debug(sb.ToString());

            return retVal;
        }
        public SquareInstantSearchResult InstantSearch(string keyword, int pageNo, int size, int rcmdCount) {
            InstantSearchHandler searchApi = null;
            try
            {
                //keyword정규화
                if (keyword.EndsWith("+"))
                {//비활성화된 사람도 보여줘야 하기 때문에 맨 뒤의 +를 다시 붙여준다.
                    if (keyword.EndsWith("+"))
                    {
                        if (keyword.EndsWith(":+"))
                        {//:+는 admin검색이기 때문에 뒤에 +를 붙이지 않는다.
                            keyword = RegexHelper.RemoveSpecialChars(keyword);
                        }
                        else
                        {
                            keyword = RegexHelper.RemoveSpecialChars(keyword) + "+";
                        }
                    }
                    else
                    {
                        keyword = RegexHelper.RemoveSpecialChars(keyword) + "+";
                    }
                }
                else
                {
                    // A null keyword makes EndsWith throw; the catch logs it and the fallback
                    // result is built with the null keyword.
                    keyword = RegexHelper.RemoveSpecialChars(keyword);
                }

                searchApi = new InstantSearchHandler(keyword, pageNo, size, rcmdCount);
                searchApi.ExecuteWithRetry();
            }
            catch(Exception e)
            {
                // Handler exceptions are also caught here, so the caller gets the fallback result
                // instead of an exception.
                AppLog.Error(e.ToString());
            }

            // Falls back to a new result built from the keyword as it stands after normalization,
            // or the raw keyword if normalization threw.
            if (searchApi != null && searchApi.searchResult != null)
                return searchApi.searchResult;
            else
                return new SquareInstantSearchResult(keyword, pageNo, size);
        }

        public PortalContactGroupListSearchResult PortalContactUserSearch(string keyword, int pageNo, int size)
        {
            PortalContactGroupListSearchHandlerAlt searchApi = null;
            try
            {
                // A null or empty keyword sends no request and leads straight to the empty
                // fallback result.
                if (!string.IsNullOrEmpty(keyword))
                {
                    searchApi = new PortalContactGroupListSearchHandlerAlt(keyword, pageNo, size);
                    // The success flag is not used; the outcome depends only on whether
                    // searchResult was set.
                    bool result = searchApi.ExecuteWithRetry();
                }
            }
            catch (Exception e)
            {
                AppLog.Error(e.ToString());
            }

            if (searchApi != null && searchApi.searchResult != null)
                return searchApi.searchResult;
            else
                return new PortalContactGroupListSearchResult(keyword, pageNo, size);
        }

        public PortalContactGroupListSearchResult PortalContactGroupListSearch(string keyword, int pageNo, int size)
        {
            PortalContactGroupListSearchHandler searchApi = null;
            try
            {
                // Same pattern as the user search, using the group-list handler: an empty keyword
                // skips the request, and a missing result becomes an empty result object.
                if (!string.IsNullOrEmpty(keyword))
                {
                    searchApi = new PortalContactGroupListSearchHandler(keyword, pageNo, size);
                    bool result = searchApi.ExecuteWithRetry();
                }
            }
            catch (Exception e)
            {
                AppLog.Error(e.ToString());
            }

            if (searchApi != null && searchApi.searchResult != null)
                return searchApi.searchResult;
            else
                return new PortalContactGroupListSearchResult(keyword, pageNo, size);
        }

        public PortalContactGroupDetailSearchResult PortalContactGroupDetailSearch(string groupid, int pageNo, int size)
        {
            PortalContactGroupDetailSearchHandler searchApi = null;
            try
            {
                // A null or empty group ID skips the request and returns an empty detail result
                // for that ID.
                if (!string.IsNullOrEmpty(groupid))
                {
                    searchApi = new PortalContactGroupDetailSearchHandler(groupid, pageNo, size);
                    bool result = searchApi.ExecuteWithRetry();
                }
            }
            catch (Exception e)
            {
                AppLog.Error(e.ToString());
            }

            if (searchApi != null && searchApi.searchResult != null)
                return searchApi.searchResult;
            else
                return new PortalContactGroupDetailSearchResult(groupid, pageNo, size);
        }

        public void MoveContact(IGroup fromGroup, IGroup toGroup, IEnumerable<IContact> contacts) {
            // Same fire-and-forget pattern as CopyContact, with a move state instead of a copy
            // state.
            Task moveGroup = SafeTaskStart(() => {
                new MoveContactState { Manager = this, SourceGroup = fromGroup, TargetGroup = toGroup, Contacts3 = contacts }.Run();
            });
        }

        public AuthResultCode FindPassword(String userName, out string authResultMessage)
        {
            AuthResultCode authResultCode;
            // If the authentication check fails, its code and message are returned and no request
            // is sent. Otherwise the handler's message replaces the check's message.
            if (!CheckAuthentication(out authResultCode, out authResultMessage))
                return authResultCode;

            ClientTokenRequest findPasswordApi = new ClientTokenRequest(userName);
            findPasswordApi.ExecuteWithRetry();
            authResultMessage = findPasswordApi.ErrorMessage;
            return findPasswordApi.ResultCode;
        }

        public long GetContactID(string contactUri) {
            // Stays 0 when GetContact returns null.
            long userID = 0;

            var contact = GetContact(contactUri);
            if (contact != null) {
                userID = ((contact as Contact)._userID);
            }

            return userID;
        }

        //다중 주소록 정보 SessionID, UserID, Baseuri, Name 한 방에 가져오자
        public List<IContact> GetMultipleContact(List<IContact> requestedContacts)
        {
            // Builds a single debug line in the form "REQUEST CONTACT COUNTS[n]|id^uri|id^uri".
            StringBuilder test = new StringBuilder();
            test.AppendFormat("REQUEST CONTACT COUNTS[{0}]",requestedContacts.Count);
            foreach (IContact contact in requestedContacts)
            {
                test.AppendFormat("|{0}^{1}",(contact as Contact)._userID,contact.Uri);
            }
            string asdf = test.ToString();
            asdf = asdf.Trim(',');

            AppLog.Debug(asdf);
            List<IContact> contacts = new List<IContact>();
            List<SessionMemberInfo> exitstUsers = new List<SessionMemberInfo>();
            // Contacts with user ID 0 go into the result unchanged. The rest are loaded in one
            // batch from the store, so the output is not in input order: [A(0), B(5), C(0)]
            // becomes [A, C, loaded B].
            foreach (IContact contact in requestedContacts)
            {

                Contact item = contact as Contact;

                //ID는 checksum도 아닌 SessionMemberInfo에 의지해서 확인하자....
                if (item._userID == 0)
                {
                    contacts.Add(item);
                }
                else
                {
                    exitstUsers.Add(new SessionMemberInfo(item._userID, item.Uri, ""));
                }
            }

            IEnumerable<IContact> multipleContact = GroupAndContactStore.GetMultipleContact(exitstUsers, true);
            foreach (var signleContact in multipleContact)
            {
                contacts.Add(signleContact);
            }

            return contacts;
        }

        //이건 URI로 주소록 객체 만들면서 따라오는 유저ID정보때문에 너무나 필요하죠!! 오예!
        public List<IContact> GetMultipleContact(List<string> uris) {
            // Each non-blank URI is looked up in the local store first. Known users are loaded at
            // once, unknown ones are collected for one server lookup, and the batch results are
            // appended after all others.
            AppLog.Info("GetMultipleContact[{0}]",uris.Count);
            List<IContact> result = new List<IContact>();
            List<string> notExitstUri = new List<string>();
            foreach (string contactUri in uris) {
                // Null, empty and whitespace-only URIs each get an empty placeholder contact, so
                // they keep a slot in the result.
                if (string.IsNullOrEmpty(contactUri) || string.IsNullOrEmpty(contactUri.Trim()))
                {
                    AppLog.Info("Contact Uri NullOrEmpty");
                    result.Add(Contact.Create(string.Empty));
                }
                else
                {
                    Contact item = null;
                    try
                    {
                        //기존하는 사용자라면 여기서 리턴 되낟.
                        string filteredUri = Email.FilterSipUri(contactUri).Trim();
                        long checkSumUserID = GroupAndContactStore.GetContactID(filteredUri);
                        // An ID of 0 means the filtered URI is not in the store; it is queued for
                        // the server lookup.
                        if (checkSumUserID == 0)
                        {
                            notExitstUri.Add(filteredUri);
                        }
                        else
                        {
                            Contact retVal = GroupAndContactStore.GetContact(checkSumUserID, string.Empty, true);
                            result.Add(retVal);
                        }

                    }
                    catch (Exception e)
                    {
                        //NullException등 예외가 발생하면
                        AppLog.Error("Contact Uri :{0} [{1}]", contactUri, e.ToString());
                        // item is still null whenever the catch runs, so a contact built from the
                        // raw URI is always added for a URI that failed.
                        if (item == null)
                        {
                            AppLog.Debug("사용자가 DB에 없음. SquareApiManager.GetMultipleContact | String :: {0}", contactUri);
                            item = Contact.Create(contactUri);
                        }
                        result.Add(item);
                    }
                }
            }
            
            Dictionary<string, long> apiRetVal = GetUserIds(notExitstUri);
            // Each returned URI and user ID pair becomes a SessionMemberInfo with an empty third
            // argument for the batch load.
            IEnumerable<SessionMemberInfo> sessionMemberInfos = apiRetVal.Select(i => new SessionMemberInfo(i.Value, i.Key, ""));
            IEnumerable<IContact> multipleContact = GroupAndContactStore.GetMultipleContact(sessionMemberInfos, true);

            foreach (var signleContact in multipleContact)
            {
                result.Add(signleContact);
            }

            return result;
        }

        public IContact GetPortalContact(PortalGroupListSearchResult entry)
        {
            // Builds the contact directly from the portal entry without a store lookup.
            IContact contact = PortalContact.Create(entry);
            return contact;
        }

        public IContact GetContact(string contactEmail) {
            // Null or empty input returns an empty placeholder contact instead of null.
            if (string.IsNullOrEmpty(contactEmail))
            {
                AppLog.Info("GetContact Email Is Null");
                return Contact.Create(string.Empty);
            }
            AppLog.Debug("[Start GetContact] -- :: {0}", contactEmail);

            Task<Contact> groupTask = SafeTaskStart<Contact>(() =>
            {
                return new ContactResolver { Manager = this, Email = contactEmail }.Resolve();
            });

            // Reading Result blocks the calling thread until the resolver finishes, so this method
            // is synchronous even though the work runs on a task.
            Contact item = groupTask.Result;

            return item;
        }

        public IContact GetContact(long userID) {
            // Reads straight from the store by ID, with no resolver and no server request.
            return GroupAndContactStore.GetContact(userID, string.Empty, true);
        }

        public bool UpdateByName(long userID, string byName)
        {
            UpdateByNameRequest api = new UpdateByNameRequest(userID, byName);
            // Returns the success flag from ExecuteWithRetry.
            return api.ExecuteWithRetry();
        }

        public void CheckInvalidLastMsg() {
            // Copies the sessions into a list first, so the loop runs over a fixed snapshot; each
            // session is then checked by the single-session overload.
            List<ISession> sessions = GetAllSession().ToList();

            sessions.ForEach((session) => {
                CheckInvalidLastMsg(session);
            });
        }

        //GetChatMessages : Server API 정의서 참조
        public void GetChatMessages(long chatroomID, DateTime startTimestamp, int count) {
            // Room ID 100 returns without a request. Nothing is returned to the caller either way.
            if (chatroomID == 100) {
                return;
            }
            
            MessageSyncHandler api = new MessageSyncHandler(chatroomID, startTimestamp, count);
            api.ExecuteWithRetry();
        }

        public void GetChatMessages(long chatroomID,long startTimestamp, int count)
        {
            // Same room ID 100 guard as the DateTime overload; here the start point is passed as a
            // raw long timestamp.
            if (chatroomID == 100)
            {
                return;
            }

            MessageSyncHandler api = new MessageSyncHandler(chatroomID,startTimestamp,count);
            api.ExecuteWithRetry();
        }

        public void GetChatReverveMessages(long chatroomId)
        {
            // Sends one request keyed only by the room ID, with no check for room ID 100.
            ChatMessageSyncHandler api = new ChatMessageSyncHandler(chatroomId);
            api.ExecuteWithRetry();
        }
    }
}

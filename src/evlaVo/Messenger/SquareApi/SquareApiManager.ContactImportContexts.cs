/*
 * Small nested holder classes carry parameters in public fields to a single worker method, which
 * is then run as one background or filter step of SquareApiManager. Most workers build a request
 * object, call ExecuteWithRetry, and then raise a manager event or write a log line based on the
 * result. File forwarding is two-step: a ServerKeyRequest supplies the server time and key that
 * the FileForwardRequest needs. Contact import sorts names into unknown, already-stored and
 * pending, then sends pending ids in one AddContactRequest. Fields must be assigned before the
 * worker method runs, because none of the methods check for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Google.ProtocolBuffers;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using Presence2;
using System.IO;
using AppLog = evlaVo.Messenger.Utility.Log.AppLog;

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        private sealed partial class GroupAndContactListState
        {
            /// <summary>
            /// Connected is raised before the sync starts, and the finally block raises Reconnected
            /// even if the sync throws. Listeners therefore always get both events. An exception is
            /// logged and swallowed, and LoggedIn then keeps whatever value it had before.
            /// </summary>
            public void RunLogin()
            {
                try
                {
                    AppLog.Info(StringResources.ReadPrefixedString(186398));
                    Manager.RaiseConnected();
                    // ForceLogin is passed through unchanged, and the retry result becomes the new
                    // LoggedIn value.
                    GroupContactSyncTask syncTask = new GroupContactSyncTask(ForceLogin);
                    LoggedIn = syncTask.ExecuteWithRetry();
                    AppLog.Info(StringResources.ReadPrefixedString(186451));
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                finally
                {
                    Manager.RaiseReconnected();
                }
            }
        }

        /// <summary>
        /// The result of ExecuteWithRetry is not checked, so the info line is logged whether or not
        /// the fetch for FilePath succeeded.
        /// </summary>
        private sealed class ConfigurationUpdateContext
        {
            public string FilePath;

            public void CheckFile()
            {
                ConfigurationSettingFetchHandler handler = new ConfigurationSettingFetchHandler(FilePath);
                handler.ExecuteWithRetry();
                AppLog.Info(StringResources.ReadPrefixedString(186504));
            }
        }

        /// <summary>
        /// Differs from RejectIncomingContext only in passing true as the third MeetingEnterRequest
        /// argument. The retry result is ignored, and TargetId is logged either way.
        /// </summary>
        private sealed class ApproveIncomingContext
        {
            public string TargetId;
            public IncommingType IncomingType;

            public void ApproveIncoming()
            {
                MeetingEnterRequest request = new MeetingEnterRequest(TargetId, IncomingType, true);
                request.ExecuteWithRetry();
                AppLog.Info(StringResources.ReadPrefixedString(186557), new object[] { TargetId });
            }
        }

        private sealed class RejectIncomingContext
        {
            public string TargetId;
            public IncommingType IncomingType;

            /// <summary>
            /// Same request as the approve path but with false, and the log line uses its own
            /// resource string.
            /// </summary>
            public void RejectIncoming()
            {
                MeetingEnterRequest request = new MeetingEnterRequest(TargetId, IncomingType, false);
                request.ExecuteWithRetry();
                AppLog.Info(StringResources.ReadPrefixedString(186626), new object[] { TargetId });
            }
        }

        private sealed class AudioConferenceContext
        {
            public string TargetId;
            public string OtherId;

            /// <summary>
            /// The result of ChatroomResultRequest is not checked, and only TargetId, not OtherId,
            /// is written to the log.
            /// </summary>
            public void Pair()
            {
                ChatroomResultRequest request = new ChatroomResultRequest(TargetId, OtherId);
                request.ExecuteWithRetry();
                AppLog.Info(StringResources.ReadPrefixedString(186699), new object[] { TargetId });
            }
        }

        /// <summary>
        /// Uploads by forwarding: the file name comes from the current timestamp plus the extension
        /// of FilePath. The key request must succeed before the forward request is built from its
        /// ServerTime and encrytKey. If the key request fails, no event is raised at all.
        /// </summary>
        private sealed class FileForwardContext
        {
            public IEnumerable<IContact> Recipients;
            public string FilePath;
            public string Caption;
            public long GroupId;
            public string MessageKey;
            public string Remark;

            public void UploadFile()
            {
                string timestamp = Timestamp.StringValue;
                // Path.GetExtension keeps the leading dot, so a FilePath of clip.mp4 supplies
                // .mp4. A path with no extension supplies an empty string.
                string fileName = string.Format(StringResources.ReadPrefixedString(186776), timestamp, Path.GetExtension(FilePath));
                ServerKeyRequest keyRequest = new ServerKeyRequest(fileName);
                bool success = keyRequest.ExecuteWithRetry();
                if (success)
                {
                    FileForwardRequest forwardRequest = new FileForwardRequest(fileName, MessageKey, keyRequest.ServerTime.ToString(), keyRequest.encrytKey);
                    success = forwardRequest.ExecuteWithRetry();
                    if (success)
                    {
                        // The start event fires only after both requests succeed, and it carries
                        // the download and streaming URLs from the forward response.
                        Instance.RaiseStartFileForwardbyContact(Recipients, fileName, FilePath, Caption, GroupId, forwardRequest.DownloadUrl, forwardRequest.StreamingUrl, Remark);
                    }
                    // This is raised on both success and failure with the success flag, so
                    // listeners must read the flag. FailedStatusCode comes from the forward
                    // request.
                    Instance.RaiseFileCopyFailed(success, MessageKey, forwardRequest.FailedStatusCode);
                }
            }
        }

        /// <summary>
        /// Follows the same key-then-forward sequence as FileForwardContext, but it targets an
        /// ISession and raises the conversation variant of the start event.
        /// </summary>
        private sealed class SessionFileForwardContext
        {
            public ISession Session;
            public string FilePath;
            public string Caption;
            public long GroupId;
            public string MessageKey;
            public string Remark;

            public void UploadToSession()
            {
                string timestamp = Timestamp.StringValue;
                string fileName = string.Format(StringResources.ReadPrefixedString(186776), timestamp, Path.GetExtension(FilePath));
                ServerKeyRequest keyRequest = new ServerKeyRequest(fileName);
                bool success = keyRequest.ExecuteWithRetry();
                if (success)
                {
                    FileForwardRequest forwardRequest = new FileForwardRequest(fileName, MessageKey, keyRequest.ServerTime.ToString(), keyRequest.encrytKey);
                    success = forwardRequest.ExecuteWithRetry();
                    if (success)
                    {
                        Instance.RaiseStartFileForwardbyConversation(Session, fileName, FilePath, Caption, GroupId, forwardRequest.DownloadUrl, forwardRequest.StreamingUrl, Remark);
                    }
                    // Raised whenever the key request succeeded, with the forward result as the
                    // flag.
                    Instance.RaiseFileCopyFailed(success, MessageKey, forwardRequest.FailedStatusCode);
                }
            }
        }

        private sealed class DownloadPollContext
        {
            public string ResourcePath;
            public long FileSize;

            /// <summary>
            /// Polls StreamingStatusRequest for ResourcePath until a streaming URL appears. It
            /// returns an empty string when a request fails, when progress stalls, or when any
            /// exception is thrown. The calling thread is blocked between polls.
            /// </summary>
            public string WaitForStreamingUrl()
            {
                try
                {
                    // The interval is computed once from FileSize and stays fixed for the whole
                    // polling loop.
                    int interval = ComputePollInterval(FileSize);
                    int lastPercent = 0;
                    int stalledCount = 0;
                    while (true)
                    {
                        StreamingStatusRequest request = new StreamingStatusRequest(ResourcePath);
                        if (!request.ExecuteWithRetry())
                        {
                            return string.Empty;
                        }

                        // Trace with readings 40, 40, 40, 40: the first reading differs from the
                        // initial 0 and resets the count to 0, then the next three unchanged
                        // readings raise it to 3. A first reading of 0 counts as unchanged
                        // straight away.
                        if (request.Percent == lastPercent)
                        {
                            stalledCount++;
                        }
                        else
                        {
                            stalledCount = 0;
                        }
                        lastPercent = request.Percent;

                        // A value of -1 is only logged and polling continues, but repeated -1
                        // readings still add to the stall count.
                        if (request.Percent == -1)
                        {
                            AppLog.Info(StringResources.ReadPrefixedString(186791));
                        }

                        // This check runs before the URL check, so the third unchanged reading
                        // ends polling with an empty string even if that response carries a URL.
                        if (stalledCount >= 3)
                        {
                            AppLog.Info(StringResources.ReadPrefixedString(186882));
                            return string.Empty;
                        }

                        if (!string.IsNullOrEmpty(request.StreamingUrl))
                        {
                            return request.StreamingUrl;
                        }

                        Thread.Sleep(interval);
                    }
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                    return string.Empty;
                }
            }

            /// <summary>
            /// Picks a delay in milliseconds from size bands measured in 2^20-byte units. For
            /// example, 50 MB is 52,428,800 bytes, which falls in the 30 to 100 band and gives
            /// 10000. Sizes of 200 MB and above all give 16000, and a negative size falls through
            /// to 0.
            /// </summary>
            private static int ComputePollInterval(long fileSize)
            {
                const int megabyte = 1048576;
                if (fileSize >= 0L && fileSize < 30 * megabyte)
                {
                    return 3000;
                }
                if (fileSize >= 30 * megabyte && fileSize < 100 * megabyte)
                {
                    return 10000;
                }
                if (fileSize >= 100 * megabyte && fileSize < 150 * megabyte)
                {
                    return 12000;
                }
                if (fileSize >= 150 * megabyte && fileSize < 200 * megabyte)
                {
                    return 14000;
                }
                if (fileSize >= 200 * megabyte)
                {
                    return 16000;
                }
                return 0;
            }
        }

        private sealed class EdmDomainMatcher
        {
            public string Text;

            /// <summary>
            /// Matches when value occurs inside Text, using string.Contains, which is ordinal and
            /// case-sensitive.
            /// </summary>
            public bool Matches(string value)
            {
                return Text.Contains(value);
            }
        }

        private sealed class AddContactsClosure
        {
            public IEnumerable<string> Names;
            public SquareApiManager Manager;

            /// <summary>
            /// Each name is resolved through GetContactID and handled in one of three ways. An id
            /// of 0 is reported as a failure at once. An id already stored as a real contact is
            /// reported as added without a server call. Any other id is queued for one batched
            /// request.
            /// </summary>
            public void ImportContactNames()
            {
                List<long> pendingIds = new List<long>();
                List<string> pendingNames = new List<string>();

                foreach (string name in Names)
                {
                    long contactId = Manager.GetContactID(name);
                    if (contactId == 0L)
                    {
                        Manager.RaiseContactAdded(null, name, false, false);
                    }
                    else if (GroupAndContactStore.IsRealContact(contactId))
                    {
                        // The stored contact is fetched with an empty string and true, and that
                        // object is passed with the success event.
                        Entity.Contact contact = GroupAndContactStore.GetContact(contactId, "", true);
                        Manager.RaiseContactAdded(contact, name, true, false);
                    }
                    else
                    {
                        // pendingIds and pendingNames are filled together, so the same index
                        // refers to the same contact.
                        pendingIds.Add(contactId);
                        pendingNames.Add(name);
                    }
                }

                // If every name was resolved locally, no server request is made.
                if (pendingIds.Count == 0)
                    return;

                // Passes 0 as the group id, where the group variant passes its GroupId.
                AddContactRequest request = new AddContactRequest(pendingIds, 0L);
                // Only a failure is reported here, once per pending name and with the request's
                // needsRefresh flag. On success, no ContactAdded event is raised by this method.
                if (!request.ExecuteWithRetry())
                {
                    foreach (string name in pendingNames)
                    {
                        Manager.RaiseContactAdded(null, name, false, request.needsRefresh);
                    }
                }
            }
        }

        private sealed class AddContactsToGroupClosure
        {
            public Entity.Group Group;
            public long GroupId;
            public IEnumerable<string> Names;
            public SquareApiManager Manager;
            public IGroup TargetGroup;

            /// <summary>
            /// Works like ImportContactNames, but Group is used for the membership test,
            /// TargetGroup.Name for the local add, and GroupId for the server request, so all three
            /// must refer to the same group.
            /// </summary>
            public void ImportContactsIntoGroup()
            {
                List<long> pendingIds = new List<long>();
                List<string> pendingNames = new List<string>();
                List<IContact> contactsToAdd = new List<IContact>();

                foreach (string name in Names)
                {
                    long contactId = Manager.GetContactID(name);
                    if (contactId == 0L)
                    {
                        Manager.RaiseContactAdded(null, name, false, false);
                    }
                    else if (GroupAndContactStore.IsRealContact(contactId))
                    {
                        Entity.Contact contact = GroupAndContactStore.GetContact(contactId, "", true);
                        // A real contact already in Group is reported as added. One that is not
                        // yet in the group is collected so it can be added in a single call.
                        if (Group.HasContact(contactId))
                        {
                            Manager.RaiseContactAdded(contact, name, true, false);
                        }
                        else
                        {
                            contactsToAdd.Add(contact);
                        }
                    }
                    else
                    {
                        pendingIds.Add(contactId);
                        pendingNames.Add(name);
                    }
                }

                if (contactsToAdd.Count > 0)
                {
                    // All collected contacts go in one AddContactToGroup call, with true as the
                    // third argument.
                    Manager.AddContactToGroup(contactsToAdd, TargetGroup.Name, true);
                }

                if (pendingIds.Count == 0)
                    return;

                // Pending ids are sent with GroupId, and only a failure raises per-name events.
                AddContactRequest request = new AddContactRequest(pendingIds, GroupId);
                if (!request.ExecuteWithRetry())
                {
                    foreach (string name in pendingNames)
                    {
                        Manager.RaiseContactAdded(null, name, false, request.needsRefresh);
                    }
                }
            }
        }

        private sealed class AddContactToGroupClosure
        {
            public SquareApiManager Manager;
            public List<IContact> Contacts6;
            public string GroupName;
            public bool SkipRemote;

            /// <summary>
            /// The order of checks decides the outcome: an unknown group name fails every contact.
            /// When SkipRemote is false, success is reported locally. A group id of 0 is handled
            /// per contact without a server call. Otherwise the server is called, and only a
            /// failure is reported.
            /// </summary>
            public void ApplyGroupMembership()
            {
                Entity.Group group = GroupAndContactStore.GetGroup(GroupName);
                List<Entity.Contact> contacts = new List<Entity.Contact>();

                foreach (IContact item in Contacts6)
                {
                    if (item != null)
                    {
                        // The cast uses as, so the list keeps the contacts that passed the null
                        // check.
                        contacts.Add(item as Entity.Contact);
                    }
                }

                // If no group matches GroupName, each contact gets AddedToGroup with a null group
                // and false.
                if (group == null)
                {
                    AppLog.Info(StringResources.ReadPrefixedString(187003), new object[] { GroupName });
                    foreach (Entity.Contact contact in contacts)
                    {
                        contact.FireContactPropertyUpdated(ContactModifiedField.AddedToGroup, null, false);
                    }
                    return;
                }

                // When SkipRemote is false, success is fired for every contact and no server call
                // is made.
                if (!SkipRemote)
                {
                    foreach (Entity.Contact contact in contacts)
                    {
                        contact.FireContactPropertyUpdated(ContactModifiedField.AddedToGroup, group, true);
                    }
                    return;
                }

                // For a group id of 0, the success flag follows IsRealContact for each contact.
                if (group._groupID == 0L)
                {
                    foreach (Entity.Contact contact in contacts)
                    {
                        if (GroupAndContactStore.IsRealContact(contact))
                        {
                            contact.FireContactPropertyUpdated(ContactModifiedField.AddedToGroup, group, true);
                        }
                        else
                        {
                            contact.FireContactPropertyUpdated(ContactModifiedField.AddedToGroup, group, false);
                        }
                    }
                    return;
                }

                // Contacts whose _userID is 0 or -100 are left out of the id list, but they are
                // still included in the failure events below.
                List<long> userIds = contacts.Where(HasValidUserId).Select(GetUserId).ToList();

                bool success;
                // A group id of -1 is handled by AddToFavorite. Any other id uses CopyContact with
                // 0 as the first argument and false as the last.
                if (group._groupID == -1L)
                {
                    success = Manager.AddToFavorite(userIds);
                }
                else
                {
                    success = Manager.CopyContact(0L, group._groupID, userIds, false);
                }

                // On failure every contact gets a false AddedToGroup event. On success, nothing is
                // fired here.
                if (!success)
                {
                    foreach (Entity.Contact contact in contacts)
                    {
                        contact.FireContactPropertyUpdated(ContactModifiedField.AddedToGroup, group, false);
                    }
                }
            }

            private static bool HasValidUserId(Entity.Contact contact)
            {
                return contact._userID != 0L && contact._userID != -100L;
            }

            private static long GetUserId(Entity.Contact contact)
            {
                return contact._userID;
            }
        }

        private sealed class AddGroupState
        {
            public string GroupName;

            /// <summary>
            /// The three names read from resources are refused with a failure event. An existing
            /// group is reported as added under its stored Name. Otherwise a CreateGroupCallback is
            /// run, and only its failure raises an event here.
            /// </summary>
            public void ResolveGroup()
            {
                if (GroupName == StringResources.ReadPrefixedString(157000)
                    || GroupName == StringResources.ReadPrefixedString(187106)
                    || GroupName == StringResources.ReadPrefixedString(157013))
                {
                    AppLog.Debug(StringResources.ReadPrefixedString(187129), new object[] { GroupName });
                    SquareApiManager.RaiseGroupAdded(null, GroupName, false);
                    return;
                }

                Entity.Group group = GroupAndContactStore.GetGroup(GroupName);
                if (group != null)
                {
                    SquareApiManager.RaiseGroupAdded(group, group.Name, true);
                    return;
                }

                CreateGroupCallback request = new CreateGroupCallback(GroupName);
                if (!request.ExecuteWithRetry())
                {
                    SquareApiManager.RaiseGroupAdded(null, GroupName, false);
                }
            }
        }

        private sealed class EmoticonDetailFilterState
        {
            public long EmoticonId;

            /// <summary>
            /// Predicate that keeps detail entries whose EmoticonID equals the captured EmoticonId.
            /// </summary>
            public bool MatchesEmoticonId(EmoticonDetailPersistanceEntry entry)
            {
                return entry.EmoticonID == EmoticonId;
            }
        }

        private sealed class EmoticonOrderComparer
        {
            public EmoticonInfoPersistanceEntry Reference;

            /// <summary>
            /// True for entries ordered at or after Reference. With a Reference order of 5, orders
            /// 5 and 6 match and 4 does not.
            /// </summary>
            public bool IsOrderAtLeast(EmoticonInfoPersistanceEntry entry)
            {
                return entry.EmoticonOrder >= Reference.EmoticonOrder;
            }
        }

        private sealed class EmoticonDetailByNameState
        {
            public long EmoticonId;
            public string Name;

            /// <summary>
            /// Both the id and the name must match, and the name is compared with ordinal string
            /// equality.
            /// </summary>
            public bool MatchesEmoticonName(EmoticonDetailPersistanceEntry entry)
            {
                if (entry.EmoticonID == EmoticonId)
                {
                    return entry.Name == Name;
                }
                return false;
            }
        }

        private sealed class ConnectionState
        {
            public bool Enabled;

            /// <summary>
            /// Sends the Enabled flag through ChangeActiveConnectionHandler.TrySend with false, and
            /// its result is not used.
            /// </summary>
            public void Execute()
            {
                new ChangeActiveConnectionHandler(Enabled).TrySend(false);
            }
        }
    }
}

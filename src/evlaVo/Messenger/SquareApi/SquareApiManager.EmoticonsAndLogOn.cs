/*
 * Gathers client operations on the singleton manager: building message views from the received and
 * sent message stores, resolving cached font file paths, opening and closing the TCP connection,
 * fetching profile images and emoticon data, reordering emoticons, purging old messages, and
 * running the logon probe. Most request methods build a request object, call ExecuteWithRetry and
 * hand back its success flag or result object. Background work is started through SafeTaskStart,
 * and the returned task is not awaited. The shared stores (ChatMessageStore,
 * EmoticonDownloadStore, PolicyStore, SystemInfoStore) are read and changed here. ProbeState runs
 * its checks in a fixed order: authentication, then feature policy, then token issue.
 */
namespace evlaVo.Messenger.SquareApi
{
    #region [  using  ]

    using System;
    using System.Net;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Timers;
    using System.Linq;

    using evlaVo.Messenger.Utility.Helper;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Picture;
    using evlaVo.Messenger.Utility.Log;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.SquareApi.Util;
    using evlaVo.Messenger.Common;
    using System.Threading;
    using evlaVo.Messenger.Utility.Emoticon;
    using evlaVo.Messenger.Utility;
    using Presence2;

    #endregion

    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        #region GetMessageById

        /// <summary>
        /// Builds a fresh Entity.Message snapshot from whichever store holds the ID. Received
        /// storage is checked first; the sent branch runs only when the received store lacks the
        /// key, so an ID present in both always comes back as a received view.
        /// </summary>
        public ISquareMessage GetMessageById(long msgID)
        {
            // ContainsKey is followed by TryGetValue, so an entry that is gone by the time
            // TryGetValue runs makes the method fall through to return null instead of throwing.
            if (ChatMessageStore.ReceivedMessageStorage.ContainsKey(msgID))
            {
                ReceivedMessageEntry rmEntry = null;

                if (ChatMessageStore.ReceivedMessageStorage.TryGetValue(msgID, out rmEntry))
                {
                    // Direction is derived by comparing the stored sender with SelfUserID, so the
                    // user's own messages found in received storage still map to Out. AckedUsers
                    // starts empty here, and the single Acked flag is copied instead.
                    var msg = new Entity.Message
                    {
                        Sender = GroupAndContactStore.GetContact(rmEntry.Sender),
                        Content = rmEntry.Content,
                        Type = rmEntry.MessageType,
                        MediaType = rmEntry.MediaType,
                        Url = rmEntry.URL,
                        FileName = rmEntry.FileName,
                        Size = rmEntry.Size,
                        SentTime = Timestamp.TimestampToDateTime(rmEntry.SentTime),
                        Recalled = rmEntry.Recalled,
                        MessageId = rmEntry.MessageId,
                        AckedUsers = new List<IContact>(),
                        Acked = rmEntry.Acked,
                        Direction = rmEntry.Sender == RegistrationInfoStore.SelfUserID ? MessageDirection.Out : MessageDirection.In,
                        Success = rmEntry.Success,
                        IsDownloaded = rmEntry.IsDownloaded,
                        DownloadFullPath = rmEntry.DownloadFullPath,
                        IsOpenGraph = rmEntry.IsOpenGraph,
                        OpenGraphTitle = rmEntry.OpenGraphTitle,
                        OpenGraphContent = rmEntry.OpenGraphContent,
                        Caption = rmEntry.Caption,
                        CpaasType = rmEntry.CPaasMessageType,
                        MsgKey = rmEntry.MsgKey,
                        Reactions = rmEntry.ReactionJson
                    };

                    return msg;
                }
            }
            else if (ChatMessageStore.SentMessageStorage.ContainsKey(msgID))
            {
                SentMessageEntry smEntry = null;

                if (ChatMessageStore.SentMessageStorage.TryGetValue(msgID, out smEntry))
                {
                    // Sent entries are always Out with SelfContact as sender. AckedUsers maps each
                    // stored user ID through GetContact, keeping their order. ReserveTime is
                    // filled only on this path, while CpaasType and Acked are not set.
                    var msg = new Entity.Message
                    {
                        Direction = MessageDirection.Out,
                        MessageId = smEntry.MessageId,
                        Sender = SelfContact,
                        Content = smEntry.Content,
                        Type = smEntry.MessageType,
                        MediaType = smEntry.MediaType,
                        Url = smEntry.URL,
                        FileName = smEntry.FileName,
                        Size = smEntry.Size,
                        SentTime = Timestamp.TimestampToDateTime(smEntry.SentTime),
                        Recalled = smEntry.Recalled,
                        AckedUsers = smEntry.AckedUsers.Select(userID => GroupAndContactStore.GetContact(userID)).ToList<IContact>(),
                        Success = smEntry.Success,
                        IsDownloaded = smEntry.IsDownloaded,
                        DownloadFullPath = smEntry.DownloadFullPath,
                        IsOpenGraph = smEntry.IsOpenGraph,
                        OpenGraphTitle = smEntry.OpenGraphTitle,
                        OpenGraphContent = smEntry.OpenGraphContent,
                        ReserveTime = smEntry.ReservedTime,
                        Caption = smEntry.Caption,
                        MsgKey = smEntry.MsgKey,
                        Reactions = smEntry.ReactionJson
                    };

                    return msg;
                }
            }

            // Reached when neither store yields an entry for msgID.
            return null;
        }

        /// <summary>
        /// Reports true when the message is marked Deleted or Recalled in the store that holds it;
        /// the non-short-circuit | on two bools gives the same result as ||.
        /// </summary>
        public bool IsDeletedOrRecalledMessage(long msgID)
        {
            if (ChatMessageStore.ReceivedMessageStorage.ContainsKey(msgID))
            {
                ReceivedMessageEntry rmEntry = null;

                if (ChatMessageStore.ReceivedMessageStorage.TryGetValue(msgID, out rmEntry))
                {
                    return (rmEntry.Deleted | rmEntry.Recalled);
                }
            }
            else if (ChatMessageStore.SentMessageStorage.ContainsKey(msgID))
            {
                SentMessageEntry smEntry = null;

                if (ChatMessageStore.SentMessageStorage.TryGetValue(msgID, out smEntry))
                {
                    return (smEntry.Deleted | smEntry.Recalled);
                }
            }

            // An ID found in neither store also returns true, so unknown messages are treated like
            // deleted or recalled ones.
            return true;
        }

        #endregion //GetMessageById

        #region GetGroups

        public List<IGroup> GetGroups()
        {
            List<IGroup> groups = GroupAndContactStore.GetAllGroups();

            return groups;
        }

        #endregion //GetGroups

        #region DownloadFontFiles

        /// <summary>
        /// Builds the target path AppData\evlaVo\&lt;folderName&gt;\&lt;normalized name&gt;.ttf and
        /// passes it, with the raw fontName, to DelegateHooks.OpenDatabaseAsync. The task is
        /// returned unawaited, so the logged duration spans only the call that produced it.
        /// </summary>
        private Task DownloadFileAsync(string folderName, string fontName)
        {
            DateTime start = DateTime.Now;

            string roamingPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "evlaVo");
            string fontFolderPath = Path.Combine(roamingPath, folderName);

            // For example, fontName "Abc.Regular" with no list match gives "Abc.Regular.ttf". If
            // "abc" matched, it would give "Data/Font/Abc.Regular.ttf", nested below
            // fontFolderPath.
            string destFileName = Path.Combine(fontFolderPath, NormalizeDomain(fontName) + ".ttf");

            var downloadTask = DelegateHooks.OpenDatabaseAsync(destFileName, fontName);

            DateTime end = DateTime.Now;

            AppLog.Debug("End Download Font Duration. {0}", (end - start).TotalSeconds);

            return downloadTask;
        }

        /// <summary>
        /// Rebuilds exactly the path DownloadFileAsync uses, so both target the same file for the
        /// same folderName and name. Any exception thrown inside the try is written to the debug
        /// log and not rethrown.
        /// </summary>
        internal void DeleteCachedFile(string folderName, string file)
        {
            try
            {
                var env = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string roamingPath = Path.Combine(env, "evlaVo");
                string fontFolderPath = Path.Combine(roamingPath, folderName);
                string destFileName = Path.Combine(fontFolderPath, NormalizeDomain(file) + ".ttf");

                DelegateHooks.DeleteDatabaseFile(destFileName);
            }
            catch (Exception ex)
            {
                AppLog.Debug(ex.ToString());
            }
        }

        /// <summary>
        /// Prefixes "Data/Font/" when the font's base name is in the resource-backed list;
        /// otherwise it returns the name unchanged.
        /// </summary>
        private string NormalizeDomain(string fontName)
        {
            string[] fonts = new string[]
            {
                StringResources.ReadPrefixedString(179714),
                StringResources.ReadPrefixedString(179721),
                StringResources.ReadPrefixedString(179728),
                StringResources.ReadPrefixedString(179735),
                StringResources.ReadPrefixedString(179742),
                StringResources.ReadPrefixedString(179751),
                StringResources.ReadPrefixedString(179760),
                StringResources.ReadPrefixedString(179769),
                StringResources.ReadPrefixedString(179778),
                StringResources.ReadPrefixedString(179787),
                StringResources.ReadPrefixedString(179796),
                StringResources.ReadPrefixedString(179805),
                StringResources.ReadPrefixedString(179814),
                StringResources.ReadPrefixedString(179823),
                StringResources.ReadPrefixedString(179832),
                StringResources.ReadPrefixedString(179841),
                StringResources.ReadPrefixedString(179850),
                StringResources.ReadPrefixedString(179859),
                StringResources.ReadPrefixedString(179868),
                StringResources.ReadPrefixedString(179877),
                StringResources.ReadPrefixedString(179886),
                StringResources.ReadPrefixedString(179895)
            };

            // Only the part of fontName before the first dot is compared, lowercased, against each
            // list entry with ordinary string equality. The scan stops at the first match.
            bool exist = false;
            foreach (var font in fonts)
            {
                if (font == fontName.Split('.')[0].ToLower())
                {
                    exist = true;
                    break;
                }
            }

            if (exist)
            {
                // The prefix is joined to the original fontName, so casing and everything after
                // the dot are preserved; only the match test lowercases.
                return "Data/Font/" + fontName;
            }
            else
            {
                return fontName;
            }
        }
        #endregion //DownloadFontFiles

        #region Tcp

        /// <summary>
        /// TCP 메시지 소비 처리를 담당하는 스레드를 시작한다.
        /// </summary>
        public void ConnectTcp()
        {

            // Open is called on a background task from SafeTaskStart, and that task is neither
            // stored nor awaited. The method returns before the connection opens and gives callers
            // no completion signal.
            Task t = SafeTaskStart(() =>
            {
                SocketManager.Instance.GetCurrentClient().Open();
            }, TaskCreationOptions.None);
        }

        /// <summary>
        /// The LinkDemand requires immediate callers to hold unrestricted EnvironmentPermission
        /// under Code Access Security.
        /// </summary>
        [System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        public void DisconnectTcp()
        {
            ServerConnection.Disconnect(false);
            AppLog.Debug("SquareApiManager::reconnect_thread_stop");
        }

        #endregion //Tcp

        #region Picture

        /// <summary>
        /// Resolves the URI to a contact and delegates to the overload below, which handles a null
        /// contact.
        /// </summary>
        public SquarePhotoSearchResult DownloadProfileImage(string uri,
            PictureType picType = PictureType.Small)
        {
            IContact contact = GetContact(uri);
            return DownloadProfileImage(contact, picType);
        }

        public SquarePhotoSearchResult DownloadProfileImage(IContact contact, PictureType picType = PictureType.Small)
        {
            // With no contact or no profile URL, no request is sent. The caller gets NoContent, a
            // null Body and an empty ErrorCode, and can tell this case apart by StatusCode.
            if (contact == null || string.IsNullOrEmpty(contact.ProfileImageUrl))
            {
                //test 코드 : 혹시 몰랐던 부분 파악 차원
                AppLog.Info("credential error or user is no have profile image url");
                var result = new SquarePhotoSearchResult
                {
                    Body = null,
                    ErrorCode = "",
                    StatusCode = HttpStatusCode.NoContent
                };

                return result;
            }

            var task = new ProfilePhotoRequest(contact, picType);
            // The success flag is only logged; PhotoResult is returned whether or not the request
            // succeeded, so callers must inspect its fields.
            bool success = task.ExecuteWithRetry();

            // IsChatbot is stamped onto the result after the request, copied from the contact's
            // IsBot.
            task.PhotoResult.IsChatbot = contact.IsBot;

            AppLog.Debug("Profile image. UserID = {0}, Success = {1}", (contact as Contact)._userID, success ? "Yes" : "No");

            return task.PhotoResult;
        }

        #endregion //Picture

        #region GetEmoticonInfoList

        /// <summary>
        /// Only the ExecuteWithRetry outcome is returned; the fetched list itself is not handed
        /// back by this method.
        /// </summary>
        public bool GetEmoticonInfoList(bool fullList)
        {
            var task = new EmoticonListRequest(fullList);
            bool success = task.ExecuteWithRetry();
            return success;
        }

        /// <summary>
        /// Nests the file under a per-set folder in the platform temp path; for example, setID 42
        /// and "a.png" give &lt;temp&gt;\42\a.png.
        /// </summary>
        public string GetEmoticonTmpPath(long setID, string filename)
        {
            return System.IO.Path.Combine(System.IO.Path.Combine(EmoticonValueSet.GetTempPath(SystemInfoStore.EpPlatform), setID.ToString()), filename);
        }
        #endregion //GetEmoticonInfoList

        #region GetEmoticonDetailList

        /// <summary>
        /// Like GetEmoticonInfoList, only the success flag from the detail request is returned.
        /// </summary>
        public bool GetEmoticonDetailList(long emoticonID)
        {
            var task = new EmoticonDetailRequest(emoticonID);
            bool success = task.ExecuteWithRetry();
            return success;
        }

        #endregion //GetEmoticonDetailList

        #region DownloadEmoticon

        /// <summary>
        /// The FileDownloader is created and returned before any download runs. The same instance
        /// is passed to SquareFileManager.DownloadEmoticon on the background task, after the set
        /// folder &lt;roaming&gt;\&lt;EmoticonID&gt; is ensured.
        /// </summary>
        public FileDownloader DownloadEmoticon(EmoticonInfoPersistanceEntry entry)
        {
            FileDownloader ret = new FileDownloader(entry.Name, entry.SetSize);

            Task t = SafeTaskStart(() =>
            {
                var plat = SystemInfoStore.EpPlatform;
                string platformPath = EmoticonValueSet.GetRoamingPath(plat);
                string emoticonSetPath = System.IO.Path.Combine(platformPath, entry.EmoticonID.ToString());
                if (!Directory.Exists(emoticonSetPath))
                {
                    Directory.CreateDirectory(emoticonSetPath);
                }

                SquareFileManager.DownloadEmoticon(entry, ret);
            }, TaskCreationOptions.None);

            return ret;
        }

        #endregion //DownloadEmoticon

        #region DownloadImage

        /// <summary>
        /// The ExecuteWithRetry result is ignored; the caller receives whatever DownloadedImage
        /// holds afterwards.
        /// </summary>
        public Image DownloadThumbImage(string url, EmoticonSize size)
        {
            var task = new EmoticonImageRequest(url, size);
            task.ExecuteWithRetry();

            return task.DownloadedImage;
        }
        #endregion //DownloadImage

        #region DownloadPreviewEmoticon

        /// <summary>
        /// Saves the thumbnails first, then loops on the set's store entry in the background.
        /// </summary>
        public void DownloadPreviewEmoticon(long setID)
        {
            Task t = SafeTaskStart(() =>
            {
                new EmoticonThumbnailContext { Manager = this, EmoticonId = setID }.SaveThumbnails();
                EmoticonInfoPersistanceEntry entry;
                // The loop ends only when setID leaves the store or its DownloaderState reads
                // Downloading or DownloadCompleted. Each pass that sees any other state starts
                // another download with a new FileDownloader that no caller receives.
                while (EmoticonDownloadStore.EmoticonInfoStorage.TryGetValue(setID, out entry))
                {
                    if (entry.DownloaderState == FileDownloaderState.Downloading ||
                        entry.DownloaderState == FileDownloaderState.DownloadCompleted)
                    {
                        return;
                    }

                    FileDownloader downloader = new FileDownloader(entry.Name, entry.SetSize);

                    var plat = SystemInfoStore.EpPlatform;
                    string platformPath = EmoticonValueSet.GetRoamingPath(plat);
                    string emoticonSetPath = System.IO.Path.Combine(platformPath, entry.EmoticonID.ToString());
                    if (!Directory.Exists(emoticonSetPath))
                    {
                        Directory.CreateDirectory(emoticonSetPath);
                    }

                    SquareFileManager.DownloadEmoticon(entry, downloader);
                }
            }, TaskCreationOptions.None);
        }

        #endregion //DownloadPreviewEmoticon

        #region SetEmoticonOrder

        /// <summary>
        /// 스티커 순서 변경은 event 호출이 없기 때문에 직접 AP 에서 event 를 호출해줘야함.
        /// </summary>
        public void SetEmoticonOrder(long emoticonID, int order)
        {
            // Moves one emoticon to a new order slot and shifts the ones in between by one place,
            // persisting each changed entry separately.
            var emoticon = EmoticonDownloadStore.EmoticonInfoStorage[emoticonID];
            if (order == emoticon.EmoticonOrder)
            {
                return;
            }
            else if (order > emoticon.EmoticonOrder)
            {
                //내가 바꾸려는 것보다 앞에 있는 것들이 우선 순위가 낮아지니 낮춰주고
                foreach (var preEmoticon in EmoticonDownloadStore.EmoticonInfoStorage.Values.Where(e => e.EmoticonOrder > emoticon.EmoticonOrder && e.EmoticonOrder <= order))
                {
                    preEmoticon.EmoticonOrder--;
                    preEmoticon.PersistProperties();
                }

                emoticon.EmoticonOrder = order;
                emoticon.PersistProperties();
            }
            else
            {
                // Moving up, for example from 5 to 2, makes the entries at 2, 3 and 4 become 3, 4
                // and 5. The moved entry is excluded because its order fails the < test.
                foreach (var afEmoticon in EmoticonDownloadStore.EmoticonInfoStorage.Values.Where(e => e.EmoticonOrder >= order && e.EmoticonOrder < emoticon.EmoticonOrder))
                {
                    afEmoticon.EmoticonOrder++;
                    afEmoticon.PersistProperties();
                }

                emoticon.EmoticonOrder = order;
                emoticon.PersistProperties();
            }
        }

        #endregion //SetEmoticonOrder

        #region 최대 보관 기간 지난 메시지 DB정리
        /// <summary>
        /// Removes sent and received messages older than a retention window in days. The default is
        /// 60, replaced by the BackupMessageDurationForPC policy value when it parses as an
        /// integer.
        /// </summary>
        private void PurgeExpiredMessages()
        {
            DateTime startDateTime = DateTime.Now;
            int keepDuration = 60;
            if (PolicyStore.FeaturePolicy.ContainsKey(FeaturePolicyCode.BackupMessageDurationForPC))
            {
                var backUpMessageDurationForPC = PolicyStore.FeaturePolicy[FeaturePolicyCode.BackupMessageDurationForPC];
                // A non-numeric policy value leaves the default keepDuration in place.
                int parsedDuration;
                if (int.TryParse(backUpMessageDurationForPC, out parsedDuration))
                    keepDuration = parsedDuration;
            }
            // The boundary is snapped to local midnight and then converted to UTC milliseconds.
            // With 60 days at 10:30 local, the cutoff is midnight starting the day 60 days back. A
            // value of 0 cuts at today's midnight, and a negative value puts the cutoff in the
            // future.
            var boundaryDate = DateTime.Now.AddDays((keepDuration * (-1)));
            boundaryDate = boundaryDate - boundaryDate.TimeOfDay;
            long unixStamp = Timestamp.DateTimeToUnixTime(boundaryDate.ToUniversalTime(), Timestamp.TimestampType.MiliSecond);

            //바운더리보다 이전의 메시지 삭제
            List<long> deleteSentMessageIdList = new List<long>();
            // IDs are collected first and removed in a second loop, so the storage is not changed
            // while its Values are being enumerated. SentTime is compared directly with the
            // millisecond stamp.
            foreach (var sentMessage in ChatMessageStore.SentMessageStorage.Values)
            {
                if (sentMessage.SentTime < unixStamp)
                    deleteSentMessageIdList.Add(sentMessage.MessageId);
            }
            foreach (var msgId in deleteSentMessageIdList)
            {
                ChatMessageStore.SentMessageStorage.Remove(msgId);
            }
            AppLog.Debug("########## ClearExpiredMessage - sent message count = {0} #########", deleteSentMessageIdList.Count);
            deleteSentMessageIdList.Clear();

            // The received store is purged the same way, using a separate ID list.
            List<long> deleteReceivedMessageIdList = new List<long>();
            foreach (var receivedMessage in ChatMessageStore.ReceivedMessageStorage.Values)
            {
                if (receivedMessage.SentTime < unixStamp)
                    deleteReceivedMessageIdList.Add(receivedMessage.MessageId);
            }
            foreach (var msgId in deleteReceivedMessageIdList)
            {
                ChatMessageStore.ReceivedMessageStorage.Remove(msgId);
            }
            AppLog.Debug("########## ClearExpiredMessage - received message count = {0} #########", deleteReceivedMessageIdList.Count);

            DateTime endDateTime = DateTime.Now;
            AppLog.Debug("########## ClearExpiredMessage - processing time(second) = {0} #########", (endDateTime - startDateTime).TotalSeconds);
        }
        #endregion

        #region ProbeState

        /// <summary>
        /// Runs the logon probe and returns whether it passed, with the failure reason in
        /// authResult and detailMessage. The outputs start as SUCCESS and empty.
        /// </summary>
        public bool ProbeState(string email, string password, out AuthResultCode authResult,
            out String detailMessage)
        {
            probeStartTime = DateTime.Now;

            bool retval = false;
            authResult = AuthResultCode.SUCCESS;
            detailMessage = String.Empty;

            try
            {
                // In CPaaS mode, any existing token source is disposed and any error from that is
                // ignored. The finally block always installs a new CancellationTokenSource.
                if (ApplicationConfigFlag.LoginMode == LoginMode.CPaaS)
                {
                    try
                    {
                        if (this.CancellationSource != null)
                        {
                            this.CancellationSource.Dispose();
                        }
                    }
                    catch
                    {
                          
                    }
                    finally
                    {
                        this.CancellationSource = new CancellationTokenSource();
                    }                    
                }

                // Empty email or password values are not saved, so previously stored values stay
                // in place.
                if (!String.IsNullOrEmpty(email))
                {
                    SystemInfoStore.SaveLogonInfoEmailOnly(email);
                }

                if (!String.IsNullOrEmpty(password))
                {
                    SystemInfoStore.Password = password;
                }

                RaiseLogonInProgress(LogonInProgressState.ProbeState);

                //server check
                if (!CheckAuthentication(out authResult, out detailMessage))
                {

                    retval = false;
                    if (authResult == AuthResultCode.UNKNOWN)
                    {
                        authResult = AuthResultCode.FAULT_GLD_UNKNOWN;
                    }
                }
                else if (!GetFeaturePolicy(out authResult, out detailMessage))
                {
                    retval = false;
                    if (authResult == AuthResultCode.UNKNOWN)
                    {
                        authResult = AuthResultCode.FAULT_GLD_UNKNOWN;
                    }
                }
                else
                {
                    retval = true;
                    authResult = AuthResultCode.SUCCESS;
                    detailMessage = String.Empty;
                }

                //Credential check
                if (retval)
                {
                    // The probe-success event fires before token issue, so listeners see it even
                    // if IssueToken fails afterwards and the method returns false.
                    FireProbeStateSuccessEvent();

                    // A token is issued unless the token is configured to load from the DB; CPaaS
                    // mode always issues one. An UNKNOWN result maps to FAULT_TOKEN_UNKNOWN.
                    if (!ApplicationConfigFlag.SquareLoadTokenFromDB ||
                         ApplicationConfigFlag.LoginMode == LoginMode.CPaaS)
                    {
                        //발급 처리() 
                        if (!IssueToken(out authResult, out detailMessage))
                        {
                            retval = false;
                            if (authResult == AuthResultCode.UNKNOWN)
                            {
                                authResult = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                            }
                        }
                        else
                        {
                            retval = true;
                            authResult = AuthResultCode.SUCCESS;
                            detailMessage = String.Empty;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception makes the probe report false after being logged.
                retval = false;
                AppLog.Error(exp.ToString());
            }
            finally
            {
               // The elapsed time is logged on every exit. In CPaaS mode OnProbeStateDone receives
               // the final retval and codes, including after an exception.
               this.probeEndTime = DateTime.Now;
               AppLog.Info("################ Total Login time(sec) = {0} ################", (this.probeEndTime - this.probeStartTime).TotalSeconds);               

                if (ApplicationConfigFlag.LoginMode == LoginMode.CPaaS)
                {
                    this.OnProbeStateDone(retval, authResult, detailMessage);
                }
            }

            return retval;
        }

        #endregion ProbeState

        #region LogOn

        /// <summary>
        /// MA-ID + PUSH를 사용하면 token은 osp(GLD) 서버에 의해 발행됨.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="epUserId"></param>
        /// <param name="epPlatform"></param>
        /// <param name="langCode"></param>
        /// <param name="epToken"></param>
        /// <param name="epDomain"></param>
        /// <param name="isManuallyLogon"></param>
        public void LogOn(string userName, string password, string epUserId, string epPlatform,
            string langCode, string epToken, string epDomain, SquarePresenceState presence = SquarePresenceState.Available, bool isManuallyLogon = false)
        {
            // Forwards to the fuller LogOn overload, passing epUserId for two consecutive
            // parameters, with presence defaulting to Available and isManuallyLogon to false.
            LogOn(userName, password, epUserId, epUserId, epPlatform, langCode, epToken, epDomain, presence, isManuallyLogon);
        }
        #endregion //LogOn
    }
}

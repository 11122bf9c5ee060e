/*
 * Handles device registration, local data clearing, user-ID lookup by email or login ID, presence
 * updates and chatroom favorites for the manager. Each server call builds a request or handler
 * object and runs its ExecuteWithRetry, and the results are read back from static stores such as
 * DeviceListStore, RegistrationInfoStore and SearchLoginIDStore. RegisterDevice first deregisters
 * devices over the allowed count. It then either only updates device info or clears the message
 * caches and registers again in a retry loop. The presence methods do nothing unless
 * PolicyStore.EnablePresence is set, and a PRESENCE_NOT_REGISTERED_DEVICE failure makes them call
 * Disconnect with UNBOUNDED_DEVICE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using static evlaVo.Messenger.SquareApi.HttpResponseEntry.GetDeviceListResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Manager;
using evlaVo.Messenger.SquareApi.Model;
using Presence2;

using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        #region method
        /// <summary>
        /// Returns true on the skip path whatever UpdateDeviceInfo reports, with authResult and
        /// authResultMessage taken from that update; otherwise returns the result of the last
        /// registration attempt.
        /// </summary>
        public bool RegisterDevice(out AuthResultCode authResult, out string authResultMessage)
        {
            // On a virtual desktop, device entries without an app code are deregistered first and
            // SkipRegistration is forced false, so this path always goes on to a full
            // registration.
            if (VdaRegistry.IsVirtualDesktop)
            {
                AppLog.Info("Cleaning VDI related info because there is long time mesenger stop.===> [{0} ms]");
                //VDI 환경의 유저가 로그인할 때 VDI 관련 정보가 지워져야 하는 케이스가 2가지
                // 1) VDI 2대가 한 서버를 보고 동일 계정으로 Messenger 쓰다가 VDI 1대에서만 혼자 쓰는 상황
                //  (VDI 2대가 안 쓰다 넘어간 게 상태변경메시지가 넘어가는 것으로 감지될 거고, 상대 채팅방으로 우리가 안 보이도록 정리가 되겠지만
                //  하나 남은 vdi 대는 지워진 방을 이전 캐시에 의해서 보고 있으므로 다른 대와 다른 상태가 됨)
                // 2) VDI가 새로 생겨서 기존 정보를 사용해야 하는 상황(지금까지 그냥 지워버렸음)
                //  (그냥 아주 오래 워크스루를 했는데 앱이 죽지 않은 정상 VDI이거나, 기존 앱을 지우고 새로 깔았음(cache가 지워진 일반인의 앱)인 경우)
                List<long> list = DeviceListStore.GetVdiDeviceInfosWithoutAppCd().Select(de => de.deviceServerID).ToList();
                SquareApiManager.Instance.DeregisterDevice(list);
                RegistrationInfoStore.SkipRegistration = false; //리스트에 있으니까 반드시 등록을 해야 한다.
            }

            // 등록된 app이 이미 5개 이상인 경우에는 가장 오래된 app 하나를 해지한 후 해당 app을 등록해준다.
            List<GetDeviceListEntry> deregiCandidateDevices = DeviceListStore.GetDeregiCandidateDevices(DeviceListStore.GetSameTypeDeviceListWithoutAppCode().Count() - PolicyStore.UserDeviceLimitForPC);
            if (deregiCandidateDevices != null)
            {
                if (deregiCandidateDevices.Count > 0)
                {
                    AppLog.Info("Already there are 5 same type devices. So we will deregister some device!!!!....");
                    SquareApiManager.Instance.DeregisterDevice(deregiCandidateDevices.Select(de => de.deviceServerID).ToList());
                }
            }                    
            
            // When registration is skipped, no message sync is needed and only changed device
            // details are sent to the server.
            if (RegistrationInfoStore.SkipRegistration)
            {
                AppLog.Info("We don't need to register device.");
                ChatMessageStore.NeedMessageSync = false;
                System.Boolean memoizedRet = UpdateDeviceInfo(out authResult, out authResultMessage);

                return true;
            }
            else
            {
                // A new registration starts from empty local message state, so sync bookkeeping
                // and the sent and received message caches are cleared before the first attempt.
                AppLog.Info("We need to register device.");
                ChatMessageStore.NeedMessageSync = true;
                MessageSyncStore.ClearAll();
                ChatMessageStore.SentMessageStorage.ClearAll();
                ChatMessageStore.ReceivedMessageStorage.ClearAll();
            }


            bool ret;

            // Counted after the deregistrations above, this number bounds the retries: with 3
            // devices, cnt reaches 4 after the fourth failed attempt and the loop stops, so at
            // most count + 1 attempts run; with 0 devices only one attempt runs.
            int deviceCntWhichIsSameType = DeviceListStore.GetSameTypeDeviceListWithoutAppCode().Count();
            int cnt = 0;
            AppLog.Info("DeregisterDevice quatation end point=[{0}]! device list> [{1}]", deviceCntWhichIsSameType);

            bool tryAgain = false;
            do
            {
                tryAgain = false;
                // Reset before each attempt so the check below sees only a deregistration demand
                // raised during this attempt.
                DeviceListStore.DeregistrationRequired = false;
                var registerJob = new RegisterDeviceHandler();
                ret = registerJob.ExecuteWithRetry();
                // authResult and authResultMessage are overwritten on every pass, so the caller
                // gets the values of the last attempt.
                authResult = registerJob.ResultCode;
                authResultMessage = registerJob.ErrorMessage;
                AppLog.Info("[RegisterDevice => RegisterDeviceJob] Checked result of device registration =====> AuthResult[{0}:{1}]", authResult, authResultMessage);
                if (ret == true)
                {
                    AppLog.Info("Finished device registration!");
                    break;
                }
                // Only a failure that flagged DeregistrationRequired leads to another attempt,
                // after freeing the candidates from GetDeregiCandidate. Any other failure leaves
                // tryAgain false and the loop ends with ret false.
                if (DeviceListStore.DeregistrationRequired)
                {
                    AppLog.Info("We need deregistration.");
                    tryAgain = true; //remote device deregistration을 하긴 하지만 다시 registration을 해야함.
                    List<GetDeviceListEntry> deregiDeviceList = DeviceListStore.GetDeregiCandidate();
                    if (deregiDeviceList == null || deregiDeviceList.Count() == 0)
                    {
                        AppLog.Info("So we don't have deregistration candidate...");
                    }
                    else
                    {
                        AppLog.Info("Deregisteration is proceeding...");
                        SquareApiManager.Instance.DeregisterDevice(deregiDeviceList.Select(de => de.deviceServerID).ToList());
                    }
                }
                else
                {
                    AppLog.Info("I think something is wrong. So we terminate registration. => May be there is network problem?");
                }
                cnt++;
                AppLog.Info("There is still a problem. So we need to try additional registration...[TryAgain=[{0}], Try[{1}], Max[{2}]", tryAgain, cnt, deviceCntWhichIsSameType);

                // The pause runs only when another attempt will follow, so the final failure
                // returns without waiting.
                if (tryAgain && cnt <= deviceCntWhichIsSameType)
                {
                    Thread.Sleep(500); //sleep 0.5s for server handling
                }
            } while (tryAgain && cnt <= deviceCntWhichIsSameType);
            AppLog.Info("DeregisterDevice quatation = [{0}]", ret ? "YES" : "NO");
            return ret;
        }

        /// <summary>
        /// Sends an update request only when the registered app version, OS version, OS type or
        /// device model differs from the current value. Otherwise it makes no server call and
        /// returns true with SUCCESS and an empty message.
        /// </summary>
        public bool UpdateDeviceInfo(out AuthResultCode authResult, out string authResultMessage)
        {
            authResult = AuthResultCode.SUCCESS;
            authResultMessage = string.Empty;

            if ((RegistrationInfoStore.RegisteredAppVersion != ApplicationInfoStore.AppVersion) ||
                (RegistrationInfoStore.RegisteredOsVersion != SystemInfoStore.OSDotNetVersion) ||
                (RegistrationInfoStore.RegisteredOsType != SystemInfoStore.OsType) ||
                (RegistrationInfoStore.RegisteredDeviceModel != SystemInfoStore.Model))
            {
                AppLog.Info("AppVersion was updated. [{0} => {1}]", RegistrationInfoStore.RegisteredAppVersion, ApplicationInfoStore.AppVersion);
                AppLog.Info("OsVersion was updated. [{0} => {1}]", RegistrationInfoStore.RegisteredOsVersion, SystemInfoStore.OSDotNetVersion);
                AppLog.Info("OsType was updated. [{0} => {1}]", RegistrationInfoStore.RegisteredOsType, SystemInfoStore.OsType);
                AppLog.Info("DeviceModel was updated. [{0} => {1}]", RegistrationInfoStore.RegisteredDeviceModel, SystemInfoStore.Model);
                var job = new UpdateDeviceInfoRequest();
                var ret = job.ExecuteWithRetry();
                authResult = job.ResultCode;
                authResultMessage = job.ErrorMessage;
                return ret;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Unlike ClearRepository, this also clears RegistrationInfoStore together with the token
        /// and uses ChatroomStore.ClearAll rather than the manual-mode clear. Both methods run
        /// DelegateHooks.PurgeStore before ChatMessageStore.Clear and CompactStore after it.
        /// </summary>
        internal void ClearLocalData(Boolean clearToken = true)
        {
            AppLog.Info("Clear repository!!!");

            if (clearToken)
            {
                TokenStore.Clear();
                RegistrationInfoStore.Clear();
            }
            ChatroomStore.ClearAll();
            MessageSyncStore.ClearAll();
            DelegateHooks.PurgeStore();
            ChatMessageStore.Clear();
            DelegateHooks.CompactStore();

            AppLog.Info("Finish clear repository!!!");
        }

        /// <summary>
        /// Keeps registration info even when the token is cleared, so a later RegisterDevice can
        /// still compare stored versions and skip registration.
        /// </summary>
        public void ClearRepository(Boolean bClearToken = true)
        {
            AppLog.Info("Clear repository!!!");
            
            if (bClearToken)
            {
                TokenStore.Clear();
            }
            ChatroomStore.ClearAllForManualMode();
            MessageSyncStore.ClearAll();
            DelegateHooks.PurgeStore();
            ChatMessageStore.Clear();
            DelegateHooks.CompactStore();
            AppLog.Info("Finish clear repository!!!");
        }

        internal long GetUserId(String userEmail)
        {
            long userID = SearchLoginIDStore.GetUserID(userEmail);
            if (userID != 0)
                return userID;

            // Trimmed only after the cache lookup, so the first lookup uses the untrimmed text and
            // the later ones the trimmed text.
            userEmail = userEmail.Trim();
            string loginID_only = String.Empty;

            try
            {  //이메일 형식이 틀리면 throw ArgumentException
                System.Net.Mail.MailAddress ma = new System.Net.Mail.MailAddress(userEmail);
                loginID_only = ma.User;
            }
            catch (Exception ex)
            {
                // The log shows at most the first three characters of the address. The fallback
                // keeps the text before the first '@', or the whole string if it has none.
                AppLog.Error("잘못된 이메일 형식입니다. userEmail={0}***,{1}", userEmail.Length <= 3 ? userEmail : (userEmail.Substring(0, 3) + "***"), ex.Message);
                var splitedEmail = userEmail.Split('@');
                loginID_only = splitedEmail[0].Trim();
            }

            // An empty local part, such as for "@corp.com", gives up with 0 before any server
            // request.
            if (String.IsNullOrEmpty(loginID_only))
                return 0;

            bool more = false;
            // Clearing the stored meta info first makes HasMore reflect only the searches made in
            // this loop.
            SearchLoginIDStore.ClearSearchResultMetaInfo(loginID_only);
            int retry = 0;
            int retryMax = 5;
            do
            {
                retry++;
                bool retvalue = SearchLoginId(loginID_only, 10); //10個取得する。
                userID = SearchLoginIDStore.GetUserID(userEmail);
                // Another search runs only if this one succeeded, still found no ID for the full
                // email and reported more results; at most 5 searches run, each asking for 10
                // entries.
                more = retvalue && (userID == 0) && SearchLoginIDStore.GetSearchResultMetaInfo(loginID_only).HasMore;
            } while (more && retry < retryMax);
            return userID;
        }

        internal Dictionary<String, long> GetUserIds(List<String> userEmailList)
        {
            Dictionary<String, long> result = new Dictionary<String, long>();
            List<String> loginIDList = new List<String>();

            foreach (String _userEmail in userEmailList)
            {
                if (String.IsNullOrEmpty(_userEmail) == false)
                {
                    String userEmail = _userEmail.Trim();
                    if (String.IsNullOrEmpty(userEmail) == false)
                    {
                        result[userEmail] = 0; //preset
                        loginIDList.Add(userEmail);
                    }
                }
            }
            if (loginIDList.Count > 0)
            {
                // One batch lookup for all addresses; RequestContactLookup cuts each down to its
                // login ID before sending.
                RequestContactLookup(loginIDList, "");
            }

            // Copying the keys first lets the loop assign into result without enumerating the
            // dictionary it is changing.
            List<String> keys = result.Keys.ToList();
            foreach (String lgi in keys)
            {
                result[lgi] = SearchLoginIDStore.GetUserID(lgi);
            }
            return result;
        }

        /// <summary>
        /// Only success is returned; GetUserId reads any found IDs back from SearchLoginIDStore
        /// after this call. The log shows at most three characters of the searched text.
        /// </summary>
        internal Boolean SearchLoginId(string email_ID, int display_Persons = 10)
        {
            AppLog.Info("Search ID OR Email [{0}:{1}***(3 letters)]", email_ID.Length <= 3 ? email_ID : email_ID.Substring(0, 3));

            var getSearchEmailAndIDJob = new SearchLoginIdCallback(email_ID, display_Persons);
            var ret = getSearchEmailAndIDJob.ExecuteWithRetry();
            return ret;
        }

        internal bool RequestContactLookup(List<String> identificationList, string option = "")
        {
            if (identificationList == null || identificationList.Count == 0)
            {
                AppLog.Info("no data");
                return false;
            }

            List<String> loginIDList = new List<string>();
            foreach (String id in identificationList)
            {
                if (string.IsNullOrEmpty(id) == false)
                {
                    string[] splitedId = id.Split('@');
                    string loginID_only = splitedId[0].Trim();
                    if (string.IsNullOrEmpty(loginID_only))
                    {
                        AppLog.Info("Empty value is exclude. origin[{0}]", id);
                    }
                    else
                    {
                        loginIDList.Add(loginID_only);
                    }
                }
            }
            if (loginIDList.Count == 0)
            {
                return false;
            }

            SearchLoginIdHandler getSearchEmailAddressInfoListJob = new SearchLoginIdHandler(loginIDList, option);

            var ret = getSearchEmailAddressInfoListJob.ExecuteWithRetry();
            return ret;
        }
        #region Presence
        /// <summary>
        /// Every element must be a Contact, or the cast throws. Returns false without a request
        /// when presence is disabled, and disconnects when the server reports the device as
        /// unregistered.
        /// </summary>
        public Boolean GetPresenceStatus(List<IContact> users)
        {
            if (PolicyStore.EnablePresence)
            {
                List<Contact> userList = users.Select(u => (Contact)u).ToList();           
                PresenceRefreshHandler job = new PresenceRefreshHandler(userList);
                var ret = job.ExecuteWithRetry();
                if (!ret && job.AuthResult == AuthResultCode.PRESENCE_NOT_REGISTERED_DEVICE)
                {
                    Disconnect(DisconnectCause.UNBOUNDED_DEVICE);
                    return false;
                }
                AppLog.Info("[Polling_Send:Login][result=[{0}], num=[{1}]", ret, users.Count);
                return ret;
            }
            return false;
        }

        /// <summary>
        /// The previous state is read before the request so it can be pushed back to the polling
        /// manager if the change fails for any reason other than an unregistered device.
        /// </summary>
        public bool SetMyPresenceStatus(SquarePresenceState status)
        {
            if (PolicyStore.EnablePresence)
            {
                try
                {
                    // Throws if SquarePresence is not a PollingPresence, because the as-cast then
                    // gives null; the catch below turns this into a false result.
                    SquarePresenceState prevSquarePresenceState = (SelfContact.SquarePresence as PollingPresence).SquareState;
                    PresenceStateHandler job = new PresenceStateHandler(status);
                    var ret = job.ExecuteWithRetry();

                    AppLog.Info("Set my presence state Job type=[{0}]", status);
                    if (!ret)
                    {
                        if (job.AuthResult == AuthResultCode.PRESENCE_NOT_REGISTERED_DEVICE)
                        {
                            Disconnect(DisconnectCause.UNBOUNDED_DEVICE);
                            return false;
                        }
                    }

                    // Local presence is updated only when the active PresenceManager is the
                    // polling kind; the return value is the request result either way.
                    PresencePollingManager presenceManager = PresenceManager.Instance as PresencePollingManager;
                    if (presenceManager != null)
                    {
                        if (ret == true)
                        {
                            AppLog.Info("NotifyStatusChanged. Status=[{0}]", status);
                            presenceManager.SetSelfPresenceState(status);
                        }
                        else
                        {
                            AppLog.Info("NotifyStatusChanged. Status=[{0}]", prevSquarePresenceState);
                            presenceManager.SetSelfPresenceState(prevSquarePresenceState);
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    AppLog.Info("Cannot finish set my presence. Phase changing error! [{0}]", ex.ToString());
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Maps true to Remote and false to Office. On success the self contact's remote flag is
        /// set first, and the presence state derived from it is what gets pushed; a failed request
        /// leaves local state as it was.
        /// </summary>
        public bool ModifyRemoteStatus(bool isRemoteWorking)
        {
            SquareRemoteState status = (isRemoteWorking) ? SquareRemoteState.Remote : SquareRemoteState.Office;

            if (PolicyStore.EnablePresence)
            {
                RemoteAuthRequest job = new RemoteAuthRequest(status);
                var ret = job.ExecuteWithRetry();
                AppLog.Info("Set my remote state. Job type=[{0}]", status);
                if (!ret)
                {
                    if (job.AuthResult == AuthResultCode.PRESENCE_NOT_REGISTERED_DEVICE)
                    {
                        Disconnect(DisconnectCause.UNBOUNDED_DEVICE);
                        return false;
                    }
                }

                PresencePollingManager presenceManager = PresenceManager.Instance as PresencePollingManager;
                if (presenceManager != null)
                {
                    if (ret == true)
                    {
                        var presence = SelfContact.SquarePresence as PollingPresence;
                        presence.SetRemoteState(isRemoteWorking);
                        AppLog.Info("NotifyStatusChanged. Status=[{0}]", presence.SquareState);
                        presenceManager.SetSelfPresenceState(presence.SquareState);
                    }
                }
                return ret;
            }
            else
            {
                AppLog.Info("Set my remote state. Job type=[{0}]", status);
                return false;
            }
        }

        /// <summary>
        /// Needs presence to be enabled and a non-empty SystemInfoStore.LoginID; without either it
        /// logs a failure and returns false without a request.
        /// </summary>
        public bool ModifyTcpConnectionStatus(SquarePresenceTcpConn connectionStatus)
        {
            if (PolicyStore.EnablePresence)
            {
                if (!string.IsNullOrEmpty(SystemInfoStore.LoginID))
                {
                    TcpConnectionHandler job = new TcpConnectionHandler(connectionStatus);

                    var ret = job.ExecuteWithRetry();
                    AppLog.Info("Set my TcpConnection state. Job type=[{0}]", connectionStatus);
                    if (!ret)
                    {
                        if (job.AuthResult == AuthResultCode.PRESENCE_NOT_REGISTERED_DEVICE)
                        {
                            Disconnect(DisconnectCause.UNBOUNDED_DEVICE);
                            return false;
                        }
                    }
                    return ret;
                }
            }
            AppLog.Info("Set my TcpConnection state. FAILED! Job ConnectionStatus=[{0}], LoginID=[{1}]", connectionStatus, SystemInfoStore.LoginID);
            return false;
        }
        #endregion Presence

        #region FavoriteChatroom
        /// <summary>
        /// Each favorite method sends one request and returns only its ExecuteWithRetry result; the
        /// chatroom id goes through unchecked, with true to add and false to remove.
        /// </summary>
        public bool AddChatroomToFavorite(long chatroomid)
        {
            var job = new SetChatroomFavoriteRequest(chatroomid, true);
            return job.ExecuteWithRetry();
        }

        public bool RemoveChatroomFromFavorite(long chatroomid)
        {
            var job = new SetChatroomFavoriteRequest(chatroomid, false);
            return job.ExecuteWithRetry();
        }

        /// <summary>
        /// Returns only whether the sync request succeeded; the fetched favorites are not returned
        /// here.
        /// </summary>
        public bool GetFavoriteChatroomList()
        {
            var job = new ChatFavoriteSyncRequest();
            return job.ExecuteWithRetry();
        }
        #endregion FavoriteChatroom
        #endregion Method
    }
}

#region USING

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpApis;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using Presence2;
#endregion


namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        #region 서버 API

        /// <summary>
        /// 공지사항 리스트를 서버에서 가져온다
        /// </summary>
        /// <param name="timeStamp">timeStamp 변경단위(0: 전체, timeStamp 이후로 변경된 데이터만 반환)</param>
        public bool GetAnnouncementListFromServer(long timeStamp = 0)
        {
            AnnouncementListSyncTask httpApi = new AnnouncementListSyncTask(timeStamp);
            bool result = httpApi.ExecuteWithRetry();
            return result;
        }

        /// <summary>
        /// 공지사항 메시지를 서버에서 가져온다
        /// </summary>
        /// <param name="announcementID">공지사항 ID</param>
        public bool GetAnnouncementMessageFromServer(long announcementID)
        {
            AnnouncementMessageRequest httpApi = new AnnouncementMessageRequest(announcementID);
            return httpApi.ExecuteWithRetry();
        }

        /// <summary>
        /// 메신져에서 사용하는 대화방 리스트(친구룸과 팀룸)를 서버로 부터 가져온다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool GetChatInfoList(bool async = true)
        {
            AuthResultCode authResult;
            string authResultMessage;

            // Both the request flag and the auth code must report success; a true return with a
            // non-success auth code still counts as failure.
            return this.GetChatInfoList(async, out authResult, out authResultMessage) && (authResult == AuthResultCode.SUCCESS);
        }

        /// <summary>
        /// 메신져에서 사용하는 대화방 리스트(친구룸과 팀룸)를 서버로 부터 가져온다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool GetChatInfoList(bool async, out AuthResultCode authResult, out string authResultMessage)
        {
            bool isSucceed = true;
            authResult = AuthResultCode.SUCCESS;
            authResultMessage = string.Empty;

            AuthResultCode innerAuthResult = AuthResultCode.SUCCESS;
            string innerAuthResultMessage = string.Empty;

            // The token refresh runs on a task; isSucceed and the inner auth values are written
            // from it, so the caller only sees them once the task has finished, which is
            // guaranteed just when async is false.
            Task task = this.SafeTaskStart(() =>
            {
                if (!this.RefreshToken(out innerAuthResult, out innerAuthResultMessage))
                {
                    isSucceed = false;
                    return;
                }
                RaisePaused();
                // ChatroomStore.Save keeps each page until the server stops sending a next index.
                ChatInfoListSyncTask httpApi;
                do
                {
                    httpApi = new ChatInfoListSyncTask();
                    isSucceed = httpApi.ExecuteWithRetry();
                }
                while (isSucceed && ChatroomStore.HasMoreChatroomInfo);
                innerAuthResult = httpApi.ResultCode;
                innerAuthResultMessage = httpApi.ErrorMessage;
            });

            // With async true the method returns at once, so the result is true and the auth
            // result is SUCCESS no matter how the refresh later ends.
            if (!async)
            {
                try
                {
                    // Waiting on the cancellation token means a cancelled wait throws; the empty
                    // catch turns that into a normal return with whatever values the task has
                    // written so far.
                    task.Wait(CancellationSource.Token);
                }
                catch { }
            }


            // The continuation is attached in both modes, so OnLogonContinued runs after the
            // refresh whether or not the caller waited for it.
            task.ContinueWith(this.OnLogonContinued);

            // These copies are taken after the optional wait; in async mode they are usually still
            // the initial SUCCESS and empty message.
            authResult = innerAuthResult;
            authResultMessage = innerAuthResultMessage;

            return isSucceed;
        }

        /// <summary>
        /// 중요 메시지 정보 리스트 요청 전 토큰을 갱신한다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool GetImportantMessageInfoList(bool async, out AuthResultCode authResult, out string authResultMessage)
        {
            bool isSucceed = true;
            authResult = AuthResultCode.SUCCESS;
            authResultMessage = string.Empty;

            AuthResultCode innerAuthResult = AuthResultCode.SUCCESS;
            string innerAuthResultMessage = string.Empty;

            // This uses the same refresh-then-report pattern as GetChatInfoList, but no
            // continuation is attached, so only the token refresh happens here.
            Task task = this.SafeTaskStart(() =>
            {
                if (!this.RefreshToken(out innerAuthResult, out innerAuthResultMessage))
                {
                    isSucceed = false;
                    return;
                }
            });

            if (!async)
            {
                try
                {
                    task.Wait(CancellationSource.Token);
                }
                catch { }
            }

            authResult = innerAuthResult;
            authResultMessage = innerAuthResultMessage;

            return isSucceed;
        }

        /// <summary>
        /// 저장된 공지사항 목록 반환
        /// </summary>
        /// <returns>공지사항 목록</returns>
        public IEnumerable<AnnouncementPersistanceEntry> GetAllAnnouncementList()
        {
            return AnnouncementMessageStore.GetAnnouncementList();
        }

        /// <summary>
        /// 저장된 서비스데스크 정보 목록 반환
        /// 해당 리스트는 Cache로 만 동작하며 Database에 저장하지는 않는다
        /// </summary>
        /// <returns>서비스데스크 정보 목록</returns>
        public IEnumerable<ServicedeskEntry> GetServicedeskInfoList()
        {
            // The service desk list is only a cache; a null list triggers one fetch, and the
            // result can still be null if that fetch fails.
            if (null == ServicedeskInfoStore.ServicedeskInfos)
            {
                this.GetServicedeskInfo();
            }

            return ServicedeskInfoStore.ServicedeskInfos;
        }

        /// <summary>
        /// 공지사항 메시지 정보 반환(캐시 O, DB O, 없으면 서버 목록 갱신)
        /// </summary>
        /// <param name="messageID">요청 할 메시지 ID</param>
        /// <returns>공지사항 메시지, 없으면 null</returns>
        public AnnouncementPersistanceEntry GetAnnouncementMessage(long messageID)
        {
            AnnouncementPersistanceEntry message = AnnouncementMessageStore.GetAnnouncement(messageID);
            // A message missing from the store leads to a full list sync (timestamp 0) and then
            // one more lookup; no further retry is made.
            if (null == message)
            {
                if (GetAnnouncementListFromServer())
                {
                    message = AnnouncementMessageStore.GetAnnouncement(messageID);
                }
            }

            
            if (null != message)
            {
                return message;
            }

            return null;
        }

        /// <summary>
        /// 서버로 부터 디바이스 리스트를 가져온 후 DB에 저장하고 해당 리스트를 반환한다
        /// </summary>
        /// <returns>디바이스 리스트, 오류시 null</returns>
        public IEnumerable<GetDeviceListResponseEntry.GetDeviceListEntry> GetAllDeviceList()
        {
            AuthResultCode resultCode;
            string message;
            // The fetch result is ignored; the stored list is returned even when the fetch fails,
            // so callers may get stale data.
            bool isSuccess = this.GetDeviceListFromServer(out resultCode, out message);

            var result = DeviceListStore.GetAllDeviceList();
            return result;
        }

        public long GetCurrentDeviceID()
        {
            return RegistrationInfoStore.DeviceID;
        }

        public GetDeviceListResponseEntry.GetDeviceListEntry GetDeviceInfo(long deviceID)
        {
            return DeviceListStore.GetDeviceInfo(deviceID);
        }

        /// <summary>
        /// 서버로 부터 디바이스 리스트를 가져와 DB에 저장하고 AuthResult를 파라메터로 넘겨준다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool GetDeviceListFromServer(out AuthResultCode authResult, out string authResultMessage)
        {
            GetDeviceListHandler httpApi = new GetDeviceListHandler();
            bool isSucceed = httpApi.ExecuteWithRetry();

            authResult = httpApi.AuthResult;
            authResultMessage = httpApi.ErrorMessage;

            return isSucceed;
        }

        /// <summary>
        /// 서버로 부터 앱 정책정보를 가져온다
        /// </summary>
        public bool GetFeaturePolicy(out AuthResultCode resultCode, out string resultDetailMessage)
        {
            FeaturePolicyRequest httpApi = new FeaturePolicyRequest();
            bool ret = httpApi.ExecuteWithRetry();

            if (ret)
            {
                // A successful policy fetch is still reported as failure when the secure grade
                // equals the default value, meaning the service is not enabled for this user.
                if (PolicyStore.FeaturePolicy[FeaturePolicyCode.SecureGradeCode] == ((int)PolicyValueCode.SECURE_DEFAULT).ToString())
                {
                    resultCode = AuthResultCode.POLICY_NOT_ENABLE_SQUARE_SERVICE;
                    resultDetailMessage = string.Empty;

                    return false;
                }

                resultCode = AuthResultCode.SUCCESS;
                resultDetailMessage = string.Empty;
            }
            else
            {
                // Failure details come from the request only when the fetch itself failed.
                resultCode = httpApi.ResultCode;
                resultDetailMessage = httpApi.AuthResultMessage;
            }

            return ret;
        }

        public bool GetServicedeskInfo()
        {
            ServicedeskInfoRequest httpApi = new ServicedeskInfoRequest();
            return httpApi.ExecuteWithRetry();
        }

        /// <summary>
        /// 서버로 부터 그룹 리스트를 가져온후 DB에 저장한다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool GetGroupAndContactList(bool async = true, bool isDelta = true)
        {
            AppLog.Info("GetGroupAndContactList(async = {0}, isDelta = {1})", async, isDelta);
            bool isSucceed = true;

            // The chatbot list is synced before contacts, inside the same task, so both finish
            // before the interface cache is cleared.
            Task task = this.SafeTaskStart(() =>
            {
                this.GetChatbotList();
                GetGroupAndContactListHttpApi httpApi = new GetGroupAndContactListHttpApi(isDelta);
                // Unlike the other calls this one uses Execute rather than ExecuteWithRetry, so a
                // single failure ends the sync.
                isSucceed = httpApi.Execute();

                // The interface cache is cleared only after a successful contact sync, so a failed
                // sync leaves the previous cached view in place.
                if (isSucceed)
                {
                    GroupAndContactStore.ClearInterfaceCacheData();
                }
            });

            if (!async)
            {
                try
                {
                    task.Wait(CancellationSource.Token);
                    AppLog.Info("GetGroupAndContactList is completed");
                }
                catch { }
            }

            AppLog.Info("GetGroupAndContactList is finished");
            // In async mode isSucceed is still its initial true here, since the task writes it
            // later.
            return isSucceed;
        }
        
        /// <summary>
        /// 서버로 부터 챗봇 리스트를 가져온후 DB에 저장한다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool GetChatbotList()
        {
            // Exceptions are logged and turned into false so a chatbot failure does not stop the
            // contact sync that calls this method.
            try
            {
                ChatbotContactsSyncHandler httpApi = new ChatbotContactsSyncHandler();
                return httpApi.ExecuteWithRetry();
            }
            catch (System.Exception ex)
            {
                AppLog.Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 서버로부터 챗봇의 커맨드 리스트를 가져온다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool GetBotCommandList(string chatroomId, long botId)
        {
            try 
            {
                ChatbotCommandListRequest httpApi = new ChatbotCommandListRequest(chatroomId, botId);
                return httpApi.ExecuteWithRetry();
            }
            catch (System.Exception ex)
            {
                AppLog.Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// SSO에서 FPKey, EPKey 가져온다
        /// </summary>
        public bool GetKeys(out AuthResultCode authResult, out string authResultMessage)
        {
            GetKeysHandler httpApi = new GetKeysHandler();
            bool isSucceed = httpApi.ExecuteWithRetry();

            authResult = httpApi.ResultCode;
            authResultMessage = httpApi.ErrorMessage;

            return isSucceed;
        }

        /// <summary>
        /// 서버로 부터 특정 사용자의 프로필을 가져온 후 DB에 저장하고 Cache를 갱신한다
        /// </summary>
        /// <param name="userID">조회 할 사용자 아이디</param>
        /// <returns>요청 성공여부</returns>
        public bool GetProfile(long userID)
        {
            ProfileSyncTask httpApi = new ProfileSyncTask(userID);
            return httpApi.ExecuteWithRetry();
        }

        /// <summary>
        /// 서버로 부터 특정 사용자의 프로필을 가져온 후 DB에 저장하고 Cache를 갱신한다
        /// </summary>
        /// <param name="userID">조회 할 사용자 아이디</param>
        /// <param name="chatroomId">조회 시 변경된 프로필 사진 업데이트를 채팅창에 알림 메시지로 넣을 경우 값을 셋팅</param>
        /// <returns>요청 성공여부</returns>
        public bool GetProfile(long userID, string chatroomId)
        {
            bool ret = this.GetProfile(userID);
            if (ret)
            {
                // The profile update event is raised only on success, and it carries the chat room
                // ID so the change can be announced in that room.
                this.RaiseParticipantsProfileUpdated(ret, chatroomId);
            }
            return ret;
        }

        /// <summary>
        /// 서버로 부터 다건의 사용자 프로필을 가져온 후 DB에 저장하고 Cache를 갱신한다
        /// </summary>
        /// <param name="userIDs">조회할 사용자 ID 리스트</param>
        /// <returns>요청 성공여부</returns>
        public bool GetMultipleProfile(IEnumerable<long> userIDs, long chatRoomId = 0)
        {
            ProfileResponseHandler httpApi = new ProfileResponseHandler(userIDs);
            return httpApi.ExecuteWithRetry();
        }

        /// <summary>
        /// 서버로 부터 다건의 사용자 프로필은 가져온 후 DB에 저장한다
        /// </summary>
        /// <param name="uris">조회할 계정 URI 리스트</param>
        public void UpdateProfile(List<string> uris)
        {
            // A null or empty list only logs and returns, so no request is sent.
            if (uris == null || uris.Count == 0)
            {
                AppLog.Info("UpdateProfile uris = Empty");
                return;
            }

            AppLog.Info("UpdateProfile uris count = {0}", uris.Count);

            var ids = new List<long>();
            var uriNoInClient = new List<string>();
            // URIs with a known contact ID (non-zero) are fetched as profiles; the rest are not
            // known locally and go to a contact lookup instead.
            foreach (var uri in uris)
            {
                var id = GroupAndContactStore.GetContactID(uri);
                if (id != 0)
                {
                    ids.Add(id);
                }
                else
                {
                    uriNoInClient.Add(uri);
                }
            }

            if (ids.Count > 0)
            {
                var ret = GetMultipleProfile(ids);
                AppLog.Info("UpdateProfile GetMultipleProfile with ids count = {0} result = {1}", ids.Count, ret ? "ok" : "fail");
            }

            if (uriNoInClient.Count > 0)
            {
                var ret = RequestContactLookup(uriNoInClient, string.Empty);
            }
        }

        /// <summary>
        /// 서버로 부터 사용자 프로필 변경시간(서버의 프로필 사진이 변경된 경우)을 가져와 DB에 저장
        /// 필드 갱신시(Cache 갱신 X)
        /// </summary>
        /// <param name="userIDs">조회 할 사용자 아이디 리스트</param>
        public void GetProfileUpdateTime(IEnumerable<long> userIDs)
        {
            ProfileUpdateTimeHandler httpApi = new ProfileUpdateTimeHandler(userIDs);
            httpApi.ExecuteWithRetry();
        }


        /// <summary>
        /// 서버로 부터 자기 자신에 대한 프로필을 가져온 후 DB에 저장하고 Cache를 갱신한다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool GetSelfProfile(out AuthResultCode authResult, out string authResultMessage)
        {
            AppLog.Info("GetSelfProfile");
            ProfileSyncTask httpApi = new ProfileSyncTask(RegistrationInfoStore.SelfUserID);
            bool isSucceed = httpApi.ExecuteWithRetry();

            authResult = httpApi.ResultCode;
            authResultMessage = httpApi.ErrorMessage;

            return isSucceed;
        }

        #region Disclaimer 서버 정보
        /// <summary>
        /// 서버로 부터 Disclaimer Proxy 정보를 가져온다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool GetDisclaimerServer()
        {
            // A cancellation source is created here if none exists, since later waits in this
            // class use its token.
            if (CancellationSource == null)
            {
                CancellationSource = new CancellationTokenSource();
            }

            GetDisclaimerRequest httpApi = new GetDisclaimerRequest();
            bool isSucceed = httpApi.ExecuteWithRetry();

            return isSucceed;
        }
        #endregion

        /// <summary>
        /// 서버로 부터 Disclaimer 정보를 가져온다
        /// </summary>
        /// <returns>Disclaimer 정보</returns>
        public DisclaimerResponseEntry GetDisclaimer()
        {
            // The disclaimer proxy address is fetched first when none is stored; the disclaimer
            // request runs even if that fetch fails.
            if (string.IsNullOrEmpty(DisclaimerServerInfoStore.PrimaryAppProxyServer))
            {
                var State = GetDisclaimerServer();
            }
            DisclaimerRequest httpApi = new DisclaimerRequest();
            bool isSucceed = httpApi.ExecuteWithRetry();

            // The stored disclaimer is returned whatever the request result, so it may be stale or
            // null.
            return DisclaimerStore.GetDisclaimer();
        }


        /// <summary>
        /// 서버로 부터 PADrawerMenu 정보를 가져온다
        /// </summary>
        public void GetPADrawerMenu(long paBotId)
        {
            DrawerMenuRequest httpApi = new DrawerMenuRequest(paBotId);
            bool isSucceed = httpApi.ExecuteWithRetry();
        }

        /// <summary>
        /// 서버로 Disclaimer 동의 여부를 알림
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool SetDisclaimer()
        {
            DisclaimerStatusRequest httpApi = new DisclaimerStatusRequest();
            bool isSucceed = httpApi.ExecuteWithRetry();

            return isSucceed;
        }

        /// <summary>
        /// 서버로 부터 버전 정보를 가져온다
        /// </summary>
        /// <param name="epUserId">버전을 가져오고자하는 사용자의 EP userid</param>
        /// <param name="version">현재 클라이언트의 버전</param>
        /// <param name="EpPlatform">현재 클라이언트의 타입</param>
        public HttpResponseEntry.GetVersionInfoResponseEntry GetAppVersionInfo(string epUserId, string version, string EpPlatform)
        {
            GetVersionInfoRequest httpApi = new GetVersionInfoRequest(epUserId, version, EpPlatform);

            // Null is returned on failure, so callers must check before reading version fields.
            if (httpApi.ExecuteWithRetry())
            {
                return httpApi.VersionInfo;
            }

            return null;
        }
        private bool CheckAuthentication(out AuthResultCode resultCode, out string resultDetailMessage)
        {
            ServerAddressHandler httpApi = new ServerAddressHandler();

            if (httpApi.ExecuteWithRetry())
            {
                resultCode = AuthResultCode.SUCCESS;
                resultDetailMessage = string.Empty;
                return true;
            }
            else
            {
                resultCode = httpApi.ResultCode;
                resultDetailMessage = httpApi.AuthResultMessage;
                return false;
            }
        }

        public string GetConferenceAddress()
        {
            string value = string.Empty;
            GetAppLinkRequest httpApi = new GetAppLinkRequest(GetAppLinkRequest.LinkMode.Primary);

            // An empty string signals failure to the caller; no exception is raised.
            if (httpApi.ExecuteWithRetry())
            {
                value = httpApi.ConferenceUrl;
            }
            else
            {
                AppLog.Info("GetConferenceAddress_v2 return string.Empty");
            }
            return value;
        }

        public string GetSelvinixConnectAddress()
        {
            string value = string.Empty;
            GetAppLinkRequest httpApi = new GetAppLinkRequest(GetAppLinkRequest.LinkMode.Secondary);

            if (httpApi.ExecuteWithRetry())
            {
                value = httpApi.SelvinixConnectUrl;
            }
            else
            {
                AppLog.Info("GetConferenceAddress_v2 return string.Empty");
            }
            return value;
        }

        /// <summary>
        /// 토큰을 발급받아온다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool IssueToken(out AuthResultCode resultCode, out string resultDetailMessage)
        {
            resultCode = AuthResultCode.SUCCESS;
            resultDetailMessage = string.Empty;

            // A token is issued in SSO mode always, and otherwise only when the token store asks
            // for one; in all other cases the method returns true without a request.
            if (ApplicationConfigFlag.LoginMode == LoginMode.SSO
                || TokenStore.NeedIssueToken)
            {
                TokenIssueRequest httpApi = new TokenIssueRequest(SystemInfoStore.LoginID, SystemInfoStore.Password, SystemInfoStore.EpToken, SystemInfoStore.EpDomain);
                bool ret = httpApi.ExecuteWithRetry();
                resultCode = httpApi.ResultCode;
                resultDetailMessage = httpApi.AuthResultMessage;

                if (!ret)
                {
                    // Outside SSO mode, a failed issue with a password is retried once with a null
                    // password, and the result codes are replaced by those of the retry.
                    if (!string.IsNullOrEmpty(SystemInfoStore.Password)
                        && ApplicationConfigFlag.LoginMode != LoginMode.SSO)
                    {
                        httpApi = new TokenIssueRequest(SystemInfoStore.LoginID, null, SystemInfoStore.EpToken, SystemInfoStore.EpDomain);
                        ret = httpApi.ExecuteWithRetry();
                        resultCode = httpApi.ResultCode;
                        resultDetailMessage = httpApi.AuthResultMessage;
                    }
                }

                return ret;
            }

            // No request was needed, so the result stays SUCCESS with an empty message.
            return true;
        }

        /// <summary>
        /// 토큰을 갱신한다
        /// </summary>
        /// <returns>요청 성공여부</returns>
        public bool RefreshToken(out AuthResultCode authResult, out string authResultMessage)
        {
            TokenGrantHandler httpApi = new TokenGrantHandler();
            bool isSucceed = httpApi.ExecuteWithRetry();

            // The result codes are read from the same handler that performed the request, so the
            // returned flag and the out values come from one instance.
            if (httpApi.ResultCode == AuthResultCode.SUCCESS)
            {
                authResult = AuthResultCode.SUCCESS;
                authResultMessage = string.Empty;
            }
            else
            {
                authResult = httpApi.ResultCode;
                authResultMessage = httpApi.ErrorMessage;
            }

            return isSucceed;
        }

        /// <summary>
        /// 그룹 멤버를 수정한다(등록, 삭제)
        /// </summary>
        public void ModifyGroupMember(long groupID, IEnumerable<long> userIDs)
        {
            ModifyGroupMemberCallback httpApi = new ModifyGroupMemberCallback(groupID, userIDs);
            bool success = httpApi.ExecuteWithRetry();
        }

        /// <summary>
        /// 그룹명을 수정한다
        /// </summary>
        public bool ModifyGroupName(long groupID, string newName)
        {
            ModifyGroupNameCallback httpApi = new ModifyGroupNameCallback(groupID, newName);
            bool success = httpApi.ExecuteWithRetry();

            return success;
        }

        /// <summary>
        /// 그룹 순서를 수정한다
        /// </summary>
        public bool ModifyGroupOrder(List<IGroup> orderedGroups)
        {
            ModifyGroupOrderHandler httpApi = new ModifyGroupOrderHandler(orderedGroups);
            var isSucceed = httpApi.ExecuteWithRetry();
            return isSucceed;
        }

        /// <summary>
        /// 상태 메시지를 수정한다
        /// </summary>
        public void ModifyStatusMessage(string statusMsg)
        {
            bool success = new SetSelfNoteCallback(statusMsg).ExecuteWithRetry();
        }

        /// <summary>
        /// 그룹 멤버를 수정한다 (이동)
        /// </summary>
        public bool MoveContact(long fromGroupID, long toGroupID, IEnumerable<long> userIDs)
        {
            // The last argument is fixed to false for every move made through this method.
            MoveContactCallback httpApi = new MoveContactCallback(fromGroupID, toGroupID, userIDs, false);
            bool success = httpApi.ExecuteWithRetry();

            return success;
        }

        #endregion
    }
}

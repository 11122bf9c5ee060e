/*
 * Runs the user-facing messenger operations of the singleton manager: logon and logoff, presence
 * updates, contact and group removal, chat-room creation and user settings. LogOn saves the
 * credentials, replaces CancellationSource with a new one and starts LogonManager.LogonAsync,
 * chaining OnLogonTaskCompleted with that source's token; StopPreviousLogonTask and
 * IsLogonCancelled then read the same source under logonLock. LogOff switches the stage to
 * Reconnecting under logOffLock and runs DoLogoff on its own task, and ResetLogon returns the
 * stage to Idle. Contact, group, chat-room and note requests run inside SafeTaskStart and return
 * at once, while token, setting and reaction calls block on ExecuteWithRetry and return its
 * outcome.
 */
namespace evlaVo.Messenger.SquareApi
{
    using Log = evlaVo.Messenger.Utility.Log;
    #region

    using evlaVo.Messenger.SquareApi.Enumeration;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Presence2;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.Utility.Log;

    #endregion “생성”

    /// <summary>
    ///     SquareApiManager 클래스입니다
    /// </summary>
    public partial class SquareApiManager : Utility.Helper.Pattern.SingletonLazy<SquareApiManager>, IDisposable
    {
        #region "로그온 로그오프"

        public void LogOn(string userName, string password, string epUserId, string dbId, string epPlatform, string langCode, string epToken, string epDomain,
            SquarePresenceState presence = SquarePresenceState.Available, bool isManuallyLogon = false)
        {
            // The logon time is recorded first, so it is set even if a later step of this method
            // throws.
            lastLogonTime = DateTime.Now;

            AppLog.Info(CsResource.MESSENGER_LOGON);

            // Resets the connection flags so a previous network loss or logoff does not carry into
            // this attempt: the stage becomes Connecting, isDisconnecting is cleared and
            // DisconnectCause starts as NETWORK_DISCONNECT.
            ServerConnection.NetworkDown = false;
            DisconnectCause = DisconnectCause.NETWORK_DISCONNECT;
            CurrentState = ConnectionStage.Connecting;
            isDisconnecting = false;

            // The credentials are stored before the logon task is started, so the save is complete
            // by the time LogonAsync runs.
            SystemInfoStore.SaveLogonInfo(userName, password, epUserId, epPlatform, langCode, epToken, epDomain);

            // The old source is disposed rather than cancelled, and any exception from Dispose is
            // swallowed; the finally block installs a new source in every case, so the
            // continuation below always gets a live token.
            try
            {
                //로그온 시도 취소
                if (CancellationSource != null)
                {
                    CancellationSource.Dispose();
                }
            }
            catch { }
            finally
            {
                CancellationSource = new CancellationTokenSource();
            }


            DeviceListStore.DeregistrationRequired = false;

            // The continuation uses the new source's token: if StopPreviousLogonTask cancels that
            // source before the logon task finishes, OnLogonTaskCompleted is cancelled instead of
            // run.
            var observer = SafeTaskStart(LogonManager.LogonAsync);
            observer.ContinueWith(OnLogonTaskCompleted, CancellationSource.Token);
        }

        /// <summary>
        /// Cancels the current logon source under logonLock, skipping Cancel when cancellation was
        /// already requested, then resets the logon manager's retry count. Any exception is only
        /// logged; for example, reading Token on a source that has already been disposed throws
        /// ObjectDisposedException, which ends up here.
        /// </summary>
        public void StopPreviousLogonTask()
        {
            try
            {
                lock (logonLock)
                {
                    // 로그온 중 로그오프를 할 수 있으니, Cancel 처리도 해준다
                    if (CancellationSource != null && !CancellationSource.Token.IsCancellationRequested)
                    {
                        CancellationSource.Cancel();
                    }

                    ResetLogonManagerRetryCount();                
                }
            }
            catch(Exception e)
            {
                AppLog.Error(e.ToString());
            }
        }

        /// <summary>
        /// Returns true only when logonTokenSource is non-null and CancellationSource has been
        /// cancelled. Both are read under logonLock, and any exception is logged and reported as
        /// false, so a failure here counts as not cancelled.
        /// </summary>
        private bool IsLogonCancelled()
        {
            try
            {
                lock (logonLock)
                {
                    if (logonTokenSource != null)
                    {
                        if (CancellationSource.IsCancellationRequested)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                AppLog.Error(e.ToString());
                return false;
            }
        }

        #endregion

        #region "사용자의프레즌스를 업데이트 한다"

        /// <summary>
        ///     사용자의프레즌스를 업데이트 한다
        /// </summary>
        /// <returns>Task의 상황</returns>
        public Task UpdateSelfPresence()
        {
            // The sync runs on a task with no creation options, and that task is handed back so
            // callers can wait on it.
            return SafeTaskStart(SyncSelfPresence, TaskCreationOptions.None);
        }

        #endregion

        #region "로그오프를 수행한다."

        /// <summary>
        ///     로그오프를 수행한다.
        /// </summary>
        /// <param name="isExit">프로그램 종료 여부</param>
        /// <param name="needDeregistration">단말 등록해제 여부</param>
        public void LogOff(bool isExit = false, bool needDeregistration = false)
        {
            // The check and the switch to Reconnecting happen inside one lock, so when two calls
            // race only the first goes on to start a logoff. A call made while the stage is
            // already Reconnecting returns without doing anything.
            lock (logOffLock)
            {
                if (CurrentState == ConnectionStage.Reconnecting)
                {
                    return;
                }

                CurrentState = ConnectionStage.Reconnecting;
            }

            // DoLogoff runs on a separate task started with Task.Factory.StartNew. LogOff returns
            // without waiting, so any exception from DoLogoff stays on that task.
            var logoffTask = Task.Factory.StartNew(() =>
            {
                DoLogoff(needDeregistration);
            });
        }

        /// <summary>
        ///     로그온 상태를 초기화 한다.
        /// </summary>
        internal void ResetLogon()
        {
            // Setting the stage back to Idle means a later LogOff is no longer refused by the
            // Reconnecting check. The logoff-done event is then raised with true and the retry
            // count is cleared.
            CurrentState = ConnectionStage.Idle;
            RaiseLogoffDone(true);
            ResetLogonManagerRetryCount();
        }

        #endregion

        #region "계정 발급, 인증, 토큰 리프레쉬 갱신(토큰 폐기)"

        public void PublishAvailability(PresenceStates status, string location, bool isManual,bool inactiveFlag)
        {
        }

        public void PublishLocation(PresenceStates status, string location, bool isManual, bool inactiveFlag)
        {
        }

        public void PublishNote(string note, int lcid)
        {
            // Inside the task the note is set on the model returned by
            // PresenceInfoStore.Instance.MyPresenceModel. That model is then mapped to a square
            // presence state with normalToSquarePresence, and SyncPresenceInfo sends the state.
            var sPublishNoteTask = SafeTaskStart(() =>
            {
                PresenceModel sModel = PresenceInfoStore.Instance.MyPresenceModel;
                sModel.Note = note;

                SquarePresenceState sCurrentPres = normalToSquarePresence(sModel);

                SyncPresenceInfo(sCurrentPres);
            });
        }

        public void PublishOptions(string optionXml, OptionType optionType)
        {
        }

        /// <summary>
        ///     서버에 저장된 사용자의 계정 정보를 모두 삭제하고 
        ///     서버에서 새 계정 정보를 발급 받는다.
        /// </summary>
        /// <param name="userName">사용자 ID</param>
        /// <param name="password">사용자 Password</param>
        /// <returns>result</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "authVal",
            Justification = "Reviewed")]
        public AuthResultCode SignUp(string userName, string password, out string authResultMessage)
        {
            // Local validation runs first; when CheckAuthentication fails, its code and message
            // are returned and no request is sent.
            AuthResultCode sAuthResultCode;

            // Validation check for ID and Password
            if (!CheckAuthentication(out sAuthResultCode, out authResultMessage))
            {
                return sAuthResultCode;
            }

            // Otherwise the classifier runs the request with retries, blocking the caller. The
            // outcome is read from its AuthResult and ErrorMessage properties rather than from the
            // return value of ExecuteWithRetry.
            var sSignUp = new TokenRequestFaultClassifier(userName, password);
            sSignUp.ExecuteWithRetry();

            authResultMessage = sSignUp.ErrorMessage;

            return sSignUp.AuthResult;
        }

        /// <summary>
        ///     사용자의 Access Token, Refresh Token 을 만료 시킨다.
        /// </summary>
        /// <returns>true : 성공, false : 실패</returns>
        public bool RevokeToken(bool revokeBoth)
        {
            // Blocks until the retries end; revokeBoth is handed to the classifier, and the bool
            // from ExecuteWithRetry is returned as is.
            var revokeToken = new TokenFaultClassifier(revokeBoth);
            return revokeToken.ExecuteWithRetry();
        }

        #endregion

        #region "연락처 추가, 제거 수행"

        /// <summary>
        ///     서버에 저장된 사용자의 연락처를 리스트로 넘겨 삭제를 수행한다.
        /// </summary>
        /// <param name="contacts">삭제할 연락처가 담긴 리스트</param>
        public void RemoveContact(List<IContact> contacts)
        {
            // contacts.Count is read on the calling thread, so a null list throws here rather than
            // inside the task.
            AppLog.Info(CsResource.MESSENGER_REMOVE_CONTACTS, contacts.Count);

            // The search results are refreshed only when DeleteContact reports success, so a
            // failed delete leaves the search lists as they were.
            var removeTask = SafeTaskStart(
                () =>
                {
                    // The server and the local store both identify contacts by UserID. On success
                    // DeleteContact has already removed them from the contact list (연락처 목록에서 삭제).
                    if (DeleteContact(contacts.Select(icontact => icontact.UserID).ToList()))
                    {
                        // 검색목록에서 삭제
                        SearchStore.RefreshAllSearchResult();
                    }
                });
        }

        /// <summary>
        ///     서버에 저장된 사용자의 연락처를 삭제를 수행한다.
        /// </summary>
        /// <param name="contact">삭제할 연락처</param>
        public void RemoveContact(IContact contact)
        {
            // Wraps the contact in a one-element list, so single and batch removals share one log
            // line and one server request.
            List<IContact> sContacts = new List<IContact>();
            sContacts.Add(contact);
            RemoveContact(sContacts);
        }

        /// <summary>
        ///     그룹 정보에서 연락처를 제거한다.
        /// </summary>
        /// <param name="contact">제거할 연락처</param>
        /// <param name="groupName">제거할 연락처 그룹 이름</param>
        public void RemoveContactFromGroup(IContact contact, string groupName)
        {
            var sContactList = new List<IContact>();
            sContactList.Add(contact);

            RemoveContactFromGroup(sContactList, groupName);
        }

        /// <summary>
        ///     그룹 정보에서 연락처 목록을 제거한다.
        /// </summary>
        /// <param name="icontacts">제거할 연락처 목록</param>
        /// <param name="groupName">제거할 연락처 그룹 이름</param>
        public void RemoveContactFromGroup(List<IContact> icontacts, string groupName)
        {
            // Like RemoveContact, the count is read before the task starts, so a null list throws
            // on the caller's thread.
            AppLog.Info(CsResource.MESSENGER_REMOVE_CONTACTS_FORM_GROUP, icontacts.Count, groupName);

            var removeTask = SafeTaskStart(
                () =>
                {
                    var userList = icontacts.Select(contact => contact.UserID).ToList();

                    // The group is looked up by name inside the task, and its GroupID, not the
                    // name, is what goes to the server.
                    var sGroup = GroupAndContactStore.GetGroup(groupName);

                    // On success DeleteContactFromGroup has already taken the contacts out of the
                    // group locally, by the same UserIDs sent to the server.
                    if (DeleteContactFromGroup(userList, sGroup.GroupID))
                    {
                        // As in RemoveContact, the search results are refreshed only after a
                        // successful delete.
                        SearchStore.RefreshAllSearchResult();
                    }
                });
        }

        public void RemoveContactFromGroup(IContact contact, IGroup group)
        {
            // Passes only group.Name, so the group is looked up again by name in
            // GroupAndContactStore instead of taking the ID from this object.
            RemoveContactFromGroup(contact, group.Name);
        }

        #endregion

        #region "그룹 신규 추가, 수정, 삭제 수행"

        /// <summary>
        ///     서버에 저장된 사용자의 그룹을 삭제를 수행한다.
        /// </summary>
        /// <param name="group">삭제할 그룹</param>
        public void RemoveGroup(IGroup group)
        {
            var removeTask = SafeTaskStart(
                () =>
                {
                    // The as-cast to the concrete Group is needed to reach _groupID. Any other
                    // IGroup implementation yields null, and the member access then throws inside
                    // the task.
                    DeleteGroup(new List<long> { (group as Group)._groupID });
                });
        }

        /// <summary>
        ///     서버에 저장된 사용자의 그룹이름을 변경을 수행한다.
        /// </summary>
        /// <param name="group">이름을 변경할 그룹</param>
        /// <param name="newName">변경할 그룹이름</param>
        public void RenameGroup(IGroup group, string newName)
        {
            // Uses the same Group cast as RemoveGroup to get the ID that is sent with the new
            // name.
            var renameTask = SafeTaskStart(
                () =>
                {
                    // The local group takes the new name only after the server accepts it.
                    ModifyGroupName((group as Group)._groupID, newName);
                });
        }

        #endregion

        #region "공개 채팅, 방송 방, 회의 방생성 수행"

        /// <summary>
        ///     공개 채팅방을 생성한다.
        /// </summary>
        /// <param name="invitees">초대할 대상</param>
        /// <param name="type">type</param>
        /// <param name="isAlramOn">알람 ON/OFF</param>
        /// <param name="openChatSubject">오픈챗 주제</param>
        /// <param name="openChatDescription">오픈챗설명</param>
        public void StartOpenChat(string[] invitees, int type, bool isAlramOn, string openChatSubject = "", string openChatDescription = "")
        {
            // Inside the task a StartChat is built with a null first argument and the RET_BODY
            // result type. ReqDefaultValue then fills it with the caller's type and a channel id
            // made from the "Open Board" label, and ExecuteHttpRequest sends it. The room methods
            // down to StartMonologue follow this pattern, apart from StartConferenceWithVChat.
            var sStartChatTask = SafeTaskStart(
                () =>
                {
                    var sStartChatRequest = new StartChat(null, Log.IMInfo.N_EMM_RESULT_DATA_TYPE_RET_BODY);
                    sStartChatRequest.ReqDefaultValue(invitees, type, CreateChannelId("Open Board"), openChatSubject, openChatDescription, isAlramOn);
                    sStartChatRequest.ExecuteHttpRequest();
                });
        }

        /// <summary>
        ///     방송 방을 생성하고 초대한다
        /// </summary>
        /// <param name="invitees">초대할 대상</param>
        /// <param name="isAlramOn">알람 ON/OFF</param>
        /// <param name="title">방송 제목</param>
        /// <param name="myNickname">내 대화명</param>
        public void StartBroadcast(IEnumerable<IContact> invitees, bool isAlramOn, string title = "", string myNickname = "")
        {
            var setupBroadcastTask = SafeTaskStart(
                () =>
                {
                    var setupBroadcastRequest = new StartChat(null, Log.IMInfo.N_EMM_RESULT_DATA_TYPE_RET_BODY);

                    // Invitees are identified by their Mail value rather than UserID. The sequence
                    // is enumerated only when the task runs, so changes the caller makes to it
                    // after this call can still show up in the request.
                    var sInviteeIdList = invitees.Select(contact => contact.Mail.ToString()).ToList();

                    // Room type 5 is the same value passed by StartConference and StartMonologue;
                    // the title goes in the subject slot and the description is empty.
                    setupBroadcastRequest.ReqDefaultValue(sInviteeIdList, 5, CreateChannelId("Broadcast"), title, "",
                                                          isAlramOn);
                    setupBroadcastRequest.ExecuteHttpRequest();
                });
        }

        /// <summary>
        ///     회의 방을 생성하고 초대한다
        /// </summary>
        /// <param name="localConferenceID">생성한 로컬 회의 명</param>
        /// <param name="invitees">초대할 대상</param>
        /// <param name="isAlramOn">알람 ON/OFF</param>
        /// <param name="conferenceSubject">회의 주제</param>
        /// <param name="myNickname">내 대화명</param>
        /// <param name="botUserId">BotManager 회의 이면 해당 Bot의 UserId</param>
        public void StartConference(string localConferenceID, string[] invitees, bool isAlramOn,
                                    string conferenceSubject = "", string myNickname = "", long botUserId = 0)
        {
            var conferenceTask = SafeTaskStart(
                () =>
                {
                    var startChatRequest = new StartChat(null, Log.IMInfo.N_EMM_RESULT_DATA_TYPE_RET_BODY);
                    // The invitee array is copied to a list inside the task; the conference
                    // subject takes the title slot, and the description is empty.
                    startChatRequest.ReqDefaultValue(invitees.ToList(), 5, CreateChannelId("Conference"), conferenceSubject, "",
                                                     isAlramOn);
                    startChatRequest.ExecuteHttpRequest();
                });
        }

        /// <summary>
        ///     BotManager의 화상통화 회의 방을 생성한다.
        /// </summary>
        /// <param name="localConferenceID">생성한 로컬 회의 명</param>        
        /// <param name="invitees">초대할 대상</param>
        /// <param name="botUserId">BotManager 회의 이면 해당 Bot의 UserId</param>
        /// <param name="channelId">CMS ChannelId</param>
        public void StartConferenceWithVChat(string localConferenceID, string[] invitees, long botUserId, string channelId, IEnumerable<long> acCallList)
        {
            var conferenceTask = SafeTaskStart(
                () =>
                {
                    // Unlike the other room methods, this one calls StartConferenceVChatRequest
                    // directly. It passes the local conference id, the caller's channelId and
                    // acCallList together with a newly created "Conference" channel id, and the
                    // task is started with TaskCreationOptions.None.
                    new StartChat(null, Log.IMInfo.N_EMM_RESULT_DATA_TYPE_RET_BODY).StartConferenceVChatRequest(invitees.ToList(),
                                                  CreateChannelId("Conference"), localConferenceID, channelId, acCallList);
                }, TaskCreationOptions.None);
        }
        #endregion

        #region "1:1 채팅, 방송(단일) 생성 수행"

        /// <summary>
        /// 한명과 1:1 채팅을 시작한다
        /// </summary>
        /// <param name="remoteUri">초대할 대상</param>
        /// <param name="isAlramOn">알람 ON/OFF</param>
        public void StartImSession(string remoteUri, bool isAlramOn)
        {
            var startImSessionTask = SafeTaskStart(
                () =>
                {
                    var setupBroadcastRequest = new StartChat(null, Log.IMInfo.N_EMM_RESULT_DATA_TYPE_RET_BODY);
                    // Builds a one-element invitee list with room type 3, leaving the title and
                    // description empty.
                    setupBroadcastRequest.ReqDefaultValue(new List<string> {remoteUri}, 3,
                                                          CreateChannelId("1:1 Chat"), "", "", isAlramOn);
                    setupBroadcastRequest.ExecuteHttpRequest();
                });
        }

        /// <summary>
        ///     한명과 방송방을 생성한다(혼자만의 방송방)
        /// </summary>
        /// <param name="remoteUri">초대할 대상</param>
        public void StartBroadCastSingle(string remoteUri)
        {
            var setupSingleBroadcastTask = SafeTaskStart(
                () =>
                {
                    var setupBroadcastRequest = new StartChat(null, Log.IMInfo.N_EMM_RESULT_DATA_TYPE_RET_BODY);
                    // Only three arguments are passed here, so ReqDefaultValue supplies the
                    // remaining values itself. The room type is 4, and this method takes no alarm
                    // flag.
                    setupBroadcastRequest.ReqDefaultValue(new List<string> {remoteUri}, 4,
                                                          CreateChannelId("Single Broadcast"));
                    setupBroadcastRequest.ExecuteHttpRequest();
                });
        }

        /// <summary>
        ///     내게 쓰기 채팅을 생성한다
        /// </summary>
        /// <param name="isAlramOn">알람 ON/OFF</param>
        public void StartMonologue(bool isAlramOn)
        {
            var startMonologueTask = SafeTaskStart(
                () =>
                {
                    var setupBroadcastRequest = new StartChat(null, Log.IMInfo.N_EMM_RESULT_DATA_TYPE_RET_BODY);
                    // The only invitee is the user's own mail, read from _selfContact when the
                    // task runs, not when StartMonologue is called.
                    setupBroadcastRequest.ReqDefaultValue(
                        new List<string>
                            {GroupAndContactStore._selfContact.Mail},
                        5, CreateChannelId("Self Chat"), "", "", isAlramOn);
                    setupBroadcastRequest.ExecuteHttpRequest();
                });
        }
        #endregion

        #region "사용자 세팅목록 입출력(그룹, 키워드)"

        /// <summary>
        /// VIP 알림 목록에 연락처 추가
        /// </summary>
        public bool AddVipUsers(IEnumerable<IContact> contacts)
        {
            // Builds one VipAlarmList entry per contact, with the UserID as text, and sends them
            // all in a single AddUserSettings call. An empty input sends an empty list.
            var sList = new List<AddUserSettingsEntry>();
            foreach (var sContact in contacts)
            {
                var sEntry = new AddUserSettingsEntry
                {
                    Type = SettingType.VipAlarmList,
                    Value = sContact.UserID.ToString()
                };

                sList.Add(sEntry);
            }

            return AddUserSettings(sList);
        }

        /// <summary>
        /// VIP 알림 목록에서 삭제
        /// </summary>
        public bool RemoveVipUser(long userId)
        {
            // The server deletes by SeqId, so the VIP entry is first found in SyncSettingStore by
            // comparing its stored text with userId.ToString(). For example, userId 42 matches an
            // entry whose Value is "42". If several entries match, only the first is removed.
            var sEntry =
                SyncSettingStore.VipUserInfos.FirstOrDefault(settingValueEntry => settingValueEntry.Value == userId.ToString());

            if (sEntry != null)
            {
                var sList = new List<DeleteUserSettingsEntry>();
                var sDeleteEntry = new DeleteUserSettingsEntry
                {
                    Type = SettingType.VipAlarmList,
                    SeqId = sEntry.SeqId
                };
                sList.Add(sDeleteEntry);

                return RemoveUserSettings(sList);
            }

            // When no local entry matches, nothing is sent and false is returned, the same value a
            // failed request gives.
            AppLog.Info(CsResource.MESSENGER_NOT_FIND_VIP_USER, userId);
            return false;
        }

        /// <summary>
        /// 키워드 추가
        /// </summary>
        public bool AddKeyword(string keyword)
        {
            var sList = new List<AddUserSettingsEntry>();
            var sEntry = new AddUserSettingsEntry
            {
                Type = SettingType.KeywordList,
                Value = keyword
            };
            sList.Add(sEntry);

            return AddUserSettings(sList);
        }

        /// <summary>
        /// 키워드 삭제
        /// </summary>
        public bool RemoveKeyword(long seqId)
        {
            // The local lookup only confirms that the keyword exists; the SeqId sent is the
            // caller's seqId, which equals the matched entry's SeqId.
            var sEntry = SyncSettingStore.KeywordInfos.FirstOrDefault(settingValueEntry => settingValueEntry.SeqId == seqId);
            if (sEntry != null)
            {
                var sList = new List<DeleteUserSettingsEntry>();
                var sDeleteEntry = new DeleteUserSettingsEntry
                {
                    Type = SettingType.KeywordList,
                    SeqId = seqId
                };
                sList.Add(sDeleteEntry);

                return RemoveUserSettings(sList);
            }

            AppLog.Info(CsResource.MESSENGER_NOT_FIND_KEYWORD, seqId);
            return false;
        }

        /// <summary>
        /// 키워드 수정
        /// </summary>
        public bool ModifyKeyword(SettingValueEntry settingValueEntry)
        {
            // Edits go through the add request. The entry carries the existing SeqId together with
            // the new value, whereas AddKeyword leaves SeqId at its default.
            var sList = new List<AddUserSettingsEntry>();
            var sEntry = new AddUserSettingsEntry
            {
                Type = SettingType.KeywordList,
                SeqId = settingValueEntry.SeqId,
                Value = settingValueEntry.Value
            };
            sList.Add(sEntry);

            return AddUserSettings(sList);
        }
        #endregion

        #region "사용자 세팅 서버에서 갱신 처리 수행"

        /// <summary>
        /// VIP 알림 목록 가져오기
        /// </summary>
        public bool GetVipUserSettings()
        {
            // Blocks through the retries and returns only whether the retried request succeeded.
            var getSetting = new GetUserSettingsRequest(SettingType.VipAlarmList);
            var result = getSetting.ExecuteWithRetry();
            return result;
        }

        /// <summary>
        /// 키워드 목록 가져오기
        /// </summary>
        public bool GetKeywordUserSettings()
        {
            var getSetting = new GetUserSettingsRequest(SettingType.KeywordList);
            var result = getSetting.ExecuteWithRetry();
            return result;
        }

        /// <summary>
        /// VIP 알림 목록 or 키워드 목록 추가
        /// </summary>
        public bool AddUserSettings(IEnumerable<AddUserSettingsEntry> settings)
        {
            // Shared by AddVipUsers, AddKeyword and ModifyKeyword; the caller is blocked until
            // ExecuteWithRetry finishes.
            var addSettings = new AddUserSettingsRequest2(settings);
            var result = addSettings.ExecuteWithRetry();
            return result;
        }

        /// <summary>
        /// VIP 알림 목록 or 키워드 목록 삭제
        /// </summary>
        public bool RemoveUserSettings(IEnumerable<DeleteUserSettingsEntry> settings)
        {
            // Shared by RemoveVipUser and RemoveKeyword, each of which sends a one-entry list
            // keyed by SeqId.
            var deleteSettings = new DeleteUserSettingsRequest2(settings);
            var result = deleteSettings.ExecuteWithRetry();
            return result;
        }
        #endregion

        #region "VIP(중요인), 키워드 목록 반환"
        public IEnumerable<IContact> GetVipUserCotnacts()
        {
            var sVipUserList = SyncSettingStore.VipUserInfos;
            // Each stored Value is parsed with Convert.ToInt64 when the sequence is enumerated. A
            // non-numeric value throws FormatException at that point, and a null value becomes 0.
            var sVipUserIds = sVipUserList.Select(entry => Convert.ToInt64(entry.Value));

            // The IDs are passed to GetMultipleContact with true and 0, and each returned element
            // is cast to IContact.
            return GroupAndContactStore.GetMultipleContact(sVipUserIds, true, 0).Cast<IContact>();
        }

        public bool IsVipUser(long userId)
        {
            var sVipUserInfos = SyncSettingStore.VipUserInfos;
            // Parses each stored value in turn and stops at the first one equal to userId; an
            // empty store gives false.
            return sVipUserInfos.Any(entry => Convert.ToInt64(entry.Value) == userId);
        }
        
        public IEnumerable<SettingValueEntry> GetKeywordInfos()
        {
            return SyncSettingStore.KeywordInfos;
        }
        #endregion

        #region "메세지 반응"
        /// <summary>
        ///     메시지 반응 상세를 요청한다.
        ///     – Square Api(SQ-O-REACTION-DETAIL)
        /// </summary>
        /// <param name="chatroomId">채팅방 ID</param>
        /// <param name="msgKey">메시지 키</param>
        public bool GetReactionDetail(string chatroomId, string msgKey)
        {
            var reactionDetail = new GetReactionUserInfoRequest(chatroomId, msgKey);
            // Blocks until the retried request finishes and returns only its success flag.
            var bResult = reactionDetail.ExecuteWithRetry();
            return bResult;
        }
        #endregion

        #region "연락처 정보 및 자신의 연락처 정보 반환"
        /// <summary>
        ///     연락처를 반환함
        /// </summary>
        public List<IContact> Contacts
        {
            // Each read asks the store again; nothing is cached in this class.
            get { return GroupAndContactStore.GetAllContacts(); }
        }

        /// <summary>
        ///     가상의 연락처를 반환함
        /// </summary>
        public List<IContact> VirtualContacts
        {
            get { return GroupAndContactStore.GetAllVirtualContacts(); }
        }

        /// <summary>
        ///     사용자 자신의 연락처를 반환함
        /// </summary>
        public IContact SelfContact
        {
            // Reads the store's _selfContact field directly on every access.
            get { return GroupAndContactStore._selfContact; }
        }
        #endregion        

        public void Shutdown()
        {
        }

        private static void DoNothing()
        {
        }

        private void OnLogonContinued(Task task)
        {
            // Raises the synced event without looking at the task, so it fires even when the task
            // faulted or was cancelled.
            RaiseSynced();
        }

        /// <summary>
        /// This helper and the two that follow all return the same deviceServerID value.
        /// </summary>
        private static long DeviceServerIdOf(GetDeviceListResponseEntry.GetDeviceListEntry device)
        {
            return device.deviceServerID;
        }

        private static long DeviceServerIdKey(GetDeviceListResponseEntry.GetDeviceListEntry device)
        {
            return device.deviceServerID;
        }

        private static long DeviceServerIdSelector(GetDeviceListResponseEntry.GetDeviceListEntry device)
        {
            return device.deviceServerID;
        }
    }
}

#region using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Ionic.Zip;
using Presence2;
using CreateWebConferenceRequest = Presence2.MeetingEnterRequest;
using CreateAudioConferenceRequest = Presence2.ChatroomResultRequest;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Resource;


#endregion

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        #region Implement Members

        public void AllowChatInfo(IEnumerable<long> chatroomIDs)
        {
            if (chatroomIDs == null || chatroomIDs.Count() == 0)
                return;

            try
            {
                List<long> chatroomIdList = null;
                List<long> tmpChatroomIdList = null;

                chatroomIdList = chatroomIDs.ToList();
                tmpChatroomIdList = new List<long>();

                int nCount = 1;

                foreach (var variable in chatroomIdList)
                {
                    tmpChatroomIdList.Add(chatroomIdList[nCount - 1]);

                    if (nCount % 30 == 0 || nCount == chatroomIDs.Count())
                    {
                        var request = new AllowChatInfoRequest(tmpChatroomIdList);

                        var rv = request.ExecuteWithRetry();

                        if (nCount != chatroomIDs.Count())
                            tmpChatroomIdList = new List<long>();
                    }

                    if (nCount != chatroomIDs.Count())
                        nCount = nCount + 1;
                }
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        /*
         ***********************************************************************************
         * Desc : 채팅방 전체 읽음 처리 
         ***********************************************************************************
        */
        public bool ReadAckInfo(
            List<Dictionary<string, string>> DeviceReadAckChatroom
            )
        {
            try
            {
                DictionaryListResponseHandler readAckIm = new DictionaryListResponseHandler(DeviceReadAckChatroom);
                return readAckIm.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());

                return false;
            }

        }

        public void GetScheduleList(
            string startAt,
            string endAt,
            string targetId,
            string userEpid)
        {
            var request = new ScheduleListRequest(
                startAt,
                endAt,
                targetId,
                userEpid);
            request.ExecuteWithRetry();
        }

        public void GetScheduleListToday(string targetId)
        {
            try
            {
                string standardOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).ToString();
                if (!standardOffset.StartsWith("-")) standardOffset = "+" + standardOffset;
                string startAt = DateTime.Now.ToString("yyyy-MM-dd") + "T00:00:00" + standardOffset.Remove(standardOffset.Length - 3, 3);
                string endAt = DateTime.Now.ToString("yyyy-MM-dd") + "T23:59:59" + standardOffset.Remove(standardOffset.Length - 3, 3);
                string userEpid = SystemInfoStore.EPID;

                GetScheduleList(startAt, endAt, targetId, userEpid);
            }
            catch(Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }


        public bool RespPoll(
            string chatroomId,
            string pollId,
            string qustId,
            List<ExampleVO> resps
            )
        {
            var request = new PollResponseRequest(
                chatroomId,
                pollId,
                qustId,
                resps);

            return request.ExecuteWithRetry();
        }

        public bool GetConfigurationSetting(
            long lastUpdateTime = 0)
        {
            var request = new ConfigurationSettingStoreHandler(
                lastUpdateTime);

            return request.ExecuteWithRetry();
        }

        public void ConfigurationSettingUpdate(string configurationJson)
        {
            SafeTaskStart(() =>
            {
                Util.FileUtil.JsonToFileSaveSetting(configurationJson);
            });
        }

        public void ClosePollList(
            string chatroomid)
        {
            RaiseClosePollListByOpening(chatroomid);
        }

        public void AddRespPoll(
            string chatroomId,
            string pollId,
            string qustId,
            string subject,
            bool isMultiSelect,
            List<ExampleVO> resps
            )
        {
            try
            {
                var request = new AddPollRequest(
                    chatroomId,
                    pollId,
                    qustId,
                    subject,
                    isMultiSelect,
                    resps);
                request.ExecuteWithRetry();
            }
            catch(Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        public void ReadPoll(
            string chatroomId,
            string pollId,
            bool isByEndPoll = false
            )
        {
            var request = new PollReadRequest(
                chatroomId,
                pollId,
                isByEndPoll);

            bool ok = request.ExecuteWithRetry();

            if (!ok)
            {
                SingletonLazy<SquareApiManager>.Instance.RaiseReadPollDone(chatroomId, pollId, null, isByEndPoll, false);
            }
        }

        public void ReadPollList(string chatroomid)
        {
            var request = new PollListRequest(
                chatroomid);
            var rv = request.ExecuteWithRetry();
        }

        public int GetOngoingPollCount(string chatroomid)
        {
            var request = new PollListRequest(
                chatroomid);
            var rv = request.ExecuteWithRetry();

            return request.OngoingPollCount;
        }

        public void CreatePoll(
            string chatroomid,
            string title,
            List<string> itemList,
            string endDate,
            bool option_anonymous,
            bool option_addible,
            bool option_multiple)
        {
            var request = new CreatePollRequest(
                chatroomid,
                title,
                itemList,
                endDate,
                option_anonymous,
                option_addible,
                option_multiple);
            bool ret = request.ExecuteWithRetry();
        }

        /*
         ***********************************************************************************
         * Desc : 투표종료
         ***********************************************************************************
        */
        public void EndPoll(
            string chatroomid,
            string srvyId)
        {
            var request = new PollCloseRequest(
                chatroomid,
                srvyId);
            bool ret = request.ExecuteWithRetry();
        }

        public void DeletePoll(
            string chatroomid,
            string srvyId,
            string title)
        {
            var request = new PollAnswerRequest(
                chatroomid,
                srvyId,
                title);
            bool ret = request.ExecuteWithRetry();
        }

        /*
         ***********************************************************************************
         * Desc : 투표 (2.16)
         ***********************************************************************************
        */
        public void RespondentPoll(
            string chatroomid,
            string pollid,
            string qustid,
            string rspsexmpid,
            int pagenumber)
        {
            var request = new ElementPageRequest(
                chatroomid,
                pollid,
                qustid,
                rspsexmpid,
                pagenumber);
            request.ExecuteWithRetry();
        }

        public void SendEndPollMsg(
            string chatroomId,
            string srvyId
            )
        {
            RaiseEndPollDone(chatroomId, srvyId);
        }

        /*
         ***********************************************************************************
         * Desc : 화면 공유 방 생성
         ***********************************************************************************
        */
        public void CreateScreenShare(string chatroomID, IncommingType incommingType = IncommingType.IM)
        {
            Task t = SafeTaskStart(new Action(() =>
            {
                var request = new MeetingEnterRequest(chatroomID, incommingType, true);
                var rv = request.ExecuteWithRetry();
            }));
        }

        /*
         ***********************************************************************************
         * Desc : 웹 회의 방 생성
         ***********************************************************************************
        */
        public void CreateWebConference(string chatroomID, IncommingType incommingType = IncommingType.IM)
        {
            SafeTaskStart(new Action(() => 
            {
                var request = new CreateWebConferenceRequest(chatroomID, incommingType);
                var rv = request.ExecuteWithRetry();
            }));
        }

        /*
         ***********************************************************************************
         * Desc : 오디오 회의 방 생성
         ***********************************************************************************
        */
        public void CreateAudioConference(string chatroomID, string type = "IM")
        {
            Task t = SafeTaskStart(new Action(() =>
            {
                var request = new CreateAudioConferenceRequest(chatroomID, type);
                var rv = request.ExecuteWithRetry();
            }));
        }

        public string GetAudioConferenceURL(string url)
        {
            string result = String.Empty;

            try
            {
                string lang = AppResource.LangCode == "ar" ? "sgu" : "cl";
                string countryCode = SystemInfoStore.CntryCd;
                IContact selfContact = SingletonLazy<SquareApiManager>.Instance.SelfContact;

                string encryptStr = "0|"
                                        + lang
                                        + "|T1|LTEN|<APP_ID>|<APP_SECRET>|uid="
                                        + selfContact.Mail.Split('@')[0]
                                        + "&lid=" + selfContact.BizNumber
                                        + "&lu=" + selfContact.PhoneNumber
                                        + "&lou=" + countryCode;
                string encryKey = "<ENCRYPTION_KEY>";

                encryptStr = SecureFrameworkInterop.EncryptToBase64(encryptStr.ToCharArray(), encryKey.ToCharArray());
                encryptStr = HttpUtility.UrlEncode(encryptStr);

                result = url + "?authkey=" + encryptStr;
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
                result = url;
            }

            return result;
        }

        public void FileForward(
            IEnumerable<IContact> receivers, 
            string fileInfo,
                    string fileType,
            long fileSize,
            string srcUrl,
            string caption)
        {
            SafeTaskStart(new Action(() =>
            {
                new FileForwardContext { Recipients = receivers, FilePath = fileInfo, Caption = fileType, GroupId = fileSize, MessageKey = srcUrl, Remark = caption }.UploadFile();
            }));
        }

        public void FileForward(
            ISession session, 
                    string fileInfo,
                    string fileType,
                    long fileSize,
                    string srcUrl,
                    string caption)
        {
            SafeTaskStart(new Action(() =>
            {
                new SessionFileForwardContext { Session = session, FilePath = fileInfo, Caption = fileType, GroupId = fileSize, MessageKey = srcUrl, Remark = caption }.UploadToSession();
            }));
        }

        public void FileUpload(string localConferenceId, FileInfo file, string additionalTxt = "")
        {
            var localMessageId = UniqueId.Value;

            var readableFileName = "i_" + Timestamp.StringValue + file.Extension;

            var serverTimeRequest = new ServerKeyRequest(readableFileName);
            var ok = serverTimeRequest.ExecuteWithRetry();

            if (ok)
            {
                var fileSequencer = new FileUploadRequest4(
                    localConferenceId,
                    localMessageId,
                    file,
                    readableFileName,
                    serverTimeRequest.ServerTime.ToString(),
                    serverTimeRequest.encrytKey,
                    additionalTxt);

                fileUploadQueue.Enqueue(fileSequencer);
            }
        }

        public void FileUploadRun()
        {
            Task t = SafeTaskStart(new Action(() =>
            {
                while (this.fileUploadQueue.Count > 0)
                {
                    var sequencer = this.fileUploadQueue.Peek();

                    if (sequencer.File.Exists)
                    {
                        if (!sequencer.ExecuteWithRetry())
                        {
                            RaiseFileUploadFail(sequencer.LocalConferenceId, sequencer.MsgId, sequencer.File, sequencer.FailedStatusCode);
                        }

                        this.fileUploadQueue.Dequeue();
                    }
                    else
                    {
                        this.fileUploadQueue.Dequeue();

                        continue;
                    }
                }
            }));
        }

        public string GetStreamingUrl(string downloadUrl, long fileSize)
        {
            var request = new GetConvertMediaURLRequest(downloadUrl);
            Task<string> streamingUrl = SafeTaskStart(new Func<string>(() =>
            {
                if (request.ExecuteWithRetry())
                {
                    if (request.IsImage)
                    {
                        return request.DownloadUrl;
                    }
                    else
                    {
                        char[] key = request.encrytKey.ToCharArray();
                        char[] encSrlKey = request.aeskey.ToCharArray();

                        var cipher = SecureFrameworkInterop.EncryptToBase64(key, encSrlKey);
                        var timeStamp = TimeUtil.GetTimestamp3();
                        var footPrint = SecUtil.GetHash(SystemInfoStore.HashSaltKey
                                    + "&"
                                    + SystemInfoStore.DeviceUniqueID
                                    + "&"
                                    + timeStamp
                                    + "&"
                                    + fileSize);
                        var streamingStaticUrl = "/v2_000/sccp/";
                        if (request.alwaysOn)
                        {
                            streamingStaticUrl = "/v2_000/sccpa/";
                        }
#if DEBUG
                        AppLog.Debug("request.downloadUrl:" + request.DownloadUrl);
                        AppLog.Debug("request.DownloadUrl:" + request.DownloadUrl + ", timeStamp:" + timeStamp + ", streamingStaticUrl:" + streamingStaticUrl + ", request.ServerIP:" + request.ServerIP);
#endif
                        string uri = request.DownloadUrl + "?authkey="
                                    + cipher
                                    + "&timestamp=" + timeStamp
                                    + "&egs=" + footPrint
                                    + "&uri=" + request.DownloadUrl
                                    + "&streaming&chunk=0:" + (request.IsoUrl ? "1" : (fileSize + 1).ToString())
                                    + streamingStaticUrl + request.ServerIP + ":" + request.ServerPort;

                        return uri;
                    }

                }

                return string.Empty;
            }));

            return streamingUrl.Result;
        }

        public bool ChatStore(
            string chatroomId,
            string period,
            string include,
            string startTime,
            string endTime)
        {
            var request = new ChatroomSetupRequest(
                chatroomId,
                period,
                include,
                startTime,
                endTime);

            return request.ExecuteWithRetry();
        }

        #endregion

        #region VChat

        /// <summary>
        /// v2 채널을 생성한다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>        
        /// <param name="acAuth">화상 회의 권한을 가지고 있는지</param>
        /// <param name="vcAuth">음성 회의 권환을 가지고 있는지</param>
        /// <param name="userIDs">채팅방 멤버 의 userid 목록</param>
        /// <param name="sttOn">STT 시작 여부(true,false)</param>         
        public void CreateVChatV2Channel(long chatroomId, bool acAuth, bool vcAuth, IEnumerable<long> userIDs, bool sttOn)
        {
            try
            {
                var request = new ChannelCreateJob(chatroomId, acAuth, vcAuth, userIDs, sttOn);
                bool bRet = request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }
        }

        public void CancelCreateVChatChannel(long chatroomId)
        {
            try
            {
                var request = new ChatDisconnectRequest(chatroomId);
                request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }
        }

        /// <summary>
        /// 채널에 조인한다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        /// <param name="fromMeeting">긴급 회의 여부(true,false)</param>
        public void JoinVChatChannel(long chatroomId, string channelId, bool fromMeeting, bool sttOn)
        {
            try
            {
                var request = new ChatActorJoinRequest(chatroomId, channelId, fromMeeting, sttOn);
                request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }
        }

        /// <summary>
        /// 현재 채널 조인을 취소한다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        public void CancelJoinVChatChannel(long chatroomId, string channelId)
        {
            try
            {
                var request = new ChatBaseRequest(chatroomId, channelId);
                bool bRet = request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }
        }

        /// <summary>
        /// 회의에 강제조인한다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        /// <param name="sttOn">STT 적용 여부(true,false)</param>
        /// <param name="IsFromMeeting">긴급 회의 여부(true,false)</param>
        public void ForceJoinVChatChannel(long chatroomId, string channelId, bool sttOn, bool IsFromMeeting = false)
        {
            try
            {
                var request = new ChatChannelSwitchRequest(chatroomId, channelId, sttOn, IsFromMeeting);
                bool bRet = request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }
        }

        /// <summary>
        /// 회의를 거절한다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        public void RejectVChat(long chatroomId, string channelId)
        {
            try
            {
                var request = new ChatMemberRequest(chatroomId, channelId);
                bool bRet = request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }
        }
        
        public  void RejectVChatWithMsg(long chatroomId, string channelId, string rejectMsg)
        {
            try
            {
                var request = new ChatMemberRequest(chatroomId, channelId, rejectMsg);
                request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }        
        }

        /// <summary>
        /// 원격 오류등의 이유로 회의를 Reject하는 경우 서버로 에러 상태 정보를 보낸다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        public void AutoRejectVChat(long chatroomId, string channelId)
        {
            try
            {
                var request = new ChatMemberRequest(chatroomId, channelId, true);
                bool bRet = request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }
        }

        /// <summary>
        /// 서버에 채널이 존재하는지 여부를 확인한다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>    
        public bool IsChannelExist(long chatroomId,out string channelId)
        {
            bool result = false;

            try
            {
                var request = new ChatChannelStatusRequest(chatroomId);
                result = request.ExecuteWithRetry();

                channelId = request.ChannelId;   
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                channelId = string.Empty;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 서버에 채널이 존재하는지 여부와 방장 정보를 확인한다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        /// <param name="isAc">화상 회의 여부(true,false)</param>
        /// <param name="ownerId">방장 아이디</param>
        /// <param name="vcOnly">해당 회의가 음성전용인지 아닌지(true,false)</param>
        /// <param name="isReserved">예약여부(true,false)</param>
        /// <returns></returns>
        public bool IsChannelExist(long chatroomId, out string channelId, out bool isAc, out long ownerId, out bool vcOnly, out bool isReserved)
        {
            bool result = false;

            try
            {
                var request = new ActorStatusMapper(chatroomId);
                result = request.ExecuteWithRetry();           

                channelId = request.ChannelId;
                isAc = request.IsAc;
                ownerId = request.OwnerId;
                vcOnly = request.IsOnlyVCConnected; 
                isReserved = request.IsReserved;          
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                channelId = string.Empty;
                isAc = false;
                ownerId = 0;
                vcOnly = false;
                isReserved = false;
            }

            return result;
        }

        public bool IsChannelExist(long chatroomId, out string channelId, out bool isAc, out long ownerId, out bool vcOnly, out bool isReserved, out int myStatus)
        {
            bool result = false;

            try
            {
                var request = new ActorStatusMapper(chatroomId);
                result = request.ExecuteWithRetry();

                channelId = request.ChannelId;
                isAc = request.IsAc;
                ownerId = request.OwnerId;
                vcOnly = request.IsOnlyVCConnected;
                isReserved = request.IsReserved;
                myStatus = request.MyStatus;
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                channelId = string.Empty;
                isAc = false;
                ownerId = 0;
                vcOnly = false;
                isReserved = false;
                myStatus = 0;
            }

            return result;
        }

        /// <summary>
        /// 일대일로 통화 중이면 비디오 통화로만 전환이 가능
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <returns></returns>
        public bool IsEnableInviteAC(long chatroomId)
        {
            bool isSuccess = false;
            bool ret = false;

            try
            {
                var request = new ActorStatusMapper(chatroomId);
                isSuccess = request.ExecuteWithRetry();
                ret = request.IsEnableInviteAC;
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                isSuccess = false;
            }

            return ret && isSuccess;
        }

        /// <summary>
        /// 사용자가 채널에 조인했는지 여부를 확인한다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        /// <returns></returns>
        public bool IsJoinChannel(long chatroomId,string channelId)
        {
            bool result = false;

            try
            {
                var request = new ChatActorStatusRequest(chatroomId, channelId, SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID.ToString());
                result = request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 사용자가 채널에 조인했는지 여부를 세부적으로 확인한다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        /// <returns></returns>
        public CheckvChatJoinStatus CheckJoinChannel(long chatroomId, string channelId)
        {
            ChatActorStatusRequest request = null;

            try
            {
                request = new ChatActorStatusRequest(chatroomId, channelId, SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID.ToString());
                request.ExecuteWithRetry();

                if (request.Status == 1)
                {
                    switch (request.DeviceType)
                    {
                        case var str when str.Contains(VChatDeviceDivision.NB):
                            return CheckvChatJoinStatus.WINDOWS_JOINED;
                        case var str when str.Contains(VChatDeviceDivision.MB):
                            return CheckvChatJoinStatus.MOBILE_JOINED;
                        default:
                            return CheckvChatJoinStatus.NOTJOINED;
                    }
                }
                else
                {
                    return CheckvChatJoinStatus.NOTJOINED;
                }
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                return CheckvChatJoinStatus.NOTJOINED;
            }
        }

        /// <summary>
        /// 내가 속한 채팅방에 현재 진행 중인 회의 목록을 가져온다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <returns></returns>
        public bool GetVChatActorList(long chatroomId)
        {
            try
            {
                var request = new ChatActorStatusListRequest(chatroomId);
                return request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 내가 속한 채팅방에 현재 진행 중인 회의 목록을 가져온다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        /// <returns></returns>
        public bool GetVChatV2ActorList(long chatroomId,string channelId)
        {
            try
            {
                var request = new ActorStatusHandler(chatroomId, channelId);
                return request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 1:1 회의 목록을 가져온다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="userIdList">나와 상대방 id</param>
        /// <returns></returns>
        public bool GetVChatCallList(long chatroomId, IEnumerable<long> userIdList)
        {
            try
            {
                var request = new ChatCallListRequest(chatroomId, userIdList);
                return request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// AC(Audio & Video Conference) 회의를 하기 위한 권한 정보를 서버에 요청한다.
        /// </summary>
        /// <returns></returns>
        public bool GetVChatAuth(bool isFromAcceptMeeting = false)
        {
            try
            {
                var request = new ChatAuthRequest(isFromAcceptMeeting);
                return request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 회의 참여자를 현재 통화에 추가시킨다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        /// <param name="callUserIdList">초대할 사용자 아이디 목록</param>
        /// <param name="callNumberList">전화번호 목록</param>
        /// <returns></returns>
        public bool VChatACCall(long chatroomId, string channelId, IEnumerable<long> callUserIdList, IEnumerable<string> callNumberList)
        {
            try
            {
                var request = new ChatCallRequest(chatroomId, channelId, callUserIdList, callNumberList);
                return request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 그룹 회의 참여자를 현재 통화에 추가시킨다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        /// <param name="vcDeviceIdList">VC 장치Id 목록</param>
        public bool VChatVCCall(long chatroomId, string channelId, IEnumerable<int> vcDeviceIdList)
        {
            try
            {
                var request = new ChatCallRequest(chatroomId, channelId, vcDeviceIdList);
                return request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// VChat 참여자를 강제퇴장시킨다.
        /// </summary>
        /// <param name="chatroomId"></param>
        /// <param name="channelId"></param>
        /// <param name="targetActorType"></param>
        /// <param name="targetActorId"></param>
        /// <param name="targetVcDeviceId"></param>
        /// <param name="targetVcDeviceStatus"></param>
        /// <returns></returns>
        public bool VChatActorRemove(long chatroomId, string channelId, ActorType targetActorType, string targetActorId, string targetVcDeviceId,int targetVcDeviceStatus)
        {
            try
            {
                var request = new ChatActorRemoveRequest(chatroomId, channelId, targetActorType,
                    targetActorId, targetVcDeviceId, targetVcDeviceStatus);
                return request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 조직도를 서버에서 읽어온다.
        /// </summary>
        /// <param name="chatroomId">채팅방 아이디</param>
        /// <param name="channelId">채널 아이디</param>
        /// <param name="companyInfo">회사 정보</param>
        /// <param name="depthCode">조직 깊이</param>
        /// <param name="startTime">(optional)검색하기 수행 시간</param>
        /// <returns></returns>
        public bool GetVChatVcTree(long chatroomId, string channelId, string companyInfo, string depthCode, string startTime = "")
        {
            try
            {
                var request = new VcTreeJob(chatroomId, channelId, companyInfo, depthCode, startTime);
                return request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// VChat 조직도에서 조직/사용자 검색
        /// </summary>
        /// <param name="searchValue"></param>
        /// <param name="channelId"></param>
        /// <param name="startTime"></param>
        /// <returns></returns>
        public VIVChatVcSearchResult VChatVcSearch(string searchValue, string channelId, string startTime)
        {
            VcSearchJob request = null;
            try
            {
                if (!string.IsNullOrEmpty(searchValue))
                {
                    if (!string.IsNullOrEmpty(channelId) || !string.IsNullOrEmpty(startTime))
                    {
                        request = new VcSearchJob(searchValue, channelId, startTime);
                        request.ExecuteWithRetry();
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }

            if (request != null && request.SearchResult != null)
                return request.SearchResult;
            else
                return new VIVChatVcSearchResult();
        }

        /// <summary>
        /// VChat 그룹 호출시 연결 리스트
        /// </summary>
        /// <param name="chatroomId"></param>
        /// <param name="channelId"></param>
        public bool GetVcConnectList(long chatroomId, string channelId)
        {
            try
            {
                VcConnectHandler request = new VcConnectHandler(chatroomId, channelId);
                return request.ExecuteWithRetry();
            }
            catch (Exception ex)
            {
                AppLog.VChatInfo(ex.ToString());
            }

            return false;
        }


        #endregion

    }
}

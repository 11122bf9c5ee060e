/*
 * Wraps VChat, application calling, speech-to-text status, PIN, analytics upload, Slack policy,
 * EDM link, chat sending, chatroom lifecycle, unread sync and important message operations as
 * calls on the singleton SquareApiManager. Most methods build one request object from their
 * arguments and return or discard the result of its ExecuteWithRetry or TrySend(false). The VChat
 * and calling methods catch and log exceptions, while most chat and chatroom methods let them
 * reach the caller. A few methods block on shared wait handles,
 * ChannelAuthStore.ChannelAuthDoneEvent and the class's ResetEvent, so their Reset, send,
 * Set-on-failure and WaitOne order matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Presence2;

namespace evlaVo.Messenger.SquareApi
{
	using Entity;
	using Enumeration;
	using HttpResponseEntry;
	using InfoStore;
	using Model;
	using TcpMessage;
	using TcpMessage.Gpb;
	using Utility;
	using Utility.Log;
	using Utility.Helper.Pattern;
	using Utility.Statistics;
	using Util;

	public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
	{
		#region ===================================================== Vchat

		/// <summary>VChat 즐겨찾기 리스트 요청</summary>
		public bool GetVcFavoriteList(
			long chatroomId,
			string channelId,
			string startTime
		)
		{
			// Every VChat method in this region has this shape: any exception from building or
			// running the job is logged through AppLog.VChatInfo and becomes false, so a caller
			// cannot tell a thrown error from a job that reported failure.
			try
			{
				return new FavoriteListJob(chatroomId, channelId, startTime).ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>VChat 즐겨찾기 추가 요청</summary>
		public bool VChatVcFavoriteAdd(
			int deviceId// 즐겨찾기에 추가할 Device 아이디
		)
		{
			try
			{
				return new ItemInfoJob(deviceId).ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>VChat 즐겨찾기에 대한 삭제 요청</summary>
		public bool VChatVcFavoriteRemove(
			int deviceId// 즐겨찾기에서 제거할 Device 아이디
		)
		{
			try
			{
				return new ProfileInfoJob(deviceId).ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// startTimeMilliseconds stays a string and is passed on without parsing or checks here, as
		/// are the device list and both flags.
		/// </summary>
		public bool VChatReserve(
			long chatroomId,
			IEnumerable<int> vcDeviceIdList,
			string startTimeMilliseconds,
			bool alarmBeforeStart,
			bool acCall)
		{
			try
			{
				return new ReserveHandler(
						chatroomId,
						vcDeviceIdList,
						startTimeMilliseconds,
						alarmBeforeStart,
						acCall
					)
					.ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>예약된 Vchat 을 취소한다.</summary>
		public bool VChatReserveCancel(
			long chatroomId,
			string channelId
			)
		{
			try
			{
				return new ChatReserveCancelRequest(chatroomId, channelId).ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>VChat이 예약 되었는지 상태를 가져온다.</summary>
		public bool GetVChatReserveStatusList(long chatroomId)
		{
			try
			{
				return new ChatReserveStatusListRequest(chatroomId).ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>VChat 팝업이 예약 되었는지 상태</summary>
		public bool GetVChatReserveStatus(
			string channelId)
		{
			try
			{
				return new ChatReserveStatusRequest(channelId).ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Like VChatReserve but aimed at an existing channelId, and beforeStartTime is passed
		/// alongside startTimeMilliseconds, so the handler receives both start-time strings.
		/// </summary>
		public bool VChatReserveUpdate(
			long chatroomId,
			string channelId,
			IEnumerable<int> vcDeviceIdList,
			string startTimeMilliseconds,
			bool alarmBeforeStart,
			bool acCall,
			string beforeStartTime
			)
		{
			try
			{
				return new ReserveUpdateHandler(
						chatroomId,
						channelId,
						vcDeviceIdList,
						startTimeMilliseconds,
						alarmBeforeStart,
						acCall,
						beforeStartTime
					)
					.ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		public bool VChatEndChannel(
			long chatroomId,
			string channelId
			)
		{
			try
			{
				return new ChatRoomRequest(chatroomId, channelId).ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		public bool VChatRequestSignUp()
		{
			try
			{
				return new VcLogHandler().ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>VChat Device 상태 업데이트</summary>
		public bool VChatVcStatusUpdate(
			long chatroomId,
			string channelId,
			string deviceId,
			string connectYn
			)
		{
			// deviceId and connectYn are strings passed through as given; nothing here checks
			// their format.
			try
			{
				return new ChannelMemberJob(
						chatroomId,
						channelId,
						deviceId,
						connectYn
					)
					.ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>VChat의 모든 사용자에게 레이아웃 정보 변경</summary>
		public bool VChatVcLayoutChangeAll(
			long chatroomId,
			string channelId,
			string deviceLayoutId,
			IEnumerable<PainInfo> paneInfoList)
		{
			try
			{
				return new PainReportJob(
						chatroomId,
						channelId,
						deviceLayoutId,
						paneInfoList
					)
					.ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>Pager를 All로 설정했을시 본인의 레이아웃 정보만 변경</summary>
		public bool VChatVcLayoutChange(
			long chatroomId,
			string channelId,
			string vcDeviceId,
			string layoutType
			)
		{
			try
			{
				return new ChannelInfoJob(
						chatroomId,
						channelId,
						vcDeviceId,
						layoutType
					)
					.ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>Pager를 All로 설정 했을 때, 본인의 레이아웃 정보를 삭제</summary>
		public bool VChatVcLayoutRemove(
			long chatroomId,
			string channelId,
			string vcDeviceId
			)
		{
			try
			{
				return new VcDetailJob(
						chatroomId,
						channelId,
						vcDeviceId
					)
					.ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}

		/// <summary>VChat 레이아웃의 정보를 요청</summary>
		public bool VChatVcLayout(
			long chatroomId,
			string channelId,
			string vcDeviceId,
			out string type
			)
		{
			try
			{
				var query = new VcLayoutJob(
						chatroomId,
						channelId,
						vcDeviceId
					);
				// LayoutType is read from the job after ExecuteWithRetry returns, so type carries
				// whatever the job holds then, even when result is false.
				var result = query.ExecuteWithRetry();
				type = query.LayoutType;

				return result;
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				// An out parameter must be assigned on every path, so a thrown job yields an empty
				// type together with false.
				type = string.Empty;
				return false;
			}
		}

		/// <summary>VChat 레이아웃의 정보를 요청</summary>
		public bool VChatVcLayoutList(
			long chatroomId,
			string channelId
			)
		{

			try
			{
				return new VcLayoutListJob(
						chatroomId,
						channelId
					)
					.ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.VChatInfo(ex.ToString());
				return false;
			}
		}
		#endregion

		#region Application Calling 관련

		public void CreateAc(
			long chatroomId,
			string callNumber)
		{
			try
			{
				// The method returns nothing, so the caller learns neither success nor failure;
				// exceptions go to AppLog.Error rather than AppLog.VChatInfo.
				var fireEvent = new ChatAuthRequest2(
						chatroomId,
						callNumber
					)
					.ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());
			}
		}

		public void JoinAc(
			long chatroomId,
			string channelId,
			string callNumber)
		{
			try
			{
				// Same as CreateAc, with channelId also passed to the request.
				var fireEvent = new ChatMessageRequest2(
						chatroomId,
						channelId,
						callNumber
					)
					.ExecuteWithRetry();
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());
			}
		}

		public List<PhoneCodeSet> GetACCodeList()
		{
			// The cached code list is returned as is when it has entries; a request is made only
			// when it is null or empty.
			var result = ACCodeListStore.CodeList;
			if (result == null || result.Count == 0)
			{
				var query = new AcPhoneCodeListRequest();
				query.ExecuteWithRetry();
				
				// The store is read again after the request; if it is still null or empty, the
				// caller gets that, and the next call requests again.
				result = ACCodeListStore.CodeList;
			}

			return result;
		}
		#endregion

		#region ------------------------------------------------------ Agent Center

		public bool requestChangeSttStatus(
			long chatroomId,
			string channelId,
			bool sttOn)
		{
			// There is no try/catch here or in the PIN methods, so an exception from building or
			// running the request reaches the caller instead of becoming false.
			var requestArgument = new ChatSessionRequest(chatroomId, channelId, sttOn);
			return requestArgument.ExecuteWithRetry();
		}
		#endregion

		#region ------------------------------------------------------ Pin Code
		/// <summary>PIN 설정 요청</summary>
		/// <param name="userId">설정할 유저 번호(UserURI X)</param>
		public bool SetPin(string userId)
		{
			var requestArgument = new JsonResponseHandler(userId);

			return requestArgument.ExecuteWithRetry();
		}

		/// <summary>PIN 삭제 요청</summary>
		/// <param name="userId">삭제할 유저 번호(UserURI X)</param>
		public bool DeletePin(string userId)
		{
			var requestArgument = new JsonBodyRequest(userId);
			return requestArgument.ExecuteWithRetry();
		}

		/// <summary>핀 확인</summary>
		/// <param name="epId">확인할 유저 아이디</param>
		public bool IsPin(string epId)
		{
			var requestArgument = new ContactPinInfoHandler(epId);
			return requestArgument.ExecuteWithRetry();
		}
		#endregion ------------------------------------------------------

		#region ---------------------------------------------------- Analytics

		/// <summary>Analytics File Log</summary>
		public bool AnalyticsFileUpload()
		{
			try
			{
				// With upload disabled by policy, nothing is compressed or sent and false is
				// returned.
				if (!PolicyStore.EnableAnalyticsLogUpload)
					return false;

				///////////////////////////////////////////////////////////

				var analyticsCodeName = UniqueId.Value;

				var analyticsFolder = new DirectoryInfo(AppStatistics.GetStatisticsBaseDirectory());
				// CompressAnalyticsFiles gets the statistics directory and file name and returns a
				// path; a null or empty path means there is no file, so false is returned before
				// any request.
				var compressedAnalyticsFile = Util.ZipHelper.CompressAnalyticsFiles(analyticsFolder, AppStatistics.GetStatisticsFilename());
				if (string.IsNullOrEmpty(compressedAnalyticsFile))
					return false;

				var attachFileInfo = new FileInfo(compressedAnalyticsFile);

				////////////////////////////////////////////////////////

				var requestArgument = new AnalyticsFileUploadRequest(analyticsCodeName, attachFileInfo);
				// The upload carries UniqueId.Value as the code name and the compressed file as a
				// FileInfo; its ExecuteWithRetry result is returned directly.
				var result = requestArgument.ExecuteWithRetry();
				return result;
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());
				return false;
			}
		}

		#endregion

        public void GetSlackServicePolicy(string chatroomId)
        {
            // The result is discarded and exceptions propagate, so the caller gets no outcome from
            // this call; SetSlackServicePolicy below behaves the same way.
            var requestArgument = new SlackServicePolicyRequest(chatroomId);
            var result = requestArgument.ExecuteWithRetry();
        }

        public void SetSlackServicePolicy(bool isAgree)
        {
            var requestArgument = new ToggleRequest(isAgree);
            var result = requestArgument.ExecuteWithRetry();
        }

        public bool SendEdmLinkIfExist(string chatroomId, string chatMsg)
		{
			// Starts true so that having nothing to send counts as sent: an empty policy string or
			// no matching URL both return true without a request.
			var sent = true;
			var urlList = PolicyStore.AllowedEdmDomainList;
			if (!(string.IsNullOrEmpty(urlList)))
			{
				// The emptiness check above reads AllowedEdmDomainList, while matching below
				// iterates GetAllowedEdmDomainList.
				var chatMsgUrlList = Utility.Helper.StringRegex.RegexHelper.GetUrlsFromOutDirectionTextMessageForChatroom(chatMsg);
				string url = string.Empty;
				foreach (var item in chatMsgUrlList)
				{
					// Matching is by substring: a URL matches when it contains any allowed entry
					// anywhere, including in its path, and the loop keeps only the first matching
					// URL.
					if (PolicyStore.GetAllowedEdmDomainList.Where(pUrl => item.Contains(pUrl)).FirstOrDefault() != null)
					{
						url = item;
						break;
					}
				}

				// At most one request is sent per message, and its result becomes the return
				// value.
				if (!(string.IsNullOrEmpty(url)))
				{
					var requestArgument = new SendEdmLinkRequest(chatroomId, url);
					sent = requestArgument.ExecuteWithRetry();
				}
			}

			return sent;
		}

		internal TcpResultCode ExecuteSessionRequest(
			Session session,
			bool useContext,
			int attachCount,
			bool success,
			bool isSecureKeyLost,
			bool processEmo)
		{
			// win to win의 경우
            var fakeImToConference = true;
			// A session with chatroom ID 100 is not sent; the method logs and returns SUCCESS
			// before any operation object is built.
			if (session.ChatroomID == 100L)
			{
                AppLog.Info("Test Cases : Don't test the send chatting using WinToWin chatroom.");
                return TcpResultCode.SUCCESS;
			}
			///////////////////////////////////////////////////////////////////////////////////////

			var fx = new AllowChatOperation(
					session,
					useContext,
					attachCount,
					success,
					isSecureKeyLost,
					processEmo,
					fakeImToConference
                );

			try
			{
				// fakeImToConference is true on this path and is given both to the constructor and
				// to TrySend.
				fx.TrySend(fakeImToConference);
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());

				// Setting CompletedSignal when TrySend throws releases any thread waiting on the
				// operation's completion signal.
				fx.CompletedSignal.Set();
			}

			AppLog.Info(
				"SendChatForTest(\"{0}\", \"{1}\") Returns :",
				session.ChatroomID,
				fx.Id
			);

			// ResultCode2 is read even after an exception; this method does not set it on the
			// failure path.
			return fx.ResultCode2;
		}

		public void ChangeOwner(
				long chatroomID,
				long newOwnerID
			)
		{
			var requestArgument = new ChatroomOwnerChangeHandler(chatroomID, newOwnerID);
			// The TrySend result is discarded and exceptions reach the caller.
			var result = requestArgument.TrySend(false);
		}

		public bool ChannelAuthRequest(
				bool isReconnect,

				out AuthResultCode authResult,
				out string authResultMessage)
		{
			var retValue = false;

			// Both out values start as success and empty, and change only on an exception or from
			// the handler after the wait.
			authResult = AuthResultCode.SUCCESS;
			authResultMessage = string.Empty;

			// The shared done event is reset and the shared result flag cleared before sending, so
			// a signal or result left from an earlier authentication cannot satisfy this call.
			var manualResetEvent_LoginDone = ChannelAuthStore.ChannelAuthDoneEvent.Reset();
			ChannelAuthStore.ChannelAuthResult = false;

			ChannelAuthHandler requestArgment = null;
			try
			{
				requestArgment = new ChannelAuthHandler(isReconnect);
				retValue = requestArgment.TrySend(false);
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());
				retValue = false;
				authResult = AuthResultCode.FAULT_MSG_UNKNOWN;
				authResultMessage = ex.Message;

				// The event is set on failure so it is not left reset; the method then returns
				// false at the check below without waiting.
				manualResetEvent_LoginDone = ChannelAuthStore.ChannelAuthDoneEvent.Set();
			}

			// A false or thrown send returns here and skips WaitOne.
			if (retValue == false)
			{
				return false;
			}

			// Blocks with no timeout until ChannelAuthDoneEvent is set; the returned success then
			// comes from ChannelAuthStore.ChannelAuthResult, not from TrySend.
			manualResetEvent_LoginDone = ChannelAuthStore.ChannelAuthDoneEvent.WaitOne();

			retValue = ChannelAuthStore.ChannelAuthResult;

			// On this path requestArgment is not null, because a throwing constructor leaves
			// retValue false and returns earlier; the handler's AuthResult and ResultCodeName
			// become the out values.
			if (requestArgment != null)
			{
				authResult = requestArgment.AuthResult;
				authResultMessage = requestArgment.ResultCodeName;
			}

			return retValue;
		}

		public long Chat(
			long chatroomId,
			string msg,
			long msgId,
			long botUserId,
			MessageType msgType,
			List<long> mentionList = null,
			string additionalTxt = "")
		{

			var requestArgment = new ChatRequest2(
				chatroomId,
				msg,
				msgId,
				botUserId,
				msgType,
				mentionList,
				additionalTxt);

			// The message ID is read from the built request before sending and returned whatever
			// TrySend reports, so a caller gets an ID even when the send failed.
			var sentMsgId = requestArgment.Request.MessageId;
			var resultCode = requestArgment.TrySend(false);
			return sentMsgId;
		}

		public long Chat(
			long chatroomId,
			string msg,
			long msgId,
			long botUserId,
			long reservedTime,
			MessageType msgType,
			List<long> mentionList = null)
		{

			var requestArgment = new ChatRequest2(
				chatroomId,
				msg,
				msgId,
				botUserId,
				reservedTime,
				msgType,
				mentionList);

			// This overload adds reservedTime and has no additionalTxt; the returned ID again
			// comes from the request, not from the send.
			var sentMsgId = requestArgment.Request.MessageId;
			var resultCode = requestArgment.TrySend(false);
			return sentMsgId;
		}

		/// <summary>
		/// Shared by the broadcast, group, single, broadcast-single, PA and monologue helpers,
		/// which differ only in ChatType, user list, optional text fields, alarm flag and bot user;
		/// the TrySend result is discarded.
		/// </summary>
		internal void CreateChatroom(
			ChatType chatType,
			IEnumerable<string> userUris,
			string localConferenceID,
			string subject,
			string nickname,
			string profileUrl,
			bool alarmOn,
			long botUserId = 0,
			int requestMethodType = 0
			)
		{
			var requestArgument =
				new CreateChatroomHandler(
						chatType,
						userUris,
						localConferenceID,
						subject,
						nickname,
						profileUrl,
						alarmOn,
						botUserId
					);
			var result = requestArgument.TrySend(false);
		}

		public void CreateOpenChat(
			string[] invitees,
			int type,
			bool isAlramOn,
			string openChatSubject = "",
			string openChatDescription = ""
			)
		{
			// Open chats use a separate CreateChatroomHandler overload taking an invitee array,
			// subject, description and a numeric type instead of a ChatType.
			var requestArgument =
				new CreateChatroomHandler(
						invitees,
						openChatSubject,
						openChatDescription,
						type,
						isAlramOn
					);
			var result = requestArgument.TrySend(false);
		}

		public void CreateChatroomForBroadcast(
			IEnumerable<string> userUris,
			bool isAlramOn,
			string title = "",
			string myNickname = "",
			string profileUri = "")
		{
			// Broadcast rooms pass an empty localConferenceID and keep botUserId at its default of
			// 0.
			CreateChatroom(
				ChatType.BROADCAST,
				userUris,
				string.Empty,
				title,
				myNickname,
				profileUri,
				isAlramOn
			);
		}

		public void CreateChatroomForGroup(
			IEnumerable<string> userUris,
			string localConferenceID,
			bool isAlramOn,
			string title = "",
			string myNickname = "",
			string profileUrl = "",
			long botUserId = 0)
		{
			CreateChatroom(
				ChatType.GROUP,
				userUris,
				localConferenceID,
				title,
				myNickname,
				profileUrl,
				isAlramOn,
				botUserId
			);
		}

		internal void CreateSingleChatroom(string userUri, bool isAlramOn, long botUserId = 0)
		{
			// A one-element list wraps the single peer; the conference ID, subject, nickname and
			// profile URL are null rather than empty.
			IEnumerable<string> userUris = new List<string>() { userUri };
			CreateChatroom(
				ChatType.SINGLE,
				userUris,
				null,
				null,
				null,
				null,
				isAlramOn,
				botUserId);
		}

		internal void CreateBroadcastSingleChatroom(string userUri, long botUserId = 0)
		{
			IEnumerable<string> userUris = new List<string>() { userUri };
			// Broadcast-single rooms pass false for the alarm flag, while single rooms take it
			// from the caller.
			CreateChatroom(
				ChatType.BROADCAST_SINGLE,
				userUris,
				null,
				null,
				null,
				null,
				false,
				botUserId);
		}

		internal void CreatePaChatroom(string userUri, long botUserId = 0)
		{
			IEnumerable<string> userUris = new List<string>() { userUri };
			CreateChatroom(
				ChatType.PA,
				userUris,
				null,
				null,
				null,
				null,
				true, //OK : 셋팅 밑 규칙에 따라 Push 표시여부 결정.
				botUserId);
		}

		internal void CreateMonologueChatroom(bool isAlramOn)
		{
			// Monologue rooms send an empty user list and the default botUserId of 0.
			CreateChatroom(
				ChatType.MONOLOGUE,
				new List<string>(),
				null,
				null,
				null,
				null,
				isAlramOn
			);
		}

		internal void InviteUsersToChatroom(
			IEnumerable<string> userUris,
			string chatroomId,
			long botUserId,
			string title,
			IEnumerable<long> mentionList)
		{
			// Inviting reuses CreateChatroomHandler through an overload taking the existing
			// chatroom ID as a string plus title and mentions.
			var requestArgument =
				new CreateChatroomHandler(
						userUris,
						chatroomId,
						botUserId,
						title,
						mentionList
					);
			var result = requestArgument.TrySend(false);
		}

		public void DestroyChatroom(long chatroomId)
		{
			var requestArgument = new DestroyChatroomHandler(chatroomId);
			var result = requestArgument.TrySend(false);
		}

		/// <summary>
		/// Instant Messaging 상황에서 Audio 상황으로 변경을 요청한다.
		/// </summary>
		public void ChangeImToConference(ISession session, bool success)
		{
			// Only raises the local event for the session; no request is sent from this method.
			RaiseChangeImToConferenceSession(session, success);
		}

		public void EndChat(long chatroomId, bool secureKeyLost = false)
		{
			// Chatroom ID 100 ends locally with no server request: the session's end event fires
			// as successful with code 1000, the broadcast receiving flag is cleared, and the room
			// is removed from ChatroomStore.
			if (chatroomId == 100L)
			{
				var session = ChatroomStore.FindSession(chatroomId);

				// The end event fires while the session is still in ChatroomStore; removal comes
				// last.
				session.FireEndImSessionDone(success: true, code: 1000, answerMessage: string.Empty);
				ChatroomStore.HasReceivingBroadcastChatroom = false;
				ChatroomStore.RemoveChatroom(chatroomId);
			}
			else
			{
				// secureKeyLost defaults to false and is forwarded to EndChatHandler; the send
				// result is discarded.
				var requestArgument = new EndChatHandler(chatroomId, secureKeyLost);
				var result = requestArgument.TrySend(false);
			}
		}

		/// <summary>
		/// Only the local store entry is removed; no request is sent.
		/// </summary>
		internal void RemoveChatroomLocally(long chatroomId)
		{
			ChatroomStore.RemoveChatroom(chatroomId);
		}

		/// <summary>읽혔음을 확인하지 않은 모든 메시지에 대해 확인 요청을 전송한다.</summary>
		public static void GetAllReadAck()
		{
			// Static, unlike the other methods here, so it runs without the singleton instance;
			// the TrySend result is dropped.
			var requestArgument = new ReadAckSyncTask();
			var result = requestArgument.TrySend(false);
		}

		/// <summary>읽지 않은 모든 메시지를 서버로부터 다시 받아 온다.</summary>
		public void GetAllUnreadMessage(bool needWait)
		{
			if (needWait)
			{
				var requestArgument = new GetAllUnreadSyncTask();
				try
				{
					// ResetEvent is reset before sending so the later wait completes only on a
					// signal raised after this point.
					ResetEvent.Reset();

					var result = requestArgument.TrySend(false);
				}
				catch (Exception ex)
				{
					AppLog.Error(ex.ToString());
					// On an exception both handles are set so the two waits below return at once
					// instead of blocking.
					requestArgument.ResponseReady.Set();
					ResetEvent.Set();
				}

				// Waits for the response first; only a SUCCESS result leads to the second wait on
				// ResetEvent, so a failed request returns without it.
				requestArgument.ResponseReady.WaitOne();

				if (requestArgument.ResultCode == TcpResultCode.SUCCESS)
					ResetEvent.WaitOne();
			}
			else
			{
				// With needWait false the request is sent and the method returns without touching
				// ResetEvent or waiting.
				var requestArgument = new GetAllUnreadSyncTask();

				// 결과 보지 않음.
				var result = requestArgument.TrySend(false);
			}
		}

		/// <summary>
		/// 중요 메시지 등록 요청을 보낸다.
		/// </summary>
		/// <param name="userId">중요 메시지를 등록하는 user</param>
		/// <param name="chatroomId">중요 메시지가 있는 채팅방 ID</param>
		/// <param name="msgId">중요 메시지 ID</param>
		/// <param name="ownerForm">중요 메시지를 Overlay로 띄우는 윈도우 핸들</param>
		public void RegistImportantMessage(long userId, long chatroomId, long msgId, System.Windows.Forms.Form ownerForm)
		{
			// ownerForm is passed only here; cancel and alarm requests give null, and the alarm
			// time is 0 for every request type but ALARM_REGIST.
			var requestArgument = new ImportantMessageTask(ImportantMessageRequestType.REGIST, userId, GetCurrentDeviceID(), chatroomId, msgId, 0, ownerForm);
			requestArgument.TrySend(false);
		}

		/// <summary>
		/// 중요 메시지 취소 요청을 보낸다.
		/// </summary>
		/// <param name="userId">중요 메시지를 취소하는 user</param>
		/// <param name="chatroomId">중요 메시지가 있는 채팅방 ID</param>
		/// <param name="msgId">중요 메시지 ID</param>
		public void CancelImportantMessage(long userId, long chatroomId, long msgId)
		{
			var requestArgument = new ImportantMessageTask(ImportantMessageRequestType.CANCEL, userId, GetCurrentDeviceID(), chatroomId, msgId, 0, null);
			var result = requestArgument.TrySend(false);
		}

		/// <summary>
		/// 모든 만료된 중요 메시지에 대한 취소 요청을 보낸다.
		/// </summary>
		/// <param name="userId">중요 메시지를 취소하는 user</param>
		public void DeleteAllExpiredImportantMessage(long userId)
		{
			// Entries whose Success is false are cancelled one at a time; each cancel waits for
			// its response before the next is sent.
			var importantMessages = GetAllImportantMessage();
			foreach (var importantMessage in importantMessages)
			{
				if (!importantMessage.Success)
				{
					var requestArgument = new ImportantMessageTask(
						ImportantMessageRequestType.CANCEL,
						userId,
						GetCurrentDeviceID(),
						importantMessage.ChatroomId,
						importantMessage.MessageId,
						0,
						null);

					try
					{
						requestArgument.TrySend(false);
					}
					catch (Exception ex)
					{
						AppLog.Error(ex.ToString());
						// Setting ResponseReady on an exception keeps the WaitOne below from
						// blocking, so the loop moves on to the next entry.
						requestArgument.ResponseReady.Set();
					}

					requestArgument.ResponseReady.WaitOne();

					var result = requestArgument.ResultCode;
				}
			}
		}

		public void AlarmRegistImportantMessage(long userId, long chatroomId, long msgId, long alarmTime)
		{
			// alarmTime is passed through unchanged, and the send result is not checked.
			var requestArgument = new ImportantMessageTask(ImportantMessageRequestType.ALARM_REGIST, userId, GetCurrentDeviceID(), chatroomId, msgId, alarmTime, null);
			requestArgument.TrySend(false);
		}
	}
}

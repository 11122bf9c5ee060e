/*
 * Builds a TCP request that creates a chatroom, then turns the server's reply into local session
 * state and notifications. Each of three constructors resolves receiver URIs to contact IDs and
 * builds a request packet: one for a typed chat, one for an open chat and one for a group chat.
 * SetPayload stores the reply and its result code. Prepare creates the local session, or, when one
 * is already set, completes at once through OnSent. OnSent sorts receivers into added, failed and
 * blocked, raises the notifications for the session's chat type, and may start a video call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.Utility.Helper.Pattern;
using Google.ProtocolBuffers;

namespace Presence2
{
    internal class CreateChatroomHandler : TcpRequestBase<CreateChatroomRequestPacket, CreateChatroomReplyPacket>
    {
        #region var

        /// <summary>
        /// Conference ID given by the caller and copied onto the session created in Prepare; the
        /// open-chat constructor never sets it, so it stays null there.
        /// </summary>
        private string localConferenceId;
        private evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType chatType;
        private evlaVo.Messenger.SquareApi.Entity.Session session;
        /// <summary>
        /// Maps each resolved contact ID back to the URI it came from, so OnSent can report URIs
        /// for failed and new participants; Prepare also adds the own user's entry.
        /// </summary>
        private Dictionary<long, string> receiverUriMap = new Dictionary<long, string>();
        /// <summary>
        /// Resolved receiver IDs in input order with no duplicates; Prepare may append the own
        /// user's ID after the request packet has been built.
        /// </summary>
        private List<long> receiverIds = new List<long>();
        private string chatroomName = string.Empty;
        private string chatroomOption = string.Empty;
        private string openChatOption = string.Empty;
        /// <summary>
        /// Passed to Session.Create in Prepare; the group constructor does not set it, so it keeps
        /// its default of true.
        /// </summary>
        private bool sessionFlag = true;
        /// <summary>
        /// Only the group constructor fills this list; when it is empty OnSent starts no video
        /// call.
        /// </summary>
        private List<long> videoCallReceiverIds = new List<long>();
        private string callInfo = string.Empty;
        private int requestInterval; 
        #endregion

        #region constructor
        /// <summary>
        /// General constructor whose chat type decides which done notification OnSent raises;
        /// receiverUris must not be null, since it is enumerated without a check.
        /// </summary>
        internal CreateChatroomHandler(evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType type, IEnumerable<string> receiverUris, string conferenceId,
            string name, string option, string extraInfo, bool flag, long referenceId)
        {
            // A zero ID is skipped, and a repeated ID keeps only its first URI; for example, URIs
            // a, b, a resolving to 5, 7, 5 give receiverIds [5, 7].
            foreach (var item in receiverUris)
            {
                var id = evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.GetContactID(item);
                if (id != 0)
                {
                    if (!receiverUriMap.ContainsKey(id))
                    {
                        receiverUriMap.Add(id, item);
                        receiverIds.Add(id);
                    }
                }
            }

            // The request is built from the IDs as resolved at this point, before Prepare adds the
            // own user.
            Request = new CreateChatroomRequestPacket(Id, type, receiverIds, name, option, extraInfo, flag, referenceId);
            Reply = new CreateChatroomReplyPacket();

            chatType = type;
            chatroomName = name;
            chatroomOption = option;
            localConferenceId = conferenceId;
            sessionFlag = flag;
        }

        // open chat create
        internal CreateChatroomHandler(IEnumerable<string> receiverUris, string name, string openOption, int interval, bool flag)
        {
            // A null list is allowed here, giving an open chat request with an empty receiver
            // list.
            if (null != receiverUris)
            {
                foreach (var item in receiverUris)
                {
                    var id = evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.GetContactID(item);
                    if (id != 0)
                    {
                        if (!receiverUriMap.ContainsKey(id))
                        {
                            receiverUriMap.Add(id, item);
                            receiverIds.Add(id);
                        }
                    }
                }
            }

            // OnSent's notification switch has no OPEN case, so for this kind OnSent only merges
            // and persists the reply on success.
            chatType = evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.OPEN;
            requestInterval = interval;
            chatroomName = name;
            openChatOption = openOption;
            sessionFlag = flag;

            Request = new CreateChatroomRequestPacket(Id, receiverIds, interval, name, openOption);
            Reply = new CreateChatroomReplyPacket();
        }


        // group create
        internal CreateChatroomHandler(IEnumerable<string> receiverUris, string conferenceId,
            long referenceId, string call, IEnumerable<long> callReceiverIds)
        {
            // Same resolution as the other constructors; receiverUris is enumerated without a null
            // check.
            foreach (var item in receiverUris)
            {
                var id = evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.GetContactID(item);
                if (id != 0)
                {
                    if (!receiverUriMap.ContainsKey(id))
                    {
                        receiverUriMap.Add(id, item);
                        receiverIds.Add(id);
                    }
                }
            }

            // The group request carries the reference ID and call info; chatroomName and
            // chatroomOption stay empty for this kind.
            Request = new CreateChatroomRequestPacket(Id, receiverIds, referenceId, call);
            Reply = new CreateChatroomReplyPacket();

            chatType = evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.GROUP;
            localConferenceId = conferenceId;
            // A null list leaves videoCallReceiverIds empty, so no call is started after creation.
            if (callReceiverIds != null)
            {
                this.videoCallReceiverIds = callReceiverIds.ToList();
            }

            // Kept so OnSent can pass the same call info to the video call for receivers that were
            // actually added.
            callInfo = call;
        }
        #endregion

        #region RspSuccess
        /// <summary>
        /// Casts the payload to CreateChatroomReply, so any other message type throws
        /// InvalidCastException; the result code is also copied to the base ResultCode.
        /// </summary>
        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomReply)payload;
            ResultCode = (evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode)Reply.Message.Result.Code;
        }
        #endregion

        #region AfterSuccess

        /// <summary>
        /// Runs before the reply is handled: it builds the session that OnSent later fills in, or,
        /// if a session is already set, marks the request dequeued and finishes at once.
        /// </summary>
        public override void Prepare()
        {
            if (session == null)
            {
                // The own user is added only if absent, keeping the list free of duplicates; the
                // URI map gets the own contact's URI so lookups by this ID in OnSent succeed.
                if (!receiverIds.Contains(evlaVo.Messenger.SquareApi.InfoStore.RegistrationInfoStore.SelfUserID))
                {
                    receiverIds.Add(evlaVo.Messenger.SquareApi.InfoStore.RegistrationInfoStore.SelfUserID);
                    this.receiverUriMap[evlaVo.Messenger.SquareApi.InfoStore.RegistrationInfoStore.SelfUserID] = evlaVo.Messenger.SquareApi.InfoStore.GroupAndContactStore._selfContact.Uri;
                }

                // The session is created from receiverIds after the own user is added, so it
                // always includes the own user even though the request packet was built without
                // it.
                session = evlaVo.Messenger.SquareApi.Entity.Session.Create(chatType, 0, receiverIds,
                    evlaVo.Messenger.SquareApi.InfoStore.RegistrationInfoStore.SelfUserID, chatroomName, chatroomOption, sessionFlag);
                session.LocalConferenceID = localConferenceId;
            }
            else
            {
                IsDequeued = true;
            }

            // Single, broadcast-single and PA chats get the initiated event before any reply
            // arrives; other types wait for OnSent.
            switch (chatType)
            {
                case evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.SINGLE:
                case evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.BROADCAST_SINGLE:
                case evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.PA:
                    {
                        SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseStartImSessionInitiated(session, true, 0);
                    }
                    break;
            }
            // In the dequeued case no server reply is awaited, so OnSent is called directly with a
            // synthesized success.
            if (IsDequeued)
            {
                OnSent();
            }
        }

        /// <summary>
        /// Reads Reply.Message.Result up front, so Reply.Message must be set even on the dequeued
        /// path.
        /// </summary>
        public override void OnSent()
        {
            bool isSuccess;
            evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode resultCode;
            var result = Reply.Message.Result;

            IEnumerable<long> failedReceiverIds = new List<long>();
            IEnumerable<long> addedReceiverIds = new List<long>();
            IEnumerable<long> blockedReceiverIds = new List<long>();

            // The dequeued path counts every receiver as added, skips logging and never merges a
            // reply into the session.
            if (IsDequeued)
            {
                isSuccess = true;
                resultCode = evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.SUCCESS;
                addedReceiverIds = receiverIds;
            }
            else
            {
                resultCode = (evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode)result.Code;
                if (resultCode == evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.SUCCESS)
                {
                    // A success logs the chatroom ID with the receiver IDs joined into one string;
                    // any other code logs the wrong-receiver detail instead.
                    var ids = string.Join(StringResources.ReadPrefixedString(8710), receiverIds.Select(receiverId => receiverId.ToString()).ToArray());
                    evlaVo.Messenger.Utility.Log.AppLog.Info(StringResources.ReadPrefixedString(167465), Id, (int)resultCode, Reply.Message.ChatroomId, ids);
                }
                else
                {
                    TcpMessageHelper.LogWrongReceiverDetail(StringResources.ReadPrefixedString(167665), Id, resultCode, Reply.Message.ChatroomId,
                       result.WrongReceiverDetail);
                }

                // Sorts receivers by result code. For example, with receivers [5, 7, 9] and
                // SUCCESS_PARTIAL whose detail lists 7 as wrong and blocked, failed is [7],
                // blocked is [7] and added is [5, 9].
                switch (resultCode)
                {
                    case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.SUCCESS:
                        isSuccess = true;
                        addedReceiverIds = receiverIds;
                        // Only the two success codes merge the reply into the session and persist
                        // it; failure codes leave the session unchanged.
                        session.MergeInfo(Reply.Message);
                        session.PersistProperties();
                        break;
                    case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.SUCCESS_PARTIAL:
                        isSuccess = true;
                        failedReceiverIds = TcpMessageHelper.GetAllReceiverIds(result.WrongReceiverDetail);
                        blockedReceiverIds = TcpMessageHelper.GetBlockedGroupList(result.WrongReceiverDetail);
                        addedReceiverIds = receiverIds.Except(failedReceiverIds);
                        session.MergeInfo(Reply.Message);
                        session.PersistProperties();
                        break;
                    // Every requested receiver is treated as both failed and blocked, with none
                    // added.
                    case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.BLOCKED_GROUP_RELATION:
                        isSuccess = false;
                        failedReceiverIds = receiverIds;
                        blockedReceiverIds = receiverIds;
                        break;
                    // Failed and blocked IDs come from the server's detail; added stays empty
                    // because isSuccess is false.
                    case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.BLOCKED_CHATBOT_RELATION:
                        isSuccess = false;
                        failedReceiverIds = TcpMessageHelper.GetAllReceiverIds(result.WrongReceiverDetail);
                        blockedReceiverIds = TcpMessageHelper.GetBlockedGroupList(result.WrongReceiverDetail);
                        break;
                    case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.INVALID_RECEIVER:
                    case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.CHATBOT_VIOLATION:
                    // INVALID_RECEIVER, CHATBOT_VIOLATION and any unknown code all mark every
                    // receiver as failed and none as blocked.
                    default:
                        isSuccess = false;
                        failedReceiverIds = receiverIds;
                        break;
                }
            }

            // Switches on the session's own chatroom type, not on the chatType field; for a
            // session that already existed the two may differ.
            switch (session.ChatroomType)
            {
                case evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.SINGLE:
                case evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.BROADCAST_SINGLE:
                case evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.PA:
                    {
                        session.FireStartImSessionDone(isSuccess, resultCode);
                    }
                    break;
                case evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.MONOLOGUE:
                    {
                        SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.OnStartMonologueDone(session, isSuccess, resultCode);
                    }
                    break;
                case evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.GROUP:
                case evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.BROADCAST:
                    {
                        // The server's invalid-receiver list is passed when the reply carries one,
                        // otherwise null.
                        if (Reply.Message.Result.WrongReceiverDetail != null && Reply.Message.Result.WrongReceiverDetail.InvalidReceiversList != null)
                        {
                            SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.OnStartConferenceDone(session, isSuccess, resultCode, Reply.Message.Result.WrongReceiverDetail.InvalidReceiversList.ToList());
                        }
                        else
                        {
                            SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.OnStartConferenceDone(session, isSuccess, resultCode, null);
                        }

                        if (isSuccess)
                        {
                            // On the success path this list is non-empty only for SUCCESS_PARTIAL,
                            // since SUCCESS and the dequeued path leave it empty.
                            if (failedReceiverIds.Count() > 0)
                            {
                                List<string> failedUris = new List<string>();
                                List<evlaVo.Messenger.SquareApi.Entity.Participant> failedParticipants = new List<evlaVo.Messenger.SquareApi.Entity.Participant>();
                                List<evlaVo.Messenger.SquareApi.Entity.Participant> blockedParticipants = new List<evlaVo.Messenger.SquareApi.Entity.Participant>();
                                foreach (var item in failedReceiverIds)
                                {
                                    // Each failed ID must be a key in receiverUriMap; an ID the
                                    // server reports that was never requested makes the indexer
                                    // throw KeyNotFoundException.
                                    failedUris.Add(receiverUriMap[item]);

                                    var participant = session.FindParticipant(item);
                                    failedParticipants.Add(participant);

                                    if (blockedReceiverIds.Contains(item))
                                    {
                                        blockedParticipants.Add(participant);
                                    }
                                }

                                // All failed participants, with the blocked ones also listed
                                // separately, are reported in a single call.
                                session.FireConferenceParticipantAdded(failedParticipants, blockedParticipants,
                                   failedUris, false, false);
                            }

                            // ExistingList names receivers already in the chatroom, who must not
                            // be announced as new.
                            var hasExistingReceivers = (null != Reply.Message.Result.WrongReceiverDetail && null != Reply.Message.Result.WrongReceiverDetail.ExistingList
                               && Reply.Message.Result.WrongReceiverDetail.ExistingList.Count > 0);

                            if (addedReceiverIds.Count() > 0)
                            {
                                List<evlaVo.Messenger.SquareApi.Entity.Participant> existingParticipants = new List<evlaVo.Messenger.SquareApi.Entity.Participant>();
                                List<string> existingUris = new List<string>();

                                List<long> newReceiverIds = new List<long>();
                                List<evlaVo.Messenger.SquareApi.Entity.Participant> newParticipants = new List<evlaVo.Messenger.SquareApi.Entity.Participant>();
                                List<string> newUris = new List<string>();

                                foreach (var item in addedReceiverIds)
                                {
                                    // A receiver on the existing list is reported with the
                                    // existing group and skipped from the new group; everyone else
                                    // counts as new.
                                    if (hasExistingReceivers)
                                    {
                                        if (result.WrongReceiverDetail.ExistingList.Contains(item))
                                        {
                                            var existingParticipant = session.GetParticipant(item);
                                            existingParticipants.Add(existingParticipant);
                                            existingUris.Add(((evlaVo.Messenger.SquareApi.Model.IParticipant)existingParticipant).Uri);
                                            continue;
                                        }
                                    }

                                    newReceiverIds.Add(item);
                                    // A missing URI is only logged, so newUris can end up shorter
                                    // than newReceiverIds.
                                    try
                                    {
                                        newUris.Add(receiverUriMap[item]);
                                    }
                                    catch (Exception ex)
                                    {
                                        evlaVo.Messenger.Utility.Log.AppLog.Info(ex.ToString());
                                    }
                                }

                                // New participants are fetched from the session in one batch,
                                // after the loop has collected all their IDs.
                                newParticipants = session.FindMultipleParticipant(newReceiverIds).ToList();
                                if (existingParticipants.Count > 0)
                                {
                                    // 이미 채팅방에 참여중이던 사용자
                                    session.FireConferenceParticipantAdded(existingParticipants, null, existingUris, true, false);
                                }

                                if (newParticipants.Count > 0)
                                {
                                    // 시스템 메세지가 날라가야 하는 신규 사용자
                                    session.FireConferenceParticipantAdded(newParticipants, null, newUris, true, true);
                                }
                            }
                        }
                    }
                    break;
            }

            // Applies to any chat type, but only the group constructor fills videoCallReceiverIds;
            // for example, added [5, 9] and call receivers [9, 11] give a call to [9].
            if (isSuccess && addedReceiverIds.Count() > 0)
            {
                if (videoCallReceiverIds.Count > 0)
                {

                    var callReceivers = addedReceiverIds.Intersect(videoCallReceiverIds);
                    if (callReceivers.Count() > 0)
                    {
                        // The call uses the server's chatroom ID from the reply, with an empty
                        // string list as the last argument.
                        SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.VChatACCall(Reply.Message.ChatroomId, callInfo, callReceivers.ToList(), new List<string>());
                    }
                }
            }
        }
        #endregion
    }
}

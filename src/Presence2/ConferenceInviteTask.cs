/*
 * Sends an invite for a chat room and applies the server's reply to the local session. The
 * constructor turns invitee URIs into contact IDs and builds the request. SetPayload stores the
 * reply and its result code. OnSent reads that stored reply, so it depends on SetPayload having
 * run first. It then sorts the invited IDs into succeeded, failed and blocked sets, fires
 * participant events on the session, saves notification entries to the message store, and may hand
 * some succeeded IDs to VChatACCall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Google.ProtocolBuffers;

using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

using Newtonsoft.Json;

using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace Presence2
{
    class ConferenceInviteTask : TcpRequestBase<InviteRequestItem, InviteReplyItem>
    {
        long _chatroomId = 0;
        Session _session = null;
        /// <summary>
        /// Maps each resolved contact ID to the invitee URI it came from. OnSent uses it to turn
        /// failed IDs back into URIs.
        /// </summary>
        Dictionary<long, String> _userIdByuriDict = new Dictionary<long, string>();
        int _chattype = -1;
        String _refId = string.Empty;
        /// <summary>
        /// Holds the same IDs as the dictionary keys, in invitee order. OnSent treats this list as
        /// the full set of IDs that can succeed or fail.
        /// </summary>
        List<long> _userIdsInChatRoom = new List<long>();
        /// <summary>
        /// Room user IDs passed by the caller. Only IDs that are both in this list and among the
        /// succeeded IDs reach VChatACCall.
        /// </summary>
        List<long> _attendeeUserIds = new List<long>();

        internal ConferenceInviteTask(IConference session, IEnumerable<String> inviteeUris, IEnumerable<long> addedUserIds, int chatType, string ivitatorUri, IEnumerable<long> roomUserids)
            : base()
        {
            // URIs that resolve to contact ID 0 are skipped, and a repeated ID keeps its first
            // URI. For example, URIs a, b, a resolving to 5, 7, 5 give the dictionary {5: a, 7: b}
            // and the list [5, 7].
            foreach (var inviteeUri in inviteeUris)
            {
                long contactId = SquareApiManager.Instance.GetContactID(inviteeUri);

                if (contactId != 0)
                {
                    if (_userIdByuriDict.ContainsKey(contactId) == false)
                    {
                        _userIdByuriDict.Add(contactId, inviteeUri);
                        _userIdsInChatRoom.Add(contactId);
                    }
                }
            }

            // Only the resolved IDs are sent in the request. The session argument must be a
            // Session, or the cast throws InvalidCastException.
            Request = new InviteRequestItem(Id, ((Session)session).ChatroomID, _userIdByuriDict.Keys, addedUserIds, chatType, ivitatorUri);
            Reply = new InviteReplyItem();
            _session = (Session)session;
            _chatroomId = _session.ChatroomID;
            _chattype = chatType;
            _refId = ivitatorUri;
            // If roomUserids is null, the attendee list stays empty and the call step at the end
            // of OnSent is skipped.
            if (roomUserids != null)
            {
                _attendeeUserIds = roomUserids.ToList<long>();
            }
        }

        public override void SetPayload(IMessageLite replyMessengerBuilder)
        {
            // The payload must be an InviteReply, or the cast throws. Its result code is copied
            // into ResultCode.
            Reply.Message = (InviteReply)replyMessengerBuilder;

            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }

        public override void Prepare()
        {
        }

        public override void OnSent()
        {
            bool bSetConferenceName = false;
            var result = Reply.Message.Result;
            TcpResultCode resultCode = (TcpResultCode)Reply.Message.Result.Code;
            IEnumerable<long> successIds = new List<long>();
            IEnumerable<long> blockedIds = new List<long>();
            IEnumerable<long> failIds = new List<long>();

            string addedUserIds;
            // A full success logs every invited ID joined by a separator character. Any other code
            // logs the server's wrong-receiver detail instead.
            if (resultCode == TcpResultCode.SUCCESS)
            {
                addedUserIds = string.Join(UTF8Encoding.UTF8.GetString(new byte[] { 0xFE }), _userIdsInChatRoom.Select(n => n.ToString()).ToArray());
                AppLog.Info("[CHT_INVITATION_FIN_INVITE_REPLY] id={0} resultCode={1} chatroomId={2} addedUserIds={3}", Id, (int)resultCode, _chatroomId, addedUserIds);
            }
            else
            {
                TcpMessageHelper.LogWrongReceiverDetail("[CHT_INVITATION_FIN_INVITE_REPLY_ERR] id={0} resultCode={1} chatroomId={2} Details={3}", Id, resultCode, _chatroomId, result.WrongReceiverDetail);
            }

            // On SUCCESS every ID succeeds. On SUCCESS_PARTIAL the IDs listed in the detail fail
            // and the rest succeed; for example, inviting [5, 7, 9] with 7 listed gives succeeded
            // [5, 9]. BLOCKED_GROUP_RELATION fails and blocks every ID. BLOCKED_CHATBOT_RELATION
            // reports all URIs as failed and ends processing. Any other code fails every ID
            // without blocking any. Only the two success codes set bSetConferenceName.
            switch (resultCode)
            {
                case TcpResultCode.SUCCESS:
                    bSetConferenceName = true;
                    successIds = _userIdsInChatRoom;
                    break;
                case TcpResultCode.SUCCESS_PARTIAL:
                    bSetConferenceName = true;
                    failIds = TcpMessageHelper.GetAllReceiverIds(result.WrongReceiverDetail);
                    blockedIds = TcpMessageHelper.GetBlockedGroupList(result.WrongReceiverDetail);
                    successIds = _userIdsInChatRoom.Except(failIds);
                    break;
                case TcpResultCode.BLOCKED_GROUP_RELATION:
                    failIds = _userIdsInChatRoom;
                    blockedIds = _userIdsInChatRoom;
                    break;
                case TcpResultCode.BLOCKED_CHATBOT_RELATION:
                    _session.FireConferenceInviteFailed(_userIdByuriDict.Values.ToList<string>());
                    return;
                case TcpResultCode.INVALID_RECEIVER:
                default:
                    failIds = _userIdsInChatRoom;
                    break;
            }

            // Every failed ID's URI goes into the skip list, but only blocked IDs are added as
            // pending participants. The primary list stays empty.
            if (failIds.Count() > 0)
            {
                List<String> _skipUserUriList = new List<string>();
                List<Participant> primaryParticipantList = new List<Participant>();
                List<Participant> pendingParticipantList = new List<Participant>();

                foreach (var id in failIds)
                {
                    _skipUserUriList.Add(_userIdByuriDict[id]);
                    var participant = _session.FindParticipant(id);
                    if (blockedIds.Contains(id))
                    {
                        pendingParticipantList.Add(participant);
                    }
                }

                _session.FireConferenceParticipantAdded(primaryParticipantList, pendingParticipantList, _skipUserUriList, false, false);
            }

            // wroteDetail is true only when the detail exists and its ExistingList is non-empty.
            // It guards the ExistingList lookup in the loop further down.
            bool wroteDetail = false;
            if (this.Reply.Message.Result.WrongReceiverDetail != null && this.Reply.Message.Result.WrongReceiverDetail.ExistingList != null)
            {
                wroteDetail = this.Reply.Message.Result.WrongReceiverDetail.ExistingList.Count > 0;
            }

            if (successIds.Count() > 0)
            {
                bool sameRoom = false;
                // For one-to-one room types, a successful invite saves a notification naming this
                // user as inviter and fires a room-type change. It also sets sameRoom, so the
                // conversion event is raised once the later notification has been saved.
                if (_session._chatroomType == ChatType.SINGLE || _session._chatroomType == ChatType.BROADCAST_SINGLE)
                {
                    if (bSetConferenceName == true)
                    {
                        List<Object> jsonMsgList = new List<Object>();
                        var jsonMessageInfo = new
                        {
                            MessageType = "single_alone",
                            InviterId = SquareApiManager.Instance.SelfContact.UserID,
                            InviterName = SquareApiManager.Instance.SelfContact.GlobalName,
                        };
                        jsonMsgList.Add(jsonMessageInfo);
                        string jsonMsg = JsonConvert.SerializeObject(jsonMsgList);

                        long msgId = UniqueId.Value;

                        // The sent time is the reply's time plus 1, and the invite notice below
                        // uses plus 2. This keeps the two notifications in order right after the
                        // reply.
                        var inboxEntry = InboxEntry.CreateBuilder().SetChatroomId(_session.ChatroomID).SetMsgId(msgId).SetMsgType(MsgType.NOTI).SetChatMsg(jsonMsg).SetSentTime(this.Reply.Message.SentTime + 1).SetSender(RegistrationInfoStore.SelfUserID).Build();

                        if (inboxEntry != null)
                        {
                            ChatMessageStore.SaveReceivedMessage(_session.ChatroomID, inboxEntry);
                        }

                        sameRoom = true;
                        _session.FireChatRoomTypeChanged(true);
                    }
                    else
                    {
                        _session.FireChatRoomTypeChanged(false);
                    }
                }

                // Succeeded IDs are added to the session before GetParticipant is called on them
                // below. The invite-done event is raised only when an inviter URI was given.
                var addedParticipant = _session.AddMultipleParticipant(successIds, true);

                if (!string.IsNullOrEmpty(this._refId))
                {
                    SquareApiManager.Instance.RaiseInviteDone(successIds.ToList());
                }

                _session.OnParticipantInvite(RegistrationInfoStore.SelfUserID, successIds, _chattype, this.Reply.Message.SentTime);

                var primaryParticipant = new List<Participant>();
                var existsSkip = new List<String>();
                var pendingParticipant = new List<Participant>();
                var pendingSkip = new List<String>();

                // Succeeded IDs that appear in ExistingList go to the primary list, and all others
                // go to the pending list. Each group keeps its URIs for the skip list and is fired
                // separately; the two calls differ only in their last flag.
                foreach (var userId in successIds)
                {
                    if (wroteDetail)
                    {
                        if (this.Reply.Message.Result.WrongReceiverDetail.ExistingList.Contains(userId))
                        {
                            var tempParticipant = _session.GetParticipant(userId);
                            primaryParticipant.Add(tempParticipant);
                            existsSkip.Add(((IParticipant)tempParticipant).Uri);
                            continue;
                        }
                    }

                    var tempParticipant2 = _session.GetParticipant(userId);
                    pendingParticipant.Add(tempParticipant2);
                    pendingSkip.Add(((IParticipant)tempParticipant2).Uri);
                }

                if (primaryParticipant.Count > 0)
                {
                    _session.FireConferenceParticipantAdded(primaryParticipant, null, existsSkip, true, false);
                }

                if (pendingParticipant.Count > 0)
                {
                    _session.FireConferenceParticipantAdded(pendingParticipant, null, pendingSkip, true, true);
                }

                // Merges pending participants into a copy of the primary list, skipping any whose
                // _userID is already there, so each user appears only once.
                var addedPrimary = new List<Participant>(primaryParticipant);
                foreach (var tempParticipant2 in pendingParticipant)
                {
                    if (addedPrimary.Exists((n) => n._userID == tempParticipant2._userID) == false)
                    {
                        addedPrimary.Add(tempParticipant2);
                    }
                }

                var convertedList = new List<Object>();

                // Builds one JSON object per participant. The display name comes from the
                // participant's Contact, or is an empty string when there is no contact.
                foreach (var participant in addedPrimary)
                {
                    var userid = participant._userID;
                    var byouarr = ((IParticipant)participant).Contact;
                    string displayName = "";
                    if (byouarr != null)
                    {
                        displayName = byouarr.DisplayName;
                    }

                    var format = new
                    {
                        messageType = StringResources.ReadPrefixedString(169688),
                        inviterId = userid,
                        inviterName = displayName,
                        inviteType = _chattype.ToString()
                    };
                    convertedList.Add(format);
                }

                string jsonMsgElpi = JsonConvert.SerializeObject(convertedList);

                long msgIdInvited = UniqueId.Value;

                // Saved as a NOTI entry from this user, so the invite notice shows up in the
                // room's message history.
                var inboxEntryElpi = InboxEntry.CreateBuilder().SetChatroomId(_session.ChatroomID).SetMsgId(msgIdInvited).SetMsgType(MsgType.NOTI).SetChatMsg(jsonMsgElpi).SetSentTime(this.Reply.Message.SentTime + 2).SetSender(RegistrationInfoStore.SelfUserID).Build();

                if (inboxEntryElpi != null)
                {
                    ChatMessageStore.SaveReceivedMessage(_session.ChatroomID, inboxEntryElpi);
                }

                if (sameRoom == true)
                {
                    SquareApiManager.Instance.RaiseChangeImToConferenceSession(_session, true);
                }

                // Only succeeded IDs that also appear in the caller's room user list are passed
                // on, along with the chat room ID from the reply and the inviter URI.
                if (_attendeeUserIds.Count > 0)
                {
                    var intersectIds = successIds.Intersect(_attendeeUserIds);
                    if (intersectIds.Count() > 0)
                    {
                        bool result_ = SquareApiManager.Instance.VChatACCall(Reply.Message.ChatroomId, _refId, intersectIds.ToList(), new List<string>());
                    }
                }
            }
        }
    }
}

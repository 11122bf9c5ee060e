/*
 * Part of the singleton SquareApiManager. It publishes the manager's completion and failure
 * notifications for polls, file forwarding and upload, video-chat calls and reservations,
 * important messages, VIP users, keywords, reactions and bot commands. It also starts contact
 * synchronization with the server. Every event accessor forwards to a private delegate field and
 * removes a handler before adding it, so subscribing the same handler repeatedly through the
 * accessor leaves it registered once. The contact methods route single items into list overloads.
 * Those overloads check or capture their input on the caller's thread, then run the work on a
 * background task through SafeTaskStart, where a closure object that holds a reference back to
 * this manager performs the import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        /// <summary>
        /// Each add accessor in this region detaches the handler and then attaches it. Removing a
        /// delegate that isn't in the invocation list has no effect. Example: handler H added twice
        /// gives [] then [H] on the first add, and [] then [H] again on the second, so H runs once
        /// per raise instead of twice. The remove accessor only detaches.
        /// </summary>
        public event AddRespPollDoneEventHandler AddRespPollDone
        {
            add { AddRespPollDone2 -= value; AddRespPollDone2 += value; }
            remove { AddRespPollDone2 -= value; }
        }
        public event EndPollDoneEventHandler EndPollDone
        {
            add { EndPollDone2 -= value; EndPollDone2 += value; }
            remove { EndPollDone2 -= value; }
        }
        public event DeletePollDoneEventHandler DeletePollDone
        {
            add { DeletePollDone2 -= value; DeletePollDone2 += value; }
            remove { DeletePollDone2 -= value; }
        }
        public event RespondentPollDoneEventHandler RespondentPollDone
        {
            add { RespondentPollDone2 -= value; RespondentPollDone2 += value; }
            remove { RespondentPollDone2 -= value; }
        }
        public event ResponsePollDoneEventHandler ResponsePollDone
        {
            add { ResponsePollDone2 -= value; ResponsePollDone2 += value; }
            remove { ResponsePollDone2 -= value; }
        }
        public event ClosePollListByOpeningEventHandler ClosePollListByOpening
        {
            add { ClosePollListByOpening2 -= value; ClosePollListByOpening2 += value; }
            remove { ClosePollListByOpening2 -= value; }
        }

        /// <summary>
        /// The backing fields CreateWc and RequestAc don't follow the EventName2 pattern used by
        /// most events here, so code raising CreateWCDone or RequestACDone has to invoke those
        /// fields.
        /// </summary>
        public event CreateWCEventHandler CreateWCDone
        {
            add { CreateWc -= value; CreateWc += value; }
            remove { CreateWc -= value; }
        }
        public event RequestACEventHandler RequestACDone
        {
            add { RequestAc -= value; RequestAc += value; }
            remove { RequestAc -= value; }
        }
        public event StartFileForwardbyContactEventHandler StartFileForwardbyContact
        {
            add { StartFileForwardbyContact2 -= value; StartFileForwardbyContact2 += value; }
            remove { StartFileForwardbyContact2 -= value; }
        }
        public event StartFileForwardbyConversationEventHandler StartFileForwardbyConversation
        {
            add { StartFileForwardbyConversation2 -= value; StartFileForwardbyConversation2 += value; }
            remove { StartFileForwardbyConversation2 -= value; }
        }
        public event FileCopyFailedEventHandler FileCopyFailed
        {
            add { FileCopyFailed2 -= value; FileCopyFailed2 += value; }
            remove { FileCopyFailed2 -= value; }
        }
        public event ForwardThumbnailDnldDoneEventHandler ForwardThumbnailDnldDone
        {
            add { ForwardThumbnailDnldDone2 -= value; ForwardThumbnailDnldDone2 += value; }
            remove { ForwardThumbnailDnldDone2 -= value; }
        }
        public event ContactGetChatbotListEventHandler ContactGetChatbotListDone
        {
            add { ContactGetChatbotList -= value; ContactGetChatbotList += value; }
            remove { ContactGetChatbotList -= value; }
        }
        /// <summary>
        /// This event stores its handlers in ContactListUpdated rather than in a field named after
        /// the event; anything raising the contact-list notification goes through that field.
        /// </summary>
        public event BrityContactListEventHandler BrityContactListDone
        {
            add { ContactListUpdated -= value; ContactListUpdated += value; }
            remove { ContactListUpdated -= value; }
        }
        public event PollFailedEventHandler PollFailed
        {
            add { PollFailed2 -= value; PollFailed2 += value; }
            remove { PollFailed2 -= value; }
        }
        public event FileUploadStartEventHandler FileUploadStart
        {
            add { FileUploadStart2 -= value; FileUploadStart2 += value; }
            remove { FileUploadStart2 -= value; }
        }
        public event FileUploadSucceedEventHandler FileUploadSucceed
        {
            add { FileUploadSucceed2 -= value; FileUploadSucceed2 += value; }
            remove { FileUploadSucceed2 -= value; }
        }
        public event FileUploadFailEventHandler FileUploadFail
        {
            add { FileUploadFail2 -= value; FileUploadFail2 += value; }
            remove { FileUploadFail2 -= value; }
        }

        /// <summary>
        /// The video-chat events start here. Done and Failed outcomes of the same request are
        /// separate events with separate backing fields, so a caller that needs both outcomes must
        /// subscribe to each.
        /// </summary>
        public event CreateVChatChannelDoneEventHandler CreateVChatChannelDone
        {
            add { CreateVChatChannelDone2 -= value; CreateVChatChannelDone2 += value; }
            remove { CreateVChatChannelDone2 -= value; }
        }
        public event CreateVChatChannelFailedEventHandler CreateVChatChannelFailed
        {
            add { CreateVChatChannelFailed2 -= value; CreateVChatChannelFailed2 += value; }
            remove { CreateVChatChannelFailed2 -= value; }
        }
        public event CreateVChatV2ChannelDoneEventHandler CreateVChatV2ChannelDone
        {
            add { CreateVChatV2ChannelDone2 -= value; CreateVChatV2ChannelDone2 += value; }
            remove { CreateVChatV2ChannelDone2 -= value; }
        }
        public event CreateVChatV2ChannelFailedEventHandler CreateVChatV2ChannelFailed
        {
            add { CreateVChatV2ChannelFailed2 -= value; CreateVChatV2ChannelFailed2 += value; }
            remove { CreateVChatV2ChannelFailed2 -= value; }
        }
        public event JoinVChatActorDoneEventHandler JoinVChatActorDone
        {
            add { JoinVChatActorDone2 -= value; JoinVChatActorDone2 += value; }
            remove { JoinVChatActorDone2 -= value; }
        }
        public event JoinVChatActorFailedEventHandler JoinVChatActorFailed
        {
            add { JoinVChatActorFailed2 -= value; JoinVChatActorFailed2 += value; }
            remove { JoinVChatActorFailed2 -= value; }
        }
        public event VChatStartRequestedEventHandler VChatStartRequested
        {
            add { VChatStartRequested2 -= value; VChatStartRequested2 += value; }
            remove { VChatStartRequested2 -= value; }
        }
        public event VChatCancelRequestedEventHandler VChatCancelRequested
        {
            add { VChatCancelRequested2 -= value; VChatCancelRequested2 += value; }
            remove { VChatCancelRequested2 -= value; }
        }
        public event VChatEndRequestedEventHandler VChatEndRequested
        {
            add { VChatEndRequested2 -= value; VChatEndRequested2 += value; }
            remove { VChatEndRequested2 -= value; }
        }
        public event VChatEndFailedEventHandler VChatEndFailed
        {
            add { VChatEndFailed2 -= value; VChatEndFailed2 += value; }
            remove { VChatEndFailed2 -= value; }
        }
        /// <summary>
        /// From here several video-chat events use shortened backing names (TimeoutRequested,
        /// RejectRequested, ChangeRequested, ActorListDone and so on) that drop the VChat prefix of
        /// the public event.
        /// </summary>
        public event VChatTimeoutRequestedEventHandler VChatTimeoutRequested
        {
            add { TimeoutRequested -= value; TimeoutRequested += value; }
            remove { TimeoutRequested -= value; }
        }
        public event VChatRejectRequestedEventHandler VChatRejectRequested
        {
            add { RejectRequested -= value; RejectRequested += value; }
            remove { RejectRequested -= value; }
        }
        public event VChatChangeRequestedEventHandler VChatChangeRequested
        {
            add { ChangeRequested -= value; ChangeRequested += value; }
            remove { ChangeRequested -= value; }
        }
        public event VChatEnterMirrorDeviceEventHandler VChatEnterMirrorDevice
        {
            add { EnterMirrorDevice -= value; EnterMirrorDevice += value; }
            remove { EnterMirrorDevice -= value; }
        }
        public event GetVChatActorListDoneEventHandler GetVChatActorListDone
        {
            add { ActorListDone -= value; ActorListDone += value; }
            remove { ActorListDone -= value; }
        }
        /// <summary>
        /// Uses the same handler type as GetVChatActorListDone but stores handlers in
        /// ActorListDoneAlternate, so a subscriber to one of the two actor-list events is not
        /// called when the other is raised.
        /// </summary>
        public event GetVChatActorListDoneEventHandler GetVChatV2ActorListDone
        {
            add { ActorListDoneAlternate -= value; ActorListDoneAlternate += value; }
            remove { ActorListDoneAlternate -= value; }
        }
        public event VChatCallListDoneEventHandler GetVChatCallListDone
        {
            add { CallListDone -= value; CallListDone += value; }
            remove { CallListDone -= value; }
        }
        public event GetVChatAuthDoneEventHandler GetVChatAuthDone
        {
            add { AuthDone -= value; AuthDone += value; }
            remove { AuthDone -= value; }
        }
        public event VChatInviteDoneEventHandler  VChatInviteDone
        {
            add { InviteDone -= value; InviteDone += value; }
            remove { InviteDone -= value; }
        }
        public event VChatCallDoneEventHandler VChatCallDone
        {
            add { CallDone -= value; CallDone += value; }
            remove { CallDone -= value; }
        }
        public event VIVChatVcLayoutListEventHandler VChatVcLayoutListDone
        {
            add { VcLayoutListDone -= value; VcLayoutListDone += value; }
            remove { VcLayoutListDone -= value; }
        }
        public event VChatActorRemoveDoneEventHandler VChatActorRemoveDone
        {
            add { ActorRemoveDone -= value; ActorRemoveDone += value; }
            remove { ActorRemoveDone -= value; }
        }
        public event GetVChatVcTreeDoneEventHandler GetVChatVcTreeDone
        {
            add { VcTreeDone -= value; VcTreeDone += value; }
            remove { VcTreeDone -= value; }
        }
        public event GetVChatVcFavoriteListDoneEventHandler GetVChatVcFavoriteListDone
        {
            add { GetVChatVcFavoriteListDone2 -= value; GetVChatVcFavoriteListDone2 += value; }
            remove { GetVChatVcFavoriteListDone2 -= value; }
        }
        public event VChatVcSearchDoneEventHandler VChatVcSearchDone
        {
            add { VChatVcSearchDone2 -= value; VChatVcSearchDone2 += value; }
            remove { VChatVcSearchDone2 -= value; }
        }
        public event GetVcConnectListDoneEventHandler GetVcConnectListDone
        {
            add { GetVcConnectListDone2 -= value; GetVcConnectListDone2 += value; }
            remove { GetVcConnectListDone2 -= value; }
        }
        /// <summary>
        /// VChatAcCreateDone and VChatAcJoinDone share VChatAcCreateJoinDoneEventHandler but keep
        /// separate fields, VChatAcCreateJoinDone and VChatAcCreateJoinDoneSecondary, so create and
        /// join results reach different subscribers.
        /// </summary>
        public event VChatAcCreateJoinDoneEventHandler VChatAcCreateDone
        {
            add { VChatAcCreateJoinDone -= value; VChatAcCreateJoinDone += value; }
            remove { VChatAcCreateJoinDone -= value; }
        }
        public event VChatAcCreateJoinDoneEventHandler VChatAcJoinDone
        {
            add { VChatAcCreateJoinDoneSecondary -= value; VChatAcCreateJoinDoneSecondary += value; }
            remove { VChatAcCreateJoinDoneSecondary -= value; }
        }
        public event VChatSTTStatusChangeDoneEventHandler VChatSTTChange
        {
            add { VChatSttStatusChangeDone -= value; VChatSttStatusChangeDone += value; }
            remove { VChatSttStatusChangeDone -= value; }
        }
        public event GetVChatV2ActorListFailedEventHandler GetVChatV2ActorListFailed
        {
            add { ActorListV2Failed -= value; ActorListV2Failed += value; }
            remove { ActorListV2Failed -= value; }
        }
        public event VChatReserveDoneEventHandler VChatReserveDone
        {
            add { VChatReserveDone2 -= value; VChatReserveDone2 += value; }
            remove { VChatReserveDone2 -= value; }
        }
        public event VChatReserveFailedEventHandler VChatReserveFailed
        {
            add { VChatReserveFailed2 -= value; VChatReserveFailed2 += value; }
            remove { VChatReserveFailed2 -= value; }
        }
        public event GetVChatReserveStatusListDoneEventHandler GetVChatReserveStatusListDone
        {
            add { GetVChatReserveStatusListDone2 -= value; GetVChatReserveStatusListDone2 += value; }
            remove { GetVChatReserveStatusListDone2 -= value; }
        }
        public event GetVChatReserveStatusDoneEventHandler GetVChatReserveStatusDone
        {
            add { GetVChatReserveStatusDone2 -= value; GetVChatReserveStatusDone2 += value; }
            remove { GetVChatReserveStatusDone2 -= value; }
        }
        public event VChatReserveCancelDoneEventHandler VChatReserveCancelDone
        {
            add { VChatReserveCancelDone2 -= value; VChatReserveCancelDone2 += value; }
            remove { VChatReserveCancelDone2 -= value; }
        }
        public event VChatReserveUpdateDoneEventHandler VChatReserveUpdateDone
        {
            add { VChatReserveUpdateDone2 -= value; VChatReserveUpdateDone2 += value; }
            remove { VChatReserveUpdateDone2 -= value; }
        }
        public event VChatReserveUpdateFailedEventHandler VChatReserveUpdateFailed
        {
            add { VChatReserveUpdateFailed2 -= value; VChatReserveUpdateFailed2 += value; }
            remove { VChatReserveUpdateFailed2 -= value; }
        }

        public event GetSlackServicePolicyDoneEventHandler  GetSlackServicePolicyDone
        {
            add { SlackServicePolicyDone -= value; SlackServicePolicyDone += value; }
            remove { SlackServicePolicyDone -= value; }
        }
        public event InviteAfterSettingPreviousMessageEventHandler InviteAfterSettingPreviousMessage
        {
            add { InviteAfterSettingPreviousMessage2 -= value; InviteAfterSettingPreviousMessage2 += value; }
            remove { InviteAfterSettingPreviousMessage2 -= value; }
        }
        public event ImportantMessagePushEventHandler ImportantMessagePush
        {
            add { ImportantMessagePush2 -= value; ImportantMessagePush2 += value; }
            remove { ImportantMessagePush2 -= value; }
        }
        public event ImportantMessageNotiEventHandler ImportantMessageNoti
        {
            add { ImportantMessageNoti2 -= value; ImportantMessageNoti2 += value; }
            remove { ImportantMessageNoti2 -= value; }
        }
        public event DeleteImportantMessageByChatroomIdEventHandler DeleteImportantMessageByChatroomId
        {
            add { DeleteImportantMessageByChatroomId2 -= value; DeleteImportantMessageByChatroomId2 += value; }
            remove { DeleteImportantMessageByChatroomId2 -= value; }
        }
        public event ImportantMsgRequestErrorEventHandler ImportantMsgRequestError
        {
            add { ImportantMsgRequestError2 -= value; ImportantMsgRequestError2 += value; }
            remove { ImportantMsgRequestError2 -= value; }
        }
        public event ZoomJoinMeetingEventHandler ZoomJoinMeeting
        {
            add { ZoomJoinMeeting2 -= value; ZoomJoinMeeting2 += value; }
            remove { ZoomJoinMeeting2 -= value; }
        }
        public event GetPADrawerMenuEventHandler GetPADrawerMenuEvent
        {
            add { GetPADrawerMenu2 -= value; GetPADrawerMenu2 += value; }
            remove { GetPADrawerMenu2 -= value; }
        }
        public event GetConfigurationSettingEventHandler GetConfigurationSettingEvent
        {
            add { GetConfigurationSetting2 -= value; GetConfigurationSetting2 += value; }
            remove { GetConfigurationSetting2 -= value; }
        }

        /// <summary>
        /// These events use the generic EventHandler&lt;T&gt; with typed argument classes instead
        /// of custom delegate types. The same detach-then-attach rule keeps each handler registered
        /// once.
        /// </summary>
        public event EventHandler<AddVipUserDoneArgs> AddVipUserDone
        {
            add { AddVipUserDone2 -= value; AddVipUserDone2 += value; }
            remove { AddVipUserDone2 -= value; }
        }
        public event EventHandler<RemoveVipUserDoneArgs> RemoveVipUserDone
        {
            add { RemoveVipUserDone2 -= value; RemoveVipUserDone2 += value; }
            remove { RemoveVipUserDone2 -= value; }
        }
        public event EventHandler<AddKeywordDoneArgs> AddKeywordDone
        {
            add { AddKeywordDone2 -= value; AddKeywordDone2 += value; }
            remove { AddKeywordDone2 -= value; }
        }
        public event EventHandler<RemoveKeywordDoneArgs> RemoveKeywordDone
        {
            add { RemoveKeywordDone2 -= value; RemoveKeywordDone2 += value; }
            remove { RemoveKeywordDone2 -= value; }
        }
        public event EventHandler<ModifyKeywordDoneArgs> ModifyKeywordDone
        {
            add { ModifyKeywordDone2 -= value; ModifyKeywordDone2 += value; }
            remove { ModifyKeywordDone2 -= value; }
        }
        /// <summary>
        /// Handlers for ReceivedReactionDone live in ReceivedReactionInfoDone, whose name differs
        /// from the public event's.
        /// </summary>
        public event EventHandler<ReceivedReactionInfoDoneArgs> ReceivedReactionDone
        {
            add { ReceivedReactionInfoDone -= value; ReceivedReactionInfoDone += value; }
            remove { ReceivedReactionInfoDone -= value; }
        }
        public event GetBotCommandListEventHandler GetBotCommandListDone
        {
            add { GetBotCommandListDone2 -= value; GetBotCommandListDone2 += value; }
            remove { GetBotCommandListDone2 -= value; }
        }

        /// <summary>
        /// 특정 Group을 찾아옴
        /// </summary>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public IGroup GetGroup(string groupName)
        {
            // The lookup is delegated to GroupAndContactStore; what comes back for an unknown or
            // null name is decided there.
            return GroupAndContactStore.GetGroup(groupName);
        }

        /// <summary>
        /// Contact 1개를 싱크 시킴
        /// </summary>
        /// <param name="userEmail"></param>
        /// <param name="group"></param>
        public void AddContact(string userEmail, IGroup group = null)
        {
            // The single address is wrapped in a one-element list so both branches can reuse the
            // list overloads.
            var gmailInfoOne = new List<string> {userEmail};
            // A null group, which is the default, picks the overload without a group, so the
            // contact is imported without any group membership.
            if (group == null)
            {
                AddContact(gmailInfoOne);
            }
            else
            {
                AddContact(gmailInfoOne, group);
            }
        }

        /// <summary>
        /// Contact 여러개를 싱크 시킴
        /// </summary>
        /// <param name="userEmails"></param>
        public void AddContact(List<string> userEmails)
        {
            // Select(s => s) is a lazy projection over the caller's list and is first enumerated
            // inside the background task. Callers should leave the list unchanged until the import
            // has run, or the enumeration sees the changed contents.
            var gmailInfo = userEmails.Select(s => s);
            // SafeTaskStart runs the import in the background, so this method returns before any
            // contact is imported.
            SafeTaskStart(() =>
            {
                //서버에 보낼 쿼리문 만들기
                var someList = new List<IAAContact>();
                // Each address becomes an AAContact with only Gmail filled in; Email, Name and
                // Action stay at their defaults here.
                foreach (var gmail in gmailInfo)
                {
                    IAAContact cont = new AAContact();
                    cont.Gmail = gmail;
                    someList.Add(cont);
                }
                // The closure receives the original address sequence and this manager, not the
                // AAContact list built above.
                new AddContactsClosure { Names = gmailInfo, Manager = this }.ImportContactNames();
            });
        }

        /// <summary>
        /// Contact 여러개를 Group에 싱크 시킴
        /// </summary>
        /// <param name="userEmails"></param>
        /// <param name="iGroup"></param>
        public void AddContact(List<string> userEmails, IGroup iGroup)
        {
            // iGroup must be an Entity.Group. With any other IGroup, or null, the as-cast yields
            // null and reading _groupID on the next line throws on the caller's thread before the
            // task starts.
            var group = iGroup as Entity.Group;
            // The group's _groupID, not its display name, is captured and later handed to the
            // closure as GroupId.
            var groupName = group._groupID;
            // As in the overload without a group, this projection is lazy and the caller's list is
            // read only when the task enumerates it.
            var gmailInfo = userEmails.Select(s => s);
            SafeTaskStart(() =>
            {
                //서버에 보낼 쿼리문 만들기
                var someList = new List<IAAContact>();
                // Builds AAContact records carrying only the address, mirroring the overload
                // without a group.
                foreach (var gmail in gmailInfo)
                {
                    IAAContact cont = new AAContact();
                    cont.Gmail = gmail;
                    someList.Add(cont);
                }
                // The closure is given the cast Group, its id and the original IGroup reference,
                // together with the address sequence and this manager.
                new AddContactsToGroupClosure { Group = group, GroupId = groupName, Names = gmailInfo, Manager = this, TargetGroup = iGroup }.ImportContactsIntoGroup();
            });
        }

        /// <summary>
        /// Contact 1개를 Group에 싱크 시킴
        /// </summary>
        /// <param name="contact"></param>
        /// <param name="groupName"></param>
        /// <param name="needAction"></param>
        public void AddContactToGroup(IContact contact, string groupName, bool needAction = true)
        {
            // Wraps the single contact so the list overload handles logging, the background task
            // and the needAction flag.
            var contacts = new List<IContact> {contact};
            AddContactToGroup(contacts, groupName, needAction);
        }

        /// <summary>
        /// Contact 여러개를 Group에 싱크 시킴
        /// </summary>
        /// <param name="icontacts">삽입할 Contacts</param>
        /// <param name="groupName">삽입되어질 Group의 Name</param>
        /// <param name="needAction">SyncUI를 수행할 것인지 여부</param>
        public void AddContactToGroup(List<IContact> icontacts, string groupName, bool needAction = true)
        {
            // Logging happens on the caller's thread. A null icontacts list therefore throws here,
            // before any task is queued, because Count is read.
            AppLog.Info($"#### AddContactToGroup - 선택 연락처 {icontacts.Count}, {groupName}");

            SafeTaskStart(() =>
            {
                // These AAContact records map each IContact onto the server-side contact layout
                // before the closure runs.
                var someList = new List<IAAContact>();

                //contact 를 BAU moto 구조에 맞게 넣어주기 위해서 존재.
                foreach (var contact in icontacts)
                {
                    IAAContact cont = new AAContact();
                    // A Note of exactly "State:Contact/AddWithoutCautionMessage" is treated as a
                    // plain add and becomes the action "Add".
                    if (contact.Note == "State:Contact/AddWithoutCautionMessage")
                    {
                        cont.Action = "Add";
                    }
                    else
                    {
                        // Otherwise the action is the Note with the "State:" prefix and the
                        // "/AddWithoutCautionMessage" suffix removed. Example: "State:Delete"
                        // gives "Delete", and "State:Move/AddWithoutCautionMessage" gives "Move".
                        // A null Note passes the comparison above but throws at Replace inside the
                        // task.
                        cont.Action = contact.Note.Replace("State:", "").Replace("/AddWithoutCautionMessage", "");
                    }

                    // Email comes from the contact's Mail and Gmail from its Uri, so these two
                    // fields can hold different addresses for the same contact.
                    cont.Email = contact.Mail;
                    cont.Gmail = contact.Uri;

                    // Name is stored as UTF-8 bytes, and a null DisplayName leaves Name unset
                    // instead of failing. Example: "abc" encodes to 3 bytes, while a single Hangul
                    // syllable encodes to 3 bytes of its own.
                    if (contact.DisplayName != null)
                        cont.Name = Encoding.UTF8.GetBytes(contact.DisplayName);

                    // The contact list keys its entries by UserID, which becomes EntryID.
                    cont.EntryID = contact.UserID.ToString();
                    someList.Add(cont);
                }
                // The closure receives the original IContact list and the group's name, not the
                // AAContact records above. needAction is handed to it unchanged as SkipRemote, and
                // the closure decides what that flag controls.
                new AddContactToGroupClosure { Manager = this, Contacts6 = icontacts, GroupName = groupName, SkipRemote = needAction }.ApplyGroupMembership();
            });
        }

        /// <summary>
        /// Unlike the AddContact overload that takes an IGroup, this method identifies the group by
        /// group.Name rather than _groupID. group must be non-null, because Name is read on the
        /// caller's thread.
        /// </summary>
        internal void AddSingleContactToGroup(IContact contact, IGroup group, bool needAction = true)
        {
            // The contact is wrapped in a one-element list so the shared list overload does the
            // logging, the background task and the group update.
            var contacts = new List<IContact> {contact};
            AddContactToGroup(contacts, group.Name, needAction);
        }
    }
}

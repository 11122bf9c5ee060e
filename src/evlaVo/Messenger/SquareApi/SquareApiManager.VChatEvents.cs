/*
 * Raises video-chat notifications from SquareApiManager. Each internal Raise method packs its
 * arguments into a new event-args object and passes it to DelegateExpansion.CrossInvoke, along
 * with the matching handler delegate field, this instance as sender, and false as the last
 * argument. The private events have add and remove accessors that work on those same delegate
 * fields, so a handler added through an event is the one its Raise call reaches. Because the
 * events are private, only code inside this class can subscribe, while the Raise methods are
 * internal and callable from anywhere in the assembly.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.Utility.Helper.Pattern;

using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Event;

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>
    {
        /// <summary> 이벤트 처리 (VChat End Failed 이벤트 핸들러) </summary>
        internal void RaiseEndFailed(
            Int64 conferenceSqNo,
            string actorOuId,
            string endReason
            )
        {
            // The endFailedHandler field is read at call time, so only handlers combined onto it
            // before this call receive the args. Conference number, actor id and end reason go
            // straight to the VChatEndFailedEventArgs constructor in that order.
            DelegateExpansion.CrossInvoke(
                endFailedHandler,
                this,
                new VChatEndFailedEventArgs(conferenceSqNo, actorOuId, endReason),
                false
                );
        }            

        /// <summary> 이벤트 처리 (VChat Timeout Requested 이벤트 핸들러) </summary>
        private event VChatTimeoutRequestedEventHandler TimeoutRequested
        {
            // Delegate combination appends, so adding the same handler twice makes
            // RaiseTimeoutRequested call it twice. The same holds for every accessor pair below.
            add { timeoutRequestedHandler += value; }
            // Removing a handler that was never added leaves the field unchanged, and removing the
            // last one leaves it null.
            remove { timeoutRequestedHandler -= value; }
        }
        /// <summary>
        /// Parameters reach the args constructor in declared order: actorSqNo first, then
        /// conferenceSqNo. Both are Int64, so swapping them at a call site compiles without error.
        /// </summary>
        internal void RaiseTimeoutRequested(
            Int64 actorSqNo,
            Int64 conferenceSqNo,
            string actorOuId
            )
        {
            DelegateExpansion.CrossInvoke(
                timeoutRequestedHandler,
                this,
                new VChatTimeoutRequestedEventArgs(actorSqNo, conferenceSqNo, actorOuId),
                false
                );
        }            

        /// <summary> 이벤트 처리 (VChat Reject Requested 이벤트 핸들러) </summary>
        private event VChatRejectRequestedEventHandler RejectRequested
        {
            // Subscribers added here are exactly those that RaiseRejectRequested reaches through
            // rejectRequestedHandler.
            add { rejectRequestedHandler += value; }
            remove { rejectRequestedHandler -= value; }
        }
        internal void RaiseRejectRequested(
            Int64 actorSqNo,
            Int64 conferenceSqNo,
            string actorOuId,
            string actorOuName,
            bool onlyMe
            )
        {
            // All five values, including the onlyMe flag, go into VChatRejectRequestedEventArgs in
            // parameter order, so receivers see onlyMe exactly as the caller passed it.
            DelegateExpansion.CrossInvoke(
                rejectRequestedHandler,
                this,
                new VChatRejectRequestedEventArgs(actorSqNo, conferenceSqNo, actorOuId, actorOuName, onlyMe),
                false
                );
        }            

        /// <summary> 이벤트 처리 (VChat Change Requested 이벤트 핸들러) </summary>
        private event VChatChangeRequestedEventHandler ChangeRequested
        {
            add { changeRequestedHandler += value; }
            remove { changeRequestedHandler -= value; }
        }
        /// <summary>
        /// The new conference number comes before the previous one. Both are Int64, so reversed
        /// arguments would not be caught by the compiler.
        /// </summary>
        internal void RaiseChangeRequested(
            Int64 newConferenceSqNo,
            Int64 prevConferenceSqNo,
            string actorOuId
            )
        {
            // The args constructor receives new, previous and actor id in that same order.
            DelegateExpansion.CrossInvoke(
                changeRequestedHandler,
                this,
                new VChatChangeRequestedEventArgs(newConferenceSqNo, prevConferenceSqNo, actorOuId),
                false
                );
        }            

        /// <summary> 이벤트 처리 (VChat Enter Mirror Device 이벤트 핸들러) </summary>
        private event VChatEnterMirrorDeviceEventHandler EnterMirrorDevice
        {
            add { enterMirrorDeviceHandler += value; }
            remove { enterMirrorDeviceHandler -= value; }
        }
        /// <summary>
        /// Carries only a conference number; no actor information is attached to this notification.
        /// </summary>
        internal void RaiseEnterMirrorDevice(
            Int64 conferenceSqNo
            )
        {
            DelegateExpansion.CrossInvoke(
                enterMirrorDeviceHandler,
                this,
                new VChatEnterMirrorDeviceEventArgs(conferenceSqNo),
                false
                );
        }            

        /// <summary> 이벤트 처리 (Get VChat Actor List Done 이벤트 핸들러) </summary>
        private event GetVChatActorListDoneEventHandler ActorListDone
        {
            // ActorListDone and ActorListDoneAlternate share the delegate type and args type but
            // have separate backing fields. A handler added to one is not called when the other is
            // raised.
            add { actorListDoneHandler += value; }
            remove { actorListDoneHandler -= value; }
        }
        internal void RaiseActorListDone(
            Int64 conferenceSqNo,
            VIVChatActorStatusListResponseEntry hre       
            )
        {
            DelegateExpansion.CrossInvoke(
                actorListDoneHandler,
                this,
                new GetVChatActorListDoneEventArgs(conferenceSqNo, hre),
                false
                );
        }            

        /// <summary> 이벤트 처리 (Get VChat V2 Actor List Done 이벤트 핸들러) </summary>
        private event GetVChatActorListDoneEventHandler ActorListDoneAlternate
        {
            add { actorListDoneAlternateHandler += value; }
            remove { actorListDoneAlternateHandler -= value; }
        }
        internal void RaiseActorListDoneAlternate(
            Int64 conferenceSqNo,
            VIVChatActorStatusListResponseEntry hre       
            )
        {
            // Builds the same GetVChatActorListDoneEventArgs as RaiseActorListDone but reaches
            // only actorListDoneAlternateHandler subscribers.
            DelegateExpansion.CrossInvoke(
                actorListDoneAlternateHandler,
                this,
                new GetVChatActorListDoneEventArgs(conferenceSqNo, hre),
                false
                );
        }            

        /// <summary> 이벤트 처리 (Get VChat V2 Actor List Failed 이벤트 핸들러) </summary>
        private event GetVChatV2ActorListFailedEventHandler ActorListV2Failed
        {
            // The field wn backs ActorListV2Failed, and RaiseActorListV2Failed invokes that same
            // field.
            add { wn += value; }
            remove { wn -= value; }
        }
        internal void RaiseActorListV2Failed(
            Int64 conferenceSqNo,
            string code)
        {
            // The failure code string is passed alongside the conference number, without any
            // interpretation here.
            DelegateExpansion.CrossInvoke(
                wn,
                this,
                new GetVChatV2ActorListFailedEventArgs(conferenceSqNo, code),
                false
                );
        }

        /// <summary> 이벤트 처리 (화상회의 초대 완료 이벤트 핸들러) </summary>
        private event VChatInviteDoneEventHandler InviteDone
        {
            add { inviteDoneHandler += value; }
            remove { inviteDoneHandler -= value; }
        }
        /// <summary>
        /// The list is handed to the VChatInviteDoneEventArgs constructor as given.
        /// RaiseCallListDone takes the same parameter shape but uses its own field and args type.
        /// </summary>
        internal void RaiseInviteDone(
            List<Int64> conferenceSqNos
            )
        {
            DelegateExpansion.CrossInvoke(
                inviteDoneHandler,
                this,
                new VChatInviteDoneEventArgs(conferenceSqNos),
                false
                );
        }            

        /// <summary> 이벤트 처리 (Get VChatCall 이벤트 핸들러) </summary>
        private event VChatCallListDoneEventHandler CallListDone
        {
            add { callListDoneHandler += value; }
            remove { callListDoneHandler -= value; }
        }
        /// <summary>
        /// Subscribers to InviteDone are not reached here, even though the list parameter has the
        /// same type.
        /// </summary>
        internal void RaiseCallListDone(
            List<Int64> conferenceSqNos
            )
        {
            DelegateExpansion.CrossInvoke(
                callListDoneHandler,
                this,
                new VChatCallListDoneEventArgs(conferenceSqNos),
                false
                );
        }            

        /// <summary> 이벤트 처리 (Get VChat Auth Done 이벤트 핸들러) </summary>
        private event GetVChatAuthDoneEventHandler AuthDone
        {
            add { authDoneHandler += value; }
            remove { authDoneHandler -= value; }
        }
        /// <summary>
        /// this.authDoneHandler is the same field the AuthDone accessors change; the explicit this
        /// has no other effect.
        /// </summary>
        internal void RaiseAuthDone(VIVChatAuthResponseEntry hre)
        {
            DelegateExpansion.CrossInvoke(
                this.authDoneHandler,
                this,
                new GetVChatAuthDoneEventArgs(hre),
                false
                );
        }

        /// <summary> 이벤트 처리 (VChatCall 이벤트 핸들러) </summary>
        private event VChatCallDoneEventHandler CallDone
        {
            add { callDoneHandler += value; }
            remove { callDoneHandler -= value; }
        }
        /// <summary>
        /// Pairs the conference number with the call response entry, so receivers can tell which
        /// conference the response belongs to.
        /// </summary>
        internal void RaiseCallDone(
            Int64 conferenceSqNo,
            VIVChatCallResponseEntry hre)
        {
            DelegateExpansion.CrossInvoke(
                callDoneHandler,
                this,
                new VChatCallDoneEventArgs(conferenceSqNo, hre),
                false
                );
        }            

        /// <summary> 이벤트 처리 (VChat Vc Layout List 이벤트 핸들러) </summary>
        private event VIVChatVcLayoutListEventHandler VcLayoutListDone
        {
            add { vcLayoutListDoneHandler += value; }
            remove { vcLayoutListDoneHandler -= value; }
        }
        /// <summary>
        /// Only the layout list response is passed; unlike the actor and call events, no conference
        /// number is attached.
        /// </summary>
        internal void RaiseVcLayoutListDone(VIVChatVcLayoutListResponseEntry hre)
        {
            DelegateExpansion.CrossInvoke(
                vcLayoutListDoneHandler,
                this,
                new VIVChatVcLayoutListEventArgs(hre),
                false
                );
        }            

        /// <summary> 이벤트 처리 (VChat Actor Remove Done 이벤트 핸들러) </summary>
        private event VChatActorRemoveDoneEventHandler ActorRemoveDone
        {
            add { actorRemoveDoneHandler += value; }
            remove { actorRemoveDoneHandler -= value; }
        }
        /// <summary>
        /// Conference number and remove response travel together in VChatActorRemoveDoneEventArgs,
        /// in parameter order.
        /// </summary>
        internal void RaiseActorRemoveDone(Int64 conferenceSqNo, VIVChatActorRemoveResponseEntry hre)
        {
            DelegateExpansion.CrossInvoke(
                actorRemoveDoneHandler,
                this,
                new VChatActorRemoveDoneEventArgs(conferenceSqNo, hre),
                false
                );
        }            

        /// <summary> 이벤트 처리 (Get VChat Vc Tree Done 이벤트 핸들러) </summary>
        private event GetVChatVcTreeDoneEventHandler VcTreeDone
        {
            add { vcTreeDoneHandler += value; }
            remove { vcTreeDoneHandler -= value; }
        }
        /// <summary>
        /// Like the layout list event, only the response entry is wrapped, with no conference
        /// number.
        /// </summary>
        internal void RaiseVcTreeDone(VIVChatVcTreeResponseEntry hre)
        {
            DelegateExpansion.CrossInvoke(
                vcTreeDoneHandler,
                this,
                new GetVChatVcTreeDoneEventArgs(hre),
                false
                );
        }            

    }
}

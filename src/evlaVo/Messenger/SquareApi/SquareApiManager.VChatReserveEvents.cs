/*
 * Publishes the results of the VChat search, connect-list, create-join, STT status, favorite-list,
 * reserve, reserve-status, cancel, update and invite-after-previous-message requests on the
 * singleton manager. Each notification is a private event whose add and remove accessors only
 * combine into, or remove from, a matching handler field. Internal Raise methods let other code in
 * the assembly report a result. Each Raise method wraps its arguments in that event's args object
 * and dispatches through CrossInvoke, with the manager as sender and false as the last argument.
 * Subscribers and raisers share nothing but these handler fields.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.Common;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        #region event handler

        /// <summary>
        /// Subscribing combines into vChatVcSearchDoneHandler, the field RaiseVChatVcSearchDone
        /// invokes; since the event is private, only members of this class can attach to it.
        /// </summary>
        private event VChatVcSearchDoneEventHandler VChatVcSearchDone2
        {
            add { vChatVcSearchDoneHandler += value; }
            remove { vChatVcSearchDoneHandler -= value; }
        }
        /// <summary>
        /// The search response is wrapped without being inspected, so whatever entry the caller
        /// passes, null included, reaches subscribers unchanged.
        /// </summary>
        internal void RaiseVChatVcSearchDone(VIVChatVcSearchResponseEntry resultCallback)
        {
            vChatVcSearchDoneHandler.CrossInvoke(this, new VChatVcSearchDoneEventArgs(resultCallback), false);
        }

        private event GetVcConnectListDoneEventHandler GetVcConnectListDone2
        {
            add { getVcConnectListDoneHandler += value; }
            remove { getVcConnectListDoneHandler -= value; }
        }
        /// <summary>
        /// senderRequestId travels with the connect-list response so a subscriber can match the
        /// result to the request it sent.
        /// </summary>
        internal void RaiseGetVcConnectListDone(long senderRequestId, VIVChatVcConnectListResponseEntry resultCallback)
        {
            getVcConnectListDoneHandler.CrossInvoke(this, new GetVcConnectListDoneEventArgs(senderRequestId, resultCallback), false);
        }

        /// <summary>
        /// Uses the same handler type as VChatAcCreateJoinDoneSecondary but keeps its subscribers
        /// in its own field, so raising one never reaches listeners of the other.
        /// </summary>
        private event VChatAcCreateJoinDoneEventHandler VChatAcCreateJoinDone
        {
            add { vChatAcCreateJoinDoneHandler += value; }
            remove { vChatAcCreateJoinDoneHandler -= value; }
        }
        /// <summary>
        /// resultMessage defaults to an empty string, so RaiseVChatAcCreateJoinDone(7, true)
        /// delivers id 7, success true and "".
        /// </summary>
        internal void RaiseVChatAcCreateJoinDone(long senderRequestId, bool isSuccess, string resultMessage = "")
        {
            this.vChatAcCreateJoinDoneHandler.CrossInvoke(this, new VChatAcCreateJoinDoneEventArgs(senderRequestId, isSuccess, resultMessage), false);
        }

        private event VChatAcCreateJoinDoneEventHandler VChatAcCreateJoinDoneSecondary
        {
            add { vChatAcCreateJoinDoneSecondaryHandler += value; }
            remove { vChatAcCreateJoinDoneSecondaryHandler -= value; }
        }
        /// <summary>
        /// Builds the same args type as the primary create-join raise; only the handler field that
        /// receives it differs.
        /// </summary>
        internal void RaiseVChatAcCreateJoinDoneSecondary(long senderRequestId, bool isSuccess, string resultMessage = "")
        {
            vChatAcCreateJoinDoneSecondaryHandler.CrossInvoke(this, new VChatAcCreateJoinDoneEventArgs(senderRequestId, isSuccess, resultMessage), false);
        }

        private event VChatSTTStatusChangeDoneEventHandler VChatSttStatusChangeDone
        {
            add { vChatSttStatusChangeDoneHandler += value; }
            remove { vChatSttStatusChangeDoneHandler -= value; }
        }

        /// <summary>
        /// isSuccess comes before senderRequestId here, the reverse of the create-join raises, and
        /// is passed to the args constructor in that same order.
        /// </summary>
        internal void RaiseVChatSttStatusChangeDone(bool isSuccess, long senderRequestId)
        {
            vChatSttStatusChangeDoneHandler.CrossInvoke(this, new VChatSTTStatusChangeDoneEventHandlerArgs(isSuccess, senderRequestId), false);
        }

        private event GetVChatVcFavoriteListDoneEventHandler GetVChatVcFavoriteListDone2
        {
            add { getVChatVcFavoriteListDoneHandler += value; }
            remove { getVChatVcFavoriteListDoneHandler -= value; }
        }
        /// <summary>
        /// Favorite-list results carry no request id, so subscribers receive only the response
        /// entry.
        /// </summary>
        internal void RaiseGetVChatVcFavoriteListDone(VIVChatVcFavoriteListResponseEntry resultCallback)
        {
            getVChatVcFavoriteListDoneHandler.CrossInvoke(this, new GetVChatVcFavoriteListEventArgs(resultCallback), false);
        }

        private event VChatReserveDoneEventHandler VChatReserveDone2
        {
            add { vChatReserveDoneHandler += value; }
            remove { vChatReserveDoneHandler -= value; }
        }
        /// <summary>
        /// A successful reservation pairs the long request id with the response entry.
        /// </summary>
        internal void RaiseVChatReserveDone(long senderRequestId, VIVChatReserveResponseEntry resultCallback)
        {
            vChatReserveDoneHandler.CrossInvoke(this, new VChatReserveDoneEventArgs(senderRequestId, resultCallback), false);
        }

        private event VChatReserveFailedEventHandler VChatReserveFailed2
        {
            add { vChatReserveFailedHandler += value; }
            remove { vChatReserveFailedHandler -= value; }
        }
        /// <summary>
        /// A failure carries the request id as a string rather than the long used by
        /// RaiseVChatReserveDone. The resultUserIds list goes straight into the args constructor as
        /// given.
        /// </summary>
        internal void RaiseVChatReserveFailed(string requestId, string resultMessage, List<long> resultUserIds)
        {
            vChatReserveFailedHandler.CrossInvoke(this, new VChatReserveFailedEventArgs(requestId, resultMessage, resultUserIds), false);
        }

        private event GetVChatReserveStatusListDoneEventHandler GetVChatReserveStatusListDone2
        {
            add { getVChatReserveStatusListDoneHandler += value; }
            remove { getVChatReserveStatusListDoneHandler -= value; }
        }
        /// <summary>
        /// The list variant of the status events, separate from the single-entry
        /// GetVChatReserveStatusDone handler.
        /// </summary>
        internal void RaiseGetVChatReserveStatusListDone(VIVChatReserveStatusListResponseEntry resultCallback)
        {
            getVChatReserveStatusListDoneHandler.CrossInvoke(this, new GetVChatReserveStatusListEventArgs(resultCallback), false);
        }

        private event GetVChatReserveStatusDoneEventHandler GetVChatReserveStatusDone2
        {
            add { getVChatReserveStatusDoneHandler += value; }
            remove { getVChatReserveStatusDoneHandler -= value; }
        }
        /// <summary>
        /// Carries one status entry and no request id, so subscribers cannot tell which request it
        /// answers from these args alone.
        /// </summary>
        internal void RaiseGetVChatReserveStatusDone(VIVChatReserveStatusResponseEntry resultCallback)
        {
            getVChatReserveStatusDoneHandler.CrossInvoke(this, new GetVChatReserveStatusEventArgs(resultCallback), false);
        }

        private event VChatReserveCancelDoneEventHandler VChatReserveCancelDone2
        {
            add { vChatReserveCancelDoneHandler += value; }
            remove { vChatReserveCancelDoneHandler -= value; }
        }

        /// <summary>
        /// Cancellation results pair the long request id with the cancel response, the same pattern
        /// as the reserve success event.
        /// </summary>
        internal void RaiseVChatReserveCancelDone(long senderRequestId, VIVChatReserveCancelResponseEntry resultCallback)
        {
            vChatReserveCancelDoneHandler.CrossInvoke(this, new VChatReserveCancelDoneEventArgs(senderRequestId, resultCallback), false);
        }

        private event VChatReserveUpdateDoneEventHandler VChatReserveUpdateDone2
        {
            add { vChatReserveUpdateDoneHandler += value; }
            remove { vChatReserveUpdateDoneHandler -= value; }
        }
        /// <summary>
        /// orgVcId sits between the request id and the response, matching the args constructor
        /// order, so subscribers get both ids alongside the update result.
        /// </summary>
        internal void RaiseVChatReserveUpdateDone(long senderRequestId, long orgVcId, VIVChatReserveUpdateResponseEntry resultCallback)
        {
            vChatReserveUpdateDoneHandler.CrossInvoke(this, new VChatReserveUpdateDoneEventArgs(senderRequestId, orgVcId, resultCallback), false);
        }

        private event VChatReserveUpdateFailedEventHandler VChatReserveUpdateFailed2
        {
            add { vChatReserveUpdateFailedHandler += value; }
            remove { vChatReserveUpdateFailedHandler -= value; }
        }
        /// <summary>
        /// Here the VChat id arrives as the string requestVcId, whereas the update success path
        /// passes orgVcId as a long.
        /// </summary>
        internal void RaiseVChatReserveUpdateFailed(string requestId, string requestVcId, string resultMessage, List<long> resultUserIds)
        {
            vChatReserveUpdateFailedHandler.CrossInvoke(this, new VChatReserveUpdateFailEventArgs(requestId, requestVcId, resultMessage, resultUserIds), false);
        }

        private event InviteAfterSettingPreviousMessageEventHandler InviteAfterSettingPreviousMessage2
        {
            add { inviteAfterSettingPreviousMessageHandler += value; }
            remove { inviteAfterSettingPreviousMessageHandler -= value; }
        }

        /// <summary>
        /// Only orgVcId is forwarded, with no request id or response entry.
        /// </summary>
        internal void RaiseInviteAfterSettingPreviousMessage(long orgVcId)
        {
            inviteAfterSettingPreviousMessageHandler.CrossInvoke(this, new InviteAfterSettingPreviousMessageEventArgs(orgVcId), false);
        }

        #endregion
    }
}

/*
 * Carries the URIs of invitees whose conference invitation failed, for event subscribers.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class ConferenceInviteFailedEventHandlerArgs : EventArgs
    {
        internal ConferenceInviteFailedEventHandlerArgs(List<string> inviteeUris)
        {
            // The caller's list is stored by reference, so later changes to it show through this
            // property.
            InviteeUris = inviteeUris;
        }
        public List<string> InviteeUris { get; private set; }
    }
}

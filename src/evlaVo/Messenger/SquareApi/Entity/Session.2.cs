using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;

namespace evlaVo.Messenger.SquareApi.Entity
{
    /// <summary>
    /// 用户会话
    /// </summary>
    internal partial class Session : NotifyPropertyChangedImpl, IConference, ISession , IMonologue
    {
        /// <summary>
        /// Each private event here forwards add and remove straight to a backing delegate field
        /// declared in another part of this partial class, so subscribing twice adds the handler
        /// twice and it runs twice per notification.
        /// </summary>
        private event EndImSessionDoneEventHandler _endImSessionDone
        {
            add { endImSessionDoneHandler += value; }
            remove { endImSessionDoneHandler -= value; }
        }

        /// <summary>
        /// Removing a handler that was never added leaves the backing field unchanged, because
        /// delegate removal ignores a missing entry.
        /// </summary>
        private event SessionPaticipantConnectedEventHandler _remoteParticipantConnected
        {
            add { remoteParticipantConnectedHandler += value; }
            remove { remoteParticipantConnectedHandler -= value; }
        }

        private event ReceiveImMessageDoneEventHandler _instantMessageReceived
        {
            add { instantMessageReceivedHandler += value; }
            remove { instantMessageReceivedHandler -= value; }
        }

        private event InstantMessageReadAckEventHandler _instantMessageReadAcked
        {
            add { instantMessageReadAckHandler += value; }
            remove { instantMessageReadAckHandler -= value; }
        }

        /// <summary>
        /// Composing and idle share a delegate type but keep separate backing fields, so a handler
        /// for one state does not run for the other.
        /// </summary>
        private event ParticipantInputStateEventHandler _participantComposing
        {
            add { participantComposingHandler += value; }
            remove { participantComposingHandler -= value; }
        }

        private event ParticipantInputStateEventHandler _participantIdle
        {
            add { participantIdleHandler += value; }
            remove { participantIdleHandler -= value; }
        }

        private event RecallMessageEventHandler _recallMessageDone
        {
            add { recallMessageDoneHandler += value; }
            remove { recallMessageDoneHandler -= value; }
        }

        /// <summary>
        /// This event and the one above share one delegate type, but this one adds to
        /// recallMessageSecondaryHandler, a field separate from recallMessageDoneHandler, so each
        /// handler list is kept and removed on its own.
        /// </summary>
        private event RecallMessageEventHandler _receivedMessageRecalled
        {
            add { recallMessageSecondaryHandler += value; }
            remove { recallMessageSecondaryHandler -= value; }
        }

        private event ForwardUnreadMessageReceivedEventHandler _forwardUnreadMessageReceived
        {
            add { forwardUnreadMessageReceivedHandler += value; }
            remove { forwardUnreadMessageReceivedHandler -= value; }
        }

        private event OwnerChangedEventHandler _ownerChanged
        {
            add { ownerChangedHandler += value; }
            remove { ownerChangedHandler -= value; }
        }

        private event IncomingImSessionEventHandler _incomingImSessionAccepted
        {
            add { incomingImSessionAcceptedHandler += value; }
            remove { incomingImSessionAcceptedHandler -= value; }
        }

        private event ReadAckDoneEventHandler _readAckDone
        {
            add { readAckDoneHandler += value; }
            remove { readAckDoneHandler -= value; }
        }

        private event ConferenceParticipantAddedEventHandler _conferenceParticipantAdded
        {
            add { conferenceParticipantAddedHandler += value; }
            remove { conferenceParticipantAddedHandler -= value; }
        }

        /// <summary>
        /// Added, invited, removed and expelled participants each raise on a separate backing
        /// field, so one subscription covers only the case whose event it was added to.
        /// </summary>
        private event ConferenceParticipantInvitedEventHandler _conferenceParticipantInvited
        {
            add { conferenceParticipantInvitedHandler += value; }
            remove { conferenceParticipantInvitedHandler -= value; }
        }

        private event ConferenceParticipantRemovedEventHandler _conferenceParticipantRemoved
        {
            add { conferenceParticipantRemovedHandler += value; }
            remove { conferenceParticipantRemovedHandler -= value; }
        }

        private event ConferenceParticipantExpelledEventHandler _conferenceParticipantExpelled
        {
            add { conferenceParticipantExpelledHandler += value; }
            remove { conferenceParticipantExpelledHandler -= value; }
        }

        private event ConferenceInviteFailedEventHandler _conferenceInviteFailed
        {
            add { conferenceInviteFailedHandler += value; }
            remove { conferenceInviteFailedHandler -= value; }
        }

        private event LeaveConferenceDoneEventHandler _leaveConferenceDone
        {
            add { leaveConferenceDoneHandler += value; }
            remove { leaveConferenceDoneHandler -= value; }
        }

        /// <summary>
        /// Leaving a conference and leaving a monologue use different delegate types and fields,
        /// matching the separate IConference and IMonologue roles this class takes.
        /// </summary>
        private event LeaveMonologueDoneEventHandler _leaveMonologueDone
        {
            add { leaveMonologueDoneHandler += value; }
            remove { leaveMonologueDoneHandler -= value; }
        }

        private event SendConferenceMessageDoneEventHandler _conferenceSendImMessageDone
        {
            add { conferenceSendImMessageDoneHandler += value; }
            remove { conferenceSendImMessageDoneHandler -= value; }
        }
    }
}

/*
 * Gathers the subscription side of the session's events. Each event has custom add and remove
 * accessors that store its subscribers in a delegate field with an explicit name, not in a field
 * the compiler would generate. Many public events pass through a private event of the same
 * delegate type, so subscribing by either route changes the same invocation list. A backing field
 * is null until the first subscription and becomes null again when its last subscriber is removed,
 * so any code that invokes one must check for null first.
 */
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
        /// Private wrapper over endImSessionDoneHandler; the public EndImSessionDone adds and
        /// removes through this accessor pair, so both routes edit one invocation list.
        /// </summary>
        private event EndImSessionDoneEventHandler _endImSessionDone
        {
            add { endImSessionDoneHandler += value; }
            remove { endImSessionDoneHandler -= value; }
        }

        /// <summary>
        /// Wraps remoteParticipantConnectedHandler; RemoteParticipantConnected forwards here, so
        /// renaming either the field or this event means updating both accessors.
        /// </summary>
        private event SessionPaticipantConnectedEventHandler _remoteParticipantConnected
        {
            add { remoteParticipantConnectedHandler += value; }
            remove { remoteParticipantConnectedHandler -= value; }
        }

        /// <summary>
        /// Wraps instantMessageReceivedHandler for InstantMessageReceived. Adding the same handler
        /// twice puts it in the list twice, so it runs twice per raise; one removal takes out only
        /// the last copy, leaving one.
        /// </summary>
        private event ReceiveImMessageDoneEventHandler _instantMessageReceived
        {
            add { instantMessageReceivedHandler += value; }
            remove { instantMessageReceivedHandler -= value; }
        }

        /// <summary>
        /// Wraps instantMessageReadAckHandler, the list behind InstantMessageReadAcked; this is a
        /// different list from the public MessageReadAckChanged.
        /// </summary>
        private event InstantMessageReadAckEventHandler _instantMessageReadAcked
        {
            add { instantMessageReadAckHandler += value; }
            remove { instantMessageReadAckHandler -= value; }
        }

        /// <summary>
        /// Composing and idle share ParticipantInputStateEventHandler but keep separate fields, so
        /// a handler attached only to ParticipantComposing is not called for idle; subscribe to
        /// both to hear both states.
        /// </summary>
        private event ParticipantInputStateEventHandler _participantComposing
        {
            add { participantComposingHandler += value; }
            remove { participantComposingHandler -= value; }
        }

        /// <summary>
        /// Wraps participantIdleHandler, the list behind ParticipantIdle.
        /// </summary>
        private event ParticipantInputStateEventHandler _participantIdle
        {
            add { participantIdleHandler += value; }
            remove { participantIdleHandler -= value; }
        }

        /// <summary>
        /// Wraps recallMessageDoneHandler for RecallMessageDone; it has the same delegate type as
        /// the next event but its own list.
        /// </summary>
        private event RecallMessageEventHandler _recallMessageDone
        {
            add { recallMessageDoneHandler += value; }
            remove { recallMessageDoneHandler -= value; }
        }

        /// <summary>
        /// ReceivedMessageRecalled lands in recallMessageSecondaryHandler, a field not named after
        /// the event, so keep this pairing intact when renaming either side.
        /// </summary>
        private event RecallMessageEventHandler _receivedMessageRecalled
        {
            add { recallMessageSecondaryHandler += value; }
            remove { recallMessageSecondaryHandler -= value; }
        }

        /// <summary>
        /// Wraps forwardUnreadMessageReceivedHandler for ForwardUnreadMessageReceived.
        /// </summary>
        private event ForwardUnreadMessageReceivedEventHandler _forwardUnreadMessageReceived
        {
            add { forwardUnreadMessageReceivedHandler += value; }
            remove { forwardUnreadMessageReceivedHandler -= value; }
        }

        /// <summary>
        /// Wraps ownerChangedHandler for OwnerChanged.
        /// </summary>
        private event OwnerChangedEventHandler _ownerChanged
        {
            add { ownerChangedHandler += value; }
            remove { ownerChangedHandler -= value; }
        }

        /// <summary>
        /// The public name is IncomingSessionAccepted while this wrapper and its field use
        /// incomingImSessionAccepted; trace subscriptions by these exact names.
        /// </summary>
        private event IncomingImSessionEventHandler _incomingImSessionAccepted
        {
            add { incomingImSessionAcceptedHandler += value; }
            remove { incomingImSessionAcceptedHandler -= value; }
        }

        /// <summary>
        /// Wraps readAckDoneHandler for ReadAckDone.
        /// </summary>
        private event ReadAckDoneEventHandler _readAckDone
        {
            add { readAckDoneHandler += value; }
            remove { readAckDoneHandler -= value; }
        }

        /// <summary>
        /// The conference wrappers from here to _conferenceInviteFailed back the shorter public
        /// names ParticipantAdded, ParticipantInvited, ParticipantRemoved, ParticipantExpelled and
        /// InviteFailed.
        /// </summary>
        private event ConferenceParticipantAddedEventHandler _conferenceParticipantAdded
        {
            add { conferenceParticipantAddedHandler += value; }
            remove { conferenceParticipantAddedHandler -= value; }
        }

        /// <summary>
        /// Wraps conferenceParticipantInvitedHandler for ParticipantInvited; added and invited are
        /// kept as separate lists.
        /// </summary>
        private event ConferenceParticipantInvitedEventHandler _conferenceParticipantInvited
        {
            add { conferenceParticipantInvitedHandler += value; }
            remove { conferenceParticipantInvitedHandler -= value; }
        }

        /// <summary>
        /// Wraps conferenceParticipantRemovedHandler for ParticipantRemoved.
        /// </summary>
        private event ConferenceParticipantRemovedEventHandler _conferenceParticipantRemoved
        {
            add { conferenceParticipantRemovedHandler += value; }
            remove { conferenceParticipantRemovedHandler -= value; }
        }

        /// <summary>
        /// Wraps conferenceParticipantExpelledHandler for ParticipantExpelled; it is a different
        /// list from ParticipantRemoved, so a handler on one is not called for the other.
        /// </summary>
        private event ConferenceParticipantExpelledEventHandler _conferenceParticipantExpelled
        {
            add { conferenceParticipantExpelledHandler += value; }
            remove { conferenceParticipantExpelledHandler -= value; }
        }

        /// <summary>
        /// Wraps conferenceInviteFailedHandler for InviteFailed.
        /// </summary>
        private event ConferenceInviteFailedEventHandler _conferenceInviteFailed
        {
            add { conferenceInviteFailedHandler += value; }
            remove { conferenceInviteFailedHandler -= value; }
        }

        /// <summary>
        /// Wraps leaveConferenceDoneHandler for LeaveConferenceDone.
        /// </summary>
        private event LeaveConferenceDoneEventHandler _leaveConferenceDone
        {
            add { leaveConferenceDoneHandler += value; }
            remove { leaveConferenceDoneHandler -= value; }
        }

        /// <summary>
        /// Wraps leaveMonologueDoneHandler for LeaveMonologueDone.
        /// </summary>
        private event LeaveMonologueDoneEventHandler _leaveMonologueDone
        {
            add { leaveMonologueDoneHandler += value; }
            remove { leaveMonologueDoneHandler -= value; }
        }

        /// <summary>
        /// The explicit IConference.SendImMessageDone adds through this wrapper, so its subscribers
        /// end up in conferenceSendImMessageDoneHandler, apart from sendImMessageDoneHandler.
        /// </summary>
        private event SendConferenceMessageDoneEventHandler _conferenceSendImMessageDone
        {
            add { conferenceSendImMessageDoneHandler += value; }
            remove { conferenceSendImMessageDoneHandler -= value; }
        }

        #region Handler fields

        /// <summary>
        /// Backing delegate lists. Each stays null until something subscribes. Removing a handler
        /// that was never added leaves the field unchanged rather than failing, and removing the
        /// last one sets it back to null.
        /// </summary>
        EndImSessionDoneEventHandler endImSessionDoneHandler;
        EndImSessionInitiatedEventHandler endImSessionInitiatedHandler;
        /// <summary>
        /// This field is reached through two accessor pairs: RemoteParticipantConnected calls
        /// _remoteParticipantConnected, which then changes this field.
        /// </summary>
        SessionPaticipantConnectedEventHandler remoteParticipantConnectedHandler;
        ReceiveImMessageDoneEventHandler instantMessageReceivedHandler;
        InstantMessageReadAckEventHandler instantMessageReadAckHandler;
        ParticipantInputStateEventHandler participantComposingHandler;
        ParticipantInputStateEventHandler participantIdleHandler;
        /// <summary>
        /// The two RecallMessageEventHandler fields are independent: a recall raised on one list
        /// does not reach subscribers of the other.
        /// </summary>
        RecallMessageEventHandler recallMessageDoneHandler;
        RecallMessageEventHandler recallMessageSecondaryHandler;
        ForwardUnreadMessageReceivedEventHandler forwardUnreadMessageReceivedHandler;
        OwnerChangedEventHandler ownerChangedHandler;
        IncomingImSessionEventHandler incomingImSessionAcceptedHandler;
        ReadAckDoneEventHandler readAckDoneHandler;
        ConferenceParticipantAddedEventHandler conferenceParticipantAddedHandler;
        ConferenceParticipantInvitedEventHandler conferenceParticipantInvitedHandler;
        ConferenceParticipantRemovedEventHandler conferenceParticipantRemovedHandler;
        ConferenceParticipantExpelledEventHandler conferenceParticipantExpelledHandler;
        ConferenceInviteFailedEventHandler conferenceInviteFailedHandler;
        LeaveConferenceDoneEventHandler leaveConferenceDoneHandler;
        LeaveMonologueDoneEventHandler leaveMonologueDoneHandler;
        SendConferenceMessageDoneEventHandler conferenceSendImMessageDoneHandler;
        /// <summary>
        /// Same delegate type as the IMonologue event below; the field name differs from that
        /// event's name.
        /// </summary>
        SendMonologueMessageDoneEventHandler monologueMessageDoneHandler;
        MessageReadAckChangedEventHandler messageReadAckChangedHandler;
        SendImMessageInitiatedEventHandler sendImMessageInitiatedHandler;
        SendImMessageDoneEventHandler sendImMessageDoneHandler;
        StartImSessionDoneEventHandler startImSessionDoneHandler;
        LastMessageUpdatedEventHandler lastMessageUpdatedHandler;
        TitleUpdatedEventHandler titleUpdatedHandler;
        ProfileUpdatedEventHandler profileUpdatedHandler;
        NotiUpdatedEventHandler notiUpdatedHandler;
        NotificationChangedEventHandler notificationChangedHandler;
        UnreadCountChangedEventHandler unreadCountChangedHandler;
        OpenGraphEventHandler openGraphHandler;
        SendEdmLinkFailedEventHandler sendEdmLinkFailedHandler;
        VChatStatusUpdateEventHandler vChatStatusUpdateHandler;
        /// <summary>
        /// These video-chat fields drop the Handler suffix, so match names exactly when searching
        /// for where they are read or written.
        /// </summary>
        VChatStartEventHandler vChatStart;
        VChatCancelEventHandler vChatCancel;
        VChatEndEventHandler vChatEnd;
        /// <summary>
        /// A plain System.EventHandler, so its subscribers receive only sender and EventArgs and no
        /// call-specific data.
        /// </summary>
        System.EventHandler vChatEnterMirrorDevice;
        VChatRejectEventHandler vChatReject;
        VChatChangeEventHandler vChatChange;
        /// <summary>
        /// Also a plain System.EventHandler, with sender and EventArgs as its only arguments.
        /// </summary>
        System.EventHandler chatroomNotifiedHandler;
        ChatRoomTypeChangedEventHandler chatRoomTypeChangedHandler;
        ImportantMsgRequestDoneEventHandler importantMsgRequestDoneHandler;
        ReactionEmojiChangedEventHandler reactionEmojiChangedHandler;

        #endregion

        #region Public events

        /// <summary>
        /// Public events start here; SendImMessageInitiated writes straight to its field, with no
        /// private wrapper in between.
        /// </summary>
        public event SendImMessageInitiatedEventHandler SendImMessageInitiated
        {
            add { sendImMessageInitiatedHandler += value; }
            remove { sendImMessageInitiatedHandler -= value; }
        }

        /// <summary>
        /// This is the SendImMessageDone bound on a Session-typed reference; the IConference and
        /// IMonologue versions further down keep their own lists.
        /// </summary>
        public event SendImMessageDoneEventHandler SendImMessageDone
        {
            add { sendImMessageDoneHandler += value; }
            remove { sendImMessageDoneHandler -= value; }
        }

        /// <summary>
        /// Writes startImSessionDoneHandler directly.
        /// </summary>
        public event StartImSessionDoneEventHandler StartImSessionDone
        {
            add { startImSessionDoneHandler += value; }
            remove { startImSessionDoneHandler -= value; }
        }

        /// <summary>
        /// Writes endImSessionInitiatedHandler directly, while EndImSessionDone below goes through
        /// a wrapper.
        /// </summary>
        public event EndImSessionInitiatedEventHandler EndImSessionInitiated
        {
            add { endImSessionInitiatedHandler += value; }
            remove { endImSessionInitiatedHandler -= value; }
        }

        /// <summary>
        /// Two-step path: adding here calls _endImSessionDone's add accessor, which appends to
        /// endImSessionDoneHandler. For example, subscribing A then B gives the list [A, B],
        /// invoked in that order; removing A leaves [B].
        /// </summary>
        public event EndImSessionDoneEventHandler EndImSessionDone
        {
            add { _endImSessionDone += value; }
            remove { _endImSessionDone -= value; }
        }

        public event ForwardUnreadMessageReceivedEventHandler ForwardUnreadMessageReceived
        {
            add { _forwardUnreadMessageReceived += value; }
            remove { _forwardUnreadMessageReceived -= value; }
        }

        public event ReceiveImMessageDoneEventHandler InstantMessageReceived
        {
            add { _instantMessageReceived += value; }
            remove { _instantMessageReceived -= value; }
        }

        public event InstantMessageReadAckEventHandler InstantMessageReadAcked
        {
            add { _instantMessageReadAcked += value; }
            remove { _instantMessageReadAcked -= value; }
        }

        /// <summary>
        /// Subscribers added here end up in incomingImSessionAcceptedHandler through
        /// _incomingImSessionAccepted.
        /// </summary>
        public event IncomingImSessionEventHandler IncomingSessionAccepted
        {
            add { _incomingImSessionAccepted += value; }
            remove { _incomingImSessionAccepted -= value; }
        }

        public event OwnerChangedEventHandler OwnerChanged
        {
            add { _ownerChanged += value; }
            remove { _ownerChanged -= value; }
        }

        /// <summary>
        /// ParticipantComposing and ParticipantIdle take the same handler type, so one method can
        /// be attached to both and tell the states apart only by which event called it.
        /// </summary>
        public event ParticipantInputStateEventHandler ParticipantComposing
        {
            add { _participantComposing += value; }
            remove { _participantComposing -= value; }
        }

        public event ParticipantInputStateEventHandler ParticipantIdle
        {
            add { _participantIdle += value; }
            remove { _participantIdle -= value; }
        }

        public event ReadAckDoneEventHandler ReadAckDone
        {
            add { _readAckDone += value; }
            remove { _readAckDone -= value; }
        }

        public event SessionPaticipantConnectedEventHandler RemoteParticipantConnected
        {
            add { _remoteParticipantConnected += value; }
            remove { _remoteParticipantConnected -= value; }
        }

        /// <summary>
        /// RecallMessageDone fills recallMessageDoneHandler, and ReceivedMessageRecalled fills
        /// recallMessageSecondaryHandler.
        /// </summary>
        public event RecallMessageEventHandler RecallMessageDone
        {
            add { _recallMessageDone += value; }
            remove { _recallMessageDone -= value; }
        }

        public event RecallMessageEventHandler ReceivedMessageRecalled
        {
            add { _receivedMessageRecalled += value; }
            remove { _receivedMessageRecalled -= value; }
        }

        /// <summary>
        /// From here through SendEdmLinkFailed, each event writes its own field directly, with no
        /// private wrapper.
        /// </summary>
        public event LastMessageUpdatedEventHandler LastMessageUpdated
        {
            add { lastMessageUpdatedHandler += value; }
            remove { lastMessageUpdatedHandler -= value; }
        }

        public event TitleUpdatedEventHandler TitleUpdated
        {
            add { titleUpdatedHandler += value; }
            remove { titleUpdatedHandler -= value; }
        }

        public event ProfileUpdatedEventHandler ProfileUpdated
        {
            add { profileUpdatedHandler += value; }
            remove { profileUpdatedHandler -= value; }
        }

        /// <summary>
        /// NotiUpdated and NotificationChanged use different delegate types and separate fields, so
        /// a handler written for one cannot be attached to the other.
        /// </summary>
        public event NotiUpdatedEventHandler NotiUpdated
        {
            add { notiUpdatedHandler += value; }
            remove { notiUpdatedHandler -= value; }
        }

        public event NotificationChangedEventHandler NotificationChanged
        {
            add { notificationChangedHandler += value; }
            remove { notificationChangedHandler -= value; }
        }

        /// <summary>
        /// Writes unreadCountChangedHandler directly.
        /// </summary>
        public event UnreadCountChangedEventHandler UnreadCountChanged
        {
            add { unreadCountChangedHandler += value; }
            remove { unreadCountChangedHandler -= value; }
        }

        /// <summary>
        /// The public name OpenGraphUpdated differs from its field openGraphHandler; search by the
        /// field name to find where subscribers are read or written.
        /// </summary>
        public event OpenGraphEventHandler OpenGraphUpdated
        {
            add { openGraphHandler += value; }
            remove { openGraphHandler -= value; }
        }

        public event SendEdmLinkFailedEventHandler SendEdmLinkFailed
        {
            add { sendEdmLinkFailedHandler += value; }
            remove { sendEdmLinkFailedHandler -= value; }
        }

        /// <summary>
        /// The video-chat events from here to VChatChange add and remove through
        /// underscore-prefixed members named after each event.
        /// </summary>
        public event VChatStatusUpdateEventHandler VChatStatusUpdated
        {
            add { _vChatStatusUpdated += value; }
            remove { _vChatStatusUpdated -= value; }
        }

        public event VChatStartEventHandler VChatStart
        {
            add { _vchatStart += value; }
            remove { _vchatStart -= value; }
        }

        public event VChatCancelEventHandler VChatCancel
        {
            add { _vchatCancel += value; }
            remove { _vchatCancel -= value; }
        }

        public event VChatEndEventHandler VChatEnd
        {
            add { _vchatEnd += value; }
            remove { _vchatEnd -= value; }
        }

        /// <summary>
        /// VChatEnterMirrorDevice and VChatVCStatusUpdated are plain System.EventHandler events, so
        /// subscribers get only sender and EventArgs.
        /// </summary>
        public event System.EventHandler VChatEnterMirrorDevice
        {
            add { _vchatEnterMirrorDevice += value; }
            remove { _vchatEnterMirrorDevice -= value; }
        }

        public event VChatRejectEventHandler VChatReject
        {
            add { _vchatReject += value; }
            remove { _vchatReject -= value; }
        }

        public event VChatChangeEventHandler VChatChange
        {
            add { _vchatChange += value; }
            remove { _vchatChange -= value; }
        }

        public event System.EventHandler VChatVCStatusUpdated
        {
            add { _vchatVCStatusUpdated += value; }
            remove { _vchatVCStatusUpdated -= value; }
        }

        /// <summary>
        /// Forwards to _chatRoomTypeChanged using the ChatRoomTypeChangedEventHandler type.
        /// </summary>
        public event ChatRoomTypeChangedEventHandler ChatRoomTypeChanged
        {
            add { _chatRoomTypeChanged += value; }
            remove { _chatRoomTypeChanged -= value; }
        }

        public event ImportantMsgRequestDoneEventHandler ImportantMsgRequestDone
        {
            add { _importantMsgRequestDone += value; }
            remove { _importantMsgRequestDone -= value; }
        }

        /// <summary>
        /// The public name ends in Done, but the member it forwards to is _reactionEmojiChanged;
        /// subscribers must use the public name ReactionEmojiChangedDone.
        /// </summary>
        public event ReactionEmojiChangedEventHandler ReactionEmojiChangedDone
        {
            add { _reactionEmojiChanged += value; }
            remove { _reactionEmojiChanged -= value; }
        }

        /// <summary>
        /// Forwards through _leaveConferenceDone to leaveConferenceDoneHandler.
        /// </summary>
        public event LeaveConferenceDoneEventHandler LeaveConferenceDone
        {
            add { _leaveConferenceDone += value; }
            remove { _leaveConferenceDone -= value; }
        }

        /// <summary>
        /// ParticipantAdded passes through _conferenceParticipantAdded into
        /// conferenceParticipantAddedHandler; the four events below follow the same route to their
        /// matching conference fields.
        /// </summary>
        public event ConferenceParticipantAddedEventHandler ParticipantAdded
        {
            add { _conferenceParticipantAdded += value; }
            remove { _conferenceParticipantAdded -= value; }
        }

        public event ConferenceParticipantInvitedEventHandler ParticipantInvited
        {
            add { _conferenceParticipantInvited += value; }
            remove { _conferenceParticipantInvited -= value; }
        }

        public event ConferenceParticipantRemovedEventHandler ParticipantRemoved
        {
            add { _conferenceParticipantRemoved += value; }
            remove { _conferenceParticipantRemoved -= value; }
        }

        public event ConferenceParticipantExpelledEventHandler ParticipantExpelled
        {
            add { _conferenceParticipantExpelled += value; }
            remove { _conferenceParticipantExpelled -= value; }
        }

        /// <summary>
        /// InviteFailed reaches conferenceInviteFailedHandler through _conferenceInviteFailed.
        /// </summary>
        public event ConferenceInviteFailedEventHandler InviteFailed
        {
            add { _conferenceInviteFailed += value; }
            remove { _conferenceInviteFailed -= value; }
        }

        /// <summary>
        /// It uses MessageReadAckChangedEventHandler, a different type from
        /// InstantMessageReadAcked, so handlers for the two are not interchangeable.
        /// </summary>
        public event MessageReadAckChangedEventHandler MessageReadAckChanged
        {
            add { _messageReadAckChanged += value; }
            remove { _messageReadAckChanged -= value; }
        }

        /// <summary>
        /// Forwards through _leaveMonologueDone to leaveMonologueDoneHandler.
        /// </summary>
        public event LeaveMonologueDoneEventHandler LeaveMonologueDone
        {
            add { _leaveMonologueDone += value; }
            remove { _leaveMonologueDone -= value; }
        }

        /// <summary>
        /// IConference and IMonologue declare SendImMessageDone with their own handler types, so
        /// each gets an explicit event over its own backing field.
        /// </summary>
        event SendConferenceMessageDoneEventHandler IConference.SendImMessageDone
        {
            // Reachable only through an IConference-typed reference; on a Session-typed variable,
            // SendImMessageDone binds to the public event with its own list.
            add { _conferenceSendImMessageDone += value; }
            remove { _conferenceSendImMessageDone -= value; }
        }

        event SendMonologueMessageDoneEventHandler IMonologue.SendImMessageDone
        {
            // Its delegate type differs from the public SendImMessageDone's, so subscribers added
            // through an IMonologue reference form a separate list and are not called when the
            // public event's list is invoked.
            add { _monologueSendImMessageDone += value; }
            remove { _monologueSendImMessageDone -= value; }
        }

        #endregion
    }
}

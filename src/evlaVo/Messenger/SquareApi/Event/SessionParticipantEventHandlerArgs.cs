/*
 * Reports participants joining, leaving or being blocked in a session, plus the expulsion of a
 * participant together with the user who asked for it. The success flag is passed to the shared
 * async-result base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class SessionParticipantEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        /// <summary>
        /// The single-participant form wraps the participant and URI in one-element lists and
        /// records why they left; BlockedUsers stays null.
        /// </summary>
        internal SessionParticipantEventHandlerArgs(IParticipant participant, string uri, ParticipantLeaveCause cause, bool success, bool isNewParticipant)
            : base(success)
        {
            IsNewParticipant = isNewParticipant;
            Participants = new List<IParticipant> { participant };
            Uris = new List<string> { uri };
            Cause = cause;
        }

        /// <summary>
        /// The list form turns null participant or blocked-user lists into empty lists, so those
        /// two are never null; Cause keeps its default value.
        /// </summary>
        internal SessionParticipantEventHandlerArgs(List<Participant> participants, List<Participant> blockedUsers, List<string> uris, bool success, bool isNewParticipant)
            : base(success)
        {
            IsNewParticipant = isNewParticipant;
            Participants = participants == null
                               ? new List<IParticipant>()
                               : participants.Select(p => (IParticipant) p).ToList();

            BlockedUsers = blockedUsers == null
                               ? new List<IParticipant>()
                               : blockedUsers.Select(p => (IParticipant)p).ToList();
            
            // Unlike the participant lists, uris is stored as given and may be null.
            Uris = uris;
        }

        public bool IsNewParticipant { get; private set; }
        public List<IParticipant> Participants { get; private set; }
        public List<IParticipant> BlockedUsers { get; private set; }
        public List<string> Uris { get; private set; }
        public ParticipantLeaveCause Cause { get; private set; }
    }

    public class SessionParticipantExpelledEventHandlerArgs : EventArgs
    {
        internal SessionParticipantExpelledEventHandlerArgs(long requestUserId, IParticipant participant)
        {
            RequestUserID = requestUserId;
            Participant = participant;
        }

        public long RequestUserID { get; private set; }
        public IParticipant Participant { get; private set; }
    }
}

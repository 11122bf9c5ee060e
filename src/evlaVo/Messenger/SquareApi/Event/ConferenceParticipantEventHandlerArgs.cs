/*
 * Describes a conference invitation: who invited, who was invited, an invite code and when it was
 * sent. The base is always given true, so these arguments always report success.
 */
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class ConferenceParticipantEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        internal ConferenceParticipantEventHandlerArgs(Participant inviter, IEnumerable<Participant> invitees, int inviteCode, long sentTime)
            : base(true)
        {
            Inviter = inviter;
            // Select and ToList build a new list of the interface type, so later changes to the
            // source sequence do not show here; a null invitees argument throws
            // ArgumentNullException.
            Invitees = invitees.Select(p => (IParticipant)p).ToList();
            InviteCode = inviteCode;
            SentTime = sentTime;
        }

        public IParticipant Inviter { get; private set; }
        public List<IParticipant> Invitees { get; private set; }
        public int InviteCode { get; private set; }
        public long SentTime { get; private set; }
    }
}

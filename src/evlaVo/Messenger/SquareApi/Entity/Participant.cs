using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Entity
{
    /// <summary>
    /// A member of a chat room: a user ID bound to its Session. The contact is resolved through
    /// GroupAndContactStore unless one was given. Two participants are equal when they are the
    /// same user in the same room.
    /// </summary>
    internal class Participant : IParticipant
    {
        internal long _userID;
        private readonly Session _session;
        private Contact _contact;

        private Participant(long userID, Session session, Contact contact)
        {
            _userID = userID;
            _session = session;
            _contact = contact;
        }

        internal static Participant Create(long userID, Session session)
        {
            return new Participant(userID, session, null);
        }

        internal static Participant Create(Contact contact, Session session)
        {
            return new Participant(contact._userID, session, contact);
        }

        #region IParticipant

        public long UserID { get { return _userID; } }
        public long TargetUserID { get { return _userID; } }

        public event ReceiveImMessageDoneEventHandler ReceiveImMessageDone;
        public event ParticipantInputStateEventHandler Composing;
        public event ParticipantInputStateEventHandler Idle;

        public string Uri
        {
            get
            {
                IContact contact = Contact;
                return contact == null ? string.Empty : contact.Uri;
            }
        }

        public bool IsLocal
        {
            get { return _userID == RegistrationInfoStore.SelfUserID; }
        }

        public bool IsOwner
        {
            get { return _session != null && _session.Owner == _userID; }
        }

        public ISession Session
        {
            get { return _session; }
        }

        /// <summary>
        /// GroupAndContactStore.GetContact never returns null; for a user it does not know yet it
        /// fetches the profile or returns a placeholder.
        /// </summary>
        public IContact Contact
        {
            get
            {
                if (_contact == null)
                {
                    _contact = GroupAndContactStore.GetContact(_userID);
                }
                return _contact;
            }
        }

        public ConferenceParticipantRole Role
        {
            get { return IsOwner ? ConferenceParticipantRole.Admin : ConferenceParticipantRole.Participant; }
        }

        // The server reports no client details per member.
        public string ClientVersion
        {
            get { return string.Empty; }
        }

        public ClientType ClientType
        {
            get { return ClientType.Unknown; }
        }

        public bool Equals(IParticipant other)
        {
            Participant participant = other as Participant;
            return participant != null && participant._userID == _userID && participant._session == _session;
        }

        /// <summary>
        /// Drops the subscribers of the participant's events.
        /// </summary>
        public void Dispose()
        {
            ReceiveImMessageDone = null;
            Composing = null;
            Idle = null;
        }

        #endregion
    }
}

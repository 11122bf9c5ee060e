// Holds the user's own presence model; its state follows the self contact's presence.
namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.Utility.Helper.Pattern;

    internal class PresenceInfoStore : SingletonLazy<PresenceInfoStore>
    {
        private readonly PresenceModel myPresenceModel = new PresenceModel { State = PresenceState.Online, Note = string.Empty };

        private PresenceInfoStore()
        {
        }

        internal PresenceModel MyPresenceModel
        {
            get
            {
                IContact self = GroupAndContactStore._selfContact;
                PollingPresence presence = self == null ? null : self.SquarePresence as PollingPresence;
                if (presence != null)
                {
                    myPresenceModel.State = presence.State;
                }
                return myPresenceModel;
            }
        }
    }
}

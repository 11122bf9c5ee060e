// The user's own presence: its state and the note published with it.
namespace evlaVo.Messenger.SquareApi.Model
{
    using evlaVo.Messenger.SquareApi.Enumeration;

    public class PresenceModel
    {
        public PresenceState State { get; set; }

        public string Note { get; set; }
    }
}

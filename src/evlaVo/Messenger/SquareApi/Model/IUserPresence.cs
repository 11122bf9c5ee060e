/*
 * Declares a user presence view with an online flag, a PresenceStates value and a redeclared
 * ToString.
 */
namespace evlaVo.Messenger.SquareApi.Model
{
    public interface IUserPresence
    {
        bool IsOnline { get; }
        PresenceStates State { get; }

        string ToString();
    }
}

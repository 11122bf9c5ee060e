/*
 * Declares message direction, where RECEIVED and SENT alias In (0) and Out (1), so each pair
 * compares equal.
 */
namespace evlaVo.Messenger.SquareApi.Model
{
    public enum MessageDirection
    {
        In = 0,
        Out = 1,
        RECEIVED = In,
        SENT = Out,
    }
}

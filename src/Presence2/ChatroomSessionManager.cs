// Typing states of the chat rooms.
namespace Presence2
{
    using evlaVo.Messenger.Utility.Log;

    internal static class ChatroomSessionManager
    {
        // The typing notice waits in AckSender's table under its request id: it is taken out and
        // run there (TrySend of a no-reply request runs OnSent, which raises the room's event).
        internal static void ClearStackTypingStatus(long requestId)
        {
            AppLog.Debug("ClearStackTypingStatus {0}", requestId);
            AckSender.Send(requestId);
        }
    }
}

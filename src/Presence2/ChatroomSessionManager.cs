// Typing states of the chat rooms.
namespace Presence2
{
    using evlaVo.Messenger.Utility.Log;

    internal static class ChatroomSessionManager
    {
        // Nothing in the library stacks typing states under a request id, so there is nothing to
        // clear; the call is only logged.
        internal static void ClearStackTypingStatus(long requestId)
        {
            AppLog.Debug("ClearStackTypingStatus {0}", requestId);
        }
    }
}

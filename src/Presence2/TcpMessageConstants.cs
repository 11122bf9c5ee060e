// Values carried in the state field of IsTyping and TypingUpdated.
namespace Presence2
{
    internal static class TcpMessageConstants
    {
        internal const string ActionComposing = "composing";
        internal const string ActionPaused = "paused";
    }
}

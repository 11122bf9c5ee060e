// Log forms of a chat text: the debug log gets a shortened one-line text, the info log only its size.
namespace Presence2
{
    internal static class ChatMessageFormatter
    {
        private const int MaxLogLength = 100;

        internal static string Format(string chatMsg)
        {
            if (string.IsNullOrEmpty(chatMsg))
            {
                return string.Empty;
            }
            string line = chatMsg.Replace("\r", "\\r").Replace("\n", "\\n");
            return line.Length <= MaxLogLength ? line : line.Substring(0, MaxLogLength) + "...";
        }

        internal static string ToLogString(string chatMsg)
        {
            return string.Format("<{0} chars>", chatMsg == null ? 0 : chatMsg.Length);
        }
    }
}

// Marker of a frame that answers an exchange: a reply the server sends, or the client's answer to a push.
namespace Presence2
{
    using System.IO;

    internal interface IReply : IStreamSerializable
    {
    }

    internal static class ReplyWriter
    {
        /// <summary>
        /// Queues the reply for the send loop, which writes the frame to stream; acks go to the
        /// high-priority queue.
        /// </summary>
        internal static bool Write(this IReply reply, Stream stream, bool highPriority)
        {
            return reply.TryWriteTo(stream, highPriority);
        }
    }
}

/*
 * Message id and timestamp pair; ReadAckDispatcher replaces a stored one only with a larger
 * Timestamp.
 */
namespace Presence2
{
    internal class WaterMark
    {
        internal long MsgId;
        internal long Timestamp;

        internal WaterMark(long msgId, long timestamp)
        {
            MsgId = msgId;
            Timestamp = timestamp;
        }
    }
}

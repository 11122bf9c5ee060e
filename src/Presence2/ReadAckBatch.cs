/*
 * Pairs a chatroom id with a list of watermark entries; the constructor keeps the given list by
 * reference rather than copying it.
 */
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

namespace Presence2
{
    internal class ReadAckBatch
    {
        internal long ChatroomId;
        internal IList<WaterMarkEntry> WaterMarkEntries;

        internal ReadAckBatch(long chatroomId, IList<WaterMarkEntry> waterMarkEntries)
        {
            ChatroomId = chatroomId;
            WaterMarkEntries = waterMarkEntries;
        }
    }
}

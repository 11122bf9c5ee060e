/*
 * Holds channel authentication state in static fields: an event that starts unsignaled, a result
 * flag and a time. Save does not read its reply or touch the event.
 */
namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using System.Collections.Concurrent;
    using System.Threading;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.SquareApi.Util;
    
    internal class ChannelAuthStore : BaseTcpInfoStore<ChannelAuthReply>
    {
        static internal ManualResetEvent ChannelAuthDoneEvent = new ManualResetEvent(false); // state : true = signaled or signaled, false = nonsignaled or nonsignaled
        static internal bool ChannelAuthResult = false;
        static internal long ChannelAuthTime = 0;

        /// <summary>
        /// ChannelAuthResult must already be true for the time to be stamped. Otherwise nothing
        /// changes.
        /// </summary>
        static internal void Save(ChannelAuthReply reply)
        {
            if (ChannelAuthResult == true)
            {
                ChannelAuthTime = Timestamp.LongValue;
            }
        }

        static internal void Clear()
        {
            // Only the time is reset; the flag and the event keep their state.
            ChannelAuthTime = 0;
        }
    }
}

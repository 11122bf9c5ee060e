// Requests waiting for the server, keyed by request id. A reply is matched to its request here, and
// the answer to a server push (its reply packet carries the push code + 1) is sent from here.
namespace Presence2
{
    using System.Collections.Concurrent;
    using evlaVo.Messenger.Utility.Log;

    internal static class AckSender
    {
        private static readonly ConcurrentDictionary<long, IQueuedRequest> pending = new ConcurrentDictionary<long, IQueuedRequest>();

        /// <summary>
        /// Every queued request registers itself on construction; a later one with the same id
        /// replaces it.
        /// </summary>
        internal static void Register(IQueuedRequest request)
        {
            pending[request.Id] = request;
        }

        /// <summary>
        /// A frame with this request id arrived: the waiting request is taken out of the table, so a
        /// second frame with the same id finds nothing.
        /// </summary>
        internal static IQueuedRequest FindPendingRequest(long requestId)
        {
            return RemoveRequest(requestId);
        }

        internal static IQueuedRequest RemoveRequest(long requestId)
        {
            IQueuedRequest request;
            pending.TryRemove(requestId, out request);
            return request;
        }

        internal static void Remove(long requestId)
        {
            RemoveRequest(requestId);
        }

        internal static void RemovePending(long requestId)
        {
            RemoveRequest(requestId);
        }

        /// <summary>
        /// Answers a server push through its handler at normal priority.
        /// </summary>
        internal static void Send(long requestId)
        {
            Answer(requestId, false);
        }

        /// <summary>
        /// Answers a server push through its handler ahead of the normal queue.
        /// </summary>
        internal static void SendAck(long requestId)
        {
            Answer(requestId, true);
        }

        internal static void RemoveTcpClient(long requestId)
        {
            Answer(requestId, false);
        }

        private static void Answer(long requestId, bool highPriority)
        {
            IQueuedRequest handler = RemoveRequest(requestId);
            if (handler == null)
            {
                AppLog.Info("AckSender: no pending request {0}", requestId);
                return;
            }
            handler.TrySend(highPriority);
        }
    }
}

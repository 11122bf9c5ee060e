/*
 * Holds two static concurrent queues of QueueItem, one for high-priority and one for normal
 * requests, whose lifetime callers control. CreateQueue must run before TryEnqueue can succeed,
 * and ClearQueue drops a queue together with any pending items. GetQueueCount and Dequeue expect
 * their queue to exist, so callers should check HasQueue first.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Entity;

namespace Presence2
{
    internal class RequestQueues
    {
        /// <summary>
        /// Both start null and exist only between CreateQueue and ClearQueue for their priority.
        /// </summary>
        private static ConcurrentQueue<QueueItem> inboundQueueHigh;
        private static ConcurrentQueue<QueueItem> inboundQueueNormal;

        /// <summary>
        /// A missing queue counts as empty, so a poller sees no work rather than failing.
        /// </summary>
        internal static bool IsQueueEmpty(bool isHighPriority)
        {
            if (isHighPriority)
            {
                if (inboundQueueHigh != null)
                    return inboundQueueHigh.IsEmpty;
                return true;
            }
            else
            {
                if (inboundQueueNormal != null)
                    return inboundQueueNormal.IsEmpty;
                return true;                    
            }
        }

        internal static bool HasQueue(bool isHighPriority)
        {
            if (isHighPriority)
            {
                return inboundQueueHigh != null;
            }
            else
            {
                return inboundQueueNormal != null;                
            }
        }

        /// <summary>
        /// Unlike IsQueueEmpty this reads the queue without a null check, so it requires the queue
        /// to exist.
        /// </summary>
        internal static int GetQueueCount(bool isHighPriority)
        {
            if (isHighPriority)
            {
                return inboundQueueHigh.Count;
            }
            else
            {
                return inboundQueueNormal.Count;
            }
        }

        /// <summary>
        /// The queue is chosen by request.IsHighPriority, not by destination, so request must be
        /// non-null; returns false without queuing when that queue is absent.
        /// </summary>
        internal static bool TryEnqueue(MessageKind destination, IQueuedRequest request)
        {
            QueueItem queueItem = new QueueItem(destination, request);
            if (request.IsHighPriority)
            {
                if (inboundQueueHigh == null)
                    return false;

                inboundQueueHigh.Enqueue(queueItem);
                AppLog.Debug("[TcpPacketStore] QUERIED [HIGH] MESSAGE {0}", inboundQueueHigh.Count);
            }
            else
            {
                if (inboundQueueNormal == null)
                    return false;
                inboundQueueNormal.Enqueue(queueItem);
                AppLog.Debug("[TcpPacketStore] QUERIED [NORMAL] MESSAGE {0}", inboundQueueNormal.Count);
            }
            return true;
        }

        /// <summary>
        /// Returns null when the queue is empty; the queue itself must exist.
        /// </summary>
        internal static QueueItem Dequeue(bool isHighPriority)
        {
            QueueItem queueItem = null;

            if (isHighPriority)
            {
                if (inboundQueueHigh.TryDequeue(out queueItem))
                {
                    AppLog.Debug("[TcpPacketStore] DEQUERIED [HIGH] MESSAGE {0}", inboundQueueHigh.Count);
                }
            }
            else
            {
                if (inboundQueueNormal.TryDequeue(out queueItem))
                {
                    AppLog.Debug("[TcpPacketStore] DEQUERIED [NORMAL] MESSAGE {0}", inboundQueueNormal.Count);
                }
            }
            return queueItem;
        }

        /// <summary>
        /// Drops the reference instead of emptying it, so pending items are lost and TryEnqueue
        /// returns false until CreateQueue runs again.
        /// </summary>
        internal static void ClearQueue(bool isHighPriority)
        {
            if (isHighPriority)
            {
                inboundQueueHigh = null;
            }
            else
            {
                inboundQueueNormal = null;
            }
        }


        
        /// <summary>
        /// Always installs a new empty queue, so a second call discards items queued since the
        /// first.
        /// </summary>
        internal static void CreateQueue(bool isHighPriority)
        {
            if (isHighPriority)
            {
                inboundQueueHigh = new ConcurrentQueue<QueueItem>();
            }
            else
            {
                inboundQueueNormal = new ConcurrentQueue<QueueItem>();
            }
        }

    }
}

/*
 * Holds the two static outgoing queues that a send loop drains, plus base classes for queued
 * requests and a group and contact sync task. The queues exist only between CreateQueues and
 * ClearQueues. Outside that span, EnqueueItem returns false, Dequeue returns null and the queues
 * read as empty. Dequeue always takes from the high-priority queue first, so normal items wait
 * while any high-priority item is pending.
 */
using System;
using System.Collections.Concurrent;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Helper.Pattern;
using Google.ProtocolBuffers;

namespace Presence2
{
    class OutgoingQueues
    {
        private static ConcurrentQueue<IStreamSerializable> _HighPriortyQueue;
        private static ConcurrentQueue<IStreamSerializable> _NormalPriortyQueue;

        internal static bool IsInitialized
        {
            get
            {
                return ((_HighPriortyQueue != null) && (_NormalPriortyQueue != null));
            }
        }

        /// <summary>
        /// Uninitialized queues count as empty, so a loop such as SendQueuedItems stops instead of
        /// spinning.
        /// </summary>
        internal static bool AllQueuesEmpty
        {
            get
            {
                if (IsInitialized)
                {
                    return ((_HighPriortyQueue.IsEmpty) && (_NormalPriortyQueue.IsEmpty));
                }
                return true;
            }
        }
        /// <summary>
        /// Adds the two counts and treats a missing queue as zero, so 3 high and 5 normal items
        /// give 8. Errors are swallowed so the value can be used in log lines.
        /// </summary>
        internal static int PendingCount
        {
            get
            {
                int highCount = 0;
                int normalCount = 0;

                try
                {
                    if (_HighPriortyQueue != null)
                    {
                        highCount = _HighPriortyQueue.Count;
                    }
                }
                catch { }

                try
                {
                    if (_NormalPriortyQueue != null)
                    {
                        normalCount = _NormalPriortyQueue.Count;
                    }
                }
                catch { }

                return (highCount + normalCount);
            }
        }

        /// <summary>
        /// Returns false without queuing when the chosen queue has not been created or has been
        /// cleared, so the caller can tell the item was dropped.
        /// </summary>
        internal static bool EnqueueItem(IStreamSerializable queueProcess, bool isHighPriority)
        {
            if (isHighPriority)
            {
                if (_HighPriortyQueue == null)
                {
                    return false;
                }

                _HighPriortyQueue.Enqueue(queueProcess);
            }
            else
            {
                if (_NormalPriortyQueue == null)
                {
                    return false;
                }

                _NormalPriortyQueue.Enqueue(queueProcess);
            }

            return true;
        }

        /// <summary>
        /// Returns a high-priority item as soon as one is found and tries the normal queue only
        /// when the high queue yields nothing. Every item returned is marked Dequeued. Null means
        /// both queues were empty or missing.
        /// </summary>
        internal static IStreamSerializable Dequeue()
        {
            IStreamSerializable process = null;
            if (_HighPriortyQueue != null)
            {
                try
                {
                    if (_HighPriortyQueue.TryDequeue(out process))
                    {
                        process.Dequeued = true;
                    }
                }
                catch
                {
                }
            }

            if (process != null)
            {
                return process;
            }
                        
            if (_NormalPriortyQueue != null)
            {
                try
                {
                    if (_NormalPriortyQueue.TryDequeue(out process))
                    {
                        process.Dequeued = true;
                    }
                }
                catch
                {
                }
            }

            return process;
        }

        /// <summary>
        /// Dropping the references discards any items still queued and makes IsInitialized false.
        /// </summary>
        internal static void ClearQueues()
        {
            _HighPriortyQueue = null;
            _NormalPriortyQueue = null;
        }

        /// <summary>
        /// Replaces both queues with new empty ones, so any earlier contents are lost.
        /// </summary>
        internal static void CreateQueues()
        {
            _HighPriortyQueue = new ConcurrentQueue<IStreamSerializable>();
            _NormalPriortyQueue = new ConcurrentQueue<IStreamSerializable>();
        }
    }

    /// <summary>
    /// Base for requests tracked by id and queue time. New instances start at normal priority.
    /// </summary>
    abstract class QueuedRequest<TMessageType> : IQueuedRequest
        where TMessageType : IRequest
    {
        internal TMessageType Request;
        internal bool IsDequeued;
        internal QueuedRequest(long id)
        {
            Id = id;
            IsHighPriority = false;
            QueueTime = DateTime.Now;

            // Registration runs in the base constructor before any derived constructor body runs,
            // so AckSender sees the object before a subclass assigns Request.
            AckSender.Register(this);
        }
        public abstract void Prepare();
        public abstract bool TrySend(bool highPriority);
        public abstract void OnSent();
        public abstract void SetPayload(IMessageLite eventObject);
        public abstract void OnFailed();
        private long _Id;
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private DateTime _QueueTime;
        public DateTime QueueTime
        {
            get { return _QueueTime; }
            set { _QueueTime = value; }
        }

        private bool _IsHighPriority;
        public bool IsHighPriority
        {
            get { return _IsHighPriority; }
            set { _IsHighPriority = value; }
        }
    }

    /// <summary>
    /// Adds a slot for the typed reply next to the typed request.
    /// </summary>
    abstract class QueuedRequest<TMessageType, TResponseType> : QueuedRequest<TMessageType>, IQueuedRequest
        where TMessageType : IRequest
        where TResponseType : IReply
    {
        internal TResponseType Reply;

        internal QueuedRequest(long id) : base(id)
        {
        }
    }

    /// <summary>
    /// Fetches the group and contact list. With rebuildStore set, results go to SquareApiManager
    /// instead of the base result handling.
    /// </summary>
    class GroupContactSyncTask : StoreBackedRequest<GroupAndContactListRequest, GetGroupAndContactListResponseEntry, GroupAndContactStore>
    {
        private bool _RebuildStore;

        internal GroupContactSyncTask(bool rebuildStore)
        {
            Mode = RequestKind.GetGroupAndContactList;
            Request = new GroupAndContactListRequest(rebuildStore);
            _RebuildStore = rebuildStore;
        }

        /// <summary>
        /// In rebuild mode this returns true. For a non-null result it also calls
        /// GetGroupAndContactList(true, false) on the shared SquareApiManager. Otherwise the base
        /// class handles the result.
        /// </summary>
        protected override bool OnResult(GetGroupAndContactListResponseEntry eventObject)
        {
            if (_RebuildStore)
            {
                if (eventObject != null)
                {
                    bool isReBuild = SingletonLazy<SquareApiManager>.Instance.GetGroupAndContactList(true, false);
                }

                return true;
            }
            
            return base.OnResult(eventObject);
        }

    }
}

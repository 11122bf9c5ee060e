/*
 * Schedules presence polling for contacts on two background threads. The polling thread runs a
 * regular interval poll and then drains a task queue that the public Request methods fill under
 * the contact lock. After each run it sleeps on an event, and any new request wakes it early. Each
 * run returns how many milliseconds to wait, and that value also sets NextPollTime, which later
 * runs read to throttle themselves. The second thread collects one-time request tokens from its
 * own queue into batches for ProcessRequests. Both paths end in RequestPresence, which fetches
 * statuses, detects changes and notifies the polling manager.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Manager;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Presence2
{
    /// <summary>
    /// Owns the worker threads, the two queues and the timing state. IsWorking and
    /// IsOneCycleCollected are changed under SyncLocks.ListLock, and the task queue is changed
    /// under SyncLocks.ContactLock.
    /// </summary>
    internal class PollingScheduler : IDisposable
    {
        /// <summary>
        /// Kind of run in progress, or Waiting between runs; it is written through CurrentState so
        /// each change is logged.
        /// </summary>
        private PollingKind currentState;
        /// <summary>
        /// Volatile because both worker threads read it in their loop conditions while Dispose sets
        /// it from another thread.
        /// </summary>
        private volatile bool disposed;
        private Thread pollingWorker;
        private Thread oneTimeRequestWorker;
        /// <summary>
        /// Moment the polling thread last began a wait; it is written before every wait, including
        /// the waits after a failure.
        /// </summary>
        private DateTime loopWaitTimestamp;
        /// <summary>
        /// False while a Poll method is gathering its contact list, and true once the list has been
        /// collected.
        /// </summary>
        private bool isOneCycleCollected;
        /// <summary>
        /// Created signaled, so the first timed wait in the polling loop returns at once; the
        /// Request methods and Dispose set it to cut a wait short.
        /// </summary>
        private AutoResetEvent pollingEvent = new AutoResetEvent(true);
        /// <summary>
        /// Created unsignaled, so the request thread blocks until EnqueueRequest or Dispose sets
        /// it.
        /// </summary>
        private AutoResetEvent requestEvent = new AutoResetEvent(false);
        /// <summary>
        /// Starts at the current time, so the first runs see no time left before the next scheduled
        /// poll.
        /// </summary>
        private DateTime nextPollTime = DateTime.Now;
        /// <summary>
        /// Last completion time per polling kind; the force sync branch reads the
        /// ReservedIntervalPolling and ForceSyncPolling entries to throttle itself.
        /// </summary>
        private Dictionary<PollingKind, DateTime> lastPolledTimes = new Dictionary<PollingKind, DateTime>();
        /// <summary>
        /// Last partial sync per owner, keyed by the string form of the owner's hash code.
        /// </summary>
        private Dictionary<string, DateTime> lastPartialSyncTimes = new Dictionary<string, DateTime>();
        /// <summary>
        /// True while the polling thread is running a cycle, false while it waits.
        /// </summary>
        private bool isWorking = true;
        /// <summary>
        /// Pending one-time request tokens, guarded by locking the queue object itself.
        /// </summary>
        private Queue<PresenceRequestToken> requestQueue = new Queue<PresenceRequestToken>();
        /// <summary>
        /// Pending polling tasks, guarded by SyncLocks.ContactLock and drained by the polling
        /// thread.
        /// </summary>
        private Queue<PollingTask> taskQueue = new Queue<PollingTask>();

        public PollingScheduler(int interval)
        {
        }

        private Thread PollingWorker
        {
            get { return pollingWorker; }
            set { pollingWorker = value; }
        }

        private Thread OneTimeRequestWorker
        {
            get { return oneTimeRequestWorker; }
            set { oneTimeRequestWorker = value; }
        }

        private int AutoRefreshInterval
        {
            // Read from the policy on every access, so a changed policy value applies from the
            // next wait on.
            get { return PresencePolicy.PresenceAutoRefreshInterval; }
        }

        private AutoResetEvent PollingEvent
        {
            get { return pollingEvent; }
        }

        private AutoResetEvent RequestEvent
        {
            get { return requestEvent; }
        }

        private DateTime LoopWaitTimestamp
        {
            get { return loopWaitTimestamp; }
            set { loopWaitTimestamp = value; }
        }

        public DateTime NextPollTime
        {
            get { return nextPollTime; }
            private set
            {
                nextPollTime = value;
                AppLog.Debug(StringResources.ReadPrefixedString(41598), value.ToString());
            }
        }

        private Dictionary<PollingKind, DateTime> LastPolledTimes
        {
            get { return lastPolledTimes; }
        }

        private Dictionary<string, DateTime> LastPartialSyncTimes
        {
            get { return lastPartialSyncTimes; }
        }

        private bool IsWorking
        {
            get { return isWorking; }
            set { isWorking = value; }
        }

        private bool IsOneCycleCollected
        {
            get { return isOneCycleCollected; }
            set { isOneCycleCollected = value; }
        }

        private PollingKind CurrentState
        {
            get { return currentState; }
            set
            {
                // Logs the old and new state before replacing the old one.
                AppLog.Debug(StringResources.ReadPrefixedString(41657), currentState.ToString(), value.ToString());
                currentState = value;
            }
        }

        private Queue<PresenceRequestToken> RequestQueue
        {
            get { return requestQueue; }
        }

        private Queue<PollingTask> TaskQueue
        {
            get { return taskQueue; }
        }

        /// <summary>
        /// Creates each worker thread only if none exists and starts it only if it is not alive.
        /// Both are background threads, so they do not keep the process running. A thread that has
        /// finished is not alive, and starting that same Thread object again throws
        /// ThreadStateException.
        /// </summary>
        public void Start()
        {
            if (PollingWorker == null)
            {
                PollingWorker = new Thread(PollingLoop);
                PollingWorker.IsBackground = true;
            }

            if (!PollingWorker.IsAlive)
            {
                PollingWorker.Start();
            }

            if (OneTimeRequestWorker == null)
            {
                OneTimeRequestWorker = new Thread(OneTimeRequestLoop);
                OneTimeRequestWorker.IsBackground = true;
            }

            if (!OneTimeRequestWorker.IsAlive)
            {
                OneTimeRequestWorker.Start();
            }
        }

        /// <summary>
        /// Stamps the kind with the current time after a poll that actually ran; RunPolling
        /// compares against these stamps when it throttles.
        /// </summary>
        private void UpdateLastPolledTime(PollingKind kind)
        {
            LastPolledTimes[kind] = DateTime.Now;
        }

        public void RequestForceSync()
        {
            AppLog.Debug(StringResources.ReadPrefixedString(41718));

            lock (SyncLocks.ContactLock)
            {
                // Only one force sync may be queued at a time, so a second request is dropped.
                if (TaskQueue.Any(task => task.TaskType == PollingKind.ForceSyncPolling))
                {
                    return;
                }

                AppLog.Debug(StringResources.ReadPrefixedString(41779), PollingKind.ForceSyncPolling.ToString());

                // The pending tasks are discarded because the force sync runs in their place.
                TaskQueue.Clear();
                TaskQueue.Enqueue(new PollingTask { TaskType = PollingKind.ForceSyncPolling });
            }

            // Wakes the polling thread from its wait, so the task does not have to wait out the
            // rest of the interval.
            PollingEvent.Set();
        }

        public void RequestForceSyncPartial(object owner)
        {
            AppLog.Debug(StringResources.ReadPrefixedString(41850));

            lock (SyncLocks.ContactLock)
            {
                // A queued force sync covers partial syncs, so this request is dropped.
                if (TaskQueue.Any(task => task.TaskType == PollingKind.ForceSyncPolling))
                {
                    return;
                }

                // At most one partial task per owner is queued; owners are compared by reference
                // here.
                if (TaskQueue.Any(task => task.TaskType == PollingKind.ForceSyncPartialPolling && task.Owner == owner))
                {
                    return;
                }

                AppLog.Debug(StringResources.ReadPrefixedString(41779), PollingKind.ForceSyncPartialPolling.ToString());

                TaskQueue.Enqueue(new PollingTask { TaskType = PollingKind.ForceSyncPartialPolling, Owner = owner });
            }

            PollingEvent.Set();
        }

        public void RequestHighPriorityPoll()
        {
            AppLog.Debug(StringResources.ReadPrefixedString(41919));

            lock (SyncLocks.ContactLock)
            {
                if (TaskQueue.Any(task => task.TaskType == PollingKind.ForceSyncPolling))
                {
                    return;
                }

                // Only one high-priority poll may be queued at a time.
                if (TaskQueue.Any(task => task.TaskType == PollingKind.HighPriorityCollectedPolling))
                {
                    return;
                }

                AppLog.Debug(StringResources.ReadPrefixedString(41779), PollingKind.HighPriorityCollectedPolling.ToString());

                TaskQueue.Enqueue(new PollingTask { TaskType = PollingKind.HighPriorityCollectedPolling });
            }

            PollingEvent.Set();
        }

        /// <summary>
        /// The queue is locked, since the request thread dequeues at the same time.
        /// The token is returned so the caller can cancel it before it is processed.
        /// </summary>
        public IPresenceRequestCancellationToken EnqueueRequest(PresenceRequestToken request)
        {
            lock (RequestQueue)
            {
                RequestQueue.Enqueue(request);
            }
            // The event is set after the enqueue, so the request thread finds the token when it
            // wakes.
            RequestEvent.Set();
            return request;
        }

        public void RequestSyncPresence(List<IContact> contacts)
        {
            AppLog.Debug(StringResources.ReadPrefixedString(41988));

            lock (SyncLocks.ContactLock)
            {
                // A sync request yields to a queued force sync or high-priority poll, and its
                // contact list is dropped in that case. No check looks for an existing sync task,
                // so several lists can queue up.
                if (TaskQueue.Any(task => task.TaskType == PollingKind.ForceSyncPolling))
                {
                    return;
                }

                if (TaskQueue.Any(task => task.TaskType == PollingKind.HighPriorityCollectedPolling))
                {
                    return;
                }

                AppLog.Debug(StringResources.ReadPrefixedString(41779), PollingKind.SyncPresencePolling.ToString());

                TaskQueue.Enqueue(new PollingTask { TaskType = PollingKind.SyncPresencePolling, SyncItem = contacts });
            }

            PollingEvent.Set();
        }

        /// <summary>
        /// Each signal drains every token queued so far into one batch, so several EnqueueRequest
        /// calls between wakes are served by one ProcessRequests call. The loop ends once disposed
        /// is set or the event has been closed.
        /// </summary>
        private void OneTimeRequestLoop()
        {
            while (!disposed && WaitForSignal(RequestEvent))
            {
                List<PresenceRequestToken> requests = new List<PresenceRequestToken>();

                // Tokens enqueued while the queue is being drained join the same batch.
                while (RequestQueue.Count > 0)
                {
                    PresenceRequestToken request = null;

                    try
                    {
                        lock (RequestQueue)
                        {
                            request = RequestQueue.Dequeue();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed dequeue is logged, and the drain continues with the next check
                        // of the count.
                        AppLog.Error(ex.ToString());
                        AppLog.Error(StringResources.ReadPrefixedString(42041));
                        continue;
                    }

                    // Cancelled tokens are dropped here. Before its callback runs, a token is
                    // checked for cancellation again in ProcessRequests.
                    if (request != null && !request.IsCancelled)
                    {
                        requests.Add(request);
                    }
                }

                // Processing errors are logged, so the thread keeps serving later signals.
                try
                {
                    if (requests.Count > 0)
                    {
                        ProcessRequests(requests);
                    }
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Marks the polling thread idle, waits up to the given time or until a Request method or
        /// Dispose sets the event, then marks it busy again. A zero or negative time skips the wait
        /// entirely. Example: with 30000 the thread waits up to 30 seconds, and a
        /// RequestHighPriorityPoll made after 5 seconds ends the wait early.
        /// </summary>
        private void WaitForNextPoll(int milliseconds)
        {
            lock (SyncLocks.ListLock)
            {
                IsWorking = false;
            }

            try
            {
                if (milliseconds > 0)
                {
                    PollingEvent.WaitOne(milliseconds);
                }

                // Clears any leftover signal, such as the initial one when no wait was made, so it
                // cannot cut the next wait short.
                PollingEvent.Reset();
            }
            catch (ObjectDisposedException)
            {
            }

            lock (SyncLocks.ListLock)
            {
                IsWorking = true;
            }
        }

        /// <summary>
        /// Runs one regular interval poll, then loops until disposed. Each pass either drains the
        /// queued tasks or runs another interval poll, and every run is followed by a wait of the
        /// length the run returned, which is also recorded in NextPollTime.
        /// </summary>
        private void PollingLoop()
        {
            AppLog.Debug(StringResources.ReadPrefixedString(42148));

            lock (SyncLocks.ListLock)
            {
                IsWorking = true;
            }

            try
            {
                int waitTime = RunPolling(PollingKind.ReservedIntervalPolling);
                CurrentState = PollingKind.Waiting;
                LoopWaitTimestamp = DateTime.Now;
                NextPollTime = DateTime.Now.AddMilliseconds(waitTime);
                WaitForNextPoll(waitTime);
            }
            catch (Exception ex)
            {
                // A failure in the first run still leads to a full refresh interval wait before
                // the loop starts.
                AppLog.Error(ex.ToString());
                AppLog.Error(StringResources.ReadPrefixedString(42215));

                lock (SyncLocks.ListLock)
                {
                    IsWorking = false;
                }

                LoopWaitTimestamp = DateTime.Now;
                NextPollTime = DateTime.Now.AddMilliseconds(AutoRefreshInterval);
                WaitForNextPoll(AutoRefreshInterval);
            }

            while (!disposed)
            {
                try
                {
                    SquareApiManager apiManager = SingletonLazy<SquareApiManager>.Instance;

                    // While the self contact's presence is AutoAway, nothing is polled: queued
                    // tasks are discarded and the thread only waits one refresh interval at a
                    // time.
                    if (apiManager.SelfContact != null && apiManager.SelfContact.SquarePresence.State == PresenceState.AutoAway)
                    {
                        lock (SyncLocks.ContactLock)
                        {
                            TaskQueue.Clear();
                        }

                        WaitForNextPoll(AutoRefreshInterval);
                        continue;
                    }

                    if (TaskQueue.Count > 0)
                    {
                        // Each task is followed by its own wait, so queued tasks are spaced by the
                        // times their runs return. Tasks queued during a wait join this same
                        // drain.
                        while (TaskQueue.Count > 0)
                        {
                            PollingTask task = null;

                            lock (SyncLocks.ContactLock)
                            {
                                // A force sync anywhere in the queue jumps ahead of the earlier
                                // tasks and discards them all.
                                if (TaskQueue.Any(queued => queued.TaskType == PollingKind.ForceSyncPolling))
                                {
                                    TaskQueue.Clear();
                                    task = new PollingTask { TaskType = PollingKind.ForceSyncPolling };
                                }
                            }

                            if (task == null)
                            {
                                lock (SyncLocks.ContactLock)
                                {
                                    task = TaskQueue.Dequeue();
                                }
                            }

                            // A task whose kind is the default value is dequeued without running
                            // and without a wait.
                            if (task.TaskType != default(PollingKind))
                            {
                                int waitTime = RunPolling(task);
                                CurrentState = PollingKind.Waiting;
                                LoopWaitTimestamp = DateTime.Now;
                                NextPollTime = DateTime.Now.AddMilliseconds(waitTime);
                                WaitForNextPoll(waitTime);
                            }
                        }
                    }
                    else
                    {
                        // With no tasks queued, the regular interval poll runs and decides the
                        // next wait.
                        int waitTime = RunPolling(PollingKind.ReservedIntervalPolling);
                        CurrentState = PollingKind.Waiting;
                        LoopWaitTimestamp = DateTime.Now;
                        NextPollTime = DateTime.Now.AddMilliseconds(waitTime);
                        WaitForNextPoll(waitTime);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in a pass is logged and followed by one full refresh interval
                    // wait, so a repeating error does not make the thread spin.
                    AppLog.Error(ex.ToString());
                    AppLog.Error(StringResources.ReadPrefixedString(42353));

                    lock (SyncLocks.ListLock)
                    {
                        IsWorking = false;
                    }

                    LoopWaitTimestamp = DateTime.Now;
                    NextPollTime = DateTime.Now.AddMilliseconds(AutoRefreshInterval);
                    WaitForNextPoll(AutoRefreshInterval);
                }
            }
        }

        /// <summary>
        /// Blocks until the handle is set. A closed handle throws ObjectDisposedException, which is
        /// turned into false here and ends the request loop.
        /// </summary>
        private static bool WaitForSignal(WaitHandle handle)
        {
            try
            {
                return handle.WaitOne();
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }

        /// <summary>
        /// Wraps a bare kind in a task that has no owner and no contact list.
        /// </summary>
        private int RunPolling(PollingKind kind)
        {
            PollingTask task = new PollingTask();
            task.TaskType = kind;
            return RunPolling(task);
        }

        /// <summary>
        /// Runs or skips one poll of the task's kind and returns the milliseconds to wait before
        /// the next pass. Several branches return the time left until NextPollTime instead of a
        /// fresh interval. Because the loop then sets NextPollTime to now plus that value, the
        /// regular schedule stays where it was. A return of 0 or less makes the next wait empty.
        /// </summary>
        private int RunPolling(PollingTask task)
        {
            AppLog.Debug(StringResources.ReadPrefixedString(42464), task.ToString());

            // The state shows this kind until the loop sets Waiting after the run.
            CurrentState = task.TaskType;

            switch (task.TaskType)
            {
                case PollingKind.ReservedIntervalPolling:
                    {
                        PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;

                        // With no visible forms nothing is polled. The wait keeps the current
                        // schedule but lasts at least the first prohibit time, or a full refresh
                        // interval if the scheduled time has passed. Example: with 12000 ms left
                        // and a first prohibit time of 5000 ms it returns 12000; with 3000 ms left
                        // it returns 5000.
                        if (manager.HasNoVisibleForms())
                        {
                            AppLog.Debug(StringResources.ReadPrefixedString(42523), task.TaskType);

                            DateTime now = DateTime.Now;
                            if (NextPollTime >= now)
                            {
                                int remaining = (int)(NextPollTime - now).TotalMilliseconds;
                                if (remaining > PresencePolicy.PresenceRefreshProhibitTimeFirst)
                                {
                                    return remaining;
                                }
                                return PresencePolicy.PresenceRefreshProhibitTimeFirst;
                            }
                            return PresencePolicy.PresenceAutoRefreshInterval;
                        }

                        // Polls all visible contacts and restarts the schedule with a full refresh
                        // interval.
                        PollVisible();
                        UpdateLastPolledTime(task.TaskType);
                        return AutoRefreshInterval;
                    }

                case PollingKind.HighPriorityCollectedPolling:
                    {
                        // If the scheduled poll is at most two seconds away, the high-priority
                        // poll is skipped and the wait runs to that time, never below zero.
                        int remaining = (int)(NextPollTime - DateTime.Now).TotalMilliseconds;
                        if (remaining <= 2000)
                        {
                            return remaining > 0 ? remaining : 0;
                        }

                        // Pauses two seconds on the polling thread before collecting contacts.
                        // Because more than two seconds were left, the scheduled time has usually
                        // not been reached after the pause.
                        Thread.Sleep(2000);

                        PollHighPriority();
                        UpdateLastPolledTime(task.TaskType);

                        DateTime now = DateTime.Now;
                        // After polling, the wait still runs to the scheduled time but lasts at
                        // least the first prohibit time. A remaining time truncated to 0 returns
                        // 0, and a schedule that has passed returns the first prohibit time.
                        if (NextPollTime >= now)
                        {
                            remaining = (int)(NextPollTime - now).TotalMilliseconds;
                            if (remaining > PresencePolicy.PresenceRefreshProhibitTimeFirst)
                            {
                                return remaining;
                            }
                            return remaining > 0 ? PresencePolicy.PresenceRefreshProhibitTimeFirst : 0;
                        }

                        AppLog.Debug(StringResources.ReadPrefixedString(42602));
                        return PresencePolicy.PresenceRefreshProhibitTimeFirst;
                    }

                case PollingKind.ForceSyncPolling:
                    {
                        PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;

                        // With no visible forms, the force sync is skipped and returns the same
                        // waits as the interval poll does.
                        if (manager.HasNoVisibleForms())
                        {
                            AppLog.Debug(StringResources.ReadPrefixedString(42523), task.TaskType);

                            DateTime now = DateTime.Now;
                            if (NextPollTime >= now)
                            {
                                int remainingTime = (int)(NextPollTime - now).TotalMilliseconds;
                                if (remainingTime > PresencePolicy.PresenceRefreshProhibitTimeFirst)
                                {
                                    return remainingTime;
                                }
                                return PresencePolicy.PresenceRefreshProhibitTimeFirst;
                            }
                            return PresencePolicy.PresenceAutoRefreshInterval;
                        }

                        // A force sync within the second prohibit time of the last interval poll
                        // or force sync is dropped. The wait then runs to the scheduled time,
                        // which can be zero or negative if that time has already passed.
                        if (LastPolledTimes.ContainsKey(PollingKind.ReservedIntervalPolling))
                        {
                            DateTime lastPolled = LastPolledTimes[PollingKind.ReservedIntervalPolling];
                            if ((DateTime.Now - lastPolled).TotalMilliseconds <= PresencePolicy.PresenceRefreshProhibitTimeSecond)
                            {
                                AppLog.Debug(StringResources.ReadPrefixedString(42679));
                                return (int)(NextPollTime - DateTime.Now).TotalMilliseconds;
                            }
                        }

                        if (LastPolledTimes.ContainsKey(PollingKind.ForceSyncPolling))
                        {
                            DateTime lastPolled = LastPolledTimes[PollingKind.ForceSyncPolling];
                            if ((DateTime.Now - lastPolled).TotalMilliseconds <= PresencePolicy.PresenceRefreshProhibitTimeSecond)
                            {
                                AppLog.Debug(StringResources.ReadPrefixedString(42679));
                                return (int)(NextPollTime - DateTime.Now).TotalMilliseconds;
                            }
                        }

                        // When the scheduled poll is within the third prohibit time, the force
                        // sync is left to that poll.
                        int remaining = (int)(NextPollTime - DateTime.Now).TotalMilliseconds;
                        if (remaining <= PresencePolicy.PresenceRefreshProhibitTimeThird)
                        {
                            return remaining > 0 ? remaining : 0;
                        }

                        // Polls only stale visible contacts and, like the interval poll, restarts
                        // the schedule with a full refresh interval.
                        PollStaleVisible();
                        UpdateLastPolledTime(task.TaskType);
                        return PresencePolicy.PresenceAutoRefreshInterval;
                    }

                case PollingKind.ForceSyncPartialPolling:
                    {
                        // Throttling is per owner: a repeat for the same owner within the second
                        // prohibit time is dropped. A null owner throws here, and the loop's
                        // handler logs the error and waits a refresh interval.
                        string ownerKey = task.Owner.GetHashCode().ToString();

                        if (LastPartialSyncTimes.ContainsKey(ownerKey))
                        {
                            DateTime lastSynced = LastPartialSyncTimes[ownerKey];
                            if ((DateTime.Now - lastSynced).TotalMilliseconds <= PresencePolicy.PresenceRefreshProhibitTimeSecond)
                            {
                                AppLog.Debug(StringResources.ReadPrefixedString(42679));
                                return (int)(NextPollTime - DateTime.Now).TotalMilliseconds;
                            }
                        }

                        int remaining = (int)(NextPollTime - DateTime.Now).TotalMilliseconds;
                        if (remaining <= PresencePolicy.PresenceRefreshProhibitTimeThird)
                        {
                            return remaining > 0 ? remaining : 0;
                        }

                        PollPartialForOwner(task.Owner);

                        // The owner is stamped only after the poll has run, so skipped requests do
                        // not extend its throttle.
                        LastPartialSyncTimes[ownerKey] = DateTime.Now;

                        UpdateLastPolledTime(task.TaskType);

                        DateTime now = DateTime.Now;
                        if (NextPollTime >= now)
                        {
                            remaining = (int)(NextPollTime - now).TotalMilliseconds;
                            if (remaining > PresencePolicy.PresenceRefreshProhibitTimeFirst)
                            {
                                return remaining;
                            }
                            return PresencePolicy.PresenceRefreshProhibitTimeFirst;
                        }

                        AppLog.Debug(StringResources.ReadPrefixedString(42602));
                        return PresencePolicy.PresenceRefreshProhibitTimeFirst;
                    }

                case PollingKind.SyncPresencePolling:
                    {
                        // Skipped when the scheduled poll is within the third prohibit time, and
                        // the supplied contacts are then not polled by this task.
                        int remaining = (int)(NextPollTime - DateTime.Now).TotalMilliseconds;
                        if (remaining <= PresencePolicy.PresenceRefreshProhibitTimeThird)
                        {
                            return remaining > 0 ? remaining : 0;
                        }

                        // The manager chooses which of the supplied contacts to poll. Unlike the
                        // other kinds, this one does not stamp LastPolledTimes.
                        PollExpired(task.SyncItem);

                        DateTime now = DateTime.Now;
                        if (NextPollTime >= now)
                        {
                            remaining = (int)(NextPollTime - now).TotalMilliseconds;
                            if (remaining > PresencePolicy.PresenceRefreshProhibitTimeFirst)
                            {
                                return remaining;
                            }
                            return PresencePolicy.PresenceRefreshProhibitTimeFirst;
                        }

                        AppLog.Debug(StringResources.ReadPrefixedString(42602));
                        return PresencePolicy.PresenceRefreshProhibitTimeFirst;
                    }

                // Any other kind, such as Waiting, returns 0, so the loop goes straight on to its
                // next pass.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Marks the cycle as not collected while the manager builds the owner's stale contact
        /// list, then requests presence for that list. Contacts that share a URI with a changed
        /// contact are updated too.
        /// </summary>
        private void PollPartialForOwner(object owner)
        {
            AppLog.Debug(StringResources.ReadPrefixedString(42774));

            PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = false;
            }

            List<IContact> contacts = manager.GetStaleContactsForOwner(owner);

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = true;
            }

            AppLog.Debug(StringResources.ReadPrefixedString(42871), contacts.Count);

            RequestPresence(contacts, true);
        }

        /// <summary>
        /// Same collect-then-request sequence as the other Poll methods, but over the stale visible
        /// contacts.
        /// </summary>
        private void PollStaleVisible()
        {
            AppLog.Debug(StringResources.ReadPrefixedString(42916));

            PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = false;
            }

            List<IContact> contacts = manager.GetStaleVisibleContacts();

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = true;
            }

            AppLog.Debug(StringResources.ReadPrefixedString(42871), contacts.Count);

            RequestPresence(contacts, true);
        }

        /// <summary>
        /// Same collect-then-request sequence, over the contacts the manager reports as
        /// high-priority and stale.
        /// </summary>
        private void PollHighPriority()
        {
            AppLog.Debug(StringResources.ReadPrefixedString(43005));

            PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = false;
            }

            List<IContact> contacts = manager.GetHighPriorityStaleContacts();

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = true;
            }

            AppLog.Debug(StringResources.ReadPrefixedString(42871), contacts.Count);

            RequestPresence(contacts, true);
        }

        /// <summary>
        /// Collects every visible contact. Unlike the other Poll methods, it passes false, so
        /// contacts sharing a URI with a changed contact are not updated.
        /// </summary>
        private void PollVisible()
        {
            AppLog.Debug(StringResources.ReadPrefixedString(43104));

            PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = false;
            }

            List<IContact> contacts = manager.GetVisibleContacts();

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = true;
            }

            AppLog.Debug(StringResources.ReadPrefixedString(42871), contacts.Count);

            RequestPresence(contacts, false);
        }

        /// <summary>
        /// Asks the manager which contacts in the batch still need a request, given the next
        /// scheduled poll time, and requests them all in one call. It then runs the callback of
        /// each token that is not cancelled and has entries in its request list. When no contact
        /// needs a request, no callback runs.
        /// </summary>
        private void ProcessRequests(List<PresenceRequestToken> requests)
        {
            AppLog.Debug(StringResources.ReadPrefixedString(43179));

            PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;

            List<IContact> contacts = manager.GetContactsNeedingRequest(requests, NextPollTime);

            if (contacts.Count > 0)
            {
                RequestPresence(contacts, true);

                foreach (PresenceRequestToken request in requests)
                {
                    if (!request.IsCancelled && request.RequestList.Count > 0 && request.Callback != null)
                    {
                        request.Callback();
                    }
                }
            }
        }

        /// <summary>
        /// Collects the contacts the manager selects from the supplied list, then requests their
        /// presence with same-URI updates.
        /// </summary>
        private void PollExpired(List<IContact> syncItems)
        {
            AppLog.Debug(StringResources.ReadPrefixedString(43260));

            PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = false;
            }

            List<IContact> contacts = manager.GetExpiredContacts(syncItems);

            lock (SyncLocks.ListLock)
            {
                IsOneCycleCollected = true;
            }

            AppLog.Debug(StringResources.ReadPrefixedString(42871), contacts.Count);

            RequestPresence(contacts, true);
        }

        /// <summary>
        /// Records each contact's state and remote-working flag, asks the API for all statuses in
        /// one call, then compares to find changes. Every contact's presence must be a
        /// PollingPresence, because the cast result is used directly. If the API call reports
        /// failure, nothing is reported as changed. All changes go to the manager in a single
        /// notification.
        /// </summary>
        private void RequestPresence(List<IContact> contacts, bool includeDuplicates = true)
        {
            // Null or empty input returns before any API call.
            if (contacts == null || contacts.Count == 0)
            {
                AppLog.Debug(StringResources.ReadPrefixedString(43359));
                return;
            }

            List<IContact> changedContacts = new List<IContact>();

            foreach (IContact contact in contacts)
            {
                PollingPresence presence = contact.SquarePresence as PollingPresence;
                presence.PrevState = presence.State;
                presence.PrevRemoteWorking = presence.RemoteWorking;
            }

            if (SingletonLazy<SquareApiManager>.Instance.GetPresenceStatus(contacts))
            {
                foreach (IContact contact in contacts)
                {
                    PollingPresence presence = contact.SquarePresence as PollingPresence;
                    presence.UpdatePresenceState();

                    if (presence.PrevState != presence.State || presence.PrevRemoteWorking != presence.RemoteWorking)
                    {
                        changedContacts.Add(contact);

                        // For each changed contact, another contact with the same URI gets a copy
                        // of the new state and is reported as changed too, unless it is already in
                        // the list. Example: if A changes and the manager returns B for A's URI,
                        // both A and B are notified.
                        if (includeDuplicates)
                        {
                            PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;
                            IContact sameContact = manager.FindContactByUri(contact);

                            if (sameContact != null && !changedContacts.Contains(sameContact))
                            {
                                PollingPresence samePresence = sameContact.SquarePresence as PollingPresence;
                                samePresence.CopyPresenceState(presence);
                                changedContacts.Add(sameContact);
                            }
                        }
                    }
                }

                AppLog.Debug(StringResources.ReadPrefixedString(43458), contacts.Count, changedContacts.Count);
            }
            else
            {
                AppLog.Debug(StringResources.ReadPrefixedString(43525));
            }

            // The manager is notified only when at least one contact changed.
            if (changedContacts.Count > 0)
            {
                PresencePollingManager manager = PresenceManager.Instance as PresencePollingManager;
                manager.NotifyPresenceChanged(changedContacts);
            }
        }

        /// <summary>
        /// Errors while releasing are swallowed, so Dispose never throws. The worker threads are
        /// woken and end their loops.
        /// </summary>
        public void Dispose()
        {
            try
            {
                ReleaseResources(true);
                GC.SuppressFinalize(this);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does its work only once; later calls return at once. With disposing true, each event is
        /// set before it is closed, so a thread blocked on it returns and sees disposed. A later
        /// wait on a closed event throws ObjectDisposedException, which WaitForNextPoll ignores and
        /// WaitForSignal turns into false.
        /// </summary>
        protected virtual void ReleaseResources(bool disposing)
        {
            try
            {
                if (disposed)
                {
                    return;
                }

                if (disposing)
                {
                    disposed = true;

                    if (pollingEvent != null)
                    {
                        pollingEvent.Set();
                        pollingEvent.Close();
                    }

                    if (requestEvent != null)
                    {
                        requestEvent.Set();
                        requestEvent.Close();
                    }
                }

                disposed = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only if Dispose was not called. It leaves the events alone and only marks the
        /// object disposed.
        /// </summary>
        ~PollingScheduler()
        {
            ReleaseResources(false);
        }

        /// <summary>
        /// One queued polling request: its kind, the owner for a partial sync and the contact list
        /// for a presence sync. Members a kind does not use stay null.
        /// </summary>
        private class PollingTask
        {
            private PollingKind taskType;
            private object owner;
            private List<IContact> syncItem;

            public PollingKind TaskType
            {
                get { return taskType; }
                set { taskType = value; }
            }

            public object Owner
            {
                get { return owner; }
                set { owner = value; }
            }

            public List<IContact> SyncItem
            {
                get { return syncItem; }
                set { syncItem = value; }
            }

            /// <summary>
            /// Returns only the kind name, which is what a run logs.
            /// </summary>
            public override string ToString()
            {
                return TaskType.ToString();
            }
        }
    }
}

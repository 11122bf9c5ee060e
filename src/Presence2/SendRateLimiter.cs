/*
 * Runs the loop that drains OutgoingQueues onto the server's secure stream while keeping sends
 * under two sliding-window limits. Each successful write adds a timestamp to a shared list. Before
 * each write, the list is counted over a short and a long window from Settings, and the current
 * pass stops as soon as either count reaches its criteria count.
 */
using System;
using System.Collections.Concurrent;
using evlaVo.Messenger.SquareApi.Properties;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    class SendRateLimiter
    {
        static object _FloodingLock = new object();
        static readonly int _CheckInterval = 10;

        /// <summary>
        /// Timestamps of successful writes. Entries older than LongTermSeconds are pruned at the
        /// start of each loop pass.
        /// </summary>
        static System.Collections.Generic.List<DateTime> _SentTimes = new System.Collections.Generic.List<DateTime>();

        static readonly int _LongTermSeconds = Settings.Default.LongTermSeconds;

        /// <summary>
        /// Creates the queues first, then every 10 ms prunes old timestamps and sends what the
        /// limits allow until stopRequested is seen. Exceptions are logged and the loop keeps
        /// running. The queues are cleared on exit, so later enqueues return false.
        /// </summary>
        internal static void RunSendLoop()
        {
            OutgoingQueues.CreateQueues();

            while (true)
            {
                try
                {
                    if (MessageReceiver.stopRequested)
                    {
                        break;
                    }

                    _SentTimes.RemoveAll((DateTime sentTime) => DateTime.Now.Subtract(sentTime).TotalSeconds > _LongTermSeconds);
                    SendQueuedItems();
                    System.Threading.Thread.Sleep(_CheckInterval);
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
            }

            OutgoingQueues.ClearQueues();
        }

        private static bool IsUnderShortTermLimit(DateTime now)
        {
            int count;
            // For example, with ShortTermSeconds at 1 and ShortTermCriteriaCount at 5, five writes
            // within the last second make this false.
            count = _SentTimes.FindAll((DateTime sentTime) => now.Subtract(sentTime).TotalSeconds <= Settings.Default.ShortTermSeconds).Count;
            return count < Settings.Default.ShortTermCriteriaCount;
        }

        private static bool IsUnderLongTermLimit(DateTime now)
        {
            int count;
            count = _SentTimes.FindAll((DateTime sentTime) => now.Subtract(sentTime).TotalSeconds <= Settings.Default.LongTermSeconds).Count;
            return count < Settings.Default.LongTermCriteriaCount;
        }

        /// <summary>
        /// An empty dequeue or a failed write moves on to the next item, and the failed write is
        /// not recorded as a send. When a limit is hit, the loop logs which one and leaves the
        /// remaining items for a later pass.
        /// </summary>
        private static void SendQueuedItems()
        {
            DateTime now;
            IStreamSerializable messageBase;

            while (!OutgoingQueues.AllQueuesEmpty)
            {
                now = DateTime.Now;

                if (IsUnderShortTermLimit(now))
                {
                    if (IsUnderLongTermLimit(now))
                    {
                        messageBase = OutgoingQueues.Dequeue();
                        if (messageBase == null)
                        {
                            continue;
                        }

                        // The item writes itself to the secure stream through TryWriteTo; the
                        // false argument is passed through unchanged.
                        bool isSuccess = messageBase.TryWriteTo(ServerConnection.SecureStream, false);
                        if (!isSuccess)
                        {
                            continue;
                        }

                        _SentTimes.Add(DateTime.Now);
                        continue;
                    }
                }

                // The limits are checked again here only so the log names the one that was hit.
                if (!IsUnderShortTermLimit(now))
                {
                    AppLog.Debug("Message Queue has ShortTerm Flooding. Count = {0}", OutgoingQueues.PendingCount);
                }

                if (!IsUnderLongTermLimit(now))
                {
                    AppLog.Debug("Message Queue has LongTerm Flooding. Count = {0}", OutgoingQueues.PendingCount);
                }

                break;
            }
        }
    }
}

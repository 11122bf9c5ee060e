/*
 * Provides six shared lock objects; being static readonly, each name always refers to the same
 * monitor for every caller that locks on it.
 */
namespace Presence2
{
    internal static class SyncLocks
    {
        internal static readonly object StateLock = new object();
        internal static readonly object CacheLock = new object();
        internal static readonly object ListLock = new object();
        internal static readonly object ContactLock = new object();
        internal static readonly object TimerLock = new object();
        internal static readonly object QueueLock = new object();
    }
}

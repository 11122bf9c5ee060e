/*
 * Names five polling kinds and a waiting state, each with a fixed integer value.
 */
namespace Presence2
{
    internal enum PollingKind : int
    {
        ReservedIntervalPolling = 0,
        HighPriorityCollectedPolling = 1,
        ForceSyncPolling = 2,
        ForceSyncPartialPolling = 3,
        SyncPresencePolling = 4,
        Waiting = 5,
    }
}

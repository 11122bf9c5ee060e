/*
 * Exposes presence refresh timing as two fixed delay constants and static getters. The getters
 * read the current values from PolicyStore on every access.
 */
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
    internal class PresencePolicy
    {
        internal const int DefaultRefreshDelayMs = 2000;
        internal const int ShortRefreshDelayMs = 1500;

        /// <summary>
        /// All five prohibit-time getters return the same PolicyStore.PresenceRefreshProhibitTime
        /// value, so a change in PolicyStore shows up in each of them at once.
        /// </summary>
        internal static int PresenceRefreshProhibitTimeFirst
        {
            get { return PolicyStore.PresenceRefreshProhibitTime; }
        }

        internal static int PresenceRefreshProhibitTimeSecond
        {
            get { return PolicyStore.PresenceRefreshProhibitTime; }
        }

        internal static int PresenceRefreshProhibitTimeThird
        {
            get { return PolicyStore.PresenceRefreshProhibitTime; }
        }

        internal static int PresenceRefreshProhibitTimeFourth
        {
            get { return PolicyStore.PresenceRefreshProhibitTime; }
        }

        internal static int PresenceRefreshProhibitTimeFifth
        {
            get { return PolicyStore.PresenceRefreshProhibitTime; }
        }

        /// <summary>
        /// Read live on each access, like the prohibit times.
        /// </summary>
        internal static int PresenceAutoRefreshInterval
        {
            get { return PolicyStore.PresenceAutoRefreshInterval; }
        }
    }
}

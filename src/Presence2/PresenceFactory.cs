/*
 * Creates a presence object for a contact; every call returns a new polling-based instance.
 */
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Entity;


namespace Presence2
{
    internal static class PresenceFactory
    {
        internal static IPresence CreatePresence(IContact contact)
        {
            return new PollingPresence(contact);
        }
    }
}

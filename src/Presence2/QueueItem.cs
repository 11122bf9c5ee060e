/*
 * Read-only pairing of a destination kind with a queued request, the unit RequestQueues stores and
 * returns.
 */
namespace Presence2
{
    internal class QueueItem
    {
        /// <summary>
        /// Set only by the constructor; the properties below expose both fields without setters.
        /// </summary>
        private MessageKind destination;
        private IQueuedRequest request;

        internal QueueItem(MessageKind destination, IQueuedRequest request)
        {
            this.destination = destination;
            this.request = request;
        }

        internal MessageKind Destination
        {
            get
            {
                return destination;
            }
        }

        internal IQueuedRequest Request
        {
            get
            {
                return request;
            }
        }
    }
}

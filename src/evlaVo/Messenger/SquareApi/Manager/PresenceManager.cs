/*
 * Gives the process one shared presence manager, created on the first read of Instance. The object
 * handed out is a PresencePollingManager. PresenceManager itself is never instantiated because its
 * only constructor is private.
 */
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Entity;
using Presence2;

namespace evlaVo.Messenger.SquareApi.Manager
{
    public class PresenceManager
    {
        private static IPresenceManager _instance = null;

        private static readonly object _padlock = new object();

        private PresenceManager()
        {
        }

        public static IPresenceManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops
                // two threads that both saw null from each creating and storing an instance.
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new PresencePollingManager();
                        }
                    }
                }
                return _instance;
            }
        }
    }
}

/*
 * Carries the result of turning an instant-message session into a conference session, passing the
 * success flag to the shared async-result base.
 */
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class ChangeImToConferenceSessionEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        internal ChangeImToConferenceSessionEventHandlerArgs(ISession imSession, bool success)
            : base(success)
        {
            // The incoming session is exposed as ConferenceSession.
            ConferenceSession = imSession;
        }

        public ISession ConferenceSession { get; private set; }
    }
}

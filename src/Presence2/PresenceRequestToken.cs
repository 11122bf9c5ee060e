/*
 * Carries one presence request's contact list and callback along with a cancellation flag, which
 * the code using it must check, since nothing here stops work or runs the callback.
 */
using System;
using System.Collections.Generic;

namespace Presence2
{
    internal class PresenceRequestToken : evlaVo.Messenger.SquareApi.Manager.IPresenceRequestCancellationToken
    {
        private List<ContactPresenter> requestList;
        private System.Action callback;
        private bool isCancelled;

        public PresenceRequestToken()
        {
        }

        public List<ContactPresenter> RequestList
        {
            get { return requestList; }
            set { requestList = value; }
        }
        public System.Action Callback
        {
            get { return callback; }
            set { callback = value; }
        }
        public bool IsCancelled
        {
            get { return isCancelled; }
            set { isCancelled = value; }
        }

        /// <summary>
        /// Only sets the flag; the list and callback stay assigned, and a repeated call changes
        /// nothing.
        /// </summary>
        public void Cancel()
        {
            IsCancelled = true;
        }
    }
}

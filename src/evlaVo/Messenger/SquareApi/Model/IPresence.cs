/*
 * Declares per-contact presence: the contact, its PresenceState and a remote-working flag, a
 * ContactPresenceChanged event, enabling, and a presence request that returns a cancellable token.
 */
using System;

using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Manager;

namespace evlaVo.Messenger.SquareApi.Model
{
    public interface IPresence
    {
        #region Events

        event EventHandler<ContactPresenceChangedEventArgs> ContactPresenceChanged;

        #endregion
        #region Properites

        IContact Contact { get; }
        PresenceState State { get; }
        bool RemoteWorking { get; }

        #endregion

        #region Methods
        void SetEnable(bool enable);
        /// <summary>
        /// Returns the same token type as IPresenceManager.GetPresence.
        /// </summary>
        IPresenceRequestCancellationToken GetPresence(Action callback);
        #endregion
    }
}

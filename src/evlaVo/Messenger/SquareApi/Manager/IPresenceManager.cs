/*
 * Declares the presence service contract: enabling presence per owner for one contact or a list,
 * callback-based presence requests that return a cancellable token, sync for everyone or for one
 * owner, Clear, and the FormPresenceChanged event.
 */
using System;
using System.Collections.Generic;

using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Manager
{
    public interface IPresenceManager
    {
        void Initialize();

        IContact SetEnable(object owner, IContact contact, bool enable);
        List<IContact> SetEnable(object owner, List<IContact> contacts, bool enable);
        /// <summary>
        /// The callback is a parameterless Action, so it carries no result.
        /// </summary>
        IPresenceRequestCancellationToken GetPresence(IContact contact, Action callback);
        IPresenceRequestCancellationToken GetPresence(List<IContact> contacts, Action callback);

        void Sync();
        void Sync(object owner);

        void SyncPresence(List<IContact> contacts);

        void Clear();

        event EventHandler<FormPresenceChangedEventArgs> FormPresenceChanged;
    }

    public interface IPresenceRequestCancellationToken
    {
        void Cancel();
    }
}

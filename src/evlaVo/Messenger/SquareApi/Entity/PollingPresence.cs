/*
 * Two types live here. PollingPresenceRefCounter is an atomic counter keyed by a hash.
 * PollingPresence holds one contact's presence inputs (TCP connection, mobile install, reported
 * square state, remote flag) and derives a display PresenceState from them. Setters only store the
 * inputs: State changes only when UpdatePresenceState runs, and listeners hear of it only through
 * FirePresenceChanged, so callers run set, then update, then fire. Subscribing to
 * ContactPresenceChanged keeps a bind count mirrored into AloneRefCount and registers the
 * handler's target with PresencePollingManager; unsubscribing reverses both.
 */
using evlaVo.Messenger.SquareApi.Manager;
using evlaVo.Messenger.SquareApi.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Helper.Pattern;
using System.Threading;
using Presence2;

namespace evlaVo.Messenger.SquareApi.Entity
{
    /// <summary>
    /// Equality and hash code depend only on HashKey, so two counters with the same key match as
    /// dictionary entries whatever their counts.
    /// </summary>
    internal class PollingPresenceRefCounter : IEquatable<PollingPresenceRefCounter>
    {
        private int _refCount;

        public PollingPresenceRefCounter(int hashKey, int initRefCount) {
            HashKey = hashKey;
            _refCount = initRefCount;
        }

        public int HashKey { get; set; }

        public int RefCount
        {
            get { return _refCount; }
        }
     
        public void Increment()
        {
            Interlocked.Increment(ref _refCount);
            Validate();
        }

        public void Decrement()
        {
            int ret = Interlocked.Decrement(ref _refCount);
            Validate();
        }

        /// <summary>
        /// If a decrement drives the count below zero, it is logged and reset to 0, so RefCount
        /// never stays negative after an Increment or Decrement.
        /// </summary>
        private void Validate()
        {
            if (_refCount < 0)
            {
                AppLog.Error("[PollingPresenceRefCounter] RefCount becomes negative value. Fix it!");
                Interlocked.Exchange(ref _refCount, 0);
            }
        }

        public bool Equals(PollingPresenceRefCounter o)
        {
            return ((o != null) && this.HashKey == o.HashKey);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PollingPresenceRefCounter);
        }

        public override int GetHashCode()
        {
            return HashKey;
        }
    }


    internal class PollingPresence : IPresence 
    {
        private PresenceState _prevState;
        private bool _prevRemoteWorking;

        private SquarePresenceTcpConn _tcpState;
        private SquarePresenceMobile _mobileState;
        private SquarePresenceState _squareState;
        private SquareRemoteState _squareRemoteState;

        private PresenceState _state;

        private EventHandler<ContactPresenceChangedEventArgs> _contactPresenceChanged;
        private readonly IContact _contact;

        /// <summary>
        /// Counters keyed by hash, summed by SumOwnerRefCount. This class only reads the
        /// dictionary; other code fills it through OwnerRefCount.
        /// </summary>
        private Dictionary<int, PollingPresenceRefCounter> _ownerRefCount = new Dictionary<int, PollingPresenceRefCounter>();

        
        public PollingPresence(IContact contact)
        {
            _contact = contact;
        }


        public PresenceState PrevState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }

        public bool PrevRemoteWorking
        {
            get { return _prevRemoteWorking; }
            set { _prevRemoteWorking = value; }
        }

        public SquarePresenceTcpConn TcpState
        {
            get { return _tcpState; }
        }

        public SquarePresenceMobile MobileState
        {
            get { return _mobileState; }
        }

        public SquarePresenceState SquareState
        {
            get { return _squareState; }
        }

        public PresenceState State
        {
            get { return _state; }
        }

        public bool RemoteWorking
        {
            get { return _squareRemoteState == SquareRemoteState.Remote; }
        }

        /// <summary>
        /// Updates only the remote flag. LastUpdatedTime and the derived State are left as they
        /// were.
        /// </summary>
        internal void SetRemoteState(bool isRemoteWorking)
        {
            this._squareRemoteState = isRemoteWorking ? SquareRemoteState.Remote : SquareRemoteState.Office;
        }


        /// <summary>
        /// Keeps the current TCP and mobile inputs and replaces only the square and remote states.
        /// </summary>
        internal void SetPresenceState(SquarePresenceState state, SquareRemoteState rState)
        {
            SetPresenceState(this.TcpState, this.MobileState, state, rState);
        }

        /// <summary>
        /// Stores all four inputs and stamps LastUpdatedTime with local time, but does not
        /// recompute State.
        /// </summary>
        public void SetPresenceState(SquarePresenceTcpConn tcpState, SquarePresenceMobile mobileState, SquarePresenceState state, SquareRemoteState rState)
        {
            this._tcpState = tcpState;
            this._mobileState = mobileState;
            this._squareState = state;
            this._squareRemoteState = rState;
            this.LastUpdatedTime = DateTime.Now;
        }


        /// <summary>
        /// Changes only the square state. LastUpdatedTime stays as it was, and State is not
        /// recomputed.
        /// </summary>
        internal void SetPresenceStateWithoutTimeUpdate(SquarePresenceState state)
        {
            this._squareState = state;
        }

        /// <summary>
        /// Copies the inputs, the derived State and LastUpdatedTime from another PollingPresence.
        /// Handlers, counts, priority and previous state are not copied, and any other IPresence
        /// type is ignored.
        /// </summary>
        internal void CopyPresenceState(IPresence presence)
        {
            PollingPresence pp = presence as PollingPresence;
            if (null != pp)
            {
                this._tcpState = pp._tcpState;
                this._mobileState = pp._mobileState;
                this._squareState = pp._squareState;
                this._state = pp._state;
                this._squareRemoteState = pp._squareRemoteState;

                this.LastUpdatedTime = pp.LastUpdatedTime;
            }
        }

        /// <summary>
        /// Rules are checked in order. An Unknown square state depends only on mobile install:
        /// NotInstalled gives Offline, otherwise Mobile. Without a TCP connection, no mobile gives
        /// Offline, Leave gives Leave, and anything else gives Mobile. Only a connected contact
        /// reaches the switch.
        /// </summary>
        public void UpdatePresenceState()
        {
            if (_squareState == SquarePresenceState.Unknown)
            {
                if (_mobileState == SquarePresenceMobile.NotInstalled)
                {
                    _state = PresenceState.Offline;
                }
                else
                {
                    _state = PresenceState.Mobile;
                }
                return;
            }
            
            if (_tcpState == SquarePresenceTcpConn.NotConnected)
            {
                if (_mobileState == SquarePresenceMobile.NotInstalled)
                {
                    _state = PresenceState.Offline;
                    return;
                }
                else
                {
                    if (_squareState == SquarePresenceState.Leave)
                    {
                        _state = PresenceState.Leave;
                        return;
                    }
                    else
                    {
                        _state = PresenceState.Mobile;
                        return;
                    }
                }
            }

            switch (_squareState)
            {
                case SquarePresenceState.Available:
                    _state = PresenceState.Online;
                    break;
                case SquarePresenceState.ManualAway:
                    _state = PresenceState.Away;
                    break;
                case SquarePresenceState.DoNotDisturb:
                    _state = PresenceState.DoNotDisturb;
                    break;
                case SquarePresenceState.AutoAway:
                    _state = PresenceState.AutoAway;
                    break;
                // For the signed-in user, Leave while connected asks the manager to set the user's
                // status to Available and leaves State unchanged. For anyone else it shows as
                // Online.
                case SquarePresenceState.Leave:
                    if(_contact.UserID == SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID) {
                        bool b = SingletonLazy<SquareApiManager>.Instance.SetMyPresenceStatus(SquarePresenceState.Available);
                    }
                    else {
                        _state = PresenceState.Online;
                    }
                    break;
                default:
                    _state = PresenceState.Online;
                    break;
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when no handler is attached.
        /// </summary>
        internal Delegate[] GetContactPresenceChangedInvocationList()
        {
            if (_contactPresenceChanged == null)
                return null;
            return _contactPresenceChanged.GetInvocationList();
        }

        public event EventHandler<ContactPresenceChangedEventArgs> ContactPresenceChanged
        {
            add
            {
                AppLog.Debug("[PollingPresence] add ContactPresenceChanged");
                try
                {
                    // Under the shared cache lock, the handler is combined, the bind count goes
                    // up, and AloneRefCount is refreshed. Owner registration with the polling
                    // manager happens afterwards, outside the lock. Any exception is logged, not
                    // thrown.
                    lock (SyncLocks.CacheLock) {
                        _contactPresenceChanged += value;
                        StateChangeEventBindCount++;
                        SetEnable(true);
                    }

                    (PresenceManager.Instance as PresencePollingManager).RegisterFormOwner(this.Contact, value.Target);
                }
                catch (Exception e)
                {
                    AppLog.Error(e.ToString());
                }
            }
            remove
            {
                AppLog.Debug("[PollingPresence] remove ContactPresenceChanged");
                try
                {
                    lock (SyncLocks.CacheLock) {
                        _contactPresenceChanged -= value;
                        // The bind count never goes below zero, even if a handler that was never
                        // added is removed.
                        if (StateChangeEventBindCount > 0)
                            StateChangeEventBindCount--;
                        SetEnable(false);
                    }

                    (PresenceManager.Instance as PresencePollingManager).UnregisterFormOwner(this.Contact, value.Target);
                }
                catch (Exception e)
                {
                    AppLog.Error(e.ToString());
                }
            }
        }

        /// <summary>
        /// Detaches every handler directly on the field, so the bind count and AloneRefCount stay
        /// as they were and the polling manager gets no unregister calls.
        /// </summary>
        internal void UnbindAllEvent()
        {
            if (_contactPresenceChanged != null)
            {
                foreach (var del in _contactPresenceChanged.GetInvocationList())
                {
                    _contactPresenceChanged -= (EventHandler<ContactPresenceChangedEventArgs>)del;
                }
            }
        }

        public void FirePresenceChanged()
        {
            if (_contactPresenceChanged != null)
                _contactPresenceChanged(this, new ContactPresenceChangedEventArgs(this.Contact));
        }

        public IContact Contact
        {
            get { return _contact; }
        }

        /// <summary>
        /// The enable argument is only logged. AloneRefCount is always copied from the current bind
        /// count under a monitor on this instance.
        /// </summary>
        public void SetEnable(bool enable)
        {
            AppLog.Debug("[PollingPresence] SetEnable()", new object[] { this.Contact.DisplayName, enable });
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                AloneRefCount = StateChangeEventBindCount;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(this);
            }
        }

        public IPresenceRequestCancellationToken GetPresence(Action callback)
        {
            return PresenceManager.Instance.GetPresence(this.Contact, callback);
        }

        /// <summary>
        /// Counts add calls minus remove calls, floored at zero; UnbindAllEvent does not reset it.
        /// </summary>
        private Int32 StateChangeEventBindCount { get; set; }

        public Int32 AloneRefCount { get; set; }

        public Dictionary<int, PollingPresenceRefCounter> OwnerRefCount
        {
            get { return _ownerRefCount; }
        }

        /// <summary>
        /// Copies the values before summing. An empty dictionary returns 0.
        /// </summary>
        public int SumOwnerRefCount
        {
            get
            {
                if (_ownerRefCount.Count == 0) 
                    return 0;
                var lst = _ownerRefCount.Values.ToList();
                return lst.Sum(r => r.RefCount);
            }
        }

        public PresencePollingPriority Priority { get; set; }

        public DateTime LastUpdatedTime { get; private set; }
        
        public void DumpPresenceState()
        {
            AppLog.Info("[PollingPresence] DumpPreseneceState: {0}, {1}, {2} -> {3}", this._tcpState.ToString(), this._mobileState.ToString(), this._squareState.ToString(), this.State.ToString());
        }
    }
}

/*
 * Tracks which owners (usually forms) need presence for which contacts, and keeps the per-contact
 * PollingPresence objects in two dictionaries. The collect dictionary holds contacts that some
 * owner has enabled or registered for. The alone dictionary holds contacts that were only asked
 * for through one-off lookups or that lost their last owner. ContactCounter maps each contact to
 * its owners, and FormEventBindings maps each owner to its event handlers. The internal query
 * methods use both maps to decide which contacts to poll, and NotifyPresenceChanged groups updated
 * contacts by owner before raising events. All shared state changes under SyncLocks.StateLock.
 */
namespace Presence2
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;

    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.Manager;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.Utility;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;

    /// <summary>
    /// The code moves a contact between the collect and alone dictionaries rather than copying it.
    /// Because Dictionary.Add throws on a duplicate key, every path checks membership before it
    /// adds.
    /// </summary>
    internal class PresencePollingManager : IPresenceManager
    {
        #region Fields and Constructors

        /// <summary>
        /// Created and started only when ApplicationConfigFlag.PresenceDebugEnable is set;
        /// otherwise it stays null.
        /// </summary>
        private Thread _presenceDebugThread = null;

        /// <summary>
        /// PollingCollectManager.
        /// </summary>
        private PollingScheduler _pollingCollectManager;

        /// <summary>
        ///   Form
        /// </summary>
        private readonly Dictionary<object, List<EventHandler<FormPresenceChangedEventArgs>>> _formEventBindings =
            new Dictionary<object, List<EventHandler<FormPresenceChangedEventArgs>>>();

        /// <summary>
        ///   binded
        /// </summary>
        private readonly ConcurrentDictionary<IContact, List<object>> _contactCounter =
            new ConcurrentDictionary<IContact, List<object>>();

        /// <summary>
        ///   aloneCandidatePollingContacts
        /// </summary>
        private readonly Dictionary<IContact, PollingPresence> _aloneCandidatePollingContacts =
            new Dictionary<IContact, PollingPresence>();

        /// <summary>
        ///   collectCandidatePollingContacts
        /// </summary>
        private readonly Dictionary<IContact, PollingPresence> _collectCandidatePollingContacts =
            new Dictionary<IContact, PollingPresence>();

        public PresencePollingManager()
        {
            if (this._pollingCollectManager == null)
            {
                // The scheduler must exist before Initialize runs, because Initialize calls Start
                // on it.
                this._pollingCollectManager =
                    new PollingScheduler(PresencePolicy.PresenceAutoRefreshInterval);
            }

            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// PresenceDebugThread
        /// </summary>
        private Thread PresenceDebugThread
        {
            get
            {
                return this._presenceDebugThread;
            }

            set
            {
                this._presenceDebugThread = value;
            }
        }

        private Dictionary<object, List<EventHandler<FormPresenceChangedEventArgs>>>
            FormEventBindings
        {
            get
            {
                return this._formEventBindings;
            }
        }

        /// <summary>
        ///   Form이 발생하는 이벤트
        /// </summary>
        public event EventHandler<FormPresenceChangedEventArgs>
            FormPresenceChanged
        {
            add
            {
                // Handlers are appended without a Contains check. If the same delegate is added
                // twice, it is stored twice and invoked twice per notification.
                AppLog.Debug(@"FormPresenceChanged before lock!");

                // StateLock is a Monitor lock and therefore reentrant. A handler added while this
                // thread already holds the lock does not deadlock.
                lock (SyncLocks.StateLock)
                {
                    try
                    {
                        if (FormEventBindings.ContainsKey(value.Target))
                        {
                            if (FormEventBindings[value.Target] != null)
                            {
                                FormEventBindings[value.Target].Add(value);
                            }
                            else
                            {
                                // A key whose list became null is given a fresh list, so a later
                                // remove finds a list to work on.
                                FormEventBindings[value.Target] =
                                    new List<EventHandler<FormPresenceChangedEventArgs>>
                                        {
                                           value 
                                        };
                            }
                        }
                        else
                        {
                            FormEventBindings.Add(
                                value.Target, 
                                new List<EventHandler<FormPresenceChangedEventArgs>>
                                    { value });
                        }
                    }
                    catch (Exception e)
                    {
                        AppLog.Error(e.ToString());
                    }
                }
            }

            remove
            {
                // RemoveAll with == removes every equal delegate. A handler added twice is
                // therefore fully removed by a single unsubscribe.
                AppLog.Debug(@"GlobalPresenceChanged before Lock!");
                lock (SyncLocks.StateLock)
                {
                    try
                    {
                        if (FormEventBindings.ContainsKey(value.Target))
                        {
                            if (FormEventBindings[value.Target] != null)
                            {
                                FormEventBindings[value.Target].RemoveAll(
                                    delegate(EventHandler<FormPresenceChangedEventArgs> item) { return value == item; });

                                // When an owner has no handlers left, DecrementFormCounter
                                // detaches it from every contact and releases one reference per
                                // contact. Only after that is the owner's binding entry dropped.
                                if (FormEventBindings[value.Target].Count == 0)
                                {
                                    this.DecrementFormCounter(value.Target);
                                    FormEventBindings.Remove(value.Target);
                                }
                            }
                            else
                            {
                                this.DecrementFormCounter(value.Target);
                                FormEventBindings.Remove(value.Target);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        AppLog.Error(e.ToString());
                    }
                }
            }
        }

        /// <summary>
        ///   binded
        /// </summary>
        private ConcurrentDictionary<IContact, List<object>> ContactCounter
        {
            get
            {
                return this._contactCounter;
            }
        }

        /// <summary>
        ///   aloneCandidatePollingContacts
        /// </summary>
        private Dictionary<IContact, PollingPresence> AloneCandidatePollingContacts
        {
            get
            {
                return this._aloneCandidatePollingContacts;
            }
        }

        /// <summary>
        ///   collectCandidatePollingContacts
        /// </summary>
        private Dictionary<IContact, PollingPresence> CollectCandidatePollingContacts
        {
            get
            {
                return this._collectCandidatePollingContacts;
            }
        }

        /// <summary>
        /// PollingCollectManager.
        /// </summary>
        private PollingScheduler PollingCollectManager
        {
            get
            {
                return this._pollingCollectManager;
            }

            set
            {
                this._pollingCollectManager = value;
            }
        }

        #endregion

        #region Implemented Interface Members

        /// <summary>
        ///   초기화
        /// </summary>
        public void Initialize()
        {
            // Initialize is public and may run again. The null check prevents a second thread from
            // being created, and the IsAlive check prevents Start on a thread that is already
            // running.
            if (ApplicationConfigFlag.PresenceDebugEnable)
            {
                if (this.PresenceDebugThread == null)
                {
                    this.PresenceDebugThread =
                        new Thread(DebugPresenceCounterThreadFunc);

                    this.PresenceDebugThread.IsBackground = true;
                }
                if (!this.PresenceDebugThread.IsAlive)
                {
                    this.PresenceDebugThread.Start();
                }
            }

            this.PollingCollectManager.Start();
        }

        /// <summary>
        ///   연락처 필요로 했던 Presence 상태 조회(Off)
        /// </summary>
        /// <param name = "owner">필요로 하는 객체(form)</param>
        /// <param name = "contact">Form에서 필요로 하는 contact</param>
        /// <param name = "enable">true : 사용 가능 , false : 사용 불가능</param>
        /// <returns>IContact</returns>
        public IContact SetEnable(object owner, IContact contact, bool enable)
        {
            // ProtectedSetEnable expects its caller to hold StateLock; this overload provides it.
            lock (SyncLocks.StateLock)
            {
                return this.ProtectedSetEnable(owner, contact, enable);
            }
        }

        /// <summary>
        ///   연락처 필요로 했던 Presence 상태 조회(Off)
        /// </summary>
        /// <param name = "owner">Form</param>
        /// <param name = "contacts">Form에서 필요로 하는 contact list</param>
        /// <param name = "enable">true : 사용 가능 , false : 사용 불가능</param>
        /// <returns>IContacts</returns>
        public List<IContact> SetEnable(object owner, List<IContact> contacts, bool enable)
        {
            // The whole list is processed under one lock, so no other thread sees a half-applied
            // batch. Null entries are logged and skipped, and the method returns the same list
            // instance it was given.
            lock (SyncLocks.StateLock)
            {
                foreach (IContact contact in contacts)
                {
                    this.ProtectedSetEnable(owner, contact, enable);
                }
            }

            return contacts;
        }
        
        /// <summary>
        ///   연락처 필요로 했던 Presence 상태 조회(Off)
        /// </summary>
        /// <param name = "owner">필요로 하는 객체(form)</param>
        /// <param name = "contact">Form에서 필요로 하는 contact</param>
        /// <param name = "enable">true : 사용 가능 , false : 사용 불가능</param>
        /// <returns>IContact</returns>
        private IContact ProtectedSetEnable(object owner, IContact contact, bool enable)
        {
            // A null contact is rejected before any dictionary is touched, because Dictionary
            // lookups throw on a null key.
            if (contact == null)
            {
                AppLog.Debug("Invalid null contact! enable:{0}", enable);
                return null;
            }

            AppLog.Debug("contact:{0}, enable:{1}", contact.DisplayName, enable);

            PollingPresence pollingPresence = null;

            // A contact can be in one of three states. If it is already in the collect dictionary,
            // it is used as is. If it is in the alone dictionary, it is promoted with its counts
            // and priority kept. Otherwise it is new: it is added to the collect dictionary and
            // flagged for a high-priority poll.
            if (this.CollectCandidatePollingContacts.ContainsKey(contact))
            {
                pollingPresence = this.CollectCandidatePollingContacts[contact];
            }
            else if (this.AloneCandidatePollingContacts.ContainsKey(contact))
            {
                pollingPresence = this.AloneCandidatePollingContacts[contact];
                
                // RemovePollingTarget moves the entry into the collect dictionary. Without this
                // move, the contact would stay in the alone dictionary even though an owner now
                // needs it.
                this.RemovePollingTarget(contact);
            }
            else
            {
                // SquarePresence must be a PollingPresence here. The cast result is stored as is,
                // and the Priority assignment below dereferences it.
                pollingPresence = contact.SquarePresence as PollingPresence;

                this.CollectCandidatePollingContacts.Add(contact, pollingPresence);
                pollingPresence.Priority = PresencePollingPriority.HighPriority;

                // The contact's HighPriority flag is what GetHighPriorityStaleContacts looks for.
                // Once that method returns the contact, it resets the flag to NormalInterval.
                this.PollingCollectManager.RequestHighPriorityPoll();
            }

            // The owner is recorded in ContactCounter on both enable and disable calls. A disable
            // call for a contact this owner never enabled still registers the owner, and because
            // no ref counter exists, nothing removes it again.
            if (!this.ContactCounter.ContainsKey(contact))
            {
                this.ContactCounter.TryAdd(contact, new List<object>());
            }

            if (!this.ContactCounter[contact].Contains(owner))
            {
                this.ContactCounter[contact].Add(owner);
            }

            if (enable)
            {
                // Reference counts are keyed by owner.GetHashCode(), not by the owner object, so
                // two owners with equal hash codes share one counter. Worked example: enabling a
                // contact twice from the same form gives RefCount 2; one disable leaves 1, and the
                // contact stays in the collect dictionary.
                if (!pollingPresence.OwnerRefCount.ContainsKey(owner.GetHashCode()))
                {
                    pollingPresence.OwnerRefCount.Add(
                        owner.GetHashCode(), 
                        new PollingPresenceRefCounter(owner.GetHashCode(), 1));
                }
                else
                {
                    PollingPresenceRefCounter refCounter = pollingPresence.OwnerRefCount[owner.GetHashCode()];
                    // A null counter stored under this hash is skipped instead of being
                    // dereferenced.
                    refCounter?.Increment();
                }
            }
            else
            {
                if (pollingPresence.OwnerRefCount.ContainsKey(owner.GetHashCode()))
                {
                    PollingPresenceRefCounter refCounter = pollingPresence.OwnerRefCount[owner.GetHashCode()];
                    refCounter.Decrement();

                    // At zero, the owner's counter is dropped. The owner stays in ContactCounter
                    // while it still has event bindings, so notifications still reach it. If no
                    // owner remains, the contact is demoted before its ContactCounter entry is
                    // removed. That order matters: RemoveCollectPollingTarget checks
                    // ContactCounter and does nothing once the entry is gone.
                    if (refCounter.RefCount == 0)
                    {
                        pollingPresence.OwnerRefCount.Remove(owner.GetHashCode());

                        if (!this.FormEventBindings.ContainsKey(owner))
                        {
                            this.ContactCounter[contact].Remove(owner);
                        }

                        if (this.ContactCounter[contact].Count == 0)
                        {
                            this.RemoveCollectPollingTarget(contact);

                            List<object> temp;
                            this.ContactCounter.TryRemove(contact, out temp);
                        }
                    }
                }
            }

            return contact;
        }

        /// <summary>
        /// 요청하지만 콜백은 가끔만 불릴수 있다. (알람이 되는 시간 이내에 필요로 하는 객체가 없어진다면 콜백이 불려지지 않는다.
        /// </summary>
        /// <param name = "contact">조회 요청 contact</param>
        /// <param name = "callback">조회 결과를 전달해주는 함수</param>
        /// <returns> Presence 요청 취소 토큰</returns>
        public IPresenceRequestCancellationToken GetPresence(
            IContact contact, 
            Action callback)
        {
            // The token is returned so the caller can cancel it; GetContactsNeedingRequest skips
            // any token whose IsCancelled is true. The result of EnqueueRequest is not used.
            List<ContactPresenter> presenceCancellationTokens = new List<ContactPresenter>();
            presenceCancellationTokens.Add(new ContactPresenter { Contact = contact });

            PresenceRequestToken request = new PresenceRequestToken
                                              {
                                                  RequestList =
                                                      presenceCancellationTokens,
                                                  Callback =
                                                      callback 
                                              };

            var result =
                this.PollingCollectManager.EnqueueRequest(request);
            return request;
        }

        /// <summary>
        /// 요청하지만 콜백은 가끔만 불릴수 있다. (알람이 되는 시간 이내에 필요로 하는 객체가 없어진다면 콜백이 불려지지 않는다.
        /// </summary>
        /// <param name = "contacts">조회 요청 contact list</param>
        /// <param name = "callback">조회 결과를 전달해주는 함수</param>
        /// <returns> Presence 요청 취소 토큰</returns>
        public IPresenceRequestCancellationToken GetPresence(
            List<IContact> contacts, 
            Action callback)
        {
            // One ContactPresenter is created per list entry, and duplicates are kept.
            // GetContactsNeedingRequest collapses repeated contacts when it builds the list to
            // poll.
            List<ContactPresenter> presenceCancellationTokens =
                new List<ContactPresenter>();
            foreach (IContact contact in contacts)
            {
                presenceCancellationTokens.Add(
                    new ContactPresenter { Contact = contact });
            }

            PresenceRequestToken request = new PresenceRequestToken
                                              {
                                                  RequestList =
                                                      presenceCancellationTokens,
                                                  Callback =
                                                      callback 
                                              };

            this.PollingCollectManager.EnqueueRequest(request);

            return request;
        }

        /// <summary>
        /// 대상 리스트를 확인하고, 폴링 시간 에월 따라 요청해야 할 대상과, 요청하지 않는 대상을 구분하여, 폴링 정책에 따라서, 요청 한다
        /// </summary>
        /// <param name = "contacts">필요로 하는 contact list</param>
        /// <param name = "callback">queryPresence complete 함수</param>
        private List<ContactPresenter> DistinctRequestList(
            List<IContact> contacts, 
            Action callback)
        {
            // Each contact is classified against PresenceRefreshProhibitTimeFourth. A collect
            // contact updated within that window gets CallbackExecute; an older one gets
            // WorkingWithLongPolling. An alone contact updated within the window gets
            // CallbackExecute; otherwise it gets NeedRequest. A contact in neither dictionary is
            // added to the alone dictionary, then marked NeedRequest.
            List<ContactPresenter> needRequestContacts = new List<ContactPresenter>();

            lock (SyncLocks.StateLock)
            {
                foreach (IContact contact in contacts)
                {
                    bool existPollingList = 
                        false;
                    bool isLongPollingWell = 
                        false;
                    if (this.CollectCandidatePollingContacts.ContainsKey(contact))
                    {
                        PollingPresence presence = this.CollectCandidatePollingContacts[contact];
                        // DateTime.Now is local time, so LastUpdatedTime must also be recorded in
                        // local time for this difference to be meaningful.
                        TimeSpan span = DateTime.Now - presence.LastUpdatedTime;

                        if (span.TotalMilliseconds < PresencePolicy.PresenceRefreshProhibitTimeFourth)
                        {
                            needRequestContacts.Add(new ContactPresenter { SelectedContactInfo = LongPollingState.CallbackExecute, Contact = contact });
                        }
                        else
                        {
                            needRequestContacts.Add(new ContactPresenter { SelectedContactInfo = LongPollingState.WorkingWithLongPolling, Contact = contact });
                        }
                    }
                    else
                    {
                        if (this.AloneCandidatePollingContacts.ContainsKey(contact))
                        {
                            PollingPresence presence = this.AloneCandidatePollingContacts[contact];

                            if ((DateTime.Now - presence.LastUpdatedTime).TotalMilliseconds < PresencePolicy.PresenceRefreshProhibitTimeFourth)
                            {
                                needRequestContacts.Add(new ContactPresenter { SelectedContactInfo = LongPollingState.CallbackExecute, Contact = contact });
                                continue;
                            }
                            // A stale alone contact sets this flag so the Add below is skipped.
                            // The contact is already a key there, and adding it again would throw.
                            isLongPollingWell = true;
                        }

                        if (!isLongPollingWell && !existPollingList)
                        {
                            this.AloneCandidatePollingContacts.Add(contact, contact.SquarePresence as PollingPresence);
                        }
                        needRequestContacts.Add(new ContactPresenter { SelectedContactInfo = LongPollingState.NeedRequest, Contact = contact });
                    }
                }
            }

            return needRequestContacts;
        }

        /// <summary>
        ///   연락처 필요로 했던 Presence 상태 조회(Off)
        /// </summary>
        /// <param name = "requestId">Request ID</param>
        private void DecrementFormCounter(object requestId)
        {
            // The keys are copied first so that removals inside ProtectedDeleteSetFormCounter do
            // not change which contacts this loop visits.
            lock (SyncLocks.StateLock)
            {
                List<IContact> looping = new List<IContact>(this.ContactCounter.Keys);
            
                foreach (IContact keys in looping)
                {
                    if (this.ContactCounter[keys].Contains(requestId))
                    {
                        this.ProtectedDeleteSetFormCounter(requestId, keys);
                    }
                }
            }
        }

        /// <summary>
        ///   연락처 필요로 했던 Presence 상태 해제(Off)
        /// </summary>
        /// <param name = "requestId">Request ID</param>
        /// <param name = "contact">Form에서 필요로 하는 contact</param>
        private void ProtectedDeleteSetFormCounter(
            object requestId, 
            IContact contact)
        {
            // Each call removes the owner from the contact's list but decrements its ref counter
            // only once. Worked example: a form that enabled a contact three times drops from
            // RefCount 3 to 2, so its counter entry stays on the presence even though the form is
            // no longer listed as an owner.
            if (this.ContactCounter.ContainsKey(contact))
            {
                 this.ContactCounter[contact].Remove(requestId);
                 PollingPresence presence = contact.SquarePresence as PollingPresence;

                if (presence.OwnerRefCount.ContainsKey(requestId.GetHashCode()))
                {
                    PollingPresenceRefCounter refCounter = presence.OwnerRefCount[requestId.GetHashCode()];
                    refCounter.Decrement();
                    
                    if (refCounter.RefCount == 0)
                    {
                        presence.OwnerRefCount.Remove(requestId.GetHashCode());
                    }
                }

                // alone polling 대상이라면, Detach 처리
                if (this.ContactCounter[contact].Count == 0)
                {
                    // The demotion must run before TryRemove, for the same reason as in
                    // ProtectedSetEnable: the guard in RemoveCollectPollingTarget checks
                    // ContactCounter.
                    this.RemoveCollectPollingTarget(contact);

                    List<object> temp;
                    this.ContactCounter.TryRemove(contact, out temp);
                }
            }
        }

        /// <summary>
        /// Move To AloneCandidatePollingContacts
        /// </summary>
        /// <param name="contact">contact</param>
        private void RemoveCollectPollingTarget(IContact contact)
        {
            // The guard tests ContactCounter, not the collect dictionary. Callers must therefore
            // demote before removing the ContactCounter entry. The contact must also be in the
            // collect dictionary and absent from the alone one, or the indexer or Add throws.
            if (this.ContactCounter.ContainsKey(contact))
            {
                PollingPresence pollingPresence = this.CollectCandidatePollingContacts[contact];
                // AloneRefCount is reset so the contact enters the alone dictionary with no alone
                // references of its own. The visibility and staleness queries then treat it as
                // referenced only if owner counts remain.
                pollingPresence.AloneRefCount = 0;
                this.AloneCandidatePollingContacts.Add(contact, pollingPresence);
                this.CollectCandidatePollingContacts.Remove(contact);
            }
        }

        /// <summary>
        /// Move To CollectCandidatePollingContacts
        /// </summary>
        /// <param name="contact">contact</param>
        private void RemovePollingTarget(IContact contact)
        {
            // The reverse move, from alone to collect. Priority and counts travel with the
            // presence object unchanged. Callers reach this only when the contact is not already
            // in the collect dictionary, where Add would throw.
            if (this.AloneCandidatePollingContacts.ContainsKey(contact))
            {
                PollingPresence presence = this.AloneCandidatePollingContacts[contact];
                bool removeResult = this.AloneCandidatePollingContacts.Remove(contact);

                this.CollectCandidatePollingContacts.Add(contact, presence);
            }
        }
        #endregion

        /// <summary>
        ///   amount가 0보다 큰 경우는 Form이 유효한것으로 판단 해야 할 때를
        /// </summary>
        /// <param name = "item">아이템</param>
        /// <returns>유효성 여부</returns>
        private bool DeterminNotUnderControl(PollingPresence item)
        {
            // Returns false when the presence has no owner or alone references at all. If
            // references exist but no owner list is registered, it returns true. Otherwise at
            // least one owner with a positive counter must be a visible Form. Worked example: one
            // form with counter 1 that is hidden gives false; the same form shown gives true.
            // Owners that are not Forms never make it true.
            if (item.SumOwnerRefCount > 0 || item.AloneRefCount > 0)
            {
                bool ret = true;
                if (this.ContactCounter.ContainsKey(item.Contact))
                {
                    ret = false;

                    List<int> ownerHashCodes = new List<int>();
                    foreach (int key in item.OwnerRefCount.Keys)
                    {
                        if (item.OwnerRefCount[key].RefCount > 0)
                        {
                            ownerHashCodes.Add(key);
                        }
                    }

                    // Owners are matched to counters only by hash code, the same key
                    // ProtectedSetEnable used when it stored them.
                    List<object> ownerList =
                        this.ContactCounter[item.Contact].Where(candidate =>
                                        ownerHashCodes.Contains(candidate.GetHashCode())).ToList();

                    foreach (var owner in ownerList)
                    {
                        var form = owner as System.Windows.Forms.Form;
                        if (form != null)
                        {
                            var owner2 = form;
                            if (owner2.Visible)
                            {
                                ret = true;
                                break;
                            }
                        }
                    }
                }

                return ret;
            }
            else
            {
                return false;
            }
        }

        #region Public methods

        /// <summary>
        /// Collect polling targets that are still needed
        /// </summary>
        /// <returns>candidate all contacts</returns>
        internal List<IContact> GetVisibleContacts()
        {
            List<IContact> list = new List<IContact>();

            lock (SyncLocks.StateLock)
            {
                // The Contains check skips any contact already added through another entry whose
                // presence reports the same Contact.
                foreach (var item in this.CollectCandidatePollingContacts.Values)
                {
                    if (list.Contains(item.Contact))
                    {
                        continue;
                    }

                    if (DeterminNotUnderControl(item))
                    {
                        list.Add(item.Contact);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Get All List
        /// </summary>
        /// <returns>contact list timeout</returns>
        internal List<IContact> GetStaleVisibleContacts()
        {
            List<IContact> list = new List<IContact>();
            
            lock (SyncLocks.StateLock)
            {
                // A single timestamp is taken so every entry in this pass is compared against the
                // same instant.
                DateTime nowTime = DateTime.Now;
                foreach (var item in this.CollectCandidatePollingContacts.Values)
                {
                    if (list.Contains(item.Contact))
                    {
                        continue;
                    }

                    if (DeterminNotUnderControl(item))
                    {
                        if ((nowTime - item.LastUpdatedTime).TotalMilliseconds > PresencePolicy.PresenceRefreshProhibitTimeFourth)
                        {
                            list.Add(item.Contact);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Get All List with RequestId
        /// </summary>
        /// <param name="requestId">Query Id</param>
        /// <returns>contact list timeout</returns>
        internal List<IContact> GetStaleContactsForOwner(object requestId)
        {
            List<IContact> list = new List<IContact>();

            lock (SyncLocks.StateLock)
            {
                DateTime nowTime = DateTime.Now;
                foreach (var item in this.CollectCandidatePollingContacts.Values)
                {
                    if (list.Contains(item.Contact))
                    {
                        continue;
                    }

                    // An entry qualifies only when requestId is a listed owner, holds a counter
                    // above zero, and the presence is older than the Fourth threshold. Unlike
                    // GetStaleVisibleContacts, form visibility is not checked here.
                    if (this.ContactCounter.ContainsKey(item.Contact))
                    {
                        if (this.ContactCounter[item.Contact].Contains(requestId))
                        {
                            if (item.OwnerRefCount.ContainsKey(requestId.GetHashCode()))
                            {
                                if (item.OwnerRefCount[requestId.GetHashCode()].RefCount > 0)
                                {
                                    if ((nowTime - item.LastUpdatedTime).TotalMilliseconds > PresencePolicy.PresenceRefreshProhibitTimeFourth)
                                    {
                                        list.Add(item.Contact);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        ///   시나리오에 따른 정상적으로 해야 할 항목
        /// </summary>
        /// <returns>IContact List</returns>
        internal List<IContact> GetHighPriorityStaleContacts()
        {
            List<IContact> resultList = new List<IContact>();

            lock (SyncLocks.StateLock)
            {
                DateTime now = DateTime.Now;
                foreach (PollingPresence presence in this.CollectCandidatePollingContacts.Values)
                {
                    if (resultList.Contains(presence.Contact))
                    {
                        continue;
                    }

                    // Each HighPriority contact is returned once, when it has references and has
                    // become stale, and is then demoted to NormalInterval. A HighPriority contact
                    // that is still fresh keeps the flag and is considered again on a later call.
                    if (presence.Priority == PresencePollingPriority.HighPriority)
                    {
                        if (presence.SumOwnerRefCount > 0 || presence.AloneRefCount > 0)
                        {
                            if ((now - presence.LastUpdatedTime).TotalMilliseconds > PresencePolicy.PresenceRefreshProhibitTimeFourth)
                            {
                                resultList.Add(presence.Contact);
                                presence.Priority = PresencePollingPriority.NormalInterval;
                            }
                        }
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        ///   Candidate Loop
        /// </summary>
        /// <param name = "requestList">자기가 필요로 하는 콜백 리스트</param>
        internal List<IContact> GetContactsNeedingRequest(List<PresenceRequestToken> requestList, DateTime scheduleTimeout)
        {
            List<IContact> requestPresenceContacts = new List<IContact>();

            lock (SyncLocks.StateLock)
            {
                DateTime now = DateTime.Now;
                // Every presenter in every live token gets its SelectedContactInfo set here. The
                // returned list holds each contact to poll only once.
                foreach (PresenceRequestToken info in requestList)// CancellationToken 에서 필요로 하는 사람들을, 조회해서 중복된 항목을 삭제시킨다.
                {
                    if (info.IsCancelled == true) { continue; }

                    foreach (ContactPresenter cancellationToken in info.RequestList)// CancellationToken ->
                    {
                        IContact requestContact = cancellationToken.Contact; // 필요한 contacts
                        PollingPresence presence = requestContact.SquarePresence as PollingPresence;

                        bool existPollingList = false;
                        bool isLongPollingWell = false;

                        if (this.CollectCandidatePollingContacts.ContainsKey(requestContact))
                        {
                            TimeSpan span = now - presence.LastUpdatedTime;
                            // The collect branch uses > against the Fifth threshold while the
                            // alone branch uses <. A contact exactly at the threshold therefore
                            // gets CallbackExecute in the collect branch and NeedRequest in the
                            // alone branch.
                            if (span.TotalMilliseconds > PresencePolicy.PresenceRefreshProhibitTimeFifth)
                            {
                                // 시간 타임 가용
                                if (!requestPresenceContacts.Contains(requestContact))
                                {
                                    cancellationToken.SelectedContactInfo = LongPollingState.NeedRequest;
                                    requestPresenceContacts.Add(requestContact);
                                }
                            }
                            else
                            {
                                // 필요로하는 객체는 있으나, 시간이 필요 이하
                                cancellationToken.SelectedContactInfo = LongPollingState.CallbackExecute;
                            }
                        }
                        else
                        {
                            if (this.AloneCandidatePollingContacts.ContainsKey(requestContact))
                            {
                                if ((now - presence.LastUpdatedTime).TotalMilliseconds < PresencePolicy.PresenceRefreshProhibitTimeFifth)
                                {
                                    cancellationToken.SelectedContactInfo = LongPollingState.CallbackExecute;
                                    continue;
                                }
                                // A stale alone contact sets this flag so the Add below is
                                // skipped; only a contact found in neither dictionary is added to
                                // the alone one.
                                isLongPollingWell = true;
                            }

                            if (!isLongPollingWell && !existPollingList)
                            {
                                this.AloneCandidatePollingContacts.Add(
                                    requestContact, 
                                    requestContact.SquarePresence as
                                    PollingPresence);
                            }
                            if (!requestPresenceContacts.Contains(requestContact))
                            {
                                cancellationToken.SelectedContactInfo = LongPollingState.NeedRequest;
                                requestPresenceContacts.Add(requestContact);
                            }
                        }
                    }
                }
            }

            return requestPresenceContacts;
        }

        /// <summary>
        ///   시나리오에 따른 정상적으로 해야 할 항목
        /// </summary>
        /// <param name = "contacts">전체 정상적인 contacts</param>
        /// <returns>IContact List</returns>
        internal List<IContact> GetExpiredContacts(List<IContact> contacts)
        {
            // Filters the given contacts down to those in the collect dictionary that have
            // references and are older than the Fourth threshold. No duplicate check is made, so a
            // contact listed twice in the input is returned twice.
            List<IContact> resultList = new List<IContact>();
            PollingPresence presence;

            lock (SyncLocks.StateLock)
            {
                DateTime now = DateTime.Now;
                foreach (IContact requestContact in contacts)
                {
                    presence = requestContact.SquarePresence as PollingPresence;
                        
                    if (this.CollectCandidatePollingContacts.ContainsKey(requestContact))
                    {
                        if (presence.SumOwnerRefCount > 0 || presence.AloneRefCount > 0)
                        {
                            if ((now - presence.LastUpdatedTime).TotalMilliseconds > PresencePolicy.PresenceRefreshProhibitTimeFourth)
                            {
                                resultList.Add(presence.Contact);
                            }
                        }
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// Looks for a different collect key with the same Uri. The != comparison on the interface
        /// type compares references, so the passed contact itself is never returned. Returns the
        /// first match found, or null if there is none.
        /// </summary>
        internal IContact FindContactByUri(IContact contact)
        {
            List<IContact> list = new List<IContact>(this.CollectCandidatePollingContacts.Keys);

            foreach (IContact item in list)
            {
                if (item.Uri == contact.Uri && item != contact)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        ///   Fire Event
        /// </summary>
        /// <param name = "localContacts">업데이트된 Contacts 리스트</param>
        internal void NotifyPresenceChanged(List<IContact> localContacts)
        {
            // Phase one maps each owner to the updated contacts it cares about. Contacts that have
            // no entry in ContactCounter reach no owner, but they still get FirePresenceChanged in
            // phase three.
            Dictionary<object, List<IContact>> changeMap =
                new Dictionary<object, List<IContact>>();

            // id에 따른 post단위로 (form)
            foreach (IContact contact in localContacts)
            {
                if (this.ContactCounter.ContainsKey(contact))
                {
                    var patientCheck = false;
                    int patientCount = 5;
                    do
                    {
                        patientCheck = false;

                        // This loop runs without StateLock, so another thread may change the owner
                        // list mid-enumeration, and List enumeration then throws. Any exception
                        // triggers a retry after 10 ms. Because the countdown tests the value
                        // before decrementing, from 5 down to 0, up to six failures are absorbed
                        // before the contact is logged and given up on.
                        try
                        {
                            foreach (object item in this.ContactCounter[contact])
                            {
                                if (!changeMap.ContainsKey(item))
                                {
                                    changeMap.Add(item, new List<IContact>());
                                }

                                changeMap[item].Add(contact);
                            }
                        }
                        catch (Exception)
                        {
                            patientCheck = true;
                            Thread.Sleep(10);
                            if (patientCount-- <= 0)
                            {
                                patientCheck = false;
                                AppLog.Info("Warring! ContactCounter[contact] is invalid statement.[{0}]", (contact as Contact)._userID);
                            }
                        }
                    }
                    while (patientCheck);
                }
            }

            // PresenceChanged
            foreach (object localObject in changeMap.Keys)
            {
                // Handlers are copied under the lock and invoked outside it. A handler that
                // subscribes or unsubscribes therefore does not alter the list being walked, and
                // StateLock is not held while the handlers run.
                List<EventHandler<FormPresenceChangedEventArgs>> handlers = null;
                lock (SyncLocks.StateLock)
                {
                    if (this.FormEventBindings.ContainsKey(localObject) && this.FormEventBindings[localObject] != null)
                    {
                        handlers = new List<EventHandler<FormPresenceChangedEventArgs>>(this.FormEventBindings[localObject]);
                    }
                }

                if (handlers != null)
                {
                    foreach (EventHandler<FormPresenceChangedEventArgs> eventDelegate in handlers)
                    {
                        // Each handler receives this manager as sender and event args holding only
                        // that owner's contacts. The value returned by CrossInvoke is not used.
                        object invokeTargetRetObj = DelegateExpansion.CrossInvoke(
                            eventDelegate, 
                            this, 
                            new FormPresenceChangedEventArgs(changeMap[localObject]), false);
                    }
                }
            }

            // Each contact's own presence event fires here, with a 10 ms pause after every 20
            // contacts. Worked example: with 45 contacts, the pause happens before the 21st and
            // before the 41st, so there are two pauses.
            int countJump = 0;
            foreach (IContact contact in localContacts)
            {
                if (countJump >= 20)
                {
                    Thread.Sleep(10);
                    countJump = 0;
                }

                PollingPresence pPresence = contact.SquarePresence as PollingPresence;
                pPresence.FirePresenceChanged();
                countJump++;
            }
        }

        internal void RegisterFormOwner(IContact contact, object requestId)
        {
            // A control is registered through the Form that contains it, so all controls on one
            // form count as a single owner. A control not yet placed on a form registers no owner.
            // A non-control owner is only logged. In both cases the contact is still placed in the
            // collect dictionary below.
            if (requestId is System.Windows.Forms.Control)
            {
                AppLog.Debug("ProtectedAssignContactCounter : Control");

                var control = requestId as System.Windows.Forms.Control;
                System.Windows.Forms.Form form = control.FindForm();
                if (form != null)
                {
                    lock (SyncLocks.StateLock)
                    {
                        if (!this.ContactCounter.ContainsKey(contact))
                        {
                            this.ContactCounter.TryAdd(contact, new List<object>());
                        }

                        if (!this.ContactCounter[contact].Contains(form))
                        {
                            this.ContactCounter[contact].Add(form);
                        }
                    }
                }
            }
            else
            {
                AppLog.Warn("ProtectedAssignContactCounter: is not Control");
            }

            bool isUpdateOn = false;
            lock (SyncLocks.StateLock)
            {
                // Only a contact that is new to both dictionaries is flagged HighPriority and
                // triggers an immediate poll request. A contact promoted from the alone dictionary
                // keeps its existing priority and triggers no request.
                if (!this.CollectCandidatePollingContacts.ContainsKey(contact))
                {
                    if (this.AloneCandidatePollingContacts.ContainsKey(contact))
                    {
                        this.RemovePollingTarget(contact);
                    }
                    else
                    {
                        PollingPresence presence = contact.SquarePresence as PollingPresence;
                        presence.Priority = PresencePollingPriority.HighPriority;
                        this.CollectCandidatePollingContacts.Add(
                            contact, 
                            presence);

                        isUpdateOn = true;
                    }
                }
            }

            if (isUpdateOn)
            {
                // The scheduler is called after the lock is released, so StateLock is not held
                // during the request.
                this.PollingCollectManager.RequestHighPriorityPoll();
            }
        }

        internal void UnregisterFormOwner(IContact contact, object requestId)
        {
            if (requestId is System.Windows.Forms.Control)
            {
                AppLog.Debug("ReleaseContactCounter: Control");

                var control = requestId as System.Windows.Forms.Control;
                System.Windows.Forms.Form form = control.FindForm();
                // The form stays an owner while another of its controls still handles the presence.
                Delegate[] handlers = (contact.SquarePresence as PollingPresence)?.GetContactPresenceChangedInvocationList();
                if (form != null && (handlers == null || !handlers.Any(h => (h.Target as System.Windows.Forms.Control)?.FindForm() == form)))
                {
                    lock (SyncLocks.StateLock)
                    {
                        if (this.ContactCounter.ContainsKey(contact))
                        {
                            // When the form is the contact's last owner, the contact is demoted
                            // before its ContactCounter entry is removed, which keeps the guard in
                            // RemoveCollectPollingTarget satisfied.
                            bool containsTarget = this.ContactCounter[contact].Remove(form);
                            if (this.ContactCounter[contact].Count == 0)
                            {
                                this.RemoveCollectPollingTarget(contact);

                                List<object> temp;
                                this.ContactCounter.TryRemove(contact, out temp);
                            }
                        }
                    }
                }
            }
            else
            {
                AppLog.Warn("ProtectedReleaseContactCounter: is not Control");

                lock (SyncLocks.StateLock)
                {
                    // If the contact has no ContactCounter entry, the guard in
                    // RemoveCollectPollingTarget makes this call do nothing. The contact is
                    // demoted only when an entry exists with an empty owner list.
                    if (!this.ContactCounter.ContainsKey(contact) || this.ContactCounter[contact].Count == 0)
                    {
                        this.RemoveCollectPollingTarget(contact);
                    }
                }
            }
        }
        #endregion

        #region Sync Presence

        public void Sync()
        {
            // All three sync entry points only hand the request to the scheduler; no manager state
            // changes here.
            this.PollingCollectManager.RequestForceSync();
        }

        public void Sync(object owner)
        {
            this.PollingCollectManager.RequestForceSyncPartial(owner);
        }

        public void SyncPresence(List<IContact> contacts)
        {
            this.PollingCollectManager.RequestSyncPresence(contacts);
        }

        public void SetSelfPresenceState(SquarePresenceState squarePresenceState)
        {
            try
            {
                // The new state is set without updating the timestamp, and the presence state is
                // then recomputed. After that, owners of the self contact and its own subscribers
                // are notified through NotifyPresenceChanged.
                PollingPresence presence = SingletonLazy<SquareApiManager>.Instance.SelfContact.SquarePresence as PollingPresence;
                presence.SetPresenceStateWithoutTimeUpdate(squarePresenceState);
                presence.UpdatePresenceState();

                // Mobile, Leave and the enum's default value are logged with a state dump, but
                // they are still applied and broadcast.
                if (presence.State == PresenceState.Mobile ||
                    presence.State == default(PresenceState) ||
                    presence.State == PresenceState.Leave)
                {
                    AppLog.Warn("presence.State is {0}", presence.State.ToString());
                    presence.DumpPresenceState();
                }

                List<IContact> contactList = new List<IContact>();
                contactList.Add(SingletonLazy<SquareApiManager>.Instance.SelfContact);
                this.NotifyPresenceChanged(contactList);
            }
            catch (Exception e)
            {
                // Any failure, including a self presence that is not a PollingPresence, is logged
                // at Info level and not rethrown.
                AppLog.Info("SetPresenceState {0}", e.ToString());
            }
        }

        internal bool HasNoVisibleForms()
        {
            lock (SyncLocks.StateLock)
            {
                // Only Form owners with a created handle that are visible count. With no bindings
                // at all, or only non-Form owners, the result is true.
                foreach (object key in this.FormEventBindings.Keys)
                {
                    var form = key as System.Windows.Forms.Form;
                    if (form != null && form.IsHandleCreated && form.Visible)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Deviced methods

        /// <summary>
        ///   폴링에 대한 디버그 용 출력 메시지(간단한 버젼)
        /// </summary>
        private void DebugPresenceCounterThreadFunc()
        {
            // This loop never exits. As a background thread it does not keep the process alive,
            // and it writes a snapshot of both dictionaries and the owner lists to the debug log
            // every 3 seconds.
            while (true)
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine(@"=== Polling Counter Status [");

                builder.AppendLine(@"Local Attached Service:");
                builder.AppendLine(@"============================================");

                builder.AppendFormat(
                            @"-Account Counter:{0}", 
                            this.FormEventBindings.Keys.Count);
                int count = this.FormEventBindings.Keys.Count(key => !(key is System.Windows.Forms.Form));
                builder.AppendFormat(@", Form Counter:{0}", count);
                builder.AppendLine(@"Candidate Contacts Status:");

                builder.AppendFormat(
                            @"Total Contacts Counter:{0}", 
                            this.CollectCandidatePollingContacts.Keys.Count);
                builder.AppendLine();

                // The keys and each owner list are copied before formatting, so the log is built
                // from snapshots rather than the live collections.
                List<IContact> cloneList = new List<IContact>(this.ContactCounter.Keys);

                foreach (var contact in cloneList)
                {
                    if (this.ContactCounter.ContainsKey(contact))
                    {
                        var clone = new List<object>(this.ContactCounter[contact]);
                        builder.AppendFormat(
                            "Conatact[{0}] Counter Container : {1} ->", 
                            contact.DisplayName, 
                            clone.Count);
                        foreach (object tempObject in clone)
                        {
                            builder.Append(string.Format("[{0}]", tempObject.GetHashCode()));
                        }
                        builder.Append("<-");
                    }
                    else
                    {
                        builder.AppendFormat("");
                    }
                }

                builder.AppendLine(@"PeriodicPolling  Status: (단일 polling 목록)");

                builder.AppendFormat(
                            @"Total Periodic Polling Counter:{0} ->", 
                            this.CollectCandidatePollingContacts.Keys.Count);

                List<PollingPresence> presences = this.CollectCandidatePollingContacts.Values.ToList();
                int eventSum = 0;
                int periodicEventedCounter = 0;
                int periodicRefCounter = 0;
                int periodicRequestList = 0;
                foreach (object item in presences)
                {
                    var contactPresence = item as PollingPresence;
                    Delegate[] invs = contactPresence.GetContactPresenceChangedInvocationList();
                    if (invs != null)
                    {
                        eventSum += invs.Length;
                        if (invs.Length > 0)
                        {
                            builder.AppendFormat(
                            @"<{0}>, ", 
                            contactPresence.Contact.DisplayName);
                        }
                    }

                    // A collect entry with no alone or owner references is reported and then
                    // excluded from the counters below.
                    if (contactPresence.AloneRefCount <= 0 && contactPresence.SumOwnerRefCount == 0)
                    {
                        builder.AppendFormat(@"Failrue! Non Control. {0}<{1}:{2}>", contactPresence.Contact.DisplayName, contactPresence.AloneRefCount, contactPresence.SumOwnerRefCount);
                        continue;
                    }
                    var remainRefCount = contactPresence.OwnerRefCount.Values.ToList().Where(counter => counter.RefCount > 0).ToList();
                    int requestPollingRefCounter = remainRefCount.Count;

                    // alert 
                    int amount1 = 0;
                    // The number appended here counts owners that are visible Forms and still hold
                    // a positive counter, matched by hash code as in DeterminNotUnderControl.
                    var clone1 = new List<object>(this.ContactCounter[contactPresence.Contact]);
                    foreach (var item2 in clone1)
                    {
                        var equalCheck = (item2 as System.Windows.Forms.Form);
                        if (equalCheck != null && equalCheck.Visible)
                        {
                            if (remainRefCount.Any(
                                        counter => 
                                        counter.HashKey ==
                                        equalCheck.GetHashCode()))
                            {
                                amount1++;
                            }
                        }
                    }

                    builder.AppendFormat(
                                "->[<{0}> +Alert:(1:0, 1:N), -Alert:({2}, {3}), -Alert:(1:{1}), -Alert:(if hidden form!!!!!!! -> 0'{4}')] ", 
                                contactPresence.Contact.DisplayName, 
                                contactPresence.AloneRefCount, 
                                contactPresence.SumOwnerRefCount, 
                                requestPollingRefCounter, 
                                amount1);

                    periodicRefCounter++;
                    // A contact counts toward RequestList when any owner counter is positive or,
                    // failing that, when AloneRefCount is positive.
                    periodicRequestList += (requestPollingRefCounter > 0 ? 1 : ((contactPresence.AloneRefCount > 0) ? 1 : 0));
                    periodicEventedCounter += (amount1 > 0 ? 1 : 0);
                }

                builder.AppendFormat(@", +Event:{0}", eventSum);
                builder.AppendFormat(@", RefCount:{0}", periodicRefCounter);
                builder.AppendFormat(
                            @", RequestList:{0}", 
                            periodicRequestList);
                builder.AppendFormat(
                            @", EventedItem:{0}", 
                            periodicEventedCounter);

                builder.AppendLine(@"CollectPolling  Status: (공통 폴링 목록)");

                builder.AppendFormat(
                            @"-Total Collect Polling Counter:{0} ->", 
                            this.AloneCandidatePollingContacts.Keys.Count);

                // The same event-subscriber tally is repeated for the alone dictionary; no
                // reference counts are reported for it.
                presences = this.AloneCandidatePollingContacts.Values.ToList();
                eventSum = 0;
                foreach (object item in presences)
                {
                    var contactPresence = item as PollingPresence;
                    Delegate[] invs = contactPresence.GetContactPresenceChangedInvocationList();
                    if (invs != null)
                    {
                        eventSum += invs.Length;
                        if (invs.Length > 0)
                        {
                            builder.AppendFormat(
                            @"<{0}>, ", 
                            contactPresence.Contact.DisplayName);
                        }
                    }
                }
                builder.AppendFormat(@"-Event:{0}", eventSum);

                AppLog.Debug(builder.ToString());
                Thread.Sleep(3000);
            }
        }
        #endregion

        /// <summary>
        ///   Release All Object
        /// </summary>
        public void Clear()
        {
            // This runs under StateLock. Collect-list presences have their events unbound before
            // the lists are emptied; alone-list presences keep their subscribers.
            lock (SyncLocks.StateLock)
            {
                // Both collect-related maps are emptied here. The collect dictionary itself is
                // cleared only after the unbinding loop, because enumerating its Values requires
                // the dictionary to stay unchanged during the loop.
                this.FormEventBindings.Clear();
                this.ContactCounter.Clear();
                foreach (PollingPresence value in this.CollectCandidatePollingContacts.Values)
                {
                    value.UnbindAllEvent();
                }

                this.CollectCandidatePollingContacts.Clear();
                this.AloneCandidatePollingContacts.Clear();
            }
        }
    }
}

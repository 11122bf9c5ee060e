/*
 * Gives the manager's events custom accessors and methods that raise them. Each accessor adds or
 * removes a handler on a backing delegate field. The matching Raise or On method logs where it
 * does, builds the event args and passes the field, a sender and the args to
 * DelegateExpansion.CrossInvoke. Static events send a fresh object as sender, and instance events
 * send this. Disconnect uses logOffLock and the isDisconnecting flag so that repeated calls return
 * early. OnForwardOnlineMessage lets handlers answer through its args.
 */
using System;
using System.Windows.Forms;
using System.Net.Security;
using System.Threading;
using System.Net.Sockets;
using System.Collections.Concurrent;

using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.TcpMessage;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi
{
    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        #region impl event

        #region impl GetConfigurationSetting event 

        /// <summary>
        /// Raises the configuration event with this manager as sender, wrapping the HTTP response
        /// entry so handlers read the settings from the args.
        /// </summary>
        internal void OnGetConfigurationSetting(
            HttpResponseEntry.LAGetConfigurationSettingResponseEntry ps_Response)
        {
            DelegateExpansion.CrossInvoke(
            getConfigurationSettingHandler
            , this
            , new GetConfigurationSettingEventHandlerArgs(
                        ps_Response
                        )
                        );

        }
        #endregion
        #region impl LogoffInit event
        /// <summary>
        /// This static event and the static logoff and logon events below keep their handlers in
        /// static fields, so subscriptions are shared by the whole process, not tied to one manager
        /// instance.
        /// </summary>
        private static event LogoffInitEventhandler LogoffInit
        {
            add { logoffInitHandler += value; }
            remove { logoffInitHandler -= value; }
        }

        /// <summary>
        /// The sender is a new object rather than the manager, so handlers cannot identify the
        /// source from it. The flag travels in the args and tells whether another device triggered
        /// the logoff.
        /// </summary>
        private static void RaiseLogoffInit(bool bForwardByOtherDevice)
        {
            object result = DelegateExpansion.CrossInvoke(
            logoffInitHandler
             , new object()
             , new LogoffEventHandlerArgs(
                             bForwardByOtherDevice)
                         );
        }
        #endregion
        #region impl LogoffDone event
        private static event LogoffDoneEventHandler LogoffDone2
        {
            add { logoffDoneHandler += value; }
            remove { logoffDoneHandler -= value; }
        }

        private static void RaiseLogoffDone(bool bForwardByOtherDevice)
        {
            object result = DelegateExpansion.CrossInvoke(
            logoffDoneHandler
             , new object()
             , new LogoffEventHandlerArgs(bForwardByOtherDevice)
            );
        }
        #endregion
        #region impl LogonInProgress event
        private static event LogonInPrgressEventHandler LogonInProgress2
        {
            add { logonInProgressHandler += value; }
            remove { logonInProgressHandler -= value; }
        }

        /// <summary>
        /// Logs the state before raising, so the log keeps a record of every logon progress step
        /// even when no handler is subscribed.
        /// </summary>
        private static void RaiseLogonInProgress(LogonInProgressState eLogonInProgressState)
        {
            AppLog.Info("LogonInProgress - {0}", eLogonInProgressState);
            object result = DelegateExpansion.CrossInvoke(
            logonInProgressHandler
             , new object()
             , new LogonInProgressEventHandlerArgs(eLogonInProgressState
                                   )
            );
        }
        #endregion
        #region impl ForwardOnlineMessageReceived event
        /// <summary>
        /// This is a public static event, so code outside the manager can subscribe without going
        /// through Instance.
        /// </summary>
        public static event ForwardOnlineMessageReceivedEventHandler ForwardOnlineMessageReceived
        {
            add { forwardOnlineMessageHandler += value; }
            remove { forwardOnlineMessageHandler -= value; }
        }
        /// <summary>
        /// Handlers answer through the args object. All of them see the same instance, and the
        /// result is read back after CrossInvoke returns.
        /// </summary>
        internal static bool OnForwardOnlineMessage(ForwardOnlineMessage ps_Response)
        {
            // The args are kept in a local, not built inline, so MarkAsRead can be read after the
            // handlers have run.
            ForwardOnlineMesssageReceivedEventArgs args = new ForwardOnlineMesssageReceivedEventArgs(ps_Response);
            DelegateExpansion.CrossInvoke(
            forwardOnlineMessageHandler
             , new object()
             , args
            );
            // Returns whatever MarkAsRead holds once CrossInvoke returns, so the caller can decide
            // whether to mark the forwarded message as read.
            return args.MarkAsRead;
        }

        #endregion
        #region impl ForwardUnreadMessage event
        public static event ForwardUnreadMessageReceived ForwardUnreadMessage
        {
            add { forwardUnreadMessageHandler += value; }
            remove { forwardUnreadMessageHandler -= value; }
        }
        /// <summary>
        /// Works like the online-message path, but nothing is read back from the args, and the
        /// CrossInvoke result is discarded.
        /// </summary>
        internal static void OnForwardUnreadMessage(ForwardUnreadMessage ps_Response)
        {
            object result = DelegateExpansion.CrossInvoke(
            forwardUnreadMessageHandler
             , new object()
             , new ForwardUnreadMessageEventArgs(ps_Response)
            );
        }

        #endregion
        #region impl Disconnected event
        private event DisconnectedEventHandler Disconnected2
        {
            add { disconnectedHandler += value; }
            remove { disconnectedHandler -= value; }
        }
        /// <summary>
        /// Records the cause on the singleton and raises Disconnected. While isDisconnecting stays
        /// true, further calls return at the guard without logging or raising again.
        /// </summary>
        internal void Disconnect(DisconnectCause enumDisconnectCause)
        {
            bool lockTaken = false;
            object lockObject = null;
            try
            {
                // The Enter overload with ref lockTaken sets the flag only once the lock is held.
                // The lock object is captured in a local, so the finally block releases the same
                // object that was entered.
                Monitor.Enter(lockObject = logOffLock, ref lockTaken);
                // The check and the set happen under one lock. Two threads racing into Disconnect
                // cannot both pass, so only one of them raises the event.
                if (isDisconnecting)
                {
                    return;
                }
                isDisconnecting = true;
            }
            finally
            {
                // Exits only when Enter succeeded. This avoids a SynchronizationLockException if
                // acquisition never completed.
                if (lockTaken) Monitor.Exit(lockObject);
            }
            // The cause is written to Instance, not this, so readers of the singleton see it even
            // if Disconnect runs on another object.
            Instance.DisconnectCause = enumDisconnectCause;
            AppLog.Info("disconnectedCause{0} - ", enumDisconnectCause);
            // Only UNBOUNDED_DEVICE changes IsUnboundedDevice. For example,
            // Disconnect(UNBOUNDED_DEVICE) sets the cause and the flag to true, while any other
            // cause leaves the flag as it was.
            if (enumDisconnectCause == DisconnectCause.UNBOUNDED_DEVICE)
            {
                Instance.IsUnboundedDevice = true;
            }

            // The event is raised outside the lock, so a handler that calls back into the manager
            // cannot deadlock on logOffLock.
            DelegateExpansion.CrossInvoke(
                disconnectedHandler
                , new object()
                 , new DisconnectedEventHandlerArgs(enumDisconnectCause)
                );
        }

        #endregion
        #region impl OptionsModifiedEventHandler event

        private event OptionsModifiedEventHandler OptionsModified2
        {
            add { optionsModifiedHandler += value; }
            remove { optionsModifiedHandler -= value; }
        }

        #endregion

        #region impl IncomingImSession event
        /// <summary>
        /// Subscribing adds to incomingImSessionHandler, which RaiseIncomingImSession passes to
        /// CrossInvoke.
        /// </summary>
        private event IncomingImSessionEventHandler IncomingImSession
        {
            add { incomingImSessionHandler += value; }
            remove { incomingImSessionHandler -= value; }
        }
        /// <summary>
        /// Logging happens only when session, inviter and inviter.Contact are all non-null, and it
        /// reads _userID through a cast to Entity.Contact.
        /// </summary>
        internal void RaiseIncomingImSession(Session session, IParticipant inviter, bool ps_IsOnline)
        {
            if (session != null)
            {
                if (inviter != null)
                {
                    if (inviter.Contact != null)
                    {
                        // The log line pairs the chatroom ID with the inviter's user ID, so
                        // incoming sessions can be traced per chat room.
                        AppLog.Info("[SquareApiManager] IncomingImSession._chatroomID:{0},-{1}", session._chatroomID, (inviter.Contact as Entity.Contact)._userID);
                    }
                }
            }

            // The event args carry the inviter's Uri and the session. The third argument is the
            // literal true, not ps_IsOnline.
            object result = DelegateExpansion.CrossInvoke(
               incomingImSessionHandler
                , this
                 , new IncomingImSessionEventHandlerArgs(
                        inviter.Uri
                        , session
                        , true)
               );
        }

        #endregion

        #region impl StartChatInitiatedEventHandler event
        private event StartImSessionInitiatedEventHandler StartImSessionInitiated2
        {
            add { startImSessionInitiatedHandler += value; }
            remove { startImSessionInitiatedHandler -= value; }
        }
        /// <summary>
        /// Both overloads raise the same startImSessionInitiatedHandler. This one builds the args
        /// from an existing session, its online flag and the command sequence ID.
        /// </summary>
        internal void RaiseStartImSessionInitiated(Session session, bool bo_IsOnline, int ps_CommandSequenceID)
        {
            object result = DelegateExpansion.CrossInvoke(
                 startImSessionInitiatedHandler
                , this
                 , new StartImSessionEventHandlerArgs(
                        session
                        , bo_IsOnline
                        , ps_CommandSequenceID
                        ));
        }
        /// <summary>
        /// This overload builds the args from a participant string and the online flag, with no
        /// session or sequence ID.
        /// </summary>
        internal void RaiseStartImSessionInitiated(string participant, bool bo_IsOnline)
        {
            object result = DelegateExpansion.CrossInvoke(
                 startImSessionInitiatedHandler
                , this
                 , new StartImSessionEventHandlerArgs(
                        participant
                        , bo_IsOnline
                        ));
        }

        #endregion

        #region impl ChangeImToConferenceSessionEventHandler event

        private event ChangeImToConferenceSessionEventHandler ChangeImToConferenceSession2
        {
            add { changeImToConferenceHandler += value; }
            remove { changeImToConferenceHandler -= value; }
        }
        /// <summary>
        /// Raises the conversion event with this manager as sender, passing the session as ISession
        /// together with the online flag.
        /// </summary>
        internal void RaiseChangeImToConferenceSession(ISession session, bool bo_IsOnline)
        {
            object result = DelegateExpansion.CrossInvoke(
           changeImToConferenceHandler
            , this
             , new ChangeImToConferenceSessionEventHandlerArgs(session, bo_IsOnline
                   ));
        }

        #endregion

        #region impl Connected and Reconnected events

        /// <summary>
        /// Connected and Reconnected are plain EventHandler fields. The accessors forward to them,
        /// and the raise methods pass them to CrossInvoke with empty EventArgs.
        /// </summary>
        private event EventHandler ConnectedEvent
        {
            add { Connected += value; }
            remove { Connected -= value; }
        }

        private event EventHandler ReconnectedEvent
        {
            add { Reconnected += value; }
            remove { Reconnected -= value; }
        }

        /// <summary>
        /// Logs before raising, so the log entry appears whether or not any handler is attached.
        /// </summary>
        internal void RaiseConnected()
        {
            AppLog.Info("connectioningCompleted");
            object result = DelegateExpansion.CrossInvoke(
            Connected
             , this
             , new EventArgs()
            );
        }

        internal void RaiseReconnected()
        {
            AppLog.Info("logoffCompleted");
            DelegateExpansion.CrossInvoke(
            Reconnected
             , this
             , new EventArgs()
            );
        }
        #endregion
        #region impl Paused and Synced events
        private event EventHandler PausedEvent
        {
            add { Paused += value; }
            remove { Paused -= value; }
        }

        private event EventHandler SyncedEvent
        {
            add { Synced += value; }
            remove { Synced -= value; }
        }

        /// <summary>
        /// Paused is read through this, like the other instance events, and raised with empty args
        /// after a log entry.
        /// </summary>
        internal void RaisePaused()
        {
            AppLog.Info("connectioningError");

            DelegateExpansion.CrossInvoke(
             this.Paused
              , this
              , new EventArgs()
             );
        }

        internal void RaiseSynced()
        {
            AppLog.Info("connectioningTimeout");
            object result = DelegateExpansion.CrossInvoke(
             this.Synced
              , this
              , new EventArgs()
             );
        }
        #endregion

        #region impl Resumed and Refreshed events
        private event EventHandler ResumedEvent
        {
            add { Resumed += value; }
            remove { Resumed -= value; }
        }

        /// <summary>
        /// The accessor forwards to the Refreshed2 field, which RaiseRefreshed passes to
        /// CrossInvoke.
        /// </summary>
        private event EventHandler RefreshedEvent
        {
            add { Refreshed2 += value; }
            remove { Refreshed2 -= value; }
        }

        internal void RaiseResumed()
        {
            AppLog.Info("recoveringCompleted");
            object result = DelegateExpansion.CrossInvoke(
             this.Resumed
              , this
              , new EventArgs()
             );
        }

        /// <summary>
        /// Like the other lifecycle raisers, this logs first and then invokes with this as sender
        /// and empty EventArgs, discarding the CrossInvoke result.
        /// </summary>
        internal void RaiseRefreshed()
        {
            AppLog.Info("recoveringError");

            object result = DelegateExpansion.CrossInvoke(
             this.Refreshed2
              , this
              , new EventArgs()
             );
        }
        #endregion

        #endregion
    }
}

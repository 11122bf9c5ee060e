/*
 * Manages one TLS connection to the primary messaging server as static state. Connect opens the
 * TcpClient, wraps it in an SslStream and starts the long-running pump, receive, rate-limit and
 * ack-dispatch tasks. Start then records the local network interface, hooks power events and
 * launches the echo-check loop. Disconnect reverses this under the same lock: it raises
 * MessageReceiver.stopRequested, waits on each task and closes the socket and stream. An idle
 * timer, restarted on each non-echo message, sets a flag that the echo loop turns into periodic
 * retries, while network-availability and suspend events force a disconnect through
 * SquareApiManager.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Google.ProtocolBuffers;
using Ionic.Zip;
using Microsoft.Win32;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Properties;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.InfoStore;
using System.IO;
using System.Security.Permissions;
using System.Security.Authentication;

#endregion

namespace Presence2
{
    internal class ServerConnection
    {
        
        /// <summary>
        /// Created lazily by TcpConnection and set back to null after each close, so the next
        /// connect gets a fresh TcpClient; a closed TcpClient cannot be reused.
        /// </summary>
        private static TcpClient client;

        private static NetworkStream networkStream;
        private static SslStream sslStream;
        
        /// <summary>
        /// Handles of the background loops, kept so Disconnect can wait for each to finish before
        /// tearing the socket down, then set to null.
        /// </summary>
        private static Task receiveTask;
        private static Task rateLimiterTask;
        private static Task echoCheckTask;
        private static Task ackDispatchTask;
        private static Task messagePumpTask;
        private static Task messagePumpAltTask;

        /// <summary>
        /// Interface that carried the local address when Start ran. Null means none is known, which
        /// switches the availability handler to its "any interface up" check.
        /// </summary>
        private static NetworkInterface networkEnableInterface = null;
        private static IPAddress localIpAddress = null;

        #region Lock Obejct

        internal static object PublicLock = new object();

        /// <summary>
        /// Serializes Connect and Disconnect so a teardown cannot overlap the socket and task
        /// setup.
        /// </summary>
        private static object ControlChannelObject = new object();

        private static bool networkChangeDisconnectFlag = false;
        /// <summary>
        /// The settings values are in seconds; multiplying by 1000 gives milliseconds for
        /// Thread.Sleep and the timer, e.g. 5 becomes 5000 ms.
        /// </summary>
        private static readonly int tcpConnectRetryInterval = (Settings.Default.ServerEchoCheckInterval * 1000); //retry 주기, 기존 파라매터 사용
        /// <summary>
        /// Unlike the fields around it, this stays in seconds, because DoCheckEchoReceiving
        /// compares it with TotalSeconds.
        /// </summary>
        internal static int ServerEchoInterval = evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.ServerEchoInverval; //retry를 시도할 기준 시간
        private static readonly int tcpChannelIdleTimerInterval = (Settings.Default.TcpChannelIdleTimerInterval * 1000);
        private static readonly int tcpChannelIdleRecurringInterval = (Settings.Default.TcpChannelIdleRecurringInterval * 1000);

        #endregion

        #region Common

        /// <summary>
        /// Fires after tcpChannelIdleTimerInterval ms with no non-echo traffic. System.Timers.Timer
        /// repeats by default, so it keeps firing until StopIdleTimer runs or the next message
        /// restarts it.
        /// </summary>
        private static System.Timers.Timer EchoCheckTimer = new System.Timers.Timer();
        private static object EchoCheckTimerObject = new object();
        /// <summary>
        /// Set by the timer and cleared by StartIdleTimer; DoCheckEchoReceiving only considers
        /// retrying while it is true.
        /// </summary>
        private static bool EchoCheckTimerRetryFlag = false;
        
        static ServerConnection()
        {
            client = null;
            networkStream = null;
            sslStream = null;
            
            receiveTask = null;
            rateLimiterTask = null;
            echoCheckTask = null;
            ackDispatchTask = null;
            messagePumpTask = null;
            messagePumpAltTask = null;
            
            try
            {

                // Runs when network availability changes and only flips NetworkDown, whose setter
                // does the actual disconnect.
                System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(delegate(object sender, NetworkAvailabilityEventArgs e)
                        {
                            try
                            {
                                // With no recorded interface this branch can only clear
                                // NetworkDown, when some interface is Up; it never sets it.
                                if (networkEnableInterface == null) //network가 connected되지 않은 상태일 경우
                                {
                                    foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                                    {
                                        if (n.OperationalStatus == OperationalStatus.Up) // network가 다시 ok가 되었을 경우
                                        {
                                            ServerConnection.NetworkDown = false;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    bool isFound = false;

                                    foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                                    {
                                        // Matched by Id rather than by reference, since
                                        // GetAllNetworkInterfaces builds a fresh list on each
                                        // call.
                                        if (n.Id == networkEnableInterface.Id)
                                        {
                                            isFound = true;

                                            // Enable NetworkInterface을 확인하여 op상태가 Up이 아닌 경우
                                            if (n.OperationalStatus != OperationalStatus.Up)
                                            {
                                                AppLog.Info("OperationalStatus is {0}, Name: {1}, Id:{2}", n.OperationalStatus, n.Name, n.Id);
                                                ServerConnection.NetworkDown = true;
                                                break;
                                            }
                                            else
                                            {
                                                ServerConnection.NetworkDown = false;
                                                break;
                                            }
                                        }
                                    }

                                    // 네트워크 인터페이스 사라짐
                                    if (!isFound)
                                    {
                                        // Reached when no interface has the recorded Id, e.g. an
                                        // adapter was removed. The record is cleared so later
                                        // events take the first branch.
                                        AppLog.Info("Connected Network Interface was gone: {0}:{1}", networkEnableInterface.Name, networkEnableInterface.Id);
                                        networkEnableInterface = null;
                                        ServerConnection.NetworkDown = true;
                                    }
                                }
                            }
                            catch (Exception ee)
                            {
                                AppLog.Error(ee.ToString());
                            }
                        });
            }
            catch (Exception e)
            {
                // If registration throws, only this log entry remains and availability changes are
                // not tracked.
                AppLog.Info("Network Manager: Target machine may not have network(s) supporting IP, [Detailed]: {0}", e.ToString());
            }
            
            ServerConnection.EchoCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(delegate(object sender, System.Timers.ElapsedEventArgs e)
                {
                    // Marks the channel idle so DoCheckEchoReceiving may start retries, then
                    // notifies SquareApiManager of the idle channel.
                    ServerConnection.EchoCheckTimerRetryFlag = true;
                    SingletonLazy<SquareApiManager>.Instance.RaiseTcpChannelIdle();
                });
        }


        /// <summary>
        /// Returns the current TcpClient, creating one on first access or after a close set the
        /// field to null. The getter takes no lock; Connect and Disconnect call it while holding
        /// ControlChannelObject.
        /// </summary>
        internal static TcpClient TcpConnection
        {
            get
            {
                    if (ServerConnection.client == null)
                    {
                        ServerConnection.client = new TcpClient();
                    }
                    return ServerConnection.client;
                
            }
        }

        // facade to handle network stream of tcp
        internal static System.IO.Stream SecureStream
        {
            // return SSL stream as the handler outside
            get
            {
                if (ServerInfoStore.ServerTarget == ServerTarget.Dev)
                {
                    return sslStream;
                }
                else
                    return sslStream;
            }
            // The setter casts to SslStream, so assigning any other stream type throws
            // InvalidCastException; null passes the cast.
            set
            {
                if (ServerInfoStore.ServerTarget == ServerTarget.Dev)
                {
                    sslStream = (SslStream)value;
                }
                else
                {
                    sslStream = (SslStream)value;
                }
            }
            
        }

        /// <summary>
        /// Setting true disconnects through SquareApiManager using its current DisconnectCause;
        /// setting false only records the value.
        /// </summary>
        internal static bool NetworkDown
        {
            get
            {
                return networkChangeDisconnectFlag;
            }

            set
            {
                networkChangeDisconnectFlag = value;

                if (networkChangeDisconnectFlag)
                {
                    if (SingletonLazy<SquareApiManager>.Instance.DisconnectCause == DisconnectCause.NETWORK_DISCONNECT)
                    {
                        // When the cause is already a network disconnect, waits one second before
                        // calling Disconnect again.
                        Thread.Sleep(1000);
                    }

                    SingletonLazy<SquareApiManager>.Instance.Disconnect(SingletonLazy<SquareApiManager>.Instance.DisconnectCause);
                }
            }
        }

        private static bool connectionEnabled = true;

        internal static bool ConnectionEnabled
        {
            get
            {
                return connectionEnabled;
            }

            set
            {
                connectionEnabled = value;
            }
            
        }

        #endregion

        #region CommandHandling

        /// <summary>
        /// Start the idle timer unless the message is an echo
        /// </summary>
        /// <param name="commandType"></param>
        internal static void StartIdleTimer(MessageKind commandType)
        {
            // Echo traffic is excluded so keep-alive exchanges alone never reset the idle
            // countdown.
            if (commandType == MessageKind.ServerEcho || commandType == MessageKind.ServerEchoReply
                    || commandType == MessageKind.ClientEcho || commandType == MessageKind.ClientEchoReply
                )
                return;


            lock (EchoCheckTimerObject)
            {
                // Reassigning Interval and enabling restarts the countdown, so each non-echo
                // message pushes the next Elapsed further out. Clearing the flag ends any pending
                // retry phase.
                EchoCheckTimer.Interval = tcpChannelIdleTimerInterval;
                EchoCheckTimer.Enabled = true;
                EchoCheckTimerRetryFlag = false;
            }

        }

        /// <summary>
        /// Timer Disable
        /// </summary>
        internal static void StopIdleTimer()
        {
            // Shares EchoCheckTimerObject with StartIdleTimer so an enable and a disable cannot
            // interleave.
            lock (EchoCheckTimerObject)
            {
                EchoCheckTimer.Enabled = false;
            }
            AppLog.Debug("Unregister Echo Check Timer");
        }
        #endregion

        /// <summary>
        /// connectionRetryFlag is not read here. At most two connect attempts are made.
        /// </summary>
        internal static void Connect(bool connectionRetryFlag)
        {
            lock (ControlChannelObject)
            {
                // Cleared before any loop starts; otherwise a flag left true by the last
                // Disconnect would make the new receive and echo loops exit at once.
                MessageReceiver.stopRequested = false;

                try
                {
                    ServerConnection.TcpConnection.Connect(ServerInfoStore.PrimaryMessagingServer
                        , ServerInfoStore.PrimaryMessagingServerPort);
                }
                catch (SocketException e)
                {
                    AppLog.Error(e.ToString());
                    AppLog.Info("Client.Connect Socket Exception, [Error Code]: {0}", e.SocketErrorCode);

                    try
                    {
                        // The failed client is closed and dropped so TcpConnection creates a new
                        // one for the second attempt.
                        ServerConnection.TcpConnection.Close();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        ServerConnection.client = null;
                    }

                    if (ServerConnection.SecureStream != null)
                    {
                        try
                        {
                            ServerConnection.SecureStream.Close();
                        }
                        catch
                        {
                        }
                        finally
                        {
                            ServerConnection.SecureStream = null;
                        }
                    }

                    AppLog.Info("Retry to connect Messaging server");
                    Thread.Sleep(500);
                    // Second attempt after 500 ms. It has no catch, so its exception leaves
                    // Connect and the lock statement releases the lock.
                    ServerConnection.TcpConnection.Connect(ServerInfoStore.PrimaryMessagingServer
                        , ServerInfoStore.PrimaryMessagingServerPort);

                    AppLog.Info("Cleared socket error and connected again");
                }

                // initialize sslstream and stream wrapper after TcpClient connected
                SetupSSLStreamAndNetworkStream();
                
                //create send and receive message task
                messagePumpTask = SquareApiManager.SafeTaskStart(new Action(() => { MessagePump.ProcessQueue(false); })
                                                                  , TaskCreationOptions.LongRunning);     
                // Two pump instances, one per queue flag, run alongside the receive, rate-limit
                // and ack-dispatch loops. All handles are kept so Disconnect can wait on them.
                messagePumpAltTask = SquareApiManager.SafeTaskStart(new Action(() => { MessagePump.ProcessQueue(true); })
                                                                  , TaskCreationOptions.LongRunning);
                receiveTask = SquareApiManager.SafeTaskStart(new Action(() => { MessageReceiver.ReceiveLoop(); })
                                                                  , TaskCreationOptions.LongRunning);
                rateLimiterTask = SquareApiManager.SafeTaskStart(new Action(() => { SendRateLimiter.RunSendLoop(); })
                                                                 , TaskCreationOptions.LongRunning);
                ackDispatchTask = SquareApiManager.SafeTaskStart(new Action(() => { ReadAckDispatcher.RunDispatchLoop(); })
                                                         , TaskCreationOptions.LongRunning);

                // Spins in 1 ms steps with no timeout until the outgoing queues are initialized
                // and both request queues (true and false) exist. Connect only returns once that
                // holds.
                while (OutgoingQueues.IsInitialized == false || RequestQueues.HasQueue(true) == false || RequestQueues.HasQueue(false) == false)
                {
                    System.Threading.Thread.Sleep(1);
                }
                                   
            }
        }
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        internal static void Disconnect(bool needToShowLoginWindow)
        {
            lock (ControlChannelObject)
            {
                // Only marks the stage Closing when no login window is to follow.
                if (needToShowLoginWindow == false)
                {
                    SquareApiManager.CurrentState = ConnectionStage.Closing;
                }

                // Tells DoCheckEchoReceiving and the receive loop to stop; the Wait calls below
                // depend on it.
                MessageReceiver.stopRequested = true;

                StopIdleTimer();

                networkEnableInterface = null;

                // The echo loop checks the flag once per tcpConnectRetryInterval, so this Wait can
                // take up to that long, e.g. 5 s for a setting of 5.
                if (echoCheckTask != null)
                {
                    echoCheckTask.Wait();
                    echoCheckTask = null;
                }
                if (rateLimiterTask != null)
                {
                    rateLimiterTask.Wait();
                    rateLimiterTask = null;
                }
                if (ackDispatchTask != null)
                {
                    ackDispatchTask.Wait();
                    ackDispatchTask = null;
                }

                // A null receiveTask means Connect never got that far. Returning here leaves the
                // method, so the pump waits after the lock are skipped too.
                if (receiveTask == null)
                {
                    AppLog.Info("TcpKillChannel:  sendMessageTask not was created.");
                    return;
                }

                // The receive loop finishes before the socket is shut down beneath it.
                receiveTask.Wait();
                receiveTask = null;

                try
                {
                    bool lockTaken = false;
                    try
                    {
                        // Monitor is reentrant, so this re-acquires ControlChannelObject, already
                        // held by the outer lock, and succeeds immediately.
                        Monitor.Enter(ControlChannelObject, ref lockTaken);

                        if (ServerConnection.client != null)
                        {
                            try
                            {
                                // Shutdown can throw if the socket is no longer connected; the
                                // finally block still closes and clears the client.
                                ServerConnection.client.Client.Shutdown(SocketShutdown.Both);
                            }
                            catch (Exception e1)
                            {
                                AppLog.Info("TcpKillChannel: no connection state");
                                AppLog.Error(e1.ToString());
                            }
                            finally
                            {
                                ServerConnection.client.Close();
                                ServerConnection.client = null;
                            }
                        }

                        if (ServerConnection.SecureStream != null)
                        {
                            ServerConnection.SecureStream.Close();
                            ServerConnection.SecureStream = null;
                        }

                        receiveTask = null;

                        // Once the channel is gone, every chat session's AllowChatRequested is
                        // reset to false.
                        var allSessions = ChatroomStore.GetAllSession();

                        foreach (var session in allSessions)
                        {
                            session.AllowChatRequested = false;
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(ControlChannelObject);
                        }
                    }
                }
                catch (Exception e)
                {
                    AppLog.Info("TcpKillChannel: EnableSessionTable");
                    AppLog.Error(e.ToString());
                }

                AppLog.Info("TcpKillChannel: End");

            }

            // The pump tasks are awaited outside ControlChannelObject.
            if (messagePumpTask != null)
            {
                messagePumpTask.Wait();
                messagePumpTask = null;
            }
            if (messagePumpAltTask != null)
            {
                messagePumpAltTask.Wait();
                messagePumpAltTask = null;
            }
        }

        /// <summary>
        /// Builds the TLS layer over the TcpClient's stream. It authenticates as a client against
        /// the server host name, offers no client certificates, allows TLS 1.0 to 1.2 and skips
        /// revocation checking. A handshake failure throws into Connect.
        /// </summary>
        private static void SetupSSLStreamAndNetworkStream()
        {
            if (ServerConnection.networkStream == null)
            {
                SslStream stream = new SslStream(ServerConnection.TcpConnection.GetStream());
                stream.AuthenticateAsClient(ServerInfoStore.PrimaryMessagingServer, null, SslProtocols.Tls11 | SslProtocols.Tls12 | SslProtocols.Tls, false);

                ServerConnection.SecureStream = stream;
            }

        }

        #region Power Mode Event Handling 

        // retieve and save the current network interface information of the target machine
        internal static void Start(bool needToShowLoginWindow)
        {
            // Needs an already connected client, since it reads the local endpoint address that
            // FindIpAddress then matches.
            localIpAddress = (ServerConnection.TcpConnection.Client.LocalEndPoint as IPEndPoint).Address;
            networkEnableInterface = FindIpAddress();

            if (networkEnableInterface != null)
            {
                AppLog.Info("Target machine has active network interface. {0}:{1}", networkEnableInterface.Name, networkEnableInterface.Id);
            }

            EventHandling(needToShowLoginWindow);

            // The echo loop runs as a normal task and Disconnect waits on it.
            echoCheckTask = SquareApiManager.SafeTaskStart(new Action(() =>
                {
                    DoCheckEchoReceiving();
                }), TaskCreationOptions.None);
        }

        private static void EventHandling(bool needToShowLoginWindow)
        {
            if (needToShowLoginWindow == false)
            {
                // Removing before adding keeps one subscription even if Start runs more than once;
                // the handler is a static method, so the removal matches.
                SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
            }
        }

        private static void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            AppLog.Info("SystemEvents_PowerModeChanged > {0}", e.Mode);

            // Only Suspend triggers a disconnect; other modes are just logged.
            if (e.Mode == PowerModes.Suspend)
            {
                SingletonLazy<SquareApiManager>.Instance.Disconnect(DisconnectCause.POWER_SUSPEND);
            }
        }
        #endregion

        #region ... 함수

        private static void DoCheckEchoReceiving()
        {
            // start marks the last retry, not when the idle flag was set, so the first retry may
            // come on the first pass after the timer fires.
            DateTime start = DateTime.Now;
            while (true)
            {
                // 연결 종료가 요청되면 종료
                if (MessageReceiver.stopRequested == true)
                    break;

                DateTime now = DateTime.Now;

                if (EchoCheckTimerRetryFlag == true)
                {
                    //serverEchoInterval 동안 계속 통신이 되지 않을 경우 retry
                    if (now.Subtract(start).TotalSeconds >= ServerEchoInterval)
                    {
                        // For example, with ServerEchoInterval 30 and a 5000 ms sleep, retries
                        // happen at most every 30 s, checked every 5 s, while the flag stays true.
                        start = now;
                        SingletonLazy<SquareApiManager>.Instance.DoRetryAfterEchoMessageCheck();
                    }
                }

                // The sleep also bounds how quickly the loop notices stopRequested.
                System.Threading.Thread.Sleep(tcpConnectRetryInterval);
            }

            AppLog.Info(StringResources.ReadPrefixedString(158807));
        }

        /// <summary>
        /// Returns the first interface that lists localIpAddress among its unicast addresses, or
        /// null if none does, e.g. after the address was released.
        /// </summary>
        private static NetworkInterface FindIpAddress()
        {
            // collect all available network interface of the agent
            foreach (NetworkInterface eachNetworkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                // scan all available addresses each interface has
                foreach (UnicastIPAddressInformation eachAddressInfo in eachNetworkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (localIpAddress.Equals(eachAddressInfo.Address))
                    {
                        return eachNetworkInterface;
                    }
                }
            }

            return null;
        }

        public static TcpState GetTcpState()
        {
            try
            {
                // Searches the OS table of active TCP connections for the entry whose local
                // endpoint equals the client's.
                IPGlobalProperties ipGlobalProps = IPGlobalProperties.GetIPGlobalProperties();
                // SingleOrDefault throws on more than one match, and client may be null; either
                // exception lands in the catch and yields Unknown.
                TcpConnectionInformation tcpConnInfo =
                    ipGlobalProps.GetActiveTcpConnections().SingleOrDefault(
                        x => x.LocalEndPoint.Equals(client.Client.LocalEndPoint));
                return tcpConnInfo != null ? tcpConnInfo.State : TcpState.Unknown;
            }
            catch (Exception e1)
            {
                AppLog.Error(e1.ToString());
                return TcpState.Unknown;
            }
        }

        #endregion
    }
}

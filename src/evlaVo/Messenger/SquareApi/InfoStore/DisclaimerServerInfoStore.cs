/*
 * Turns a server-list response into static endpoint addresses and push-server lists that the rest
 * of the program reads without an instance. Save walks the Primary entries and then the Secondary
 * entries. For each entry it switches on ServerType to build a URL, store an address and port, or
 * append to a push list. ServerTarget then decides which push lists PushServers returns. All state
 * is static, so every instance and caller shares one set of values, and a later Save overwrites
 * what an earlier one wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Properties;
using Presence2;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class DisclaimerServerInfoStore : BaseHttpInfoStore<GetDisclaimerServerResponeEntry>
    {
        /// <summary>
        /// Push server addresses collected by Save, split by the response list they came from
        /// (Primary or Secondary) and by the ServerType case that added them; Clear empties all
        /// four.
        /// </summary>
        private static List<string> _prodPrimaryPushServers = new List<string>();
        private static List<string> _prodSecondaryPushServers = new List<string>();
        private static List<string> _devPrimaryPushServers = new List<string>();
        private static List<string> _devSecondaryPushServers = new List<string>();

        /// <summary>
        /// Assigning through the property rather than the field runs its setter, so GldServer is
        /// filled before any caller reads it; the _serverTarget field initializer has already run
        /// by this point.
        /// </summary>
        static DisclaimerServerInfoStore()
        {
            ServerTarget = ServerTarget.Product;
        }

        /// <summary>
        /// DisclaimerHTTP 인터페이스 HTTP 응답 전송자로 부터의 HTTP 응답 페이로드 저장 메쏘드
        /// </summary>
        internal override void Save(GetDisclaimerServerResponeEntry resultEntry)
        {
            // A null response leaves every stored value as it was, including the push lists.
            if (resultEntry == null)
            {
                return;
            }

            // Only the four push lists are emptied here; the app proxy, file and messaging values
            // keep their previous contents unless this response carries an entry of that type.
            Clear();

            // The presence proxies start empty so the fallback at the end can tell whether this
            // response supplied one.
            PrimaryPresenceProxyServer = string.Empty;
            SecondaryPresenceProxyServer = string.Empty;

            string proto;
            string port;
            foreach (var serverInfo in resultEntry.Primary)
            {
                switch (serverInfo.ServerType)
                {
                    case StatusCode.Pending:
                        proto = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https" : "http";
                        port = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        PrimaryAppProxyServer = string.Format("{0}://{1}{2}", proto, serverInfo.ServerAddress, port);
                        break;
                    case StatusCode.Accepted:
                        // The messaging server is kept as a bare address plus a separate port, not
                        // as a URL.
                        PrimaryMessagingServer = serverInfo.ServerAddress;
                        PrimaryMessagingServerPort = serverInfo.ServerPort;
                        break;
                    case StatusCode.Failed:
                        proto = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https" : "http";
                        port = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        PrimaryFileServer = string.Format("{0}://{1}{2}", proto, serverInfo.ServerAddress, port);
                        break;
                    case StatusCode.Rejected:
                        proto = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https" : "http";
                        port = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        PrimaryPresenceProxyServer = string.Format("{0}://{1}{2}", proto, serverInfo.ServerAddress, port);
                        break;
                    case StatusCode.Timeout:
                        // Timeout entries feed the dev push list; empty addresses are skipped, and
                        // duplicates are kept here and removed later by PushServers.
                        if( !string.IsNullOrEmpty( serverInfo.ServerAddress ) )
                        {
                            _devPrimaryPushServers.Add( serverInfo.ServerAddress );
                        }
                        break;
                    // These nine ServerType values all feed the same production push list.
                    case StatusCode.Cancelled:
                    case StatusCode.Expired:
                    case StatusCode.Invalid:
                    case StatusCode.Unauthorized:
                    case StatusCode.NotFound:
                    case StatusCode.Conflict:
                    case StatusCode.Throttled:
                    case StatusCode.Unavailable:
                    case StatusCode.Aborted:
                        if( !string.IsNullOrEmpty( serverInfo.ServerAddress ) )
                        {
                            _prodPrimaryPushServers.Add( serverInfo.ServerAddress );
                        }
                        break;
                }
            }

            // The Secondary list follows the same rules, writing the Secondary properties and push
            // lists.
            foreach (var serverInfo in resultEntry.Secondary)
            {
                switch (serverInfo.ServerType)
                {
                    case StatusCode.Pending:
                        proto = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https" : "http";
                        port = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        SecondaryAppProxyServer = string.Format("{0}://{1}{2}", proto, serverInfo.ServerAddress, port);
                        break;
                    case StatusCode.Accepted:
                        SecondaryMessagingServer = serverInfo.ServerAddress;
                        SecondaryMessagingServerPort = serverInfo.ServerPort;
                        break;
                    case StatusCode.Failed:
                        proto = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https" : "http";
                        port = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        SecondaryFileServer = string.Format("{0}://{1}{2}", proto, serverInfo.ServerAddress, port);
                        break;
                    case StatusCode.Rejected:
                        proto = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https" : "http";
                        port = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        SecondaryPresenceProxyServer = string.Format("{0}://{1}{2}", proto, serverInfo.ServerAddress, port);
                        break;
                    case StatusCode.Timeout:
                        if (!string.IsNullOrEmpty( serverInfo.ServerAddress ))
                        {
                            _devSecondaryPushServers.Add( serverInfo.ServerAddress );
                        }
                        break;
                    case StatusCode.Cancelled:
                    case StatusCode.Expired:
                    case StatusCode.Invalid:
                    case StatusCode.Unauthorized:
                    case StatusCode.NotFound:
                    case StatusCode.Conflict:
                    case StatusCode.Throttled:
                    case StatusCode.Unavailable:
                    case StatusCode.Aborted:
                        if (!string.IsNullOrEmpty( serverInfo.ServerAddress ))
                        {
                            _prodSecondaryPushServers.Add( serverInfo.ServerAddress );
                        }
                        break;
                }
            }


            // If no presence proxy entry arrived, the presence proxy takes the app proxy URL,
            // which may come from this or an earlier response, or be null if none was ever stored.
            if (string.IsNullOrEmpty(PrimaryPresenceProxyServer)) PrimaryPresenceProxyServer = PrimaryAppProxyServer;
            if (string.IsNullOrEmpty(SecondaryPresenceProxyServer)) SecondaryPresenceProxyServer = SecondaryAppProxyServer;
        }

        /// <summary>
        /// Returns the push addresses for the current ServerTarget with duplicates removed and
        /// first-seen order kept. It uses the primary list if that list has any address and
        /// otherwise the secondary list; for example, primary [a, a, b] gives [a, b] and the
        /// secondary list is ignored. Stage and DStage return null, so callers must handle null as
        /// well as an empty array.
        /// </summary>
        internal static string[] PushServers
        {
            get
            {
                string[] pushServers = new string[] { };
                switch( ServerTarget )
                {
                    case ServerTarget.Product:
                        pushServers = _prodPrimaryPushServers.Distinct().ToArray();
                        if( pushServers.Count() == 0 )
                        {
                            pushServers = _prodSecondaryPushServers.Distinct().ToArray();
                        }
                        break;

                    case ServerTarget.Stage:
                        pushServers = null;
                        break;

                    case ServerTarget.DStage:
                        pushServers = null;
                        break;

                    case ServerTarget.Dev:
                        pushServers = _devPrimaryPushServers.Distinct().ToArray();
                        if( pushServers.Count() == 0 )
                        {
                            pushServers = _devSecondaryPushServers.Distinct().ToArray();
                        }
                        break;
                }

                return pushServers;
            }
        }

        internal static List<string> _subscribeSubjects = new List<string>();
        /// <summary>
        /// Each read clears the shared list and refills it with the current PushChannel alone, so
        /// every caller gets the same list instance and a later read overwrites what an earlier
        /// caller holds.
        /// </summary>
        internal static List<string> SubscribeSubjects
        {
            get
            {
                _subscribeSubjects.Clear();
                _subscribeSubjects.Add( PushChannel );

                return _subscribeSubjects;
            }
        }

        /// <summary>
        /// Built afresh on every read from the registration store's user and device IDs, placed as
        /// the last two dot-separated segments, so it follows any change there.
        /// </summary>
        internal static string PushChannel
        {
            get { return string.Format( "mPOP.RST.MOB.EVT.member.{0}.{1}", RegistrationInfoStore.SelfUserID, RegistrationInfoStore.DeviceID ); }
        }

        static ServerTarget _serverTarget = ServerTarget.Product;

        public static ServerTarget ServerTarget
        {
            get { return _serverTarget; }
            // Setting the target also switches GldServer to the matching setting; a value outside
            // the four cases changes the target but keeps the previous GldServer.
            set
            {
                _serverTarget = value;

                switch (_serverTarget)
                {
                    case ServerTarget.Product:      GldServer = Settings.Default.GldServer_Product;     break;
                    case ServerTarget.Stage:        GldServer = Settings.Default.GldServer_Stage;       break;
                    case ServerTarget.DStage:       GldServer = Settings.Default.GldServer_DStage;      break;
                    case ServerTarget.Dev:          GldServer = Settings.Default.GldServer_DevKt;       break;
                }
            }
        }

        /// <summary>
        /// Written only by the ServerTarget setter, never by Save.
        /// </summary>
        public static string GldServer { get; private set; }

        public static string PrimaryAppProxyServer { get; private set; }

        public static string SecondaryAppProxyServer { get; private set; }

        public static string PrimaryPresenceProxyServer { get; private set; }

        public static string SecondaryPresenceProxyServer { get; private set; }

        public static string PrimaryFileServer { get; private set; }

        public static string SecondaryFileServer { get; private set; }

        public static string PrimaryMessagingServer { get; private set; }

        public static int PrimaryMessagingServerPort { get; private set; }

        public static string SecondaryMessagingServer { get; private set; }

        public static int SecondaryMessagingServerPort { get; private set; }

        /// <summary>
        /// Maps a ServerType to the address last stored for it: Ok gives GldServer and the four
        /// endpoint types give their Primary values. Secondary values are never returned, and any
        /// other type gives an empty string. A result can be null if Save has not yet stored that
        /// type.
        /// </summary>
        internal static string GetServerAddressLocal(StatusCode type)
        {
            StatusCode svrType = type;

            switch (svrType)
            {
                case StatusCode.Ok: return GldServer;

                case StatusCode.Pending: return PrimaryAppProxyServer;

                case StatusCode.Accepted: return PrimaryMessagingServer;

                case StatusCode.Failed: return PrimaryFileServer;

                case StatusCode.Rejected: return PrimaryPresenceProxyServer;

                default: return string.Empty;
            }
        }

        /// <summary>
        /// Empties only the push lists; endpoint properties and ServerTarget are left untouched.
        /// </summary>
        internal static void Clear()
        {
            _prodPrimaryPushServers.Clear();
            _prodSecondaryPushServers.Clear();
            _devPrimaryPushServers.Clear();
            _devSecondaryPushServers.Clear();
        }
    }
}

/*
 * Holds, in static state, the server addresses the client uses after a GLD lookup, and derives
 * push settings from them. Setting ServerTarget picks the GLD address from application settings.
 * Save then fills the proxy, file, messaging and presence addresses and the four push-server lists
 * from a GldGetServerAddressResponseEntry, keyed on each entry's StatusCode-typed ServerType.
 * PushServers reads the lists chosen by ServerTarget, and GetServerAddressLocal returns single
 * addresses by the same codes. Save is an instance method, but every value it writes lives in
 * static members, so every reader sees the last saved response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Properties;
using evlaVo.Messenger.Utility.Log;
using Presence2;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class ServerInfoStore : BaseHttpInfoStore<GldGetServerAddressResponseEntry>
    {
        /// <summary>
        /// Push server addresses collected by Save, split by the primary or secondary response list
        /// and by the production or dev code. Entries may repeat; PushServers removes duplicates
        /// when they are read.
        /// </summary>
        private static List<string> _prodPrimaryPushServers = new List<string>();
        private static List<string> _prodSecondaryPushServers = new List<string>();
        private static List<string> _devPrimaryPushServers = new List<string>();
        private static List<string> _devSecondaryPushServers = new List<string>();

        private static ServerTarget _serverTarget = ServerTarget.Product;

        /// <summary>
        /// Shared list handed out by SubscribeSubjects; its contents are replaced on every read of
        /// that property.
        /// </summary>
        internal static List<string> _subscribeSubjects = new List<string>();

        /// <summary>
        ///     Constructor
        /// </summary>
        static ServerInfoStore()
        {
            // Assigning through the property instead of the field runs the setter, so GldServer is
            // loaded from Settings before any other static member is used.
            ServerTarget = ServerTarget.Product;
        }

        public ServerInfoStore()
        {
        }

        #region 필드 변수들

        /// <summary>
        ///     푸시 서버 입니다
        /// </summary>
        internal static String[] PushServers
        {
            get
            {
                // Targets that no case handles get this empty array.
                var result = new string[] { };

                switch (ServerTarget)
                {
                    case ServerTarget.Product:
                        // Primary servers come first, and the secondary list is used only when
                        // Save recorded no primary ones. For example, an empty primary list and a
                        // secondary list of [x, x, y] gives [x, y].
                        result = _prodPrimaryPushServers.Distinct().ToArray();

                        if (result.Count() == 0)
                        {
                            result = _prodSecondaryPushServers.Distinct().ToArray();
                        }
                        break;

                    case ServerTarget.Stage:
                    case ServerTarget.DStage:
                        // Stage and DStage yield null rather than an empty array, so callers must
                        // check for null before using the result.
                        result = null;
                        break;

                    case ServerTarget.Dev:
                        result = _devPrimaryPushServers.Distinct().ToArray();

                        if (result.Count() == 0)
                        {
                            result = _devSecondaryPushServers.Distinct().ToArray();
                        }
                        break;

                    default:
                        break;
                }
                return result;
            }
        }
        #endregion // 필드 변수들

        #region 추가 json속성

        /// <summary>
        ///     구독 주제
        /// </summary>
        internal static List<string> SubscribeSubjects
        {
            get
            {
                // The same list instance is emptied and refilled on each read, so a reference kept
                // from an earlier read changes as well. After each read it holds exactly one
                // element, the current PushChannel.
                _subscribeSubjects.Clear();
                _subscribeSubjects.Add(PushChannel);
                return _subscribeSubjects;
            }
        }

        /// <summary>
        ///     푸쉬 채널입니다.
        /// </summary>
        internal static string PushChannel
        {
            get
            {
                // Built from the Resources.PushChannel format string with the self user ID and the
                // device ID. Both are read at call time, so the result reflects whatever
                // RegistrationInfoStore holds at that moment.
                return String.Format(Resources.PushChannel, RegistrationInfoStore.SelfUserID, RegistrationInfoStore.DeviceID);
            }
        }
        #endregion // 추가 json속성


        #region GLD서버 조회 후 저장되는 정보

        /// <summary>
        ///     접속할 GLD 서버 주소
        /// </summary>
        public static ServerTarget ServerTarget
        {
            get
            {
                return _serverTarget;
            }
            set
            {
                // The target is stored first, then GldServer is switched to the matching setting.
                // A value outside the four cases leaves GldServer as it was.
                _serverTarget = value;

                switch (_serverTarget)
                {
                    case ServerTarget.Product:
                        GldServer = Settings.Default.GldServer_Product;
                        break;

                    case ServerTarget.Stage:
                        GldServer = Settings.Default.GldServer_Stage;
                        break;

                    case ServerTarget.DStage:
                        GldServer = Settings.Default.GldServer_DStage;
                        break;
                    case ServerTarget.Dev:
                        GldServer = Settings.Default.GldServer_DevKt;
                        break;
                }
            }
        }

        /// <summary>
        ///     접속할 GLD 서버 주소
        /// </summary>
        public static string GldServer { get; private set; }

        /// <summary>
        ///     AppProxy1의 서버 주소
        /// </summary>
        public static string PrimaryAppProxyServer { get; private set; }

        /// <summary>
        ///     AppProxy2의 서버 주소
        /// </summary>
        public static string SecondaryAppProxyServer { get; private set; }

        /// <summary>
        ///     Presence Proxy1의 서버 주소
        /// </summary>
        public static string PrimaryPresenceProxyServer { get; private set; }

        /// <summary>
        ///     Presence Proxy2의 서버 주소
        /// </summary>
        public static string SecondaryPresenceProxyServer { get; private set; }

        /// <summary>
        ///     File Proxy1의 서버 주소
        /// </summary>
        public static string PrimaryFileServer { get; private set; }

        /// <summary>
        ///     File Proxy2의 서버 주소
        /// </summary>
        public static string SecondaryFileServer { get; private set; }

        /// <summary>
        ///     메세징 서버 주소
        /// </summary>
        public static string PrimaryMessagingServer { get; private set; }

        /// <summary>
        ///     메세징 서버 포트
        /// </summary>
        public static int PrimaryMessagingServerPort { get; private set; }

        /// <summary>
        ///     메세징 서버 주소
        /// </summary>
        public static string SecondaryMessagingServer { get; private set; }

        /// <summary>
        ///     메세징 서버 포트
        /// </summary>
        public static int SecondaryMessagingServerPort { get; private set; }

        /// <summary>
        ///     GLD 가 보고 준 마지막 서버 시간(Server_Time)
        /// </summary>
        public static long LatestServerTime { get; set; }
        #endregion // GLD서버 조회 후 저장되는 정보

        #region BaseHttpInfoStore<> 멤버

        /// <summary>
        ///     서버 정보를 저장합니다.
        /// </summary>
        /// <param name="resultEntry">GldServerAddressService 요청을 통해 얻어 온 서버 정보입니다.</param>
        internal override void Save(GldGetServerAddressResponseEntry resultEntry)
        {
            // A null response leaves every previously saved address and push list untouched.
            if (resultEntry == null)
            {
                return;
            }

            // Only the push lists and the presence addresses are reset here. The app proxy, file
            // and messaging addresses keep their old values unless this response supplies new
            // ones.
            Clear();

            // Emptied so the fallback after both loops can tell whether this response named a
            // presence proxy.
            PrimaryPresenceProxyServer = string.Empty;
            SecondaryPresenceProxyServer = string.Empty;

            // Each ServerType code selects one role. A later entry with the same code overwrites
            // an earlier one, and codes without a case are ignored.
            foreach (var serverInfo in resultEntry.Primary)
            {
                switch (serverInfo.ServerType)
                {
                    case StatusCode.Pending:
                        var appProxyProtocol = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https://" : "http://";
                        var appProxyPort = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        PrimaryAppProxyServer = string.Format("{0}{1}{2}", appProxyProtocol, serverInfo.ServerAddress, appProxyPort);
                        break;

                    case StatusCode.Accepted:
                        // The messaging address and port are stored separately, with no scheme
                        // added.
                        PrimaryMessagingServer = serverInfo.ServerAddress;
                        PrimaryMessagingServerPort = serverInfo.ServerPort;
                        break;

                    case StatusCode.Failed:
                        var fileProxyProtocol = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https://" : "http://";
                        var fileProxyPort = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        PrimaryFileServer = string.Format("{0}{1}{2}", fileProxyProtocol, serverInfo.ServerAddress, fileProxyPort);
                        break;

                    case StatusCode.Rejected:
                        var presenceProxyProtocol = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https://" : "http://";
                        var presenceProxyPort = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        PrimaryPresenceProxyServer = string.Format("{0}{1}{2}", presenceProxyProtocol, serverInfo.ServerAddress,
                            presenceProxyPort);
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
                        // All nine of these codes add a production push server. Null or empty
                        // addresses are skipped, and duplicates are kept.
                        if (!string.IsNullOrEmpty(serverInfo.ServerAddress))
                        {
                            _prodPrimaryPushServers.Add(serverInfo.ServerAddress);
                        }
                        break;
                    case StatusCode.Timeout:
                        // Timeout alone fills the dev push list, which PushServers reads when
                        // ServerTarget is Dev.
                        if (!string.IsNullOrEmpty(serverInfo.ServerAddress))
                        {
                            _devPrimaryPushServers.Add(serverInfo.ServerAddress);
                        }
                        break;
                }
            }

            // Same mapping as the primary loop, but it writes the Secondary properties and the
            // secondary push lists.
            foreach (var serverInfo in resultEntry.Secondary)
            {
                switch (serverInfo.ServerType)
                {
                    case StatusCode.Pending:
                        var appProxyProtocol = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https://" : "http://";
                        var appProxyPort = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        SecondaryAppProxyServer = string.Format("{0}{1}{2}", appProxyProtocol, serverInfo.ServerAddress, appProxyPort);
                        break;

                    case StatusCode.Accepted:
                        SecondaryMessagingServer = serverInfo.ServerAddress;
                        SecondaryMessagingServerPort = serverInfo.ServerPort;
                        break;

                    case StatusCode.Failed:
                        var fileProxyProtocol = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https://" : "http://";
                        var fileProxyPort = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        SecondaryFileServer = string.Format("{0}{1}{2}", fileProxyProtocol, serverInfo.ServerAddress, fileProxyPort);
                        break;

                    case StatusCode.Rejected:
                        var presenceProxyProtocol = serverInfo.ServerPort == 443 || serverInfo.ServerPort == 10443 ? "https://" : "http://";
                        var presenceProxyPort = serverInfo.ServerPort == 443 ? string.Empty : string.Format(":{0}", serverInfo.ServerPort);
                        SecondaryPresenceProxyServer = string.Format("{0}{1}{2}", presenceProxyProtocol, serverInfo.ServerAddress,
                            presenceProxyPort);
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
                        if (!string.IsNullOrEmpty(serverInfo.ServerAddress))
                        {
                            _prodSecondaryPushServers.Add(serverInfo.ServerAddress);
                        }
                        break;
                    case StatusCode.Timeout:
                        if (!string.IsNullOrEmpty(serverInfo.ServerAddress))
                        {
                            _devSecondaryPushServers.Add(serverInfo.ServerAddress);
                        }
                        break;
                }
            }

            // When the response names no presence proxy, the app proxy URL of the same tier is
            // used instead. That URL is null if no response has ever set it.
            if (string.IsNullOrEmpty(PrimaryPresenceProxyServer))
            {
                PrimaryPresenceProxyServer = PrimaryAppProxyServer;
            }

            if (string.IsNullOrEmpty(SecondaryPresenceProxyServer))
            {
                SecondaryPresenceProxyServer = SecondaryAppProxyServer;
            }

            // Logging runs inside an empty catch, so a formatting or logging error cannot
            // interrupt Save after the addresses are already stored.
            try
            {
                var serverInfo = new StringBuilder();
                serverInfo.Append("[Server Info]").AppendLine();
                serverInfo.AppendFormat("AppProxy1 : {0}\tAppProxy2 : {1}", PrimaryAppProxyServer, SecondaryAppProxyServer).AppendLine();
                serverInfo.AppendFormat("ChatGW1 : {0}:{1}\tChatGW2 : {2}:{3}", PrimaryMessagingServer, PrimaryMessagingServerPort,
                    SecondaryMessagingServer, SecondaryMessagingServerPort).AppendLine();
                serverInfo.AppendFormat("FileProxy1 : {0}\tFileProxy2 : {1}", PrimaryFileServer, SecondaryFileServer).AppendLine();
                serverInfo.AppendFormat("PresenceProxy1 : {0}\tPresenceProxy2 : {1}", PrimaryPresenceProxyServer, SecondaryPresenceProxyServer).AppendLine();
                AppLog.Debug(serverInfo.ToString());
            }
            catch { }
        }

        /// <summary>
        ///     GLD로 부터 전달받은 서버 주소를 돌려줍니다.
        /// </summary>
        /// <param name="type">ServerType</param>
        internal static string GetServerAddressLocal(StatusCode type)
        {
            // Returned for any code that has no case below.
            var address = string.Empty;

            // Only primary addresses are returned; the Secondary properties are not reachable
            // through any code here. Ok gives the GLD address set by ServerTarget.
            switch (type)
            {
                case StatusCode.Ok:
                    return GldServer;

                case StatusCode.Pending:
                    return PrimaryAppProxyServer;

                case StatusCode.Accepted:
                    return PrimaryMessagingServer;

                case StatusCode.Failed:
                    return PrimaryFileServer;

                case StatusCode.Rejected:
                    return PrimaryPresenceProxyServer;

                case StatusCode.Retry:
                    // Retry and Closed return fixed strings from StringResources rather than
                    // values saved from the response.
                    return StringResources.ReadPrefixedString(182649);

                case StatusCode.Closed:
                    return StringResources.ReadPrefixedString(182704);
            }

            return address;
        }
        #endregion // BaseHttpInfoStore<> 멤버

        /// <summary>
        ///     저장된 서버 정보를 지워버립니다.
        /// </summary>
        internal static void Clear()
        {
            // Empties the four push lists only; every address property keeps its value.
            _prodPrimaryPushServers.Clear();
            _prodSecondaryPushServers.Clear();

            _devPrimaryPushServers.Clear();
            _devSecondaryPushServers.Clear();
        }
    }
}

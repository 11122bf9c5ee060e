using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using System;

namespace evlaVo.Messenger.SquareApi.Event
{
    /// <summary>
    /// 로그온 이벤트 인자 클래스
    /// </summary>
    public class LogonEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        #region :: Constructor ::
        /// <summary>
        /// Logon 실패시 Exception 생성자
        /// </summary>
        /// <param name="succes">Logon 결과</param>
        /// <param name="authResult">인증 결과 정보</param>
        /// <param name="authResultDetailMessage">인증실패에 대한 상세 메시지</param>
        internal LogonEventHandlerArgs(
            bool succes,
            AuthResultCode authResult = AuthResultCode.SUCCESS,
            String authResultDetailMessage = null) : base(succes)
        {
            // Logon failure carries an auth code; when the caller passes none, it defaults to
            // SUCCESS even though the outcome itself failed.
            this.AuthResult = authResult;
            // A null detail message is stored as an empty string, so handlers can read this
            // property without a null check.
            this.AuthResultDetailMessage = (authResultDetailMessage == null) ? String.Empty : authResultDetailMessage;

            // 로그온 실패의 경우, Dereg 가능 디바이스 정보 포함하여 전달한다.
            if (!succes)
            {
                // Only on failure, and only when more than one device is allowed, is
                // deregistration flagged; on success this stays false.
                this.DeregistrationRequired = DeviceListStore.DeregistrationRequired
                                            && DeviceListStore.MAX_DEVICE_LIMIT > 1;
            }
        }

        /// <summary>
        /// 로그온 성공시 생성자
        /// </summary>
        /// <param name="username">사용자 Login ID</param>
        /// <param name="userPassword">사용자 비밀번호</param>
        /// <param name="sipDomain">인증 위한 도메인</param>
        /// <param name="netBiosDomain">세션 얻기 위한 도메인</param>
        /// <param name="signalServer">전체 IP 주소(형식: 203.0.113.10:5005)</param>
        /// <param name="presence">로그인 presence 정보</param>
        /// <param name="succes">Logon 결과</param>
        internal LogonEventHandlerArgs(
            string username,
            string userPassword,
            string sipDomain,
            string netBiosDomain,
            string signalServer,
            PresenceStates presence,
            bool succes = false) : base(succes)
        {
            // This constructor leaves AuthResult at its default and AuthResultDetailMessage null,
            // unlike the failure constructor, which always sets a non-null message.
            this.UserName = username;
            this.UserPassword = userPassword;
            this.SipDomain = sipDomain;
            this.NetbiosDomain = netBiosDomain;
            this.SignalServer = signalServer;
            // Presence is set only here; the failure constructor leaves it at the enum default.
            this.Presence = presence;
        }
        #endregion

        #region :: Properties ::
        /// <summary>
        /// 사용자 로그인ID
        /// </summary>
        public string UserName { get; internal set; }

        /// <summary>
        /// 사용자 비밀번호
        /// </summary>
        public string UserPassword { get; internal set; }

        /// <summary>
        /// Sip 도메인
        /// </summary>
        public string SipDomain { get; internal set; }

        /// <summary>
        /// NetBios 도메인
        /// </summary>
        public string NetbiosDomain { get; internal set; }

        /// <summary>
        /// Signal 서버. IP(문자열):Port 형태(ex>"203.0.113.20:5000")
        /// </summary>
        public string SignalServer { get; internal set; }

        /// <summary>
        /// 단말 DeReg 필요 여부 반환
        /// </summary>
        public bool DeregistrationRequired { get; private set; }

        /// <summary>
        /// 로그온시 자동으로 셋팅할 Presence
        /// </summary>
        public PresenceStates Presence { get; private set; }

        /// <summary>
        /// 로그인 인증실패 결과
        /// </summary>
        public AuthResultCode AuthResult { get; private set; }

        /// <summary>
        /// 인증실패에 대한 상세 메시지
        /// </summary>
        public string AuthResultDetailMessage { get; private set; }
        #endregion
    }


    /// <summary>
    /// 팀즈 로그온 완료 이벤트 핸들러 인자 클래스
    /// </summary>
    public class TeamsLogonDoneEventArgs : EventArgs
    {
        #region :: Constructor ::
        /// <summary>
        /// 팀즈 로그온 완료 이벤트 핸들러 인자 클래스 생성자
        /// </summary>
        /// <param name="teamsLoginResult">팀즈 로그인 결과</param>
        public TeamsLogonDoneEventArgs(TeamsLoginResult teamsLoginResult)
        {
            // The result object is stored as passed, without a null check, so a handler may
            // receive null.
            this.TeamsLoginResult = teamsLoginResult;
        }
        #endregion

        #region :: Properties ::
        /// <summary>
        /// 팀즈 로그인 결과
        /// </summary>
        public TeamsLoginResult TeamsLoginResult { get; private set; }
        #endregion
    }
}

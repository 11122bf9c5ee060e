/*
 * Models one messenger user as a bindable entity. Most setters compare the new value with the
 * stored one and raise PropertyChanged only on a real change. Properties tagged
 * PersistanceProperty are what the persistence layer stores, with UserID as the key. Static Create
 * overloads build a contact from server response entries, a profile, an ID or an email. The
 * MergeInfo overloads then copy newer data in and return a ContactModifiedField bit set naming
 * what changed. Group membership sits in an ObservableCollection whose change handler turns adds
 * and removes into Modified events, and the Fire methods raise the interface events through
 * CrossInvoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using evlaVo.Messenger.SquareApi.Entity;
using System.Collections.Specialized;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using System.Drawing;

namespace evlaVo.Messenger.SquareApi.Entity
{
    /// <summary>
    /// 사용자 클래스
    /// 대화 상대 정보는 미니 프로필로 얻는다.
    /// </summary>
    public class Contact : Persistance.NotifyPropertyChangedImpl, Model.IContact, IDisposable
    {
        #region Public Attributes

        /// <summary>
        /// 사용자 ID값은 이 값보다 크거나 같아야 한다.
        /// </summary>
        public const long INVALID_USER_ID = 0L;

        /// <summary>
        /// 이 사용자가 Best Friend 그룹에 포함 되었는가 알려주는 값
        /// </summary>
        internal bool _isFavorite = false;

        /// <summary>
        /// PersistanceTarget 에 저장될 때 Type 값을 함께 저장해 줘야 한다.(Contact 클래스, Dummy 클래스는 Type 값으로 구분 함)
        /// </summary>
        Enumeration.ContactType _type = Enumeration.ContactType.Normal;

        #region Administrator 부분

        /// <summary>
        /// Create(type, userID, uri, name) compares the new contact's ID with ADMIN_USER_ID and, on
        /// a match, overwrites LocalName, GlobalName and the uri field with ADMIN_NAME and
        /// ADMIN_URI, whatever the caller passed in.
        /// </summary>
        internal const long ADMIN_USER_ID = -100L;
        internal const string ADMIN_NAME = "Admin";
        internal const string ADMIN_URI = "admin@company.example";

        #endregion Administrator 부분

        /// <summary>
        /// evlaVo 서버에서 할당한 고유 번호 (이메일로 대체 가능)
        /// </summary>
        internal long _userID = INVALID_USER_ID;

        /// <summary>
        /// 임원 여부
        /// </summary>
        bool _isExecutive = false;

        /// <summary>
        /// 프로필 이미지 업데이트 시간
        /// </summary>
        internal long _profileImgUpdateTime;

        /// <summary>
        /// 프로필 업데이트 시간(획득 후 퍼스턴트 테이블에 데이터 트리거링 및 메모리 저장됨)
        /// </summary>
        internal long _profileUpdateTime;

        /// <summary>
        /// 프로필 이미지 업데이트 여부
        /// </summary>
        bool _isProfileImgUpdated = false;

        /// <summary>
        /// 심플 스레드가 동작 중일 경우 연관된 사용자의 갱신을 하지 않도록 하기 위한 플래그
        /// </summary>
        bool _isSuspendSync = false;

        /// <summary>
        /// GetProfileUpdateTime 을 실행했는지 여부
        /// </summary>
        internal bool _isGetProfileUpdateTime = false;

        /// <summary>
        /// 체팅 리스트의 읽음 표시를 위한 기능
        /// </summary>
        bool _isRead = false;

        /// <summary>
        /// Holds the flags from the last MergeInfo(profile) or MergeInfo(Contact) call.
        /// FireContactPropertyUpdated resets it to NotModified after raising Modified, so it only
        /// reflects changes not yet announced.
        /// </summary>
        internal Enumeration.ContactModifiedField _modifiedField = Enumeration.ContactModifiedField.NotModified;

        /// <summary>
        /// Built in the constructor before the dummy check, so it is non-null for dummies and real
        /// contacts alike.
        /// </summary>
        private Model.IPresence _squarePresence;

        /// <summary>
        /// Plain flag with no change check, no PropertyChanged and no persistence attribute.
        /// </summary>
        private bool _isTop = false;

        /// <summary>
        /// These four flags are written only by MergeInfo(profile) and are exposed read-only, so a
        /// contact built from a list entry keeps them false until a profile is merged.
        /// </summary>
        private bool _isContact;
        private bool _isBlocked;
        private bool _isAuthed;
        private bool _openProfileImage;

        #endregion Public Attributes

        #region Private Attributes

        /// <summary>
        /// String fields start as string.Empty so the display builders and Split calls below work
        /// on a fresh contact before any data arrives.
        /// </summary>
        private string _department = string.Empty;
        private string _enDepartment = string.Empty;

        private string _companyName = string.Empty;
        private string _enCompanyName = string.Empty;

        internal string _localName = string.Empty;
        private string _email = string.Empty;
        private string _globalName = string.Empty;

        /// <summary>
        /// 그룹 목록 변경시 Lock 필요함
        /// </summary>
        private object _groupsLock = new object();
        /// <summary>
        /// Every Add and Remove on this collection reaches OnGroupCollectionChanged for non-dummy
        /// contacts, which is how group membership changes become Modified events.
        /// </summary>
        private ObservableCollection<Group> _groups = new ObservableCollection<Group>();

        internal bool _isEnabled = true;
        private string _location = string.Empty;
        private string _note = string.Empty;
        private string _position = string.Empty;
        private string _enPosition = string.Empty;

        /// <summary>
        /// MergeInfo and Create write the state of this object in place instead of replacing it, so
        /// callers holding the IUserPresence reference see the update.
        /// </summary>
        private Presence _presence = new Presence();
        private Presence _previousPresence = new Presence();
        private DateTime _presenceChangedTime = default(DateTime);

        /// <summary>
        /// Free-form extra data exposed through IContact.Tags; this class never reads it.
        /// </summary>
        private Dictionary<string, object> _tags = new Dictionary<string, object>();
        private string _uri = string.Empty;

        /// <summary>
        /// 사용자의 회사 코드
        /// </summary>
        private string _companyCode = string.Empty;

        /// <summary>
        /// 사용자의 부서 코드
        /// </summary>
        private string _departmentCode = string.Empty;

        /// <summary>
        /// A new contact reports Work until a merge or Create supplies another status.
        /// </summary>
        private UserStatusCode _userStatusCode = UserStatusCode.Work;

        private string _bizNumber = string.Empty;
        private string _phoneNumber = string.Empty;

        /// <summary>
        /// Internal so code outside this class in the assembly can write the URL without raising
        /// PropertyChanged.
        /// </summary>
        internal string _profileImageUrl = string.Empty;

        private string _vip = string.Empty;

        /// <summary>
        /// 사내 계정, evlaVo 계정은 EMPNO(사번) 과 동일
        /// </summary>
        private string _epid = string.Empty;

        /// <summary>
        /// 영문 이름(OU 으로 찾아지지 않을 경우 Display Name 이 조회된다.)
        /// </summary>
        private string _nickName = string.Empty;

        /// <summary>
        /// 사용자 타입 코드
        /// 0(사내사용자), 1(family계정 사용자), 2(섹 사용자), 3(bot 사용자)
        /// </summary>
        private string _userTypeCode = string.Empty;

        /// <summary>
        /// 봇 제공업체 코드 D001(GNMS), D002(평사원), D003(지식인), D004(측정소)
        /// </summary>
        private string _botProviderCd = string.Empty;

        /// <summary>
        /// 인터넷 폰 번호
        /// </summary>
        private string _voipNumber = string.Empty;

        /// <summary>
        /// 팩스 번호
        /// </summary>
        private string _faxNumber = string.Empty;

        /// <summary> 
        /// 화상회의 코드
        /// </summary>
        private string _webConferenceCode = string.Empty;

        /// <summary>
        /// 소속 부문 코드
        /// </summary>
        private string _subOrgCode = string.Empty;

        /// <summary>
        /// 보안 등급 코드
        /// </summary>
        private string _secuGrdCode = string.Empty;

        /// <summary>
        /// 사용자의 타임존
        /// </summary>
        private string _timeZone = string.Empty;

        /// <summary>
        /// 사용자의 GMT
        /// </summary>
        internal string _gmt = string.Empty;

        /// <summary>
        /// 담당 업무
        /// </summary>
        private string _chargeBiz = string.Empty;

        /// <summary>
        /// 회사주소
        /// </summary>
        private string _companyAddress = string.Empty;

        /// <summary>
        /// 우편 번호
        /// </summary>
        private string _companyZipNo = string.Empty;

        /// <summary>
        /// 사용자 서비스 종류(evlaVo: 1, 공지: 2, MyOffice3: 4, CS센터: 8, lync im 8, lync 영상: 16, lync 알림: 32, lync 상태 변경: 64, vchat: 128)
        /// </summary>
        private string _userServiceCodeList = string.Empty;

        /// <summary>
        /// 이니셜  이름 정렬에 사용되며 샌드박스에서만 수정할 수 있다.
        /// </summary>
        private string _byName = string.Empty;

        /// <summary>
        /// 봇 명령어 목록
        /// </summary>
        private string _botCommand = string.Empty;

        /// <summary>
        /// false 인 경우 그룹챗 초대 폼에 봇을 표시하지 않는다.
        /// </summary>
        private bool _botGroupChat = true;

        /// <summary>
        /// 담당 업무(영어)
        /// </summary>
        private string _enChargeBiz = string.Empty;

        /// <summary>
        /// 회사주소(영)
        /// </summary>
        private string _enCompanyAddress = string.Empty;

        /// <summary>
        /// Read as a set of letters by EnableVchatAudio, EnableVchatVideo and
        /// EnableVchatShareScreen: 'a', 'w' and 's', in either case.
        /// </summary>
        private string _vchatCd = string.Empty;

        #endregion Private Attributes

        #region Constructors

        public Contact(long userID)
        {
            // The presence wrapper is created first so SquarePresence never returns null, even for
            // a contact that leaves through the dummy branch below.
            this._squarePresence = Presence2.PresenceFactory.CreatePresence(this);

            // An ID equal to INVALID_USER_ID (0) makes a placeholder. The field is written
            // directly, so no PropertyChanged fires, the type becomes Dummy, and the early return
            // skips the group-change subscription, so group edits on a dummy raise no Modified
            // events.
            if (userID == INVALID_USER_ID)
            {
                this._userID = userID;
                this._type = Enumeration.ContactType.Dummy;
                return;
            }

            // Going through the setter raises PropertyChanged for "UserID", because the field
            // starts at 0 and any other ID differs. Negative IDs such as ADMIN_USER_ID take this
            // path too.
            this.UserID = userID;
            // Subscribed only after the ID is set, so any handler that reads UserID during a group
            // change sees the real ID.
            this._groups.CollectionChanged += OnGroupCollectionChanged;
        }

        #endregion Constructors

        #region Public Properties

        #region Implements Interface Attributes

        #region Implements Interface IContact Interface

        event Event.ContactEnabledEventHandler Model.IContact.Enabled
        {
            add
            {
                // Removing before adding makes subscribing idempotent: a handler attached twice is
                // still called once. Removing a delegate that was never attached does nothing.
                this._contactEnabled -= value;
                this._contactEnabled += value;
            }
            remove
            {
                this._contactEnabled -= value;
            }
        }

        event Event.ContactModifyEventHandler Model.IContact.Modified
        {
            add
            {
                // The same remove-then-add pattern as Enabled, so each handler is registered at
                // most once.
                this._contactModified -= value;
                this._contactModified += value;
            }
            remove
            {
                this._contactModified -= value;
            }
        }

        event EventHandler Model.IContact.ProfileInfoUpdated
        {
            add
            {
                // The same remove-then-add pattern, so attaching a handler again does not make
                // FireProfileInfoUpdated call it twice.
                this._profileInfoUpdated -= value;
                this._profileInfoUpdated += value;
            }
            remove
            {
                this._profileInfoUpdated -= value;
            }
        }

        #endregion Implements Interface IContact Interface

        public Model.IPresence SquarePresence
        {
            get { return this._squarePresence; }
        }

        #region LoginID
        public string LoginID
        {
            get
            {
                // IndexOf finds the first '@', so "user@host" gives "user". A Mail with no '@', an
                // empty one included, is returned whole.
                int lastAtMarkPos = Mail.IndexOf('@');
                if (lastAtMarkPos < 0)
                {
                    return Mail;
                }
                return Mail.Substring(0, lastAtMarkPos);
            }
        }
        #endregion

        #region Department
        [Persistance.PersistanceProperty("Department")]
        public string Department
        {
            get { return _department; }
            set
            {
                // String != is an ordinal comparison, so assigning identical text raises no
                // PropertyChanged. The persisted setters below follow this pattern.
                if (_department != value)
                {
                    _department = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Department"));
                }
            }
        }
        #endregion

        #region EnDepartment
        [Persistance.PersistanceProperty("EnDepartment")]
        public string EnDepartment
        {
            get { return _enDepartment; }
            set
            {
                if (_enDepartment != value)
                {
                    _enDepartment = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EnDepartment"));
                }
            }
        }
        #endregion

        #region CompanyName
        [Persistance.PersistanceProperty("CompanyName")]
        public string CompanyName
        {
            get { return _companyName; }
            set
            {
                if (_companyName != value)
                {
                    _companyName = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CompanyName"));
                }
            }
        }
        #endregion

        #region EnCompanyName
        [Persistance.PersistanceProperty("EnCompanyName")]
        public string EnCompanyName
        {
            get { return _enCompanyName; }
            set
            {
                if (_enCompanyName != value)
                {
                    _enCompanyName = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EnCompanyName"));
                }
            }
        }
        #endregion

        #region DisplayName

        /// <summary>
        /// 친구 목록 및 기타 UI 표현시 사용되는 이름
        /// </summary>
        public string DisplayName { get { return _displayLocalName; } }

        #endregion DisplayName

        public bool IsTop
        {
            get { return this._isTop; }
            set { this._isTop = value; }
        }

        #region LocalAndGlobalDisplayName(Obsolete)

        /// <summary>
        /// 개발자들이 혼란스러워 하므로 이 프로퍼티는 가급적 사용하지 
        /// </summary>
        public string LocalAndGlobalDisplayName
        {
            get
            {
                // Picks the text in four steps: both names empty gives the email prefix, one name
                // empty gives the other, equal names give one copy, and otherwise it gives "Local
                // (Global)".
                if (string.IsNullOrEmpty(this._localName))
                {
                    if (string.IsNullOrEmpty(this._globalName))
                    {
                        // The text before the first '@' is used. An email without '@' comes back
                        // whole, and an empty email gives an empty string, because Split on ""
                        // yields one empty element.
                        string[] temp = this._email.Split('@');
                        return temp[0];
                    }
                }

                // At least one name is set here, so when exactly one is empty the other is
                // returned alone, with no parentheses.
                if (string.IsNullOrEmpty(this._localName) || string.IsNullOrEmpty(this._globalName))
                {
                    return string.IsNullOrEmpty(this._localName) ?
                        this._globalName : this._localName;
                }

                // Avoids output like "Name (Name)" when both names hold the same text.
                if (this._localName == this._globalName)
                {
                    return this._localName;
                }

                // With LocalName "A" and GlobalName "B" the result is "A (B)".
                // AllDisplayNameAndCompany and OriginalWithGlobalDisplayName depend on this " ("
                // separator.
                return string.Format("{0} ({1})", this._localName, this._globalName);
            }
        }

        #endregion LocalAndGlobalDisplayName(Obsolete)

        #region LocalName

        /// <summary>
        /// UI 표현시 사용되는 이름<para/>
        /// 편집이 가능하므로 이 값은 상황에 따라서 달라 질 수 있다.
        /// </summary>
        [Persistance.PersistanceProperty("LocalName")]
        public string LocalName
        {
            get { return _localName; }
            set
            {
                if (_localName != value)
                {
                    _localName = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LocalName"));

                    // Setting LocalName to exactly "Device 1" also sets GlobalName to "DEVICE"
                    // through its setter. That raises a second PropertyChanged, for "GlobalName",
                    // after the one for "LocalName".
                    if (_localName == "Device 1")
                    {
                        this.GlobalName = "DEVICE";
                    }
                }
            }
        }

        #endregion LocalName

        #region GlobalName

        [Persistance.PersistanceProperty("GlobalName")]
        public string GlobalName
        {
            get { return _globalName; }
            set
            {
                if (_globalName != value)
                {
                    _globalName = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GlobalName"));
                }
            }
        }

        #endregion GlobalName

        #region Groups

        /// <summary>
        /// 그룹 명 목록
        /// 전체 연락처 그룹
        /// 전체 미연락 그룹
        /// 그 외 그룹에 대한 모든 리스트를 가짐
        /// </summary>
        List<string> Model.IContact.Groups
        {
            get
            {
                // Starts as an empty list so the final return has a value. In practice the method
                // returns from inside the try once a snapshot succeeds.
                List<string> list = new List<string>();

                bool failed = false;
                do
                {
                    failed = false;
                    try
                    {
                        // Select plus ToList copies the names in one pass. If enumeration throws,
                        // for example because the collection changed mid-enumeration, the message
                        // is logged and the loop runs again until a copy succeeds, so the caller
                        // never sees the exception.
                        list = this._groups.Select(g => g.Name).ToList();
                        return list;
                    }
                    catch (Exception ex)
                    {
                        Utility.Log.AppLog.Info("this._groups.ToList() Enumerate  error [{0}]", ex.Message);
                        failed = true;
                    }
                } while (failed);

                return list;
            }
        }

        /// <summary>
        /// 그룹 목록
        /// </summary>
        List<Model.IGroup> Model.IContact.IGroups
        {
            get
            {
                List<Model.IGroup> list = new List<Model.IGroup>();

                bool failed = false;
                do
                {
                    failed = false;
                    try
                    {
                        // The same retry-until-snapshot loop as Groups, casting each Group to
                        // IGroup. The returned list is a copy, so changing it does not change
                        // membership.
                        list = this._groups.Select(g => (Model.IGroup)g).ToList();
                        return list;
                    }
                    catch (Exception ex)
                    {
                        Utility.Log.AppLog.Info("this._groups.ToList() Enumerate  error [{0}]", ex.Message);
                        failed = true;
                    }
                } while (failed);

                return list;
            }
        }

        #endregion Groups

        #region IsEnabled

        /// <summary>
        ///  앱에서 사용자가 비활성화 되었는지 여부를 알려 줌(should NOT user data)<para/>
        ///  그룹챗에서 이 사용자를 숨길것 인가에 대한 판단 근거가 됨
        /// </summary>
        [Persistance.PersistanceProperty("IsEnabled", typeof(Persistance.Serializer.BooleanPersistanceSerializer))]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsEnabled"));
                }
            }
        }

        #endregion IsEnabled

        /// <summary>
        /// Auto-property with no persistence or notification; this class only stores the value for
        /// callers.
        /// </summary>
        bool Model.IContact.IsPictureRequested { get; set; }

        #region Location

        [Persistance.PersistanceProperty("Location")]
        public string Location
        {
            get { return _location; }
            set
            {
                if (_location != value)
                {
                    _location = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Location"));
                }
            }
        }
        #endregion

        #region Mail

        [Persistance.PersistanceProperty("Mail")]
        public string Mail
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mail"));
                }
            }
        }
        #endregion

        #region Note

        [Persistance.PersistanceProperty("Note")]
        public string Note
        {
            get { return _note; }
            // The setter is internal, so the status message can only be changed from inside this
            // assembly, as Create and MergeInfo do.
            internal set
            {
                if (_note != value)
                {
                    _note = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Note"));
                }
            }
        }

        #endregion Note

        #region OriginalDisplayNameAndCompany

        public string OriginalDisplayNameAndCompany
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // The language code decides whether the English company name or the local one
                // follows the name.
                if (SquareApiManager.Instance.LangCode == SquareApiManager.Language_Eng)
                {
                    // Each part is appended only when non-empty, and the company is preceded by
                    // "\n". With LocalName "Name" and company "Corp" the result is "Name\nCorp";
                    // an empty LocalName with a company gives "\nCorp".
                    sb.AppendFormat("{0}", string.IsNullOrEmpty(this._localName) ? string.Empty : this._localName).AppendFormat("{0}", string.IsNullOrEmpty(this._enCompanyName) ? string.Empty : "\n" + this._enCompanyName);
                }
                else
                {
                    // Same layout as the English branch, but it uses the local company name.
                    sb.AppendFormat("{0}", string.IsNullOrEmpty(this._localName) ? string.Empty : this._localName).AppendFormat("{0}", string.IsNullOrEmpty(this._companyName) ? string.Empty : "\n" + this._companyName);
                }
                return sb.ToString();
            }
        }

        #endregion OriginalDisplayNameAndCompany

        #region OriginalDisplayName

        public string OriginalDisplayName
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Chooses between the English and local sets of position, department and company.
                if (SquareApiManager.Instance.LangCode == SquareApiManager.Language_Eng)
                {
                    // The order is name, position, department, company, one per line. Empty parts
                    // are dropped with their newline, so "Name" with only a department set gives
                    // "Name\nDept".
                    sb.AppendFormat("{0}", string.IsNullOrEmpty(this._localName) ? string.Empty : this._localName).AppendFormat("{0}", string.IsNullOrEmpty(this._enPosition) ? string.Empty : "\n" + this._enPosition).AppendFormat("{0}", string.IsNullOrEmpty(this._enDepartment) ? string.Empty : "\n" + this._enDepartment).AppendFormat("{0}", string.IsNullOrEmpty(this._enCompanyName) ? string.Empty : "\n" + this._enCompanyName);
                }
                else
                {
                    sb.AppendFormat("{0}", string.IsNullOrEmpty(this._localName) ? string.Empty : this._localName).AppendFormat("{0}", string.IsNullOrEmpty(this._position) ? string.Empty : "\n" + this._position).AppendFormat("{0}", string.IsNullOrEmpty(this._department) ? string.Empty : "\n" + this._department).AppendFormat("{0}", string.IsNullOrEmpty(this._companyName) ? string.Empty : "\n" + this._companyName);
                }
                return sb.ToString();
            }
        }

        #endregion OriginalDisplayName

        #region AllDisplayNameAndCompany

        public string AllDisplayNameAndCompany
        {
            get
            {
                // Turns the "Local (Global)" form into two lines: "A (B)" becomes "A\nB)". A
                // single name has no " (" and passes through unchanged.
                string tmpDisplayName = this.LocalAndGlobalDisplayName.Replace(" (", "\n");
                StringBuilder sb = new StringBuilder();
                if (SquareApiManager.Instance.LangCode == SquareApiManager.Language_Eng)
                {
                    // The company goes on its own line after the name block and is dropped when
                    // empty.
                    sb.Append(tmpDisplayName).AppendFormat("{0}", string.IsNullOrEmpty(this._enCompanyName) ? string.Empty : "\n" + this._enCompanyName);
                }
                else
                {
                    sb.Append(tmpDisplayName).AppendFormat("{0}", string.IsNullOrEmpty(this._companyName) ? string.Empty : "\n" + this._companyName);
                }

                return sb.ToString();
            }
        }

        #endregion AllDisplayNameAndCompany

        #region OriginalWithGlobalDisplayName

        public string OriginalWithGlobalDisplayName
        {
            get
            {
                // Same name splitting as AllDisplayNameAndCompany; below, position, department and
                // company follow on separate lines.
                string tmpDisplayName = this.LocalAndGlobalDisplayName.Replace(" (", "\n");

                StringBuilder sb = new StringBuilder();

                if (SquareApiManager.Instance.LangCode == SquareApiManager.Language_Eng)
                {
                    sb.Append(tmpDisplayName).AppendFormat("{0}", string.IsNullOrEmpty(this._enPosition) ? string.Empty : "\n" + this._enPosition).AppendFormat("{0}", string.IsNullOrEmpty(this._enDepartment) ? string.Empty : "\n" + this._enDepartment).AppendFormat("{0}", string.IsNullOrEmpty(this._enCompanyName) ? string.Empty : "\n" + this._enCompanyName);
                }
                else
                {
                    sb.Append(tmpDisplayName).AppendFormat("{0}", string.IsNullOrEmpty(this._position) ? string.Empty : "\n" + this._position).AppendFormat("{0}", string.IsNullOrEmpty(this._department) ? string.Empty : "\n" + this._department).AppendFormat("{0}", string.IsNullOrEmpty(this._companyName) ? string.Empty : "\n" + this._companyName);
                }
                return sb.ToString();
            }
        }

        #endregion OriginalWithGlobalDisplayName

        #region GlobalDisplayNameAndCompany

        public string GlobalDisplayNameAndCompany
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Ignores the language setting and always pairs the global name with the English
                // company name. With both empty the result is an empty string.
                sb.AppendFormat("{0}", !string.IsNullOrEmpty(this._globalName) ? this._globalName : string.Empty).AppendFormat("{0}", string.IsNullOrEmpty(this._enCompanyName) ? string.Empty : "\n" + this._enCompanyName);

                return sb.ToString();
            }
        }

        #endregion GlobalDisplayNameAndCompany

        #region GlobalDisplayName

        public string GlobalDisplayName
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Also language-independent: global name followed by English position, department
                // and company, each on its own line when non-empty.
                sb.AppendFormat("{0}", !string.IsNullOrEmpty(this._globalName) ? this._globalName : string.Empty).AppendFormat("{0}", string.IsNullOrEmpty(this._enPosition) ? string.Empty : "\n" + this._enPosition).AppendFormat("{0}", string.IsNullOrEmpty(this._enDepartment) ? string.Empty : "\n" + this._enDepartment).AppendFormat("{0}", string.IsNullOrEmpty(this._enCompanyName) ? string.Empty : "\n" + this._enCompanyName);

                return sb.ToString();
            }
        }

        #endregion GlobalDisplayName

        #region Picture

        /// <summary>
        /// 사용자 이미지
        /// </summary>
        Image Model.IContact.Picture { set; get; }

        #endregion Picture

        #region Presence

        /// <summary>
        /// 사용자 현재 상태
        /// </summary>
        Model.IUserPresence Model.IContact.Presence { get { return this._presence; } }

        /// <summary>
        /// 사용자 이전 상태
        /// </summary>
        Model.IUserPresence Model.IContact.PreviousPresence { get { return this._previousPresence; } }

        #endregion Presence

        #region Uri

        /// <summary>
        /// 사용자 도메인
        /// </summary>
        [Persistance.PersistanceProperty("Uri")]
        public string Uri
        {
            get { return _uri; }
            set
            {
                if (_uri != value)
                {
                    _uri = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Uri"));
                }
            }
        }

        #endregion Uri

        #region PresenceChangedTime

        DateTime Model.IContact.PresenceChangedTime
        {
            get { return _presenceChangedTime; }
        }

        /// <summary>
        /// 기타 추가 정보를 유지하고 관리 하고자 할 때 이 변수를 사용 한다.
        /// </summary>
        Dictionary<string, object> Model.IContact.Tags
        {
            // The setter swaps the whole dictionary, so code holding the earlier instance keeps
            // reading the old one.
            get { return this._tags; }
            set { this._tags = value; }
        }

        #endregion PresenceChangedTime

        #region Type

        /// <summary>
        /// Stored with EnumPersistanceSerializer. Contact and Dummy entries are told apart by this
        /// value, which is why Create sets Type before merging a profile.
        /// </summary>
        [Persistance.PersistanceProperty("Type", typeof(Persistance.Serializer.EnumPersistanceSerializer))]
        public Enumeration.ContactType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Type"));
                }
            }
        }
        #endregion

        #region CompanyCode

        /// <summary>
        /// 사용자의 회사 코드
        /// </summary>
        string Model.IContact.CompanyCode { get { return _companyCode; } }

        #endregion CompanyCode

        #region DepartmentCode

        /// <summary>
        /// 사용자의 부서 코드
        /// </summary>
        string Model.IContact.DepartmentCode { get { return _departmentCode; } }

        #endregion DepartmentCode

        #region IsExecutive

        [Persistance.PersistanceProperty("IsExecutive", typeof(Persistance.Serializer.BooleanPersistanceSerializer))]
        public bool IsExecutive
        {
            get { return this._isExecutive; }
            set
            {
                if (this._isExecutive != value)
                {
                    this._isExecutive = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsExecutive"));
                }
            }
        }

        #endregion IsExecutive

        #region BizNumber
        [Persistance.PersistanceProperty("BizNumber")]
        public string BizNumber
        {
            get { return this._bizNumber; }
            set
            {
                // The literal text "null", in any case, is stored as an empty string, so "NULL"
                // from the server becomes "".
                if (value.ToLower() == "null") value = string.Empty;

                if (this._bizNumber != value)
                {
                    this._bizNumber = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BizNumber"));
                }
            }
        }

        public List<string> BizNumberList
        {
            get
            {
                // The comma-separated value is split as-is: "A,B" gives ["A", "B"], and an empty
                // number gives a list with one empty string, not an empty list.
                string[] numbers = this._bizNumber.Split(',');
                return numbers.ToList();
            }
        }
        #endregion BizNumber

        #region PhoneNumber
        [Persistance.PersistanceProperty("PhoneNumber")]
        public string PhoneNumber
        {
            get { return this._phoneNumber; }
            set
            {
                // The same "null"-text normalisation as BizNumber.
                if (value.ToLower() == "null") value = string.Empty;

                if (this._phoneNumber != value)
                {
                    this._phoneNumber = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PhoneNumber"));
                }
            }
        }

        /// <summary>
        /// Split the same way as BizNumberList, so an empty PhoneNumber also yields one empty
        /// element.
        /// </summary>
        public List<string> PhoneNumberList { get { return this._phoneNumber.Split(',').ToList(); } }
        #endregion PhoneNumber

        #region ProfileImageUrl
        [Persistance.PersistanceProperty("ProfileImageUrl")]
        public string ProfileImageUrl
        {
            get
            {
                return this._profileImageUrl;
            }

            set
            {
                if (this._profileImageUrl != value)
                {
                    this._profileImageUrl = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProfileImageUrl"));
                }
            }
        }
        #endregion


        #region ProfileImgUpdateTime

        [Persistance.PersistanceProperty("ProfileImgUpdateTime")]
        public long ProfileImgUpdateTime
        {
            get
            {
                return this._profileImgUpdateTime;
            }

            set
            {
                // Only a real change counts, so merging the same timestamp again does not trigger
                // an image refresh.
                if (this._profileImgUpdateTime != value)
                {
                    this._profileImgUpdateTime = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProfileImgUpdateTime"));

                    // Marks the image as changed for NotifyProfileImageUpdated, which pushes the
                    // new time to PictureManager and clears this flag.
                    this._isProfileImgUpdated = true;
                }
            }
        }

        #endregion ProfileImgUpdateTime

        #region ProfileUpdateTime

        [Persistance.PersistanceProperty("ProfileUpdateTime")]
        public long ProfileUpdateTime
        {
            get
            {
                return this._profileUpdateTime;
            }

            set
            {
                if (this._profileUpdateTime != value)
                {
                    this._profileUpdateTime = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProfileUpdateTime"));
                }
            }
        }

        #endregion ProfileUpdateTime

        #region UserStatusCode

        [Persistance.PersistanceProperty("UserStatusCode")]
        public UserStatusCode UserStatusCode
        {
            get { return this._userStatusCode; }
            set
            {
                if (this._userStatusCode != value)
                {
                    this._userStatusCode = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UserStatusCode"));
                }
            }
        }

        #endregion UserStatusCode

        #region VIP

        string Model.IContact.VIP
        {
            get
            {
                return this._vip;
            }
        }

        #endregion

        #region IsSuspendSync

        bool Model.IContact.IsSuspendSync
        {
            get { return this._isSuspendSync; }
            // Plain flag with no notification; this class stores it only for callers.
            set { this._isSuspendSync = value; }
        }

        #endregion IsSuspendSync

        #region IsGetProfileUpdateTime

        bool Model.IContact.IsGetProfileUpdateTime
        {
            get { return this._isGetProfileUpdateTime; }
            set { this._isGetProfileUpdateTime = value; }
        }

        #endregion IsGetProfileUpdateTime

        #region UserTypeCode

        [Persistance.PersistanceProperty("UserTypeCode")]
        public string UserTypeCode
        {
            get { return this._userTypeCode; }
            set
            {
                if (this._userTypeCode != value)
                {
                    this._userTypeCode = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UserTypeCode"));
                }
            }
        }

        #endregion UserTypeCode

        #region BotProviderCd

        [Persistance.PersistanceProperty("BotProviderCd")]
        public string BotProviderCd
        {
            get { return this._botProviderCd; }
            set
            {
                if (this._botProviderCd != value)
                {
                    this._botProviderCd = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BotProviderCd"));
                }
            }
        }

        #endregion BotProviderCd

        #region BotCommand

        [Persistance.PersistanceProperty("BotCommand")]
        public string BotCommand
        {
            get { return this._botCommand; }
            set
            {
                if (this._botCommand != value)
                {
                    this._botCommand = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BotCommand"));
                }
            }
        }

        #endregion BotCommand

        #region BotGroupChat

        [Persistance.PersistanceProperty("BotGroupChat")]
        public bool BotGroupChat
        {
            get { return this._botGroupChat; }
            set
            {
                if (this._botGroupChat != value)
                {
                    this._botGroupChat = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BotGroupChat"));
                }
            }
        }

        #endregion BotGroupChat

        /// <summary>
        /// MergeInfo sets this to true whenever BotCommand changes, so a true value means a command
        /// list was received, even an empty one.
        /// </summary>
        public bool IsBotCommandInit { get; set; }

        #region IsRead

        public bool IsRead
        {
            get { return _isRead; }
            set
            {
                // Unlike the other setters there is no change check and no PropertyChanged, so
                // bound UI is not told when IsRead changes.
                _isRead = value;
            }
        }

        #endregion IsRead

        #region GetMyLocalTime(DateTime utc)

        /// <summary>
        /// GMT 정보가 없으면 프로필을 조회한 뒤 사용자의 로컬 시간을 계산한다.
        /// </summary>
        /// <param name="utc"></param>
        /// <returns></returns>
        public DateTime GetMyLocalTime(DateTime utc)
        {
            try
            {
                // When GMT is empty the profile is requested from SquareApiManager, then GMT is
                // read again. If it is still empty, Substring(4) below throws and the catch
                // returns utc unchanged.
                if (string.IsNullOrEmpty(this.GMT))
                {
                    SquareApiManager.Instance.GetProfile(this.UserID);
                }

                // A three-character value is treated as having no offset, and utc is returned as
                // is.
                if (this.GMT.Length == 3)
                {
                    return utc;
                }

                // The code reads the sign at index 3 and the offset from index 4. A bare hour gets
                // ":00" added: "GMT+9" gives "9", then "9:00".
                string gmtWithoutSign = this.GMT.Substring(4);
                if (!gmtWithoutSign.Contains(':'))
                {
                    gmtWithoutSign = string.Format("{0}:00", gmtWithoutSign);
                }
                // TimeSpan.Parse("9:00") is 9 hours and "05:30" is 5.5 hours. TotalHours keeps the
                // minutes as a fraction.
                TimeSpan timeSpan = TimeSpan.Parse(gmtWithoutSign);

                DateTime date;
                // A '+' at index 3 adds the hours, any other character subtracts them: "GMT-05:30"
                // applied to 12:00 UTC gives 06:30.
                if (this.GMT[3] == '+')
                {
                    date = utc.AddHours(timeSpan.TotalHours);
                }
                else
                {
                    date = utc.AddHours(timeSpan.TotalHours * (-1));
                }

                return date;
            }
            catch (Exception ex)
            {
                // Any parse or lookup failure is logged and the UTC time is returned, so callers
                // always get a DateTime.
                Utility.Log.AppLog.Error(ex.ToString());
                return utc;
            }
        }

        #endregion GetMyLocalTime(DateTime utc)

        #region EPID

        /// <summary>
        /// 사내 계정, evlaVo 계정은 EMPNO(사번) 과 동일
        /// </summary>
        public string EPID { get { return this._epid; } }

        #endregion EPID

        #region NickName

        /// <summary>
        /// 영문 이름
        /// </summary>
        public string NickName { get { return this._nickName; } }

        #endregion NickName

        #region VoipNumber

        /// <summary>
        /// 인터넷 폰 번호
        /// </summary>
        public string VoipNumber { get { return this._voipNumber; } }

        #endregion VoipNumber

        #region FaxNumber

        /// <summary>
        /// 팩스 번호
        /// </summary>
        public string FaxNumber { get { return this._faxNumber; } }

        #endregion FaxNumber

        #region WebConferenceCode

        /// <summary> 
        /// 화상회의 코드
        /// </summary>
        public string WebConferenceCode { get { return this._webConferenceCode; } }

        #endregion WebConferenceCode

        #region SubOrgCode

        /// <summary>
        /// 소속 부문 코드
        /// </summary>
        public string SubOrgCode { get { return this._subOrgCode; } }

        #endregion SubOrgCode

        #region SecuGrdCode

        /// <summary>
        /// 보안 등급 코드
        /// </summary>
        public string SecuGrdCode { get { return this._secuGrdCode; } }

        #endregion SecuGrdCode

        #region TimeZone

        /// <summary>
        /// 사용자의 타임존
        /// </summary>
        [Persistance.PersistanceProperty("TimeZone")]
        public string TimeZone
        {
            get { return this._timeZone; }
            set
            {
                if (this._timeZone != value)
                {
                    this._timeZone = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TimeZone"));
                }
            }
        }

        #endregion TimeZone

        #region GMT

        /// <summary>
        /// 사용자의 GMT
        /// </summary>
        [Persistance.PersistanceProperty("GMT")]
        public string GMT
        {
            get { return this._gmt; }
            set
            {
                if (this._gmt != value)
                {
                    this._gmt = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GMT"));
                }
            }
        }

        #endregion GMT

        #region CompanyCode

        public string CompanyCode
        {
            // The setter stores the code with no change check and no PropertyChanged; MergeInfo
            // uses it to refresh the code.
            get { return this._companyCode; }
            set { this._companyCode = value; }
        }

        #endregion CompanyCode

        #region DepartmentCode

        public string DepartmentCode
        {
            get { return this._departmentCode; }
            set { this._departmentCode = value; }
        }

        #endregion DepartmentCode

        #region ChargeBiz

        /// <summary>
        /// 담당 업무
        /// </summary>
        public string ChargeBiz
        {
            // Plain setter with no notification and no persistence attribute, written by MergeInfo
            // when the incoming value differs.
            get { return this._chargeBiz; }
            set { this._chargeBiz = value; }
        }

        #endregion ChargeBiz

        #region CompanyAddress

        /// <summary>
        /// 회사주소
        /// </summary>
        public string CompanyAddress { get { return this._companyAddress; } }

        #endregion CompanyAddress

        #region CompanyZipNo

        /// <summary>
        /// 우편 번호
        /// </summary>
        public string CompanyZipNo { get { return this._companyZipNo; } }

        #endregion CompanyZipNo

        #region UserServiceCodeList

        /// <summary>
        /// 사용자 서비스 종류(evlaVo: 1, 공지: 2, MyOffice3: 4, CS센터: 8, lync im 8, lync 영상: 16, lync 알림: 32, lync 상태 변경: 64, vchat: 128)
        /// </summary>
        public string UserServiceCodeList { get { return this._userServiceCodeList; } }

        #endregion UserServiceCodeList

        #region ByName

        /// <summary>
        /// 이니셜
        /// 이름 정렬에 사용되며 샌드박스에서만 수정할 수 있다.
        /// </summary>
        public string ByName
        {
            get { return this._byName; }
            // Stored without notification or persistence attribute; this class never fills it
            // except from MergeInfo(profile).
            set { this._byName = value; }
        }

        #endregion ByName

        /// <summary>
        /// 이 사용자가 Best Friend 그룹에서 포함 되었는가 알려주는 값
        /// </summary>
        public bool IsFavorite { get { return this._isFavorite; } }

        #region IsContact

        public bool IsContact { get { return this._isContact; } }

        #endregion IsContact

        #region IsBlocked

        public bool IsBlocked { get { return this._isBlocked; } }

        #endregion IsBlocked

        #region IsAuthed

        public bool IsAuthed { get { return this._isAuthed; } }

        #endregion IsAuthed

        #region IsBot

        public bool IsBot
        {
            get
            {
                // A user type of "3" or "D" counts as a bot. ToUpperInvariant makes "d" match too,
                // and any other code, empty included, gives false.
                if (this._userTypeCode.ToUpperInvariant() == "3" || this._userTypeCode.ToUpperInvariant() == "D")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion IsBot

        #region OpenProfileImage

        public bool OpenProfileImage { get { return this._openProfileImage; } }

        #endregion OpenProfileImage

        #region EnChargeBiz

        /// <summary>
        /// 담당 업무(영어)
        /// </summary>
        public string EnChargeBiz
        {
            get { return this._enChargeBiz; }
            set { this._enChargeBiz = value; }
        }

        #endregion EnChargeBiz

        #region EnCompanyAddress

        /// <summary>
        /// 회사주소(영)
        /// </summary>
        public string EnCompanyAddress { get { return this._enCompanyAddress; } }

        #endregion EnCompanyAddress

        #region VchatCd

        /// <summary>
        /// VOIP 사용 코드
        /// </summary>
        [Persistance.PersistanceProperty("VchatCd")]
        public string VchatCd
        {
            get { return this._vchatCd; }
            set
            {
                if (this._vchatCd != value)
                {
                    this._vchatCd = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VchatCd"));
                }
            }
        }

        public bool EnableVchatAudio
        {
            get
            {
                // ToLower makes the check case-insensitive: VchatCd "AW" enables audio and video
                // but not screen sharing.
                return _vchatCd.ToLower().Contains('a');
            }
        }

        public bool EnableVchatVideo
        {
            get
            {
                return _vchatCd.ToLower().Contains('w');
            }
        }
        public bool EnableVchatShareScreen
        {
            get
            {
                return _vchatCd.ToLower().Contains('s');
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Always null for a single user.
        /// </summary>
        public string Members
        {
            get { return null; }
        }

        #endregion Members

        #region GroupName

        /// <summary>
        /// detailContactList 정렬 기준에서 전체 연락처의 이름을 조절하기 위해서 추가
        /// </summary>
        public string GroupName { get { return null; } }

        #endregion GroupName

        #region Dispose

        /// <summary>
        /// Does nothing; the contact holds no resources that need releasing here.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        #endregion Dispose

        #region Private Properties

        private string _displayLocalName
        {
            get
            {
                // DisplayName falls back to the email prefix when LocalName is empty: "user@host"
                // gives "user". Unlike LocalAndGlobalDisplayName, GlobalName is never used.
                if (string.IsNullOrEmpty(this._localName))
                {
                    string[] temp = this._email.Split('@');
                    return temp[0];
                }

                return this._localName;
            }
        }

        #region Position

        [Persistance.PersistanceProperty("Position")]
        public string Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Position"));
                }
            }
        }
        #endregion

        #region EnPosition

        [Persistance.PersistanceProperty("EnPosition")]
        public string EnPosition
        {
            get { return _enPosition; }
            set
            {
                if (_enPosition != value)
                {
                    _enPosition = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EnPosition"));
                }
            }
        }
        #endregion
        #region UserID

        /// <summary>
        /// evlaVo에서 유저를 식별할 때 사용하는 고유한 번호
        /// </summary>
        [Persistance.PersistanceProperty("UserID", IsKey = true)]
        public long UserID
        {
            // Marked IsKey in its persistence attribute, so this ID identifies the stored row.
            // Contact.Comparer also uses it as the only equality criterion.
            get { return _userID; }
            set
            {
                if (_userID != value)
                {
                    _userID = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UserID"));
                }
            }
        }
        #endregion

        #region Groups

        /// <summary>
        /// 내부 dummy 자리 사용자를 제외한 그룹 id 목록
        /// </summary>
        [Persistance.PersistanceProperty("Groups", typeof(Persistance.Serializer.JsonPersistanceSerializer<List<long>>))]
        public List<long> Groups
        {
            get
            {
                // Persisted as JSON through JsonPersistanceSerializer<List<long>>, so only group
                // IDs are stored, not Group objects.
                List<long> list = new List<long>();
                bool failed = false;
                do
                {
                    failed = false;
                    try
                    {
                        // The same retry-until-snapshot loop as the interface group lists, here
                        // projecting each Group to its GroupID.
                        list = this._groups.Select(g => g.GroupID).ToList();
                        return list;
                    }
                    catch (Exception ex)
                    {
                        Utility.Log.AppLog.Info("this._groups.ToList() Enumerate  error [{0}]", ex.Message);
                        failed = true;
                    }
                } while (failed);
                return list;
            }
        }

        #endregion Groups

        #endregion Private Properties

        #region Implements Interface Event & privates

        #region _contactEnabled

        /// <summary>
        /// Backing event for IContact.Enabled; the explicit accessors above add to and remove from
        /// it, and FireContactEnabled raises it.
        /// </summary>
        event Event.ContactEnabledEventHandler _contactEnabled;

        #endregion _contactEnabled

        #region _contactModified

        /// <summary>
        /// Backing event for IContact.Modified, raised only by FireContactPropertyUpdated.
        /// </summary>
        event Event.ContactModifyEventHandler _contactModified;

        #endregion _contactModified

        #region _profileInfoUpdated

        /// <summary>
        /// Backing event for IContact.ProfileInfoUpdated, raised by FireProfileInfoUpdated with
        /// EventArgs.Empty.
        /// </summary>
        event EventHandler _profileInfoUpdated;

        #endregion _profileInfoUpdated

        #endregion Implements Interface Event & privates

        #endregion Implements Interface Attributes

        #endregion Public Properties

        #region Internal Methods

        internal void AddGroup(long groupId)
        {
            // Checks the ID against the Groups snapshot, so adding an ID already present does
            // nothing and raises no event.
            if (!this.Groups.Contains(groupId))
            {
                try
                {
                    // Any exception from the store lookup or the Add is ignored, so an ID with no
                    // stored group leaves membership unchanged.
                    this._groups.Add(InfoStore.GroupAndContactStore.GroupStorage[groupId]);
                }
                catch { }
            }
        }

        internal bool AddGroup(Group g)
        {
            bool failed = false;

            do
            {
                failed = false;
                try
                {
                    // Returns false for a group already present and true after a successful Add.
                    // On an exception the whole check-and-add is retried.
                    if (this._groups.Contains(g))
                    {
                        return false;
                    }

                    this._groups.Add(g);
                    return true;
                }
                catch (Exception)
                {
                    failed = true;
                    continue;
                }
            } while (failed);

            return false;
        }

        internal void RemoveGroup(Group g)
        {
            bool failed = false;
            do
            {
                failed = false;
                try
                {
                    // Removing a group that is not a member does nothing. A successful removal
                    // raises the RemovedFromGroup event through OnGroupCollectionChanged.
                    this._groups.Remove(g);
                }
                catch (Exception)
                {
                    failed = true;
                }
            } while (failed);
        }

        internal void ClearGroups()
        {
            bool failed = false;
            do
            {
                failed = false;
                try
                {
                    // Clear raises a Reset notification, which OnGroupCollectionChanged ignores,
                    // so clearing produces no Modified or Groups PropertyChanged events.
                    this._groups.Clear();
                }
                catch (Exception)
                {
                    failed = true;
                }
            } while (failed);
        }

        internal void RemoveSelfFromGroups()
        {
            bool failed = false;
            do
            {
                failed = false;
                try
                {
                    // Asks each group to drop this contact and persist itself. If any step throws,
                    // the whole loop starts over, so groups already handled get both calls again.
                    foreach (var group in this._groups)
                    {
                        group.RemoveContact(this);
                        group.PersistProperties();
                    }
                }
                catch (Exception)
                {
                    failed = true;
                }
            } while (failed);
        }

        internal bool NotInAnyGroup
        {
            get
            {
                bool failed = false;
                do
                {
                    failed = false;
                    try
                    {
                        // True only when the contact has exactly one group and that group's ID is
                        // 0: none, two or more groups, or a single group with another ID, all give
                        // false.
                        bool temp = (this._groups.Count == 1) ?
                            this._groups[0]._groupID == 0L : false;

                        return temp;
                    }
                    catch (Exception)
                    {
                        failed = true;
                        continue;
                    }
                } while (failed);

                return false;
            }
        }

        internal void UpdateGroups(List<Group> newGroups)
        {
            List<Group> removeList = new List<Group>();
            List<Group> addList = new List<Group>();

            Utility.Log.AppLog.Debug("Update Group try addList");
            // The two differences are computed together under _groupsLock so both come from the
            // same state of the collection.
            lock (this._groupsLock)
            {
                // Except uses Group equality. With current groups {1, 2} and new groups {2, 3},
                // group 1 goes to removeList and group 3 to addList; group 2 is untouched and
                // raises no event.
                removeList = this._groups.Except(newGroups).ToList();
                addList = newGroups.Except(this._groups).ToList();
            }

            Utility.Log.AppLog.Debug("Update Group try removeList");
            // Additions run before removals, and each one raises an AddedToGroup event through
            // OnGroupCollectionChanged.
            foreach (Group g in addList)
            {
                this._groups.Add(g);
            }

            foreach (Group g in removeList)
            {
                bool removeflag = this._groups.Remove(g);
            }
        }

        internal bool InGroup(Group g)
        {
            bool failed = false;
            do
            {
                failed = false;
                try
                {
                    // Contains uses Group equality. The call is retried when it throws, so the
                    // caller always gets a bool.
                    bool result = this._groups.Contains(g);
                    return result;
                }
                catch (Exception)
                {
                    failed = true;
                    continue;
                }
            } while (failed);

            return false;
        }

        internal static Contact Create(string contactEmail)
        {
            // Builds a Dummy from an email alone: UserID stays 0, Mail and Uri both get the email,
            // and fields are written directly, so no PropertyChanged fires.
            Contact temp = new Contact(INVALID_USER_ID);
            temp._email = contactEmail;
            temp._uri = contactEmail;
            temp._type = Enumeration.ContactType.Dummy;

            return temp;
        }

        internal static Contact Create(HttpResponseEntry.AddContactResponseEntry.InternalUser entry)
        {
            if (entry == null)
            {
                // A null entry gives an empty Dummy contact rather than null.
                return new Contact(0);
            }

            Contact contact = new Contact(entry.UserId);

            contact.Type = Enumeration.ContactType.Contact;
            contact.LocalName = entry.LocalName;
            contact.Note = entry.StatusMessage;
            contact.Department = entry.Department;
            contact.EnDepartment = entry.EnDepartment;
            // Presence is written into the existing Presence object, converted from the entry's
            // raw value.
            contact._presence.state = Presence.ConvertFrom(entry.Presence);
            contact.Mail = entry.Email;
            // The favourite flag and the company and department codes below go straight to fields,
            // so they raise no PropertyChanged.
            contact._isFavorite = entry.IsFavorite;
            contact.Uri = entry.Email;
            contact.Position = entry.Position;
            contact.EnPosition = entry.EnPosition;
            contact.GlobalName = entry.GlobalName;
            contact.CompanyName = entry.CompanyName;
            contact.EnCompanyName = entry.EnCompanyName;
            contact.BizNumber = entry.BizNumber;
            contact._companyCode = entry.CompanyCode;
            contact._departmentCode = entry.DepartmentCode;
            contact.IsExecutive = entry.IsExecutive;
            contact.PhoneNumber = entry.PhoneNumber;
            contact.ProfileImageUrl = entry.ProfileImageUrl;
            // The setter also sets _isProfileImgUpdated when the time is non-zero, so a later
            // NotifyProfileImageUpdated pushes this image time.
            contact.ProfileImgUpdateTime = entry.ProfileImgUpdateTime;
            contact.ProfileUpdateTime = entry.ProfileUpdateTime;
            contact.GMT = entry.GMT;
            contact.TimeZone = entry.TimeZone;
            contact.UserStatusCode = entry.UserStatusCode;
            contact.UserTypeCode = entry.UserTypeCd;
            contact.BotProviderCd = entry.BotProviderCd;

            return contact;
        }

        /// <summary>
        /// Type 값은 반드시 프로필 조회 이전에 Type 값을 설정 해두어야 안전하다.
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        internal static Contact Create(Enumeration.ContactType type, HttpResponseEntry.GetProfileResponseEntry profile)
        {
            if (profile == null)
            {
                // A null profile gives an empty Dummy contact instead of null.
                return new Contact(0);
            }

            Contact newContact = new Contact(profile.userId);

            // Type is set before merging, as the summary requires. MergeInfo does not change Type.
            newContact.Type = type;

            // The returned flags are not used here, but MergeInfo also leaves them in
            // _modifiedField until the next FireContactPropertyUpdated.
            Enumeration.ContactModifiedField updatedField = newContact.MergeInfo(profile);

            return newContact;
        }

        internal static Contact Create(Enumeration.ContactType type, long userID, string uri = "", string name = "")
        {
            // The object initializer runs the Type, Uri and LocalName setters, so PropertyChanged
            // fires for each value that differs from its default.
            Contact newContact = new Contact(userID) { Type = type, Uri = uri, LocalName = name };

            if (string.IsNullOrEmpty(name))
            {
                // With no name given, the name is looked up in GroupAndContactStore by user ID.
                newContact.LocalName = InfoStore.GroupAndContactStore.GetName(userID);
            }

            #region (Administrator)

            // The administrator's display names and uri override anything passed in or looked up.
            if (newContact._userID == ADMIN_USER_ID)
            {
                newContact.LocalName = ADMIN_NAME;
                newContact.GlobalName = ADMIN_NAME;
                newContact._uri = ADMIN_URI;
            }

            #endregion (Administrator)

            return newContact;
        }

        internal static Contact Create(HttpResponseEntry.GetGroupAndContactListResponseEntry.InternalContact entry)
        {
            if (entry == null)
            {
                // A null entry gives an empty Dummy contact rather than null.
                return new Contact(0);
            }

            Contact contact = new Contact(entry.UserId);

            contact.Type = Enumeration.ContactType.Contact;

            // The returned flags are dropped; this overload of MergeInfo does not store them in
            // _modifiedField either.
            contact.MergeInfo(entry);

            return contact;
        }

        internal void FireContactEnabled(bool isEnabled)
        {
            // CrossInvoke raises the event with the new enabled state; its return value is not
            // used.
            var tmp = this._contactEnabled.CrossInvoke(this, new Event.ContactEnabledEventHandlerArgs(this, isEnabled));
        }

        internal void FireContactPropertyUpdated(Enumeration.ContactModifiedField updatedField, Group group, bool success)
        {
            // Presence-only changes never raise Modified and leave _modifiedField as it was.
            if (updatedField == Enumeration.ContactModifiedField.Presence)
            {
                return;
            }

            var tmp = this._contactModified.CrossInvoke(this, new Event.ContactModifiedEventHandlerArgs(updatedField, group, success));

            Utility.Log.AppLog.Debug("Contact Property Updated [{0}, {1}, {2}]", this._userID, this._type, updatedField);

            // Resets the pending flags once listeners have been told, so the next MergeInfo starts
            // from a clean state.
            this._modifiedField = Enumeration.ContactModifiedField.NotModified;
        }

        internal void FireProfileInfoUpdated()
        {
            // Raises ProfileInfoUpdated through CrossInvoke with empty arguments; its return value
            // is not used.
            var tmp = this._profileInfoUpdated.CrossInvoke(this, EventArgs.Empty);
        }

        /// <param name="profile"></param>
        /// <returns>e 어떤 내용이 수정 되었는지 알려줌</returns>
        internal Enumeration.ContactModifiedField MergeInfo(HttpResponseEntry.GetProfileResponseEntry profile)
        {
            // A profile for another user is logged and ignored, and NotModified is returned;
            // nothing on this contact changes.
            if (this.UserID != profile.userId)
            {
                Utility.Log.AppLog.Info("ContactDetail ignored");
                return Enumeration.ContactModifiedField.NotModified;
            }

            this.Mail = profile.email;
            this._isFavorite = profile.isFavorite;
            // Presence is set from the fixed value 0, not from the profile.
            this._presence.state = Presence.ConvertFrom(0);
            this.Uri = profile.email;
            // These profile-only fields are written straight to their backing fields: they raise
            // no PropertyChanged and add no flag to the result.
            this._epid = profile.epid;
            this._nickName = profile.nickname;
            this._userTypeCode = profile.userTypeCode;

            this._voipNumber = profile.voipNumber;
            this._faxNumber = profile.faxNumber;

            this._webConferenceCode = profile.webConferenceCd;
            this._subOrgCode = profile.subOrgCd;
            this._secuGrdCode = profile.secuGrdCd;
            this._companyAddress = profile.companyAddr;
            this._companyZipNo = profile.companyZipNo;

            this._byName = profile.byname;

            this._botCommand = profile.botCommand;
            this._botGroupChat = profile.botGroupChat;

            this._isContact = profile.isContact;
            this._isBlocked = profile.isBlocked;
            this._isAuthed = profile.isAuthed;
            this._openProfileImage = profile.openProfileImage;

            this._enCompanyAddress = profile.enCompanyAddr;

            // Each differing field ORs its flag in, so one merge can report several kinds of
            // change at once. All name, position, department and company fields share the
            // DisplayName flag.
            Enumeration.ContactModifiedField updatedField = Enumeration.ContactModifiedField.NotModified;
            if (this.LocalName != profile.localName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.LocalName = profile.localName;
            }

            if (this.GlobalName != profile.globalName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.GlobalName = profile.globalName;
            }

            if (this.Position != profile.position)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.Position = profile.position;
            }

            if (this.EnPosition != profile.enPosition)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.EnPosition = profile.enPosition;
            }

            if (this.CompanyName != profile.companyName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.CompanyName = profile.companyName;
            }

            if (this.EnCompanyName != profile.enCompanyName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.EnCompanyName = profile.enCompanyName;
            }

            if (this.Department != profile.department)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.Department = profile.department;
            }

            if (this.EnDepartment != profile.enDepartment)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.EnDepartment = profile.enDepartment;
            }

            if (this.Note != profile.statusMsg)
            {
                updatedField |= Enumeration.ContactModifiedField.Note;

                // Note's setter is internal, and this merge is one of the places that may change
                // it.
                this.Note = profile.statusMsg;
            }

            if (this.IsExecutive != profile.isExecutive)
            {
                updatedField |= Enumeration.ContactModifiedField.IsExecutive;

                this.IsExecutive = profile.isExecutive;
            }

            if (this.UserStatusCode != profile.userStatusCode)
            {
                updatedField |= Enumeration.ContactModifiedField.UserStatusCode;

                this.UserStatusCode = profile.userStatusCode;
            }

            if (this.UserTypeCode != profile.userTypeCode)
            {
                updatedField |= Enumeration.ContactModifiedField.UserTypeCode;

                this.UserTypeCode = profile.userTypeCode;
            }

            if (this.BotProviderCd != profile.BotProviderCd)
            {
                updatedField |= Enumeration.ContactModifiedField.BotProviderCd;

                this.BotProviderCd = profile.BotProviderCd;
            }

            if (this.BotCommand != profile.botCommand)
            {
                // IsBotCommandInit records that a command list was received, so an empty list from
                // the server can be told apart from one never loaded.
                updatedField |= Enumeration.ContactModifiedField.BotCommand;

                this.BotCommand = profile.botCommand;

                // 2013.08.09, 값 초기화한 것과 값 설정한 것에 대한 구별
                this.IsBotCommandInit = true;
            }

            if (this.BotGroupChat != profile.botGroupChat)
            {
                updatedField |= Enumeration.ContactModifiedField.BotGroupCaht;

                this.BotGroupChat = profile.botGroupChat;
            }

            // Image URL, image time, GMT and time zone changes are applied without adding a flag
            // to the result. The image time still sets _isProfileImgUpdated through its setter.
            if (this.ProfileImageUrl != profile.ProfileImageUrl)
            {
                this.ProfileImageUrl = profile.ProfileImageUrl;
            }

            if (this.ProfileImgUpdateTime != profile.ProfileImgUpdateTime)
            {
                this.ProfileImgUpdateTime = profile.ProfileImgUpdateTime;
            }

            if (this.ProfileUpdateTime != profile.ProfileUpdateTime)
            {
                if (profile.ProfileImgUpdateTime > 0)
                {
                    this.ProfileUpdateTime = profile.ProfileUpdateTime;
                }
            }

            if (this.GMT != profile.GMT)
            {
                this.GMT = profile.GMT;
            }

            if (this.TimeZone != profile.timeZone)
            {
                this.TimeZone = profile.timeZone;
            }

            // BizNumber and PhoneNumber changes both report the PhoneNumber flag. Each setter also
            // turns the text "null" into an empty string.
            if (this.BizNumber != profile.bizNumber)
            {
                updatedField |= Enumeration.ContactModifiedField.PhoneNumber;

                this.BizNumber = profile.bizNumber;
            }

            if (this.PhoneNumber != profile.phoneNumber)
            {
                updatedField |= Enumeration.ContactModifiedField.PhoneNumber;

                this.PhoneNumber = profile.phoneNumber;
            }

            if (this.ChargeBiz != profile.chargeBiz)
            {
                updatedField |= Enumeration.ContactModifiedField.ChargeBiz;

                this.ChargeBiz = profile.chargeBiz;
            }

            // The English duty text reports the same ChargeBiz flag as the local one.
            if (this.EnChargeBiz != profile.enChargeBiz)
            {
                updatedField |= Enumeration.ContactModifiedField.ChargeBiz;

                this.EnChargeBiz = profile.enChargeBiz;
            }

            if (this.VchatCd != profile.vchatCd)
            {
                updatedField |= Enumeration.ContactModifiedField.VchatCd;
                this.VchatCd = profile.vchatCd;
            }

            // Company and department codes are refreshed without a flag and without
            // PropertyChanged, since their setters do not notify.
            if (this.CompanyCode != profile.compCd)
            {
                this.CompanyCode = profile.compCd;
            }

            if (this.DepartmentCode != profile.deptCd)
            {
                this.DepartmentCode = profile.deptCd;
            }

            // Stored so FireContactPropertyUpdated can clear it after announcing; the same value
            // is returned to the caller.
            this._modifiedField = updatedField;
            return updatedField;
        }

        /// <param name="entry"></param>
        /// <returns>어떤 내용이 수정 되었는지 알려줌</returns>
        internal Enumeration.ContactModifiedField MergeInfo(HttpResponseEntry.GetGroupAndContactListResponseEntry.InternalContact entry)
        {
            if (this.UserID != entry.UserId)
            {
                // Unlike MergeInfo(profile), a user ID mismatch throws here instead of being
                // ignored.
                throw new Exception("Seriously, 정보를 만들어준 데이터와 업데이트 하려는 데이터가 다르다니..");
            }

            this.Mail = entry.Email;
            this._isFavorite = entry.IsFavorite;
            // Presence comes from the entry here, unlike the profile merge, which always writes 0.
            this._presence.state = Presence.ConvertFrom(entry.Presence);
            this.Uri = entry.Email;

            Enumeration.ContactModifiedField updatedField = Enumeration.ContactModifiedField.NotModified;
            if (this.LocalName != entry.LocalName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.LocalName = entry.LocalName;
            }

            if (this.GlobalName != entry.GlobalName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.GlobalName = entry.GlobalName;
            }

            if (this.Position != entry.Position)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.Position = entry.Position;
            }

            if (this.EnPosition != entry.EnPosition)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.EnPosition = entry.EnPosition;
            }

            if (this.Department != entry.Department)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.Department = entry.Department;
            }

            if (this.EnDepartment != entry.EnDepartment)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.EnDepartment = entry.EnDepartment;
            }

            if (this.CompanyName != entry.CompanyName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.CompanyName = entry.CompanyName;
            }

            if (this.EnCompanyName != entry.EnCompanyName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.EnCompanyName = entry.EnCompanyName;
            }

            if (this.Note != entry.StatusMessage)
            {
                updatedField |= Enumeration.ContactModifiedField.Note;

                this.Note = entry.StatusMessage;
            }

            if (this.IsExecutive != entry.IsExecutive)
            {
                updatedField |= Enumeration.ContactModifiedField.IsExecutive;

                this.IsExecutive = entry.IsExecutive;
            }

            if (this.UserStatusCode != entry.UserStatusCode)
            {
                updatedField |= Enumeration.ContactModifiedField.UserStatusCode;

                this.UserStatusCode = entry.UserStatusCode;
            }

            if (this.UserTypeCode != entry.userTypeCd)
            {
                updatedField |= Enumeration.ContactModifiedField.UserTypeCode;

                this.UserTypeCode = entry.userTypeCd;
            }

            if (this.BotProviderCd != entry.BotProviderCd)
            {
                updatedField |= Enumeration.ContactModifiedField.BotProviderCd;

                this.BotProviderCd = entry.BotProviderCd;
            }

            if (this.BotCommand != entry.botCommand)
            {
                updatedField |= Enumeration.ContactModifiedField.BotCommand;

                this.BotCommand = entry.botCommand;

                // 2013.08.09, 값 초기화한 것과 값 설정한 것에 대한 구별
                this.IsBotCommandInit = true;
            }

            if (this.BotGroupChat != entry.botGroupChat)
            {
                updatedField |= Enumeration.ContactModifiedField.BotGroupCaht;

                this.BotGroupChat = entry.botGroupChat;
            }

            if (this.ProfileImageUrl != entry.ProfileImageUrl)
            {
                this.ProfileImageUrl = entry.ProfileImageUrl;
            }

            if (this.ProfileImgUpdateTime != entry.ProfileImgUpdateTime)
            {
                this.ProfileImgUpdateTime = entry.ProfileImgUpdateTime;
            }

            if (this.ProfileUpdateTime != entry.ProfileUpdateTime)
            {
                if (entry.ProfileImgUpdateTime > 0)
                {
                    this.ProfileUpdateTime = entry.ProfileUpdateTime;
                }
            }

            if (this.BizNumber != entry.BizNumber)
            {
                updatedField |= Enumeration.ContactModifiedField.PhoneNumber;

                this.BizNumber = entry.BizNumber;
            }

            if (this.PhoneNumber != entry.PhoneNumber)
            {
                updatedField |= Enumeration.ContactModifiedField.PhoneNumber;

                this.PhoneNumber = entry.PhoneNumber;
            }

            if (this.ChargeBiz != entry.chargeBiz)
            {
                updatedField |= Enumeration.ContactModifiedField.ChargeBiz;

                this.ChargeBiz = entry.chargeBiz;
            }

            if (this.VchatCd != entry.vchatCd)
            {
                updatedField |= Enumeration.ContactModifiedField.VchatCd;
                this.VchatCd = entry.vchatCd;
            }

            if (this.CompanyCode != entry.CompCd)
            {
                this.CompanyCode = entry.CompCd;
            }

            if (this.DepartmentCode != entry.DeptCd)
            {
                this.DepartmentCode = entry.DeptCd;
            }

            // Only returns the flags and leaves _modifiedField unchanged, unlike the other two
            // overloads.
            return updatedField;
        }

        internal Enumeration.ContactModifiedField MergeInfo(Contact other)
        {
            if (this.UserID != other._userID)
            {
                // Merging another Contact also requires the same user ID and throws otherwise.
                throw new Exception("Seriously, 정보를 만들어준 데이터와 업데이트 하려는 데이터가 다르다니..");
            }

            this.Mail = other._email;
            this._isFavorite = other._isFavorite;
            // Copies the other contact's presence state into this contact's own Presence object.
            this._presence.state = other._presence.state;
            this.Uri = other._uri;

            Enumeration.ContactModifiedField updatedField = Enumeration.ContactModifiedField.NotModified;

            if (this.LocalName != other.LocalName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.LocalName = other.LocalName;
            }

            if (this.GlobalName != other.GlobalName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.GlobalName = other.GlobalName;
            }

            if (this.Department != other.Department)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.Department = other.Department;
            }

            if (this.EnDepartment != other.EnDepartment)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.EnDepartment = other.EnDepartment;
            }

            if (this.Position != other.Position)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.Position = other.Position;
            }

            if (this.EnPosition != other.EnPosition)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.EnPosition = other.EnPosition;
            }

            if (this.CompanyName != other.CompanyName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.CompanyName = other.CompanyName;
            }

            if (this.EnCompanyName != other.EnCompanyName)
            {
                updatedField |= Enumeration.ContactModifiedField.DisplayName;

                this.EnCompanyName = other.EnCompanyName;
            }

            if (this.Note != other.Note)
            {
                updatedField |= Enumeration.ContactModifiedField.Note;

                // Reads the other contact's _note field directly; the result is the same as its
                // Note getter.
                this.Note = other._note;
            }

            if (this.IsExecutive != other.IsExecutive)
            {
                updatedField |= Enumeration.ContactModifiedField.IsExecutive;

                this.IsExecutive = other.IsExecutive;
            }

            if (this.UserStatusCode != other.UserStatusCode)
            {
                updatedField |= Enumeration.ContactModifiedField.UserStatusCode;

                this.UserStatusCode = other.UserStatusCode;
            }

            if (this.UserTypeCode != other.UserTypeCode)
            {
                updatedField |= Enumeration.ContactModifiedField.UserTypeCode;

                this.UserTypeCode = other.UserTypeCode;
            }

            if (this.BotProviderCd != other.BotProviderCd)
            {
                updatedField |= Enumeration.ContactModifiedField.BotProviderCd;

                this.BotProviderCd = other.BotProviderCd;
            }

            if (this.BotCommand != other.BotCommand)
            {
                updatedField |= Enumeration.ContactModifiedField.BotCommand;

                this.BotCommand = other.BotCommand;

                // 2013.08.09, 값 초기화한 것과 값 설정한 것에 대한 구별
                this.IsBotCommandInit = true;
            }

            if (this.BotGroupChat != other.BotGroupChat)
            {
                updatedField |= Enumeration.ContactModifiedField.BotGroupCaht;

                this.BotGroupChat = other.BotGroupChat;
            }

            if (this.ProfileImageUrl != other.ProfileImageUrl)
            {
                this.ProfileImageUrl = other.ProfileImageUrl;
            }

            if (this.ProfileImgUpdateTime != other.ProfileImgUpdateTime)
            {
                this.ProfileImgUpdateTime = other.ProfileImgUpdateTime;
            }

            // A zero ProfileUpdateTime on the other contact never overwrites a value already set
            // here.
            if (this.ProfileUpdateTime != other.ProfileUpdateTime)
            {
                if (other.ProfileUpdateTime > 0)
                {
                    this.ProfileUpdateTime = other.ProfileUpdateTime;
                }
            }

            if (this.BizNumber != other.BizNumber)
            {
                updatedField |= Enumeration.ContactModifiedField.PhoneNumber;

                this.BizNumber = other.BizNumber;
            }

            if (this.PhoneNumber != other.PhoneNumber)
            {
                updatedField |= Enumeration.ContactModifiedField.PhoneNumber;

                this.PhoneNumber = other.PhoneNumber;
            }

            if (this.VchatCd != other.VchatCd)
            {
                updatedField |= Enumeration.ContactModifiedField.VchatCd;

                this.VchatCd = other.VchatCd;
            }

            if (this.ChargeBiz != other.ChargeBiz)
            {
                updatedField |= Enumeration.ContactModifiedField.ChargeBiz;

                this.ChargeBiz = other.ChargeBiz;
            }

            // The codes are copied from the other contact's fields with no flag, matching the
            // other merges.
            if (this.CompanyCode != other._companyCode)
            {
                this.CompanyCode = other._companyCode;
            }

            if (this.DepartmentCode != other._departmentCode)
            {
                this.DepartmentCode = other._departmentCode;
            }

            // Kept in _modifiedField until FireContactPropertyUpdated clears it.
            this._modifiedField = updatedField;
            return updatedField;
        }

        private void OnGroupCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool modifyFlag = false;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Any Add sets modifyFlag, even when every added group has ID 0 and no
                        // Modified event is raised.
                        modifyFlag = true;

                        foreach (object item in e.NewItems)
                        {
                            Group group = item as Group;

                            if (group != null)
                            {
                                // Groups with ID 0 are skipped, so joining one never raises
                                // AddedToGroup; NotInAnyGroup relies on that ID.
                                if (group._groupID != 0L)
                                {
                                    FireContactPropertyUpdated(Enumeration.ContactModifiedField.AddedToGroup, group, true);
                                }
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        // Removals are handled the same way: each removed group with a non-zero ID
                        // raises RemovedFromGroup.
                        modifyFlag = true;

                        foreach (object item in e.OldItems)
                        {
                            Group group = item as Group;

                            // The cast uses as, so this branch reads _groupID only for items that
                            // are Group objects; the collection holds only Group.
                            if (group._groupID != 0L)
                            {
                                FireContactPropertyUpdated(Enumeration.ContactModifiedField.RemovedFromGroup, group, true);
                            }
                        }
                    }
                    break;
                // Reset, which Clear produces, and all other actions change nothing and skip the
                // Groups notification.
                case NotifyCollectionChangedAction.Reset:
                default:
                    break;
            }

            if (modifyFlag)
            {
                // Notifies "Groups" after any add or remove, so bindings and persistence reread
                // the ID list.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Groups"));
            }
        }

        internal void NotifyProfileImageUpdated()
        {
            // Acts only after the ProfileImgUpdateTime setter has flagged a real change, so
            // repeated calls without a new time do nothing.
            if (this._isProfileImgUpdated == true)
            {
                //String.IsNullOrEmpty - 초기화될 때 이메일이 채워지기 전에 여기가 호출되는 경우가 더러 있음 확인되어 이렇게 대응.

                if (!String.IsNullOrEmpty(this._email))
                {
                    Dictionary<string, DateTime> updateTime = new Dictionary<string, DateTime>();

                    // The stored timestamp is converted with the shared Timestamp helper and keyed
                    // by email in a one-entry dictionary for PictureManager.
                    DateTime updateDateTime = Timestamp.TimestampToDateTime(this._profileImgUpdateTime);

                    updateTime.Add(this._email, updateDateTime);

                    Utility.Log.AppLog.Info("Profile Image Notify Update [{0}, [{1}]", this._userID, this._profileImgUpdateTime);
                    // PictureManager receives the email-to-time map and decides whether to fetch
                    // the image.
                    Utility.Picture.PictureManager.UpdateEvlaVoImage(updateTime);
                }
                else
                {
                    Utility.Log.AppLog.Info("Notify Update email is empty [{0}, [{1}]", this._userID, this._profileImgUpdateTime);
                }
                // The flag is cleared on both paths, so a contact whose email was empty at this
                // point is not retried until the image time changes again.
                this._isProfileImgUpdated = false;
            }
        }

        #endregion Internal Methods

        #region Debug Methods (ToString)

        public override string ToString()
        {
            // The doubled braces print literal { and } around the fields, giving text like
            // "{contactId 7, name ..., note ...}".
            return string.Format("{{contactId {0}, name {1}, dept {2}, email {3}, note {4}}}",
                this._userID, this._localName, this._department, this._email, this._note);
        }

        #endregion Debug Methods (ToString)

        #region Contact.Comparer Class

        /// <summary class="classSummary">
        /// HashTable 내부 검색시 사용하는 비교 클래스<para />
        /// 사용하지 않았을 경우 HashCode가 일치할 때 참조 값을 비교하기 때문에 잘못된 값이 반환될 수 있다.
        /// </summary>
        internal class Comparer : IEqualityComparer<Contact>
        {
            #region Public Methods

            #region Constructors

            public Comparer() { }

            #endregion Constructors

            #region Equals(Contact x, Contact y)

            public bool Equals(Contact x, Contact y)
            {
                // Two contacts are equal when their user IDs match, whatever else differs, so
                // lookups keyed by this comparer find a contact by ID alone.
                return x._userID == y._userID;
            }

            #endregion Equals(Contact x, Contact y)

            #region GetHashCode(Contact obj)

            public int GetHashCode(Contact obj)
            {
                // A null contact hashes to 0. Every other contact hashes by its user ID,
                // consistent with Equals above.
                if (object.ReferenceEquals(obj, null))
                {
                    return 0;
                }
                else
                {
                    int hashContactId = obj._userID.GetHashCode();
                    return hashContactId;
                }
            }

            #endregion GetHashCode(Contact obj)

            #endregion Public Methods
        }

        #endregion Contact.Comparer Class
    }
}

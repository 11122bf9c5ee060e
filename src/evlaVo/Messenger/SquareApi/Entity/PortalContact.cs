/*
 * PortalContact adapts one entry from a portal group-list search, either a person or an
 * organisational group, into the IContact shape that the rest of the messenger consumes. Create
 * copies the entry's values into private fields and then pushes the profile image timestamp to the
 * picture cache. Several public properties share one backing field, so setting one changes what
 * the others return: Position, EnPosition and ChargeBiz share _job, and LocalName and GlobalName
 * share _subject. The many IContact members this source has no data for return fixed null, false
 * or default values. The display-name properties and the nested Comparer read the same fields, and
 * the Comparer matches entries by uid alone when search results are merged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi.Util;
using System.Linq;
using System.Text;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Picture;
using evlaVo.Messenger.Utility.Helper;

namespace evlaVo.Messenger.SquareApi.Entity
{
    /// <summary>
    /// Represent contact in Square System.
    /// </summary>
    internal class PortalContact : NotifyPropertyChangedImpl, IContact, IDisposable
    {
#region invalid uif
        /// <summary>
        /// UserID always returns this value, so every portal contact reports the invalid id.
        /// </summary>
        internal const long INVALID_USER_ID = 0;
        internal const long ADMIN_USER_ID = -100;
#endregion
        #region field

        /// <summary>
        /// Represent squarecontact type which is one of s3,ietf,etc..
        /// </summary>
        ContactType _type;

        /// <summary>
        /// These start as empty strings, but Create assigns the entry's values as given, so after
        /// Create they may hold whatever the search result carried, including null.
        /// </summary>
        private string _title = string.Empty;
        private string _uid = string.Empty;
        private string _members = string.Empty;
        private string _subject = string.Empty;
        private string _photoUrl = string.Empty;
        private string _email = string.Empty;
        private string _job = string.Empty;
        private string _groupName = string.Empty;

        private string _deptName = string.Empty;
        private string _compName = string.Empty;

        /// <summary>
        /// Holds a timestamp that NotifyProfileImageUpdated converts with TimestampToDateTime. It
        /// is set through the ProfileImgUpdateTime property, which also raises the pending-update
        /// flag below.
        /// </summary>
        internal long _profileImgUpdateTime;
        internal long _profileUpdateTime;
        /// <summary>
        /// Set to true when ProfileImgUpdateTime changes, and cleared at the end of
        /// NotifyProfileImageUpdated.
        /// </summary>
        private bool _isProfileImgUpdated;
        /// <summary>
        /// This flag and _isGetProfileUpdateTime are only stored here and exposed through the
        /// explicit IContact properties. Nothing in this class acts on them.
        /// </summary>
        private bool _isSuspendSync;
        internal bool _isGetProfileUpdateTime;
        private bool _openProfileImage;
        private bool _isTop;
        /// <summary>
        /// Exposed through IContact.Tags, whose setter swaps in the caller's dictionary instead of
        /// copying it.
        /// </summary>
        Dictionary<string, object> _tags = new Dictionary<string, object>();
#endregion

        #region property

        /// <summary>
        /// Position, EnPosition and ChargeBiz all read and write _job, so a value set through any
        /// one of them is returned by all three.
        /// </summary>
        [PersistanceProperty("Position")]
        public string Position
        {
            get { return _job; }
            set
            {
                if (_job != value)
                {
                    _job = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Title"));
                }
            }
        }

        [PersistanceProperty("EnPosition")]
        public string EnPosition
        {
            get { return _job; }
            set
            {
                if (_job != value)
                {
                    _job = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("EnTitle"));
                }
            }
        }
        #endregion
        #region IContact member

        private event ContactEnabledEventHandler _contactEnabled;
        private event ContactModifyEventHandler _contactModified;
        private event EventHandler _profileInfoUpdated;

        /// <summary>
        /// The getter always yields 0, which equals INVALID_USER_ID, and the setter discards its
        /// value, so persistence can write this key but never change it.
        /// </summary>
        [PersistanceProperty("UserID", IsKey = true)]
        public long UserID
        {
            get { return 0; }
            set { } //ignore
        }

        /// <summary>
        /// Create new instance from contact data
        /// </summary>
        /// <param name="entry">Object which holds contact info</param>
        /// <returns>Contact instance</returns>
        internal static PortalContact Create(PortalGroupListSearchResult entry)
        {
            // A null entry still yields a usable contact, with all strings empty, the default
            // ContactType and IsEnabled true.
            if (entry == null)
            {
                return new PortalContact();
            }

            PortalContact contact = new PortalContact();
            // Type and Members go through their setters, so they raise change notifications. The
            // other values are written straight to fields, so no notification is raised for them.
            contact.Type = entry.TYPE.Equals("ou") ? ContactType.PortalGroup : ContactType.PortalUser;//IETF이면 PortalUser, ou이면 PortalGroup
            contact._title = entry.TITLE;
            contact._uid = entry.UID;
            if (contact.Type == ContactType.PortalGroup && entry.MEMBERS != null)
            {
                // Only group entries carry a member list, which is flattened into one
                // comma-separated string. For example, members ["u1","u2"] give "u1,u2".
                contact.Members = string.Join(",", entry.MEMBERS.ToArray());
            }
            contact._subject = entry.SUBJECT;
            contact._photoUrl = entry.PHOTOURL;
            contact._email = entry.EMAIL;
            contact._job = entry.JOB;//job은 업무(직무) intra-mail에는 은 작업 또는 직무임
            contact._groupName = entry.GROUPNAME;

            contact._compName = entry.CompName;
            contact._deptName = entry.DeptName;
            // A freshly built contact still has _profileImgUpdateTime at its default of 0, so the
            // picture cache receives the conversion of timestamp 0 for this email.
            contact.NotifyProfileImageUpdated();

            return contact;
        }

        internal void FireProfileInfoUpdated()
        {
            // Raises ProfileInfoUpdated through the CrossInvoke extension, for handlers registered
            // via IContact.ProfileInfoUpdated.
            _profileInfoUpdated.CrossInvoke(this, EventArgs.Empty);
        }


        internal void NotifyProfileImageUpdated()
        {
            // Only an email can key the picture cache. The cache gets a one-entry map from that
            // email to the converted update time. Without an email the update is only logged.
            if (!string.IsNullOrEmpty(_email))
            {
                Dictionary<string, DateTime> emails = new Dictionary<string, DateTime>();
                DateTime updateTime = _profileImgUpdateTime.TimestampToDateTime();
                emails.Add(_email, updateTime);
                AppLog.Info("[{0}] Profile image is updated ! [{1}]", _uid, _profileImgUpdateTime);
                PictureManager.UpdateEvlaVoImage(emails);
            }
            else
            {
                AppLog.Info("[{0}] Profile image is updated ! [{1}]",  _uid, _profileImgUpdateTime);
            }

            // Clears the flag that the ProfileImgUpdateTime setter raises, marking the pending
            // image change as handled.
            _isProfileImgUpdated = false;
        }

        public override string ToString()
        {
            return string.Format("[{0}\t{1}\t{2}]", _uid, _subject, _email);
        }

        event ContactEnabledEventHandler IContact.Enabled
        {
            add
            {
                // Removing before adding keeps each handler subscribed at most once, so repeated
                // subscriptions do not cause repeated calls. Removing a handler that is not
                // subscribed does nothing. The other two events use the same pattern.
                _contactEnabled -= value;
                _contactEnabled += value;
            }
            remove
            {
                _contactEnabled -= value;
            }
        }

        event ContactModifyEventHandler IContact.Modified
        {
            add
            {
                _contactModified -= value;
                _contactModified += value;
            }
            remove
            {
                _contactModified -= value;
            }
        }

        event EventHandler IContact.ProfileInfoUpdated
        {
            add
            {
                _profileInfoUpdated -= value;
                _profileInfoUpdated += value;
            }
            remove
            {
                _profileInfoUpdated -= value;
            }
        }

        public IPresence SquarePresence
        {
            get { return null; }
        }

        public string LoginID
        {
            get
            {
                // Returns the part of Mail before the first '@'. For example, "abc@xyz" gives
                // "abc". A value with no '@' is returned whole, and a null Mail gives an empty
                // string.
                string mail = Mail ?? string.Empty;
                int index = mail.IndexOf('@');
                return index < 0 ? mail : mail.Substring(0, index);
            }
        }


        /// <summary>
        /// Department and EnDepartment share _deptName, and CompanyName and EnCompanyName share
        /// _compName, so the localized and English variants always hold the same value.
        /// </summary>
        [PersistanceProperty("Department")]
        public string Department
        {
            get { return _deptName; }
            set
            {
                if (_deptName != value)
                {
                    _deptName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DeptName"));
                }
            }
        }

        [PersistanceProperty("EnDepartment")]
        public string EnDepartment
        {
            get { return _deptName; }
            set
            {
                if (_deptName != value)
                {
                    _deptName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("EnDeptName"));
                }
            }
        }

        [PersistanceProperty("CompanyName")]
        public string CompanyName
        {
            get { return _compName; }
            set
            {
                if (_compName != value)
                {
                    _compName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CompName"));
                }
            }
        }

        [PersistanceProperty("EnCompanyName")]
        public string EnCompanyName
        {
            get { return _compName; }
            set
            {
                if (_compName != value)
                {
                    _compName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("EnCompName"));
                }
            }
        }

        public string DisplayName
        {
            get
            {
                // A group shows only its subject. A person shows "subject/title,dept,company" with
                // empty parts left in place. For example, subject "S", empty title, dept "D" and
                // company "C" give "S/,D,C".
                if (_type == ContactType.PortalGroup)
                {
                    return _subject;
                }
                else
                {
                    return string.Format("{0}/{1},{2},{3}", _subject, _title, _deptName, _compName);
                }
            }
        }


        public string LocalAndGlobalDisplayName
        {
            get
            {
                if (_type == ContactType.PortalGroup)
                {
                    return _subject;
                }
                else
                {
                    // Uses the same format as DisplayName, so both properties return identical
                    // text for the same contact.
                    string localAndGlobalDisplayName = string.Format("{0}/{1},{2},{3}", _subject, _title, _deptName, _compName);
                    return localAndGlobalDisplayName;
                }
            }
        }

        /// <summary>
        /// LocalName and GlobalName both read and write _subject. Setting either one replaces the
        /// name that DisplayName and every other name builder uses.
        /// </summary>
        [PersistanceProperty("LocalName")]
        public string LocalName
        {
            get
            {
                return _subject;
            }
            set
            {
                if (_subject != value)
                {
                    _subject = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LocalName"));
                }
            }
        }

        [PersistanceProperty("GlobalName")]
        public string GlobalName
        {
            get
            {
                return _subject;
            }
            set
            {
                if (_subject != value)
                {
                    _subject = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("GlobalName"));
                }
            }
        }

        List<string> IContact.Groups
        {
            get { return null; }
        }

        List<IGroup> IContact.IGroups
        {
            get { return null; }
        }

        [PersistanceProperty("IsEnabled", typeof(BooleanPersistanceSerializer))]
        public bool IsEnabled
        {
            // The backing field is declared below the property and defaults to true. Only the
            // setter ever changes it.
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsEnabled"));
                }
            }
        }
        private bool _isEnabled = true; //is enabled is not use in evlavo portal

        bool IContact.IsPictureRequested { get; set; }

        [PersistanceProperty("Location")]
        public string Location
        {
            get { return null; }
        }
        [PersistanceProperty("Mail")]
        public string Mail
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Email"));
                }
            }
        }

        [PersistanceProperty("Note")]
        public string Note
        {
            get
            {
                return null;
            }
            internal set { }
        }

        public string OriginalDisplayNameAndCompany
        {
            get
            {
                StringBuilder displayNameBuilder = new StringBuilder();
                // Empty parts are skipped together with their comma, so subject "S" with company
                // "C" gives "S,C", and "S" with no company gives just "S".
                // GlobalDisplayNameAndCompany builds exactly the same string.
                displayNameBuilder.AppendFormat("{0}", string.IsNullOrEmpty(_subject) ? string.Empty : _subject)
                                   .AppendFormat("{0}", string.IsNullOrEmpty(_compName) ? string.Empty : "," + _compName);

                return displayNameBuilder.ToString();
            }
        }

        public string OriginalDisplayName
        {
            get
            {
                StringBuilder displayNameBuilder = new StringBuilder();
                // Unlike DisplayName, this skips empty parts and uses only commas. For example,
                // "S", empty title, "D" and "C" give "S,D,C".
                displayNameBuilder.AppendFormat("{0}", string.IsNullOrEmpty(_subject) ? string.Empty : _subject)
                                   .AppendFormat("{0}", string.IsNullOrEmpty(_title) ? string.Empty : "," + _title)
                                   .AppendFormat("{0}", string.IsNullOrEmpty(_deptName) ? string.Empty : "," + _deptName)
                                   .AppendFormat("{0}", string.IsNullOrEmpty(_compName) ? string.Empty : "," + _compName);
                return displayNameBuilder.ToString();
            }
        }

        public string AllDisplayNameAndCompany
        {
            get
            {
                // Every '/' in LocalAndGlobalDisplayName is turned into ',', including any inside
                // the subject, and then the company is appended again. For a person "S/T,D,C" this
                // becomes "S,T,D,C,C". For a group with company "C" it becomes "S,C".
                string injectChar = LocalAndGlobalDisplayName.Replace("/", ",");
                StringBuilder displayNameBuilder = new StringBuilder();
                displayNameBuilder.Append(injectChar)
                                  .AppendFormat("{0}", string.IsNullOrEmpty(_compName) ? string.Empty : "," + _compName);
                return displayNameBuilder.ToString();
            }
        }

        public string OriginalWithGlobalDisplayName
        {
            get
            {
                // Title, department and company are appended after the converted name, which
                // already contains them. For example, a person with "S", "T", "D" and "C" gives
                // "S,T,D,C,T,D,C".
                string injectChar = LocalAndGlobalDisplayName.Replace("/", ",");
                StringBuilder displayNameBuilder = new StringBuilder();
                displayNameBuilder.Append(injectChar)
                                  .AppendFormat("{0}", string.IsNullOrEmpty(_title) ? string.Empty : "," + _title)
                                  .AppendFormat("{0}", string.IsNullOrEmpty(_deptName) ? string.Empty : "," + _deptName)
                                  .AppendFormat("{0}", string.IsNullOrEmpty(_compName) ? string.Empty : "," + _compName);
                return displayNameBuilder.ToString();
            }
        }

        public string GlobalDisplayNameAndCompany
        {
            get
            {
                StringBuilder displayNameBuilder = new StringBuilder();
                displayNameBuilder.AppendFormat("{0}", string.IsNullOrEmpty(_subject) ? string.Empty : _subject)
                                   .AppendFormat("{0}", string.IsNullOrEmpty(_compName) ? string.Empty : "," + _compName);
                return displayNameBuilder.ToString();
            }
        }

        public string GlobalDisplayName
        {
            get
            {
                StringBuilder displayNameBuilder = new StringBuilder();
                // Produces the same text as OriginalDisplayName, built the same way from the same
                // fields.
                displayNameBuilder.AppendFormat("{0}", string.IsNullOrEmpty(_subject) ? string.Empty : _subject)
                                   .AppendFormat("{0}", string.IsNullOrEmpty(_title) ? string.Empty : "," + _title)
                                   .AppendFormat("{0}", string.IsNullOrEmpty(_deptName) ? string.Empty : "," + _deptName)
                                   .AppendFormat("{0}", string.IsNullOrEmpty(_compName) ? string.Empty : "," + _compName);
                return displayNameBuilder.ToString();
            }
        }

        System.Drawing.Image IContact.Picture { get; set; }

        IUserPresence IContact.Presence
        {
            get { return null; }
        }

        IUserPresence IContact.PreviousPresence
        {
            get { return null; }
        }
        [PersistanceProperty("Uri")]
        public string Uri
        {
            get { return _uid; }
            set
            {
                if (_uid != value)
                {
                    _uid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Uri"));
                }
            }
        }

        DateTime IContact.PresenceChangedTime
        {
            get { return new DateTime(); }
        }

        Dictionary<string, object> IContact.Tags
        {
            get { return _tags; }
            // Replaces the dictionary reference itself, so a null assigned here is what later
            // readers receive.
            set { _tags = value; }
        }
        [PersistanceProperty("Type", typeof(EnumPersistanceSerializer))]
        public ContactType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Type"));
                }
            }
        }

        string IContact.CompanyCode
        {
            get { return null; }
        }

        string IContact.DepartmentCode
        {
            get { return null; }
        }

        [PersistanceProperty("IsExecutive", typeof(BooleanPersistanceSerializer))]
        public bool IsExecutive
        {
            get { return false; }
        }

        [PersistanceProperty("BizNumber")]
        public string BizNumber
        {
            get { return null; }
        }

        public List<string> BizNumberList
        {
            get { return null; }
        }

        [PersistanceProperty("PhoneNumber")]
        public string PhoneNumber
        {
            get { return null; }
        }

        public List<string> PhoneNumberList
        {
            get { return null; }
        }

        [PersistanceProperty("ProfileImageUrl")]
        public string ProfileImageUrl
        {
            get { return _photoUrl; }
            set
            {
                if (_photoUrl != value)
                {
                    _photoUrl = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProfileImageUrl"));
                }
            }
        }

        [PersistanceProperty("ProfileImgUpdateTime")]
        public long ProfileImgUpdateTime
        {
            get { return _profileImgUpdateTime; }
            set
            {
                // Any change also marks the image as pending. Setting the same value again neither
                // notifies nor sets the flag.
                if (_profileImgUpdateTime != value)
                {
                    _profileImgUpdateTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProfileImgUpdateTime"));
                    _isProfileImgUpdated = true;
                }
            }
        }

        [PersistanceProperty("ProfileUpdateTime")]
        public long ProfileUpdateTime
        {
            get { return _profileUpdateTime; }
            set
            {
                if (_profileUpdateTime != value)
                {
                    _profileUpdateTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProfileUpdateTime"));
                }
            }
        }

        [PersistanceProperty("UserStatusCode")]
        public UserStatusCode UserStatusCode
        {
            // The status is always Work and cannot be set.
            get { return UserStatusCode.Work; }
        }

        string IContact.VIP { get { return null; } }

        bool IContact.IsSuspendSync { get { return _isSuspendSync; } set { _isSuspendSync = value; } }

        bool IContact.IsGetProfileUpdateTime { get { return _isGetProfileUpdateTime; } set { _isGetProfileUpdateTime = value; } }

        [PersistanceProperty("UserTypeCode")]
        public string UserTypeCode { get { return null; } }

        public string BotProviderCd { get { return null; } }

        public string BotCommand { get { return null; } }

        public bool BotGroupChat { get { return true; } }

        public bool IsRead
        {
            get
            {
                return false;
            }
            set
            {
                return;
            }
        }

        public DateTime GetMyLocalTime(DateTime utc)
        {
            // A portal contact has no GMT, so the UTC time is returned as is. Otherwise the first
            // four characters of GMT are skipped, and character 3 holds the sign. An offset written
            // without ':' gets "00" appended before parsing, then the parsed hours are added to or
            // subtracted from the UTC time according to that sign.
            if (string.IsNullOrEmpty(GMT))
            {
                return utc;
            }
            string format = GMT.Substring(4);
            if (!format.Contains(':'))
            {
                format = string.Format("{0}00", format);
            }
            // For example, a GMT of "GMT+09:00" leaves "09:00", which parses to 9 hours. That
            // value is added because character 3 is '+'.
            TimeSpan ts = TimeSpan.Parse(format);
            if (GMT[3] == '+')
            {
                return utc.AddHours(ts.TotalHours);
            }
            else
            {
                return utc.AddHours(ts.TotalHours * (-1));
            }
        }

        public bool IsTop
        {
            get { return _isTop; }
            set { _isTop = value; }
        }

        public string EPID { get { return null; } }
        public string NickName { get { return null; } }
        public string VoipNumber { get { return null; } }
        public string FaxNumber { get { return null; } }
        public string WebConferenceCode { get { return null; } }
        public string CompCode { get { return null; } }
        public string SubOrgCode { get { return null; } }
        public string SecuGrdCode { get { return null; } }
        public string TimeZone { get { return null; } }

        [PersistanceProperty("GMT")]
        public string GMT { get { return null; } }

        [PersistanceProperty("ChargeBiz")]
        public string ChargeBiz
        {
            // Shares _job with Position and EnPosition, so all three properties return the same
            // text.
            get { return _job; }
            set
            {
                if (_job != value)
                {
                    _job = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChargeBiz"));
                }
            }
        }

        public string CompanyAddress { get { return null; } }
        public string CompanyZipNo { get { return null; } }
        public string UserServiceCodeList { get { return null; } }
        /// <summary>
        /// The backing field _byName is declared further down, starts empty and is only stored and
        /// returned.
        /// </summary>
        public string ByName
        {
            get { return _byName; }
            set { _byName = value; }
        }
        public bool IsFavorite { get { return false; } }
        public bool IsContact { get { return false; } }
        public bool IsBlocked { get { return false; } }
        public bool IsAuthed { get { return false; } }
        public bool IsBot { get { return false; } }
        /// <summary>
        /// _openProfileImage is read here but assigned nowhere in this class, so it keeps its
        /// default value.
        /// </summary>
        public bool OpenProfileImage { get { return _openProfileImage; } }
        public string EnChargeBiz { get { return null; } }
        public string EnCompanyAddress { get { return null; } }
        private string _byName = string.Empty;

        [PersistanceProperty("VchatCd")]
        public string VchatCd { get { return null; } }
        public bool EnableVchatAudio { get { return false; } }
        public bool EnableVchatVideo { get { return false; } }
        public bool EnableVchatShareScreen { get { return false; } }

#endregion //IContact member
        /// <summary>
        /// For groups, Create fills this with the comma-joined member list. For persons it stays
        /// empty unless set later.
        /// </summary>
        [PersistanceProperty("Members")]
        public string Members
        {
            get { return _members; }
            set
            {
                if (_members != value)
                {
                    _members = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Members"));
                }
            }
        }

        [PersistanceProperty("GroupName")]
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                if (_groupName != value)
                {
                    _groupName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("GroupName"));
                }
            }
        }

        /// <summary>
        /// The contact holds no resources to release, so disposing it does nothing.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        #region Comparer

        //Merge 처리시 인텐트가 없는 검색 결과를 비교하기 위해서
        internal class Comparer : IEqualityComparer<PortalContact>
        {
            public Comparer()
            {
            }

            #region IEqualityComparer<PortalContact> member

            public bool Equals(PortalContact x, PortalContact y)
            {
                // Only the uid is compared, so two search results for the same uid count as one
                // contact even when their other fields differ.
                return x._uid == y._uid;
            }

            public int GetHashCode(PortalContact obj)
            {
                // A null contact hashes to 0. Any other contact hashes by its uid, matching the
                // uid-only test in Equals.
                if (ReferenceEquals(obj, null)) return 0;
                int hash = obj._uid.GetHashCode();
                return hash;
            }

            #endregion
        }
        #endregion Comparer
    }
}

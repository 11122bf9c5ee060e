/*
 * Declares the contract for a contact. It holds profile fields in local, global and English forms,
 * phone and business numbers as single strings and as lists, and flags such as favorite, blocked
 * and bot. It also carries display-name variants, group membership, a picture and presence state.
 * Most members are read-only, but ChargeBiz, ByName, Picture, Tags, Type, IsRead and IsTop can be
 * set. Changes are announced through the Enabled, Modified and ProfileInfoUpdated events.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Enumeration;
using System.Drawing;

namespace evlaVo.Messenger.SquareApi.Model
{
    /// <summary>
    /// Inherits IDisposable, so every contact exposes Dispose to whoever holds it.
    /// </summary>
    public interface IContact : IDisposable
    {
        #region Events

        event ContactEnabledEventHandler Enabled;
        event ContactModifyEventHandler Modified;

        event EventHandler ProfileInfoUpdated;

        #endregion
        #region Properites

        long UserID { get; }
        string EPID { get; }
        string LoginID { get; }
        string LocalName { get; }
        string GlobalName { get; }
        string NickName { get; }
        string Position { get; }
        string UserTypeCode { get; }
        string BotProviderCd { get; }
        string Mail { get; }
        string CompanyName { get; }
        string Department { get; }
        string VIP { get; }
        string PhoneNumber { get; }
        /// <summary>
        /// Offered both as one string and as a list; BizNumber and BizNumberList below follow the
        /// same pairing.
        /// </summary>
        List<string> PhoneNumberList { get; }
        string BizNumber { get; }
        List<string> BizNumberList { get; }
        string VoipNumber { get; }
        string FaxNumber { get; }
        string CompanyCode { get; }
        string DepartmentCode { get; }
        UserStatusCode UserStatusCode { get; }
        string WebConferenceCode { get; }
        string SubOrgCode { get; }
        string SecuGrdCode { get; }
        string TimeZone { get; }
        string GMT { get; }
        string ChargeBiz { get; set; }
        string CompanyAddress { get; }
        string CompanyZipNo { get; }
        string UserServiceCodeList { get; }
        string Note { get; }
        string ByName { get; set; }
        string ProfileImageUrl { get; }

        long ProfileImgUpdateTime { get; }
        bool IsExecutive { get; }
        bool IsFavorite { get; }
        bool IsContact { get; }
        bool IsBlocked { get; }
        bool IsAuthed { get; }
        bool IsBot { get; }
        string BotCommand { get; }
        bool BotGroupChat { get; }
        bool OpenProfileImage { get; }
        string EnChargeBiz { get; }
        string EnCompanyAddress { get; }
        string EnDepartment { get; }
        string EnCompanyName { get; }
        string EnPosition { get; }
        bool EnableVchatAudio { get; }
        bool EnableVchatVideo { get; }
        bool EnableVchatShareScreen { get; }
        string DisplayName { get; }
        string LocalAndGlobalDisplayName { get; }
        /// <summary>
        /// Groups holds plain strings while IGroups holds IGroup objects, so callers can choose
        /// names or full group objects.
        /// </summary>
        List<string> Groups { get; }
        List<IGroup> IGroups { get; }
        bool IsEnabled { get; }
        bool IsPictureRequested { get; set; }
        string Location { get; }
        string OriginalDisplayNameAndCompany { get; }                   // Department 언어설정에 따라 결정
        string OriginalDisplayName { get; }                             // 이름만
        string AllDisplayNameAndCompany { get; }                        // Department 한글 / 영어 동시표시 (예 : 홍길동 [개발팀 / 생산팀])
        string OriginalWithGlobalDisplayName { get; }                   // Department명칭은 존재하지 않는 경우 표기 안함 (예 : 홍길동 [개발팀 / HongGildong])
        string GlobalDisplayNameAndCompany { get; }                     // 언어설정에 상관없이 global name으로 표기
        string GlobalDisplayName { get; }                               // global name 만
        Image Picture { get; set; }
        /// <summary>
        /// Two presence views. SquarePresence is an IPresence with its own change event and
        /// SetEnable. Presence is an IUserPresence exposing IsOnline and State, paired with
        /// PreviousPresence and PresenceChangedTime.
        /// </summary>
        IPresence SquarePresence { get; }
        IUserPresence Presence { get; }
        DateTime PresenceChangedTime { get; }
        IUserPresence PreviousPresence { get; }
        /// <summary>
        /// Tags is a settable string-keyed dictionary of untyped values.
        /// </summary>
        Dictionary<string, object> Tags { get; set; }
        ContactType Type { get; set; }

        string Uri { get; }

        bool IsSuspendSync { get; set; }

        bool IsGetProfileUpdateTime { get; set; }

        string Members { get; }

        string GroupName { get; }

        bool IsRead { get; set; }

        #endregion
        #region Methods
        /// <summary>
        /// Takes a DateTime named utc and returns a DateTime; the contact also carries TimeZone and
        /// GMT strings.
        /// </summary>
        DateTime GetMyLocalTime(DateTime utc);

        bool IsTop { get; set; }

        #endregion
    }
}

/*
 * Maps a user profile JSON response onto fields for both Json.NET and data-contract serializers.
 * Json.NET honours DataContract and DataMember, so fields without a JsonProperty still bind under
 * their DataMember names. Every string starts as string.Empty and all but two flags start as
 * false, so a key missing from the response leaves those defaults rather than null.
 * SearchLoginIDStore reads the email and userId of each profile in a search result to build its
 * email-to-ID lookup.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{

	[DataContract]
	public class GetProfileResponseEntry : BaseJsonEntry
	{
		/// <summary>
		/// The numeric user ID has no initializer, so it reads as 0 when the key is absent;
		/// SearchLoginIDStore stores it against the profile's email.
		/// </summary>
		[DataMember(Name = "userID")]
		[JsonProperty(("userID"))]
		public long userId;

		/// <summary>
		/// Both update times are plain longs and read as 0 when their keys are absent.
		/// </summary>
		[DataMember(Name = "profileImgUpdateMsec")]
		[JsonProperty(("profileImgUpdateMsec"))]
		public long ProfileImgUpdateTime;

		[DataMember(Name = "profileUpdateMsec")]
		[JsonProperty(("profileUpdateMsec"))]
		public long ProfileUpdateTime;

		/// <summary>
		/// There is no JsonProperty here, so Json.NET binds this field through its DataMember name
		/// isExecutive.
		/// </summary>
		[DataMember(Name = "isExecutive")]
		public bool isExecutive	= false;

		[DataMember(Name = "favorite")]
		[JsonProperty(("favorite"))]
		public bool isFavorite = false;

		[DataMember(Name = "contact")]
		[JsonProperty(("contact"))]
		public bool isContact = false;

		[DataMember(Name = "block")]
		[JsonProperty(("block"))]
		public bool isBlocked = false;

		[DataMember(Name = "openProfileImage")]
		public bool openProfileImage = false;

		[DataMember(Name = "isIntelNotiSender")]
		[JsonProperty(("isIntelNotiSender"))]
		public bool isIntelNotiSender = false;

		[DataMember(Name = "epid")]
		public string epid = string.Empty;



		[DataMember(Name = "localName")]
		[JsonProperty(("localName"))]
		public string localName = string.Empty;

		[DataMember(Name = "globalName")]
		[JsonProperty(("globalName"))]
		public string globalName = string.Empty;

		[DataMember(Name = "nickname")]
		[JsonProperty(("nickname"))]
		public string nickname = string.Empty;

		[DataMember(Name = "position")]
		[JsonProperty(("position"))]
		public string position = string.Empty;

		[DataMember(Name = "userTypeCd")]
		[JsonProperty(("userTypeCd"))]
		public string userTypeCode = string.Empty;

		[DataMember(Name = "botProviderCd")]
		[JsonProperty(("botProviderCd"))]
		public string BotProviderCd = string.Empty;

		/// <summary>
		/// This is the key of the email-to-ID map in SearchLoginIDStore, where a later profile with
		/// the same email replaces the stored ID.
		/// </summary>
		[DataMember(Name = "email")]
		[JsonProperty(("email"))]
		public string email = string.Empty;

		[DataMember(Name = "companyName")]
		public string companyName = string.Empty;

		[DataMember(Name = "department")]
		public string department = string.Empty;

		[DataMember(Name = "vip")]
		public string VIP = string.Empty;

		[DataMember(Name = "phoneNumber")]
		public string phoneNumber = string.Empty;

		[DataMember(Name = "bizNumber")]
		public string bizNumber = string.Empty;

		[DataMember(Name = "voipNumber")]
		public string voipNumber = string.Empty;

		[DataMember(Name = "faxNumber")]
		public string faxNumber = string.Empty;

		[DataMember(Name = "compCd")]
		public string compCd = string.Empty;

		[DataMember(Name = "deptCd")]
		public string deptCd = string.Empty;

		/// <summary>
		/// Defaults to Work when the response has no userStatusCd; unlike the device list's app
		/// code, no StringEnumConverter is attached here.
		/// </summary>
		[DataMember(Name = "userStatusCd")]
		[JsonProperty(("userStatusCd"))]
		public UserStatusCode userStatusCode = UserStatusCode.Work;

		[DataMember(Name = "webConferenceCd")]
		public string webConferenceCd = string.Empty;

		[DataMember(Name = "subOrgCd")]
		public string subOrgCd = string.Empty;

		[DataMember(Name = "secuGrdCd")]
		public string secuGrdCd = string.Empty;

		[DataMember(Name = "timeZone")]
		public string timeZone = string.Empty;

		[DataMember(Name = "gmt")]
		public string GMT = string.Empty;

		[DataMember(Name = "chargeBiz")]
		public string chargeBiz = string.Empty;

		[DataMember(Name = "companyAddr")]
		public string companyAddr = string.Empty;

		[DataMember(Name = "companyZipNo")]
		public string companyZipNo = string.Empty;

		[DataMember(Name = "statusMsg")]
		[JsonProperty(("statusMsg"))]
		public string statusMsg = string.Empty;

		[DataMember(Name = "byname")]
		public string byname = string.Empty;

		[DataMember(Name = "profileImageUrl")]
		[JsonProperty(("profileImageUrl"))]
		public string ProfileImageUrl = string.Empty;

		[DataMember(Name = "botCommand")]
		[JsonProperty(("botCommand"))]
		public string botCommand = string.Empty;

		/// <summary>
		/// Unlike the other flags, this one and auth below default to true, so a response that
		/// omits them reads as true.
		/// </summary>
		[DataMember(Name = "botGroupChat")]
		[JsonProperty(("botGroupChat"))]
		public bool botGroupChat = true;

		[DataMember(Name = "auth")]
		[JsonProperty(("auth"))]
		public bool isAuthed = true;

		/// <summary>
		/// The en_ fields are keys separate from chargeBiz, companyAddr, department, companyName
		/// and position, and each is filled independently.
		/// </summary>
		[DataMember(Name = "en_chargeBiz")]
		[JsonProperty(("en_chargeBiz"))]
		public string enChargeBiz = string.Empty;

		[DataMember(Name = "en_companyAddr")]
		[JsonProperty(("en_companyAddr"))]
		public string enCompanyAddr = string.Empty;

		[DataMember(Name = "en_department")]
		[JsonProperty(("en_department"))]
		public string enDepartment = string.Empty;

		[DataMember(Name = "en_companyName")]
		[JsonProperty(("en_companyName"))]
		public string enCompanyName = string.Empty;

		[DataMember(Name = "en_position")]
		[JsonProperty(("en_position"))]
		public string enPosition = string.Empty;

        [DataMember(Name = "cntryCd")]
        [JsonProperty(("cntryCd"))]
        public string cntryCd = string.Empty;

        [DataMember(Name = "vchatCd")]
        [JsonProperty(("vchatCd"))]
        public string vchatCd = string.Empty;
}
}

/*
 * Describes a contact-sync response: a sync time plus lists of blocked users, contacts, deleted
 * entries and groups, with each record type nested inside the response. Groups refer to users by
 * id in UserIds, and deleted entries carry a group id, a user id and a code type. The list
 * initializers give empty lists when the constructor runs. DataContractJsonSerializer does not run
 * them, so under that serializer missing keys stay null.
 */
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Json;

	using Newtonsoft.Json;

	[DataContract]
	public class GetGroupAndContactListResponseEntry : BaseJsonEntry
	{
		[JsonProperty("syncTime")]
		[DataMember(Name = "syncTime")]
		public Int64 SyncTime;

		[DataMember(Name = "blockedUserIDList")]
		[JsonProperty("blockedUserIDList")]
		public IEnumerable<InternalContact> BlockedList = new List<InternalContact>();

		[DataMember(Name = "contactList")]
		[JsonProperty("contactList")]
		public IEnumerable<InternalContact> ContactList = new List<InternalContact>();

		[JsonProperty("deleteList")]
		[DataMember(Name = "deleteList")]
		public IEnumerable<InternalDeleted> DeletedList = new List<InternalDeleted>();

		[JsonProperty("groupList")]
		[DataMember(Name = "groupList")]
		public IEnumerable<InternalGroup> GroupList = new List<InternalGroup>();

		/// <summary>
		/// Full profile of one user. Several fields carry only DataMember, which Json.NET also
		/// honours because the class is a DataContract, so both serializers read the same keys.
		/// </summary>
		[DataContract]
		public class InternalContact
		{
			[DataMember(Name = "favorite")]
			[JsonProperty("favorite")]
			public Boolean IsFavorite;

			/// <summary>
			/// Both update times arrive under keys ending in Msec and are held as raw Int64 values,
			/// with no conversion here.
			/// </summary>
			[DataMember(Name = "profileImgUpdateMsec")]
			[JsonProperty("profileImgUpdateMsec")]
			public Int64 ProfileImgUpdateTime;

			[DataMember(Name = "profileUpdateMsec")]
			[JsonProperty("profileUpdateMsec")]
			public Int64 ProfileUpdateTime;

			[JsonProperty("userID")]
			[DataMember(Name = "userID")]
			public Int64 UserId;

			[DataMember(Name = "isExecutive")]
			public Boolean IsExecutive;

			/// <summary>
			/// Department, position and company each come in a local and an en_ variant under
			/// separate keys.
			/// </summary>
			[JsonProperty("department")]
			[DataMember(Name = "department")]
			public string Department = string.Empty;
			[DataMember(Name = "en_department")]
			[JsonProperty("en_department")]
			public string EnDepartment = string.Empty;

			[DataMember(Name = "email")]
			[JsonProperty("email")]
			public string Email = string.Empty;

			[DataMember(Name = "globalName")]
			[JsonProperty("globalName")]
			public string GlobalName = string.Empty;

			[JsonProperty("localName")]
			[DataMember(Name = "localName")]
			public string LocalName = string.Empty;

			[JsonProperty("phoneNumber")]
			[DataMember(Name = "phoneNumber")]
			public string PhoneNumber = string.Empty;

			[DataMember(Name = "position")]
			[JsonProperty("position")]
			public string Position = string.Empty;
			[DataMember(Name = "en_position")]
			[JsonProperty("en_position")]
			public string EnPosition = string.Empty;

			[DataMember(Name = "presence")]
			[JsonProperty("presence")]
			public string Presence = string.Empty;

			[JsonProperty("profileImageUrl")]
			[DataMember(Name = "profileImageUrl")]
			public string ProfileImageUrl = string.Empty;

			[DataMember(Name = "statusMsg")]
			[JsonProperty("statusMsg")]
			public string StatusMessage = string.Empty;

			[DataMember(Name = "companyName")]
			public string CompanyName = string.Empty;

			[DataMember(Name = "en_companyName")]
			[JsonProperty("en_companyName")]
			public string EnCompanyName = string.Empty;

			[DataMember(Name = "bizNumber")]
			public string BizNumber = string.Empty;

			/// <summary>
			/// Defaults to UserStatusCode.Work when the constructor runs and the response omits
			/// userStatusCd.
			/// </summary>
			[JsonProperty("userStatusCd")]
			[DataMember(Name = "userStatusCd")]
			public UserStatusCode UserStatusCode = UserStatusCode.Work;

			[DataMember(Name = "vip")]
			public string VIP = string.Empty;

			[DataMember(Name = "compCd")]
			public string CompCd = string.Empty;

			[DataMember(Name = "deptCd")]
			public string DeptCd = string.Empty;

			[DataMember(Name = "userTypeCd")]
			public string userTypeCd = string.Empty;

			[DataMember(Name = "botProviderCd")]
			public string BotProviderCd = string.Empty;

			[DataMember(Name = "botCommand")]
			public string botCommand = string.Empty;

			/// <summary>
			/// Unlike the other flags, this one defaults to true. An omitted botGroupChat reads as
			/// true under Json.NET but false under DataContractJsonSerializer, which skips
			/// initializers.
			/// </summary>
			[DataMember(Name = "botGroupChat")]
			public Boolean botGroupChat = true;

			[DataMember(Name = "vchatCd")]
			public string vchatCd = string.Empty;

			[DataMember(Name = "chargeBiz")]
			public string chargeBiz = string.Empty;
		}

		/// <summary>
		/// One deletion record. codeType is kept as a free-form string and is not parsed here.
		/// </summary>
		[DataContract]
		public class InternalDeleted
		{
			[DataMember(Name = "groupID")]
			[JsonProperty("groupID")]
			public Int64 GroupId;

			[DataMember(Name = "codeType")]
			[JsonProperty("codeType")]
			public String Type;

			[DataMember(Name = "userID")]
			[JsonProperty("userID")]
			public Int64 UserId;
		}

		/// <summary>
		/// One contact group. UserIds has no initializer, so a group sent without userIDList has a
		/// null list.
		/// </summary>
		[DataContract]
		public class InternalGroup
		{
			[DataMember(Name = "groupID")]
			[JsonProperty("groupID")]
			public Int64 GroupId;

			[JsonProperty("groupName")]
			[DataMember(Name = "groupName")]
			public string GroupName;

			/// <summary>
			/// Order is stored as sent, and nothing in this class sorts groups by it.
			/// </summary>
			[JsonProperty("order")]
			[DataMember(Name = "order")]
			public Int64 Order;

			[DataMember(Name = "userIDList")]
			[JsonProperty("userIDList")]
			public List<Int64> UserIds;
		}
	}
}

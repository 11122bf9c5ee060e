/*
 * Defines the chat-room and member records that are read from server JSON. Each field is tagged
 * for both DataContractJsonSerializer and Json.NET under the same lowercase key. A room carries an
 * optional member list. ToString prints the room header, then each member through
 * ChatRoomMemberInfoEntry.ToString, then the remaining room fields, producing a multi-line dump
 * for logs.
 */
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
	using System;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Json;
	using System.Collections.Generic;
	using System.Text;

	using TcpGpb = evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;

	/// <summary>
	/// Because the class has [DataContract], Json.NET also honours the DataMember names, so a field
	/// with only DataMember (createtime, activeusercount) still binds under both serializers.
	/// </summary>
	[DataContract]
	public class ChatRoomInfoEntry : BaseJsonEntry
	{
		[DataMember(Name = "chatroomid")]
		[JsonProperty("chatroomid")]
		public Int64 ServerChatRoomId;

		[DataMember(Name = "chattype")]
		[JsonProperty("chattype")]
		public TcpGpb.ChatType ChatType;

		[JsonProperty("owneruserid")]
		[DataMember(Name = "owneruserid")]
		public Int64 OwnerUserId;

		[JsonProperty("title")]
		[DataMember(Name = "title")]
		public string Title;

		[JsonProperty("profileurl")]
		[DataMember(Name = "profileurl")]
		public string ProfileUrl;

		[JsonProperty("profileicon")]
		[DataMember(Name = "profileicon")]
		public string ProfileIcon;

		[DataMember(Name = "profiletext")]
		[JsonProperty("profiletext")]
		public string ProfileText;

		[JsonProperty("profilecolor")]
		[DataMember(Name = "profilecolor")]
		public string ProfileColor;

		/// <summary>
		/// NullValueHandling.Ignore matters only when reading here. A JSON null for profiletime is
		/// skipped and the field stays 0 instead of failing on a non-nullable Int64; sharedprofile
		/// likewise stays false.
		/// </summary>
		[JsonProperty("profiletime", NullValueHandling = NullValueHandling.Ignore)]
		[DataMember(Name = "profiletime")]
		public Int64 ProfileTime;

		[DataMember(Name = "sharedprofile")]
		[JsonProperty("sharedprofile", NullValueHandling = NullValueHandling.Ignore)]
		public Boolean SharedProfile;

		[DataMember(Name = "createtime")]
		public Int64 CreateTime;

		[DataMember(Name = "lastmsgsender")]
		[JsonProperty("lastmsgsender")]
		public Int64 LastMessageSenderId;

		[JsonProperty("lastmsgbody")]
		[DataMember(Name = "lastmsgbody")]
		public string LastMessageBody;

		[DataMember(Name = "lastmsgtimestamp")]
		[JsonProperty("lastmsgtimestamp")]
		public Int64 LastMessageTimestamp;

		[JsonProperty("lastmsgtype")]
		[DataMember(Name = "lastmsgtype")]
		public Int32 LastMessageType;

		[DataMember(Name = "lastmsgid")]
		[JsonProperty("lastmsgid")]
		public Int64 LastMessageId;

		[JsonProperty("lastcpaasmsgtype")]
		[DataMember(Name = "lastcpaasmsgtype")]
		public string LastCpaasMessageType;

		[DataMember(Name = "nickname")]
		[JsonProperty("nickname")]
		public string Nickname;


		[JsonProperty("vchatChannelId")]
		[DataMember(Name = "vchatChannelId")]
		public string VChatChannelId;

		[DataMember(Name = "vchatStatusCode")]
		[JsonProperty("vchatStatusCode")]
		public Int32 VChatStatusCode;

		[JsonProperty("vchatStartTime")]
		[DataMember(Name = "vchatStartTime")]
		public Int64 VChatStartTime;

		[DataMember(Name = "openid")]
		[JsonProperty("openid")]
		public string Openid;

		[JsonProperty("openchattype")]
		[DataMember(Name = "openchattype")]
		public Int32 OpenChatType;

		[DataMember(Name = "description")]
		[JsonProperty("description")]
		public string Description;

		/// <summary>
		/// Member list of the room, as sent by the server. ToString walks it and lists no members
		/// when it is null.
		/// </summary>
		[DataMember(Name = "chatroommemberinfo")]
		[JsonProperty("chatroommemberinfo")]
		public IEnumerable<ChatRoomMemberInfoEntry> ChatRoomMemberInfos;

		/// <summary>
		/// The count is kept as a string, not a number. The empty-string initializer applies only
		/// when the constructor runs, as under Json.NET. DataContractJsonSerializer builds objects
		/// without running initializers, so a missing key leaves null there.
		/// </summary>
		[DataMember(Name = "activeusercount")]
		public string activeUserCount = string.Empty;

		public ChatRoomInfoEntry()
		{
		}

		public override String ToString()
		{
			// The id and activeUserCount lines come before the member block, and the rest of the
			// room fields come after it, so members sit in the middle of the dump.
			var sb = new StringBuilder()
			.AppendLine()
			.AppendLine("[ChatRoomInfoEntry]")
			.AppendFormat("serverChatRoomId: {0}", ServerChatRoomId).AppendLine()
			.AppendFormat("activeUserCount: {0}", activeUserCount).AppendLine()
			.AppendFormat("---- Member of ChatRoom ----").AppendLine();


			// Each member becomes one tab-indented line produced by its own ToString.
			foreach (ChatRoomMemberInfoEntry member in ChatRoomMemberInfos ?? new ChatRoomMemberInfoEntry[0])
			{
				StringBuilder _x = sb.AppendLine(member.ToString());
			}

			// Only some fields are printed. Nickname, description, openid, open-chat type and the
			// vchat channel and start time are left out of the dump.
			var x = sb.AppendFormat("chatType: {0}", ChatType).AppendLine()
			.AppendFormat("createTime: {0}", CreateTime).AppendLine()
			.AppendFormat("lastMessageId: {0}", LastMessageId).AppendLine()
			.AppendFormat("lastMessageSenderId: {0}", LastMessageSenderId).AppendLine()
			.AppendFormat("lastMessageTimestamp: {0}", LastMessageTimestamp).AppendLine()
			.AppendFormat("lastMessageType: {0}", LastMessageType).AppendLine()
			.AppendFormat("ownerUserId: {0}", OwnerUserId).AppendLine()
			.AppendFormat("profileUrl: {0}", ProfileUrl).AppendLine()
			.AppendFormat("profileColor: {0}", ProfileColor).AppendLine()
			.AppendFormat("profileIcon: {0}", ProfileIcon).AppendLine()
			.AppendFormat("profileText: {0}", ProfileText).AppendLine()
			.AppendFormat("profileTime: {0}", ProfileTime).AppendLine()
			.AppendFormat("sharedProfile: {0}", SharedProfile).AppendLine()
			.AppendFormat("vChatStatusCode: {0}", VChatStatusCode).AppendLine()
			.AppendFormat("title: {0}", Title).AppendLine()
			.AppendLine("-------------------------------------------------");

			return sb.ToString();
		}
	}

	/// <summary>
	/// One room member as listed under chatroommemberinfo. Its defaults (InSession true, empty
	/// strings, AlertStatus null) hold only when the constructor runs, as under Json.NET.
	/// AlertStatus is Boolean?, so an absent or null value stays distinct from false.
	/// </summary>
	[DataContract]
	public class ChatRoomMemberInfoEntry : BaseJsonEntry
	{
		[DataMember(Name = "userid")]
		[JsonProperty("userid")]
		public Int64 Id;

		[JsonProperty("insession")]
		[DataMember(Name = "insession")]
		public Boolean InSession = true;

		[JsonProperty("name")]
		[DataMember(Name = "name")]
		public string Name = string.Empty;

		[DataMember(Name = "sessionstatus")]
		public string SessionStatus = string.Empty;

		[DataMember(Name = "starttime")]
		public string startTime = string.Empty;

		[DataMember(Name = "alertstatus")]
		public Boolean? AlertStatus = null;

		public ChatRoomMemberInfoEntry()
		{
		}

		/// <summary>
		/// Produces a single tab-prefixed, bracketed line so the room dump lists one member per
		/// line. Name and AlertStatus are not included.
		/// </summary>
		public override string ToString()
		{
			StringBuilder _x =
			new StringBuilder().AppendFormat(
			"\t[id: {0} / InSession: {1} / SessionStatus: {2} / startTime: {3}]",
			Id, InSession, SessionStatus, startTime
			);

			var x = _x;
			return x.ToString();
		}
	}
}

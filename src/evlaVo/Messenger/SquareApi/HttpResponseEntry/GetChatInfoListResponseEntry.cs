/*
 * Wraps a page of chat-room records together with its update time and next start index. ToString
 * concatenates each room's dump and then appends both values.
 */
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Json;
	using System.Text;

	using Newtonsoft.Json;

	[DataContract]
	public class GetChatInfoListResponseEntry : BaseJsonEntry
	{
		[JsonProperty("chatroominfodetail")]
		[DataMember(Name = "chatroominfodetail")]
		public IEnumerable<ChatRoomInfoEntry> ChatRoomInfos = new List<ChatRoomInfoEntry>();

		[DataMember(Name = "lastupdatetime")]
		[JsonProperty("lastupdatetime")]
		public string LastUpdateTime = string.Empty;

		[DataMember(Name = "nextstartidx")]
		public string nextStartIdx = string.Empty;

		public override String ToString()
		{
			var sb = new StringBuilder();

			// ChatRoomInfos must be non-null here. The initializer supplies an empty list when the
			// constructor runs, so an empty page prints only the two trailing lines.
			foreach (var entry in ChatRoomInfos)
			{
				sb.Append(entry.ToString());
			}

			var x = sb.AppendFormat("lastupdatetime: {0}", LastUpdateTime).AppendLine()
			.AppendFormat("====================== {0}", nextStartIdx).AppendLine();


			return sb.ToString();
		}
	}
}

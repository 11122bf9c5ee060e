/*
 * Holds the announcement array of a server response. The field has no initializer, so the list is
 * null when the key is missing.
 */
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
	using System.Runtime.Serialization;

	using Newtonsoft.Json;
	using System.Collections.Generic;

	[DataContract]
	public class GetAnnouncementListResponseEntry : BaseJsonEntry
	{
		[DataMember(Name = "announcement")]
		[JsonProperty("announcement")]
		public IEnumerable<AnnouncementMessageEntry> announcements;
	}
}

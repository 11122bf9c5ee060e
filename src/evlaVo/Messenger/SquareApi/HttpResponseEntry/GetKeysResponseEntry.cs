/*
 * Carries three key strings from a JSON response, bound to the keys key, expiredkey and
 * channelauthkey under both serializers.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{

	[DataContract]
	public class GetKeysResponseEntry : BaseJsonEntry
	{
		[DataMember(Name = "key")]
		[JsonProperty(("key"))]
		public string SystemKey;


		[DataMember(Name = "expiredkey")]
		[JsonProperty(("expiredkey"))]
		public string ExpiredKey;

		[DataMember(Name = "channelauthkey")]
		[JsonProperty(("channelauthkey"))]
		public string ChannelAuthKey;
    }
}

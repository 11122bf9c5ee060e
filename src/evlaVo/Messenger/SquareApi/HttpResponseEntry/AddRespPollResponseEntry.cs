/*
 * Data contract that adds a SrvyId string, read from the srvyId member, to the fields of
 * BaseJsonEntry.
 */
using System.Runtime.Serialization;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
	[DataContract]
	internal class AddRespPollResponseEntry : BaseJsonEntry {
		[DataMember(Name = "srvyId")]
		public string SrvyId = string.Empty;
	}
}

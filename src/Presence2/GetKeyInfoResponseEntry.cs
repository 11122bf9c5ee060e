// Server key reply: server time (numeric text) and the key word.
namespace Presence2
{
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    [DataContract]
    internal class GetKeyInfoResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "serverTime")]
        public string ServerTime = string.Empty;

        [DataMember(Name = "word")]
        public string word = string.Empty;
    }
}

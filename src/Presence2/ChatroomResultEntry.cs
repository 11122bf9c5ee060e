// Reply of the chat room result request: which link (host or sign-up) applies.
namespace Presence2
{
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    [DataContract]
    internal class ChatroomResultEntry : BaseJsonEntry
    {
        [DataMember(Name = "chatroomId")]
        public long chatroomId;

        [DataMember(Name = "result")]
        public string result = string.Empty;

        [DataMember(Name = "hostLink")]
        public string hostLink = string.Empty;

        [DataMember(Name = "signupLink")]
        public string signupLink = string.Empty;
    }
}

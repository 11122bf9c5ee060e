// Favourite chat rooms reply.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ChatGetFavoriteEntry : BaseJsonEntry
    {
        [DataMember(Name = "fchatrooms")]
        public IEnumerable<long> fchatrooms = new List<long>();
    }
}

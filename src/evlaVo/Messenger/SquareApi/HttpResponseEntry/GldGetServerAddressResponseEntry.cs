// Server directory reply: the primary and secondary server lists.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Presence2;

    [DataContract]
    public class GldGetServerAddressResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "primary")]
        public IEnumerable<ServerAddressEntry> Primary = new List<ServerAddressEntry>();

        [DataMember(Name = "secondary")]
        public IEnumerable<ServerAddressEntry> Secondary = new List<ServerAddressEntry>();

        /// <summary>
        /// One server. ServerType is the StatusCode value the stores map to a server role.
        /// </summary>
        [DataContract]
        public class ServerAddressEntry : BaseJsonEntry
        {
            [DataMember(Name = "serverType")]
            internal StatusCode ServerType;

            [DataMember(Name = "serverAddress")]
            public string ServerAddress = string.Empty;

            [DataMember(Name = "serverPort")]
            public int ServerPort;
        }
    }

    /// <summary>
    /// The disclaimer directory reply has the same server lists.
    /// </summary>
    [DataContract]
    public class GetDisclaimerServerResponeEntry : GldGetServerAddressResponseEntry
    {
    }
}

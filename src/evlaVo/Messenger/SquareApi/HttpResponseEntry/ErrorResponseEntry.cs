// OAuth error reply of the token server.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Error may carry a detail after a colon, e.g. "invalid_grant:connected".
    /// </summary>
    [DataContract]
    public class ErrorResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "error")]
        public string Error = string.Empty;
    }
}

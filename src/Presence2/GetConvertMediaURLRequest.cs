namespace Presence2
{
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    /// <summary>
    /// Asks the file server how a stored file is played back: an image is shown from its download
    /// URL, other media stream from the given server with the given keys. The request is known
    /// only by its caller, so its path is its own name and the reply's fields are the values the
    /// caller reads.
    /// </summary>
    internal class GetConvertMediaURLRequest : ApiRequestBase<KeyedGetRequest, GetConvertMediaURLRequest.Reply>
    {
        internal bool IsImage;
        internal string DownloadUrl = string.Empty;
        internal string encrytKey = string.Empty;
        internal string aeskey = string.Empty;
        internal bool alwaysOn;
        internal bool IsoUrl;
        internal string ServerIP = string.Empty;
        internal string ServerPort = string.Empty;

        internal GetConvertMediaURLRequest(string downloadUrl)
        {
            Mode = RequestKind.Streaming;
            Request = new KeyedGetRequest();
            Request.pathSuffix = "/" + nameof(GetConvertMediaURLRequest);
            Request.queryParams[nameof(downloadUrl)] = downloadUrl;
            DownloadUrl = downloadUrl;
        }

        /// <summary>
        /// A reply without a download URL keeps the one asked about.
        /// </summary>
        protected override bool OnResult(Reply reply)
        {
            if (reply == null)
            {
                return false;
            }

            IsImage = reply.IsImage;
            DownloadUrl = string.IsNullOrEmpty(reply.DownloadUrl) ? DownloadUrl : reply.DownloadUrl;
            encrytKey = reply.encrytKey ?? string.Empty;
            aeskey = reply.aeskey ?? string.Empty;
            alwaysOn = reply.alwaysOn;
            IsoUrl = reply.IsoUrl;
            ServerIP = reply.ServerIP ?? string.Empty;
            ServerPort = reply.ServerPort ?? string.Empty;
            return true;
        }

        // BaseJsonEntry is a data contract, so each field is named a member of it.
        internal class Reply : BaseJsonEntry
        {
            [DataMember] public bool IsImage;
            [DataMember] public string DownloadUrl;
            [DataMember] public string encrytKey;
            [DataMember] public string aeskey;
            [DataMember] public bool alwaysOn;
            [DataMember] public bool IsoUrl;
            [DataMember] public string ServerIP;
            [DataMember] public string ServerPort;
        }
    }
}

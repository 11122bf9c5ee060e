// Application version reply of the update check.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetVersionInfoResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "availableUpdate")]
        public bool availableUpdate;

        [DataMember(Name = "enableDownload")]
        public bool enableDownload;

        [DataMember(Name = "latestAppVersion")]
        public string latestAppVersion = string.Empty;

        /// <summary>
        /// Install window in Unix milliseconds, handed to the updater as given.
        /// </summary>
        [DataMember(Name = "availableStartTimestamp")]
        public long availableStartTimestamp;

        [DataMember(Name = "availableEndTimestamp")]
        public long availableEndTimestamp;

        [DataMember(Name = "downloadInfo")]
        public List<GetDownloadInfoResponseEntry> downloadInfo = new List<GetDownloadInfoResponseEntry>();
    }

    /// <summary>
    /// One downloadable package; the updater picks it by downloadType.
    /// </summary>
    [DataContract]
    public class GetDownloadInfoResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "downloadType")]
        public string downloadType = string.Empty;

        [DataMember(Name = "downloadUrl")]
        public string downloadUrl = string.Empty;
    }
}

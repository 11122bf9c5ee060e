// File server replies: error body, upload, forward and streaming status.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Runtime.Serialization;

    [DataContract]
    public class FileServerErrorResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "errorCode")]
        public string errorCode = string.Empty;

        [DataMember(Name = "errorMessage")]
        public string errorMessage = string.Empty;
    }

    /// <summary>
    /// Streaming_result "E" means the file can also be streamed.
    /// </summary>
    [DataContract]
    public class FileUploadResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "download_url")]
        public string Download_Url = string.Empty;

        [DataMember(Name = "streaming_result")]
        public string Streaming_result = string.Empty;
    }

    [DataContract]
    public class FileForwardResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "download_url")]
        public string Download_Url = string.Empty;

        [DataMember(Name = "streaming_url")]
        public string Streaming_url = string.Empty;
    }

    /// <summary>
    /// Percent is numeric text; the request parses it.
    /// </summary>
    [DataContract]
    public class FileStreamingStatusResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "percent")]
        public string Percent = string.Empty;

        [DataMember(Name = "streaming_url")]
        public string Streaming_url = string.Empty;
    }
}

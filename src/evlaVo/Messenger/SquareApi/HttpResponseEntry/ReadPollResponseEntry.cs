// Poll (survey) replies.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.Model;

    /// <summary>
    /// One poll as the poll server sends it; Entity.Poll turns it into display values.
    /// </summary>
    [DataContract]
    public class ReadPollResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "srvyId")]
        public string srvyId = string.Empty;

        [DataMember(Name = "qustId")]
        public string qustId = string.Empty;

        [DataMember(Name = "srvyTtl")]
        public string srvyTtl = string.Empty;

        /// <summary>
        /// Status code text, e.g. STAKCD02 for a poll in progress.
        /// </summary>
        [DataMember(Name = "srvyStatsCdByUtil")]
        public string srvyStatsCdByUtil = string.Empty;

        [DataMember(Name = "cnvtRegrEpid")]
        public string cnvtRegrEpid = string.Empty;

        [DataMember(Name = "srvyStrtDt")]
        public string srvyStrtDt = string.Empty;

        [DataMember(Name = "srvyEndDt")]
        public string srvyEndDt = string.Empty;

        [DataMember(Name = "regDt")]
        public string regDt = string.Empty;

        [DataMember(Name = "rspndEmpNum")]
        public string rspndEmpNum = string.Empty;

        [DataMember(Name = "anmsUseYn")]
        public string anmsUseYn = string.Empty;

        [DataMember(Name = "rspsExmpAddYn")]
        public string rspsExmpAddYn = string.Empty;

        [DataMember(Name = "qustRspsTypeCd")]
        public string qustRspsTypeCd = string.Empty;

        [DataMember(Name = "exampleVOs")]
        public IEnumerable<ExampleVO> exampleVOs = new List<ExampleVO>();
    }

    /// <summary>
    /// PollListRequest wraps the bare list body as responseVO before parsing.
    /// </summary>
    [DataContract]
    public class ReadPollListResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "responseVO")]
        public IEnumerable<ReadPollResponseEntry> PollVOs;
    }

    [DataContract]
    public class CreatePollResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "srvyId")]
        public string srvyId = string.Empty;
    }
}

// Disclaimer reply and the acceptance sent back for it.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class DisclaimerResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "disclaimerID")]
        public string DisclaimerID = string.Empty;
    }

    /// <summary>
    /// Built locally by DisclaimerStore; the request puts both fields into its body.
    /// </summary>
    public class DisclaimerAccept
    {
        public string DisclaimerID = string.Empty;
        public List<DisclaimerContentAccpet> Content = new List<DisclaimerContentAccpet>();
    }

    /// <summary>
    /// Acceptance of one disclaimer part, serialized into the request body.
    /// </summary>
    [DataContract]
    public class DisclaimerContentAccpet : BaseJsonEntry
    {
        [DataMember(Name = "type")]
        public string Type = string.Empty;

        [DataMember(Name = "accept")]
        public bool Accept;
    }
}

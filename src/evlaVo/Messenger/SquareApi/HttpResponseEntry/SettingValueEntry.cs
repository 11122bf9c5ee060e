// User settings (VIP alarm list, keyword list): the reply entries and the items sent to add or delete them.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// One stored value. Two entries are equal when SeqId and Value match, which is what the
    /// store's Except-based sync relies on.
    /// </summary>
    [DataContract]
    public class SettingValueEntry : BaseJsonEntry
    {
        [DataMember(Name = "seqId")]
        public long SeqId;

        [DataMember(Name = "value")]
        public string Value = string.Empty;

        public override bool Equals(object obj)
        {
            var other = obj as SettingValueEntry;
            return other != null && other.SeqId == SeqId && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return SeqId.GetHashCode();
        }
    }

    /// <summary>
    /// The values of one setting type. The type travels by enum member name, as the requests send it.
    /// </summary>
    [DataContract]
    public class GetUserSettingsEntry : BaseJsonEntry
    {
        [DataMember(Name = "type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public SettingType Type;

        [DataMember(Name = "values")]
        public IEnumerable<SettingValueEntry> Values = new List<SettingValueEntry>();
    }

    [DataContract]
    public class GetUserSettingsResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "settings")]
        public IEnumerable<GetUserSettingsEntry> Settings = new List<GetUserSettingsEntry>();
    }

    /// <summary>
    /// The add reply echoes the stored settings in the same form as the get reply.
    /// </summary>
    [DataContract]
    public class AddUserSettingsResponseEntry : GetUserSettingsResponseEntry
    {
    }

    /// <summary>
    /// Configuration reply: the settings plus the raw configuration text and its update time.
    /// </summary>
    [DataContract]
    public class LAGetConfigurationSettingResponseEntry : GetUserSettingsResponseEntry
    {
        [DataMember(Name = "context")]
        public string Context = string.Empty;

        [DataMember(Name = "lastUpdateTime")]
        public long LastUpdateTime;
    }

    /// <summary>
    /// Item of a delete request; the request builds its body from these fields.
    /// </summary>
    public class DeleteUserSettingsEntry
    {
        public SettingType Type;
        public long SeqId;
    }

    /// <summary>
    /// Item of an add request. SeqId is sent only when it is positive, which turns the add into a
    /// change of an existing value.
    /// </summary>
    public class AddUserSettingsEntry : DeleteUserSettingsEntry
    {
        public string Value = string.Empty;
    }
}

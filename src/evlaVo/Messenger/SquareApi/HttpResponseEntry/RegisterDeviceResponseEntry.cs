/*
 * Holds two 64-bit identifiers read from a JSON response under the deviceServerID and userID keys.
 */
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RegisterDeviceResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "deviceServerID")]
        public long DeviceServerID;

        [DataMember(Name = "userID")]
        public long UserID;
    }
}

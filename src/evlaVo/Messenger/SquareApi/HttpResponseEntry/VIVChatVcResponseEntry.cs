/*
 * Holds one level of the VC tree browsed by building and department: the depth entries at that
 * level, the companies and the devices found there. ExistSubtree tells whether a deeper level
 * exists. Each item type derives from BaseJsonEntry and carries English and Korean names beside
 * its code or id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    /// <summary>
    /// Vc 건물별 부서 탐색 Tree Depth 별 엔트리 리스트 및 부서속 VcDevice Entry 엔트리 리스트 
    /// </summary>
    public class VIVChatVcTreeResponseEntry : BaseJsonEntry 
    {
        [DataMember(Name = "depthList")]
        public IEnumerable<DepthInfoEntry> DepthList;

        [DataMember(Name = "companyList")]
        public IEnumerable<CompanyInfoEntry> CompanyList;

        [DataMember(Name = "deviceList")]
        public IEnumerable<DeviceInfoEntry> DeviceList;

        /// <summary>
        /// A plain bool, so it stays false when not set, which reads the same as a level with no
        /// subtree below it.
        /// </summary>
        [DataMember(Name = "existSubtree")]
        public bool ExistSubtree;
    }

    [DataContract]
    public class DepthInfoEntry : BaseJsonEntry 
    {
        [DataMember(Name = "depthCode")]
        public string DepthCode = string.Empty;

        [DataMember(Name = "engDepthName")]
        public string EngDepthName = string.Empty;

        [DataMember(Name = "korDepthName")]
        public string KorDepthName = string.Empty;
    }

    [DataContract]
    public class DeviceInfoEntry : BaseJsonEntry
    {
        /// <summary>
        /// DeviceId is an int here, while VCConnectedDeviceEntry and VCDeviceEntry use a string.
        /// </summary>
        [DataMember(Name = "deviceId")]
        public int DeviceId;

        [DataMember(Name = "status")]
        public int Status;

        [DataMember(Name = "engDeviceName")]
        public string EngDeviceName = string.Empty;

        [DataMember(Name = "korDeviceName")]
        public string KorDeviceName = string.Empty;
    }

    /// <summary>
    /// Company entries at this level carry only a code and two names, with no link to the devices
    /// listed beside them.
    /// </summary>
    [DataContract]
    public class CompanyInfoEntry : BaseJsonEntry
    {
        [DataMember(Name = "companyCode")]
        public string CompanyCode = string.Empty;

        [DataMember(Name = "engCompanyName")]
        public string EngCompanyName = string.Empty;

        [DataMember(Name = "korCompanyName")]
        public string KorCompanyName = string.Empty;
    }
    
}

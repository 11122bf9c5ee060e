/*
 * Defines the VC search response, a "devices" list whose entries hold a numeric status, a string
 * device id and English and Korean names. VcSearchResult has the same list shape.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi
{
	#region Class

	#region Vc
	/// <summary>
	/// VC 검색 결과의 장치 목록을 담기 위한 Entry
	/// </summary>
	public class VIVChatVcSearchResponseEntry : BaseJsonEntry
	{
		#region Members

		#region Public

		[DataMember(Name = "devices")]
		public IEnumerable<VCDeviceEntry> Devices;

		#endregion Public

		#endregion Members
	}

	/// <summary>
	/// VC 검색 결과의 장치 정보 엔트리
	/// </summary>
	[DataContract]
	public class VCDeviceEntry : BaseJsonEntry
	{
		#region Members

		#region Public

		[DataMember(Name = "status")]
		public int Status;

		/// <summary>
		/// A string id, unlike the int DeviceId of DeviceInfoEntry in the VC tree response.
		/// </summary>
		[DataMember(Name = "deviceId")]
		public string DeviceId = string.Empty;

		[DataMember(Name = "engDeviceName")]
		public string EngDeviceName = string.Empty;

		[DataMember(Name = "korDeviceName")]
		public string KorDeviceName = string.Empty;

		#endregion Public

		#endregion Members
	}
	#endregion Vc

	#region VcSearchResult

	/// <summary>
	/// Same "devices" key and element type as VIVChatVcSearchResponseEntry, but a plain
	/// DataContract class that does not derive from BaseJsonEntry.
	/// </summary>
	[DataContract]
	public class VcSearchResult
	{
		[DataMember(Name = "devices")]
		public IEnumerable<VCDeviceEntry> Devices;
	}

	#endregion VcSearchResult

	#endregion Class
}

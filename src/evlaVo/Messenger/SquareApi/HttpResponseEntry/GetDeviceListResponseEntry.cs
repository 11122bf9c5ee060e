/*
 * Describes a JSON or data-contract response that carries a list of devices. Each device has a
 * server ID, model, type, date text, app code and a shared-VDI flag kept as text.
 */
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Enumeration;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
	[DataContract]
	public class GetDeviceListResponseEntry : BaseJsonEntry

	{
		[JsonProperty("deviceList")]
		[DataMember(Name = "deviceList")]
		public IEnumerable<GetDeviceListEntry> deviceList;

		[DataContract]
		public class GetDeviceListEntry : BaseJsonEntry
		{
			[JsonProperty("deviceServerID")]
			[DataMember(Name = "deviceServerID")]
			public long deviceServerID;

			[JsonProperty("model")]
			[DataMember(Name = "model")]
			public string model;

			[DataMember(Name = "deviceType")]
			[JsonProperty("deviceType")]
			public string deviceType;

			[JsonProperty("date")]
			[DataMember(Name = "date")]
			public string date;

			/// <summary>
			/// StringEnumConverter reads and writes the app code as its enum name, and Teams stays
			/// when the key is absent.
			/// </summary>
			[JsonProperty("appCode")]
			[DataMember(Name = "appCode")]
			[JsonConverter(typeof(StringEnumConverter))]
			public AppCode AppCode = AppCode.Teams;

			[JsonProperty("isSharedVdi")]
			[DataMember(Name = "isSharedVdi")]
			public string isSharedVdi = "";
		}
	}
}

/*
 * Builds the device-info query for an InfoRequest2: a fixed path suffix plus six query entries
 * read from the system and application info stores.
 */
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2 {
	internal class DeviceInfoParams : InfoRequest2 {
		public DeviceInfoParams() {
			this.pathSuffix = StringResources.ReadPrefixedString(161546);
			// Every value is read once, when the object is constructed, so a later change in the
			// stores needs a new instance.
			this.queryParams[StringResources.ReadPrefixedString(19823)] = SystemInfoStore.DeviceUniqueID;
			this.queryParams[StringResources.ReadPrefixedString(18829)] = SystemInfoStore.Model;
			this.queryParams[StringResources.ReadPrefixedString(19750)] = ApplicationInfoStore.AppVersion;
			this.queryParams[StringResources.ReadPrefixedString(19784)] = SystemInfoStore.Platform;
			this.queryParams[StringResources.ReadPrefixedString(18789)] = SystemInfoStore.OSVersion;
			this.queryParams[StringResources.ReadPrefixedString(19860)] = SystemInfoStore.LoginID;
		}
	}
}

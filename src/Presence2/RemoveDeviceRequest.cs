/*
 * Builds and sends a device-removal request, then updates local state once it succeeds.
 * IdListRequest2 wraps each device ID in a one-key dictionary inside the POST body.
 * RemoveDeviceRequest defaults to the current device when no IDs are given. After the server
 * confirms, it drops the devices from DeviceListStore, and if the current device was among them,
 * clears its stored ID and marks it unbound.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using System.Collections.Generic;
using System.Linq;

namespace Presence2
{
    internal class IdListRequest2 : GetRequest
    {
        public IdListRequest2(IEnumerable<long> deviceIDList)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(73437);

            IList<IDictionary<string, long>> devices = new List<IDictionary<string, long>>();
            foreach (var deviceID in deviceIDList)
            {
                var device = new Dictionary<string, long>();
                device.Add(StringResources.ReadPrefixedString(18760), deviceID);
                devices.Add(device);
            }
            body[StringResources.ReadPrefixedString(73466)] = devices;
        }
    }

    internal class RemoveDeviceRequest : ApiRequestBase<IdListRequest2, BaseJsonEntry>
    {
        private IEnumerable<long> _deviceIDList { get; set; }
        internal RemoveDeviceRequest(List<long> deviceIDList)
        {
            base.Mode = RequestKind.RemoveDevice;
            // A null or empty list becomes a request for the current device. A non-null empty list
            // supplied by the caller has the ID appended to it directly.
            if (deviceIDList == null)
                deviceIDList = new List<long>();
            if (deviceIDList.Count() == 0)
                deviceIDList.Add(RegistrationInfoStore.DeviceID);
            base.Request = new IdListRequest2(deviceIDList);
            _deviceIDList = deviceIDList;
        }

        protected override bool OnResult(BaseJsonEntry resultEntry)
        {
            DeviceListStore.RemoveDeviceInfo(_deviceIDList);

            // Removing the current device resets DeviceID to 0 and sets IsUnboundedDevice, so the
            // caller can tell that this client is no longer registered.
            if (_deviceIDList.Contains(RegistrationInfoStore.DeviceID))
            {
                RegistrationInfoStore.DeviceID = 0;
                SquareApiManager.Instance.IsUnboundedDevice = true;
            }
            return true;
        }
    }
}

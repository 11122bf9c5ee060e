/*
 * Builds a batch request from the unique id and an ids string alone, under path suffix 23103, with
 * no number key in the body.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class DeviceRegisterRequest : BatchRequest
	{
        // Constructor
		public DeviceRegisterRequest(string ids)
		{
            pathSuffix = StringResources.ReadPrefixedString(23103);
            body[StringResources.ReadPrefixedString(22776)] = UniqueId.Value;
            body[StringResources.ReadPrefixedString(22940)] = ids;
		}
	}
}

/*
 * Builds a batch request from the unique id and an ids string, with no number; its body matches
 * DeviceRegisterRequest, and only the path suffix 23413 differs.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class TokenRefreshRequest : BatchRequest
	{
        // Constructor
		public TokenRefreshRequest(string ids)
		{
            pathSuffix = StringResources.ReadPrefixedString(23413);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(22940)] = ids;
		}
	}
}

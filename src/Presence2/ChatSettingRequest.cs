/*
 * Builds a batch request with the unique id, the number and the ids string; ContactRequest2 fills
 * the same three keys and differs only in its path suffix.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class ChatSettingRequest : BatchRequest
	{
        // Constructor
		public ChatSettingRequest(long number, string ids)
		{
            pathSuffix = StringResources.ReadPrefixedString(23752);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = number;
            body[StringResources.ReadPrefixedString(22940)] = ids;
		}
	}
}

/*
 * Builds a batch request that carries only the unique id under key 22776, with path suffix 22959
 * and no caller input.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class SessionStartRequest : BatchRequest
	{
        // Constructor
		public SessionStartRequest()
		{
            pathSuffix = StringResources.ReadPrefixedString(22959);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
		}
	}
}

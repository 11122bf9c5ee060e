/*
 * Has the same body layout as StickerRequest, the unique id plus an integer under key 23854, but
 * is sent under path suffix 23803.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class ThemeRequest : BatchRequest
	{
        // Constructor
		public ThemeRequest(int value)
		{
            pathSuffix = StringResources.ReadPrefixedString(23803);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(23854)] = value;
		}
	}
}

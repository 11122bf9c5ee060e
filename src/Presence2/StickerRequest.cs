/*
 * Builds a batch request carrying the unique id and one integer under key 23854; ThemeRequest
 * fills the same keys and differs only by path suffix.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class StickerRequest : BatchRequest
	{
        // Constructor
		public StickerRequest(int value)
		{
            pathSuffix = StringResources.ReadPrefixedString(23928);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(23854)] = value;
		}
	}
}

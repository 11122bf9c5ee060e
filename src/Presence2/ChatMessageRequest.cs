/*
 * Reuses ChatRequestBase for the unique id and number, then swaps the path suffix and adds the ids
 * string to the body.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class ChatMessageRequest : ChatRequestBase
	{
        // Constructor
        public ChatMessageRequest(long number, string ids)
			: base(number)
		{
            // This runs after the base constructor, so it overwrites the suffix the base set.
            pathSuffix = StringResources.ReadPrefixedString(23648);
            body[StringResources.ReadPrefixedString(22940)] = ids;
		}
	}
}

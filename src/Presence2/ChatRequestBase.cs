/*
 * Sets the shared body of chat requests: the client's unique id under key 22776 and the caller's
 * number under key 17204.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class ChatRequestBase : BatchRequest
	{
        // Constructor
		public ChatRequestBase(long number)
		{
            // Derived classes run after this and may replace the suffix with their own.
            pathSuffix = StringResources.ReadPrefixedString(23599);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = number;
		}
	}
}

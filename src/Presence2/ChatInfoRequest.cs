/*
 * Fills a batch request with the client's unique id and a caller-given number, sent under path
 * suffix 23703; its body matches ChatRequestBase and only the path differs.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class ChatInfoRequest : BatchRequest
	{
        // Constructor
		public ChatInfoRequest(long number)
		{
            pathSuffix = StringResources.ReadPrefixedString(23703);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = number;
		}
	}
}

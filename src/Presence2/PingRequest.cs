/*
 * Builds a batch request holding the unique id and, when one is given, a number.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class PingRequest : BatchRequest
	{
        // Constructor
		public PingRequest(long number)
		{
            pathSuffix = StringResources.ReadPrefixedString(23344);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            // Zero means no number: key 17204 is left out of the body entirely rather than sent as
            // 0.
            if (number != 0L)
			{
				body[StringResources.ReadPrefixedString(17204)] = number;
			}
		}
	}
}

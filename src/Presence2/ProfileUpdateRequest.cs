/*
 * Builds a batch request with the unique id and number, plus exactly one more field: the ids
 * string when present, otherwise the timestamp.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class ProfileUpdateRequest : BatchRequest
	{
        // Constructor
		public ProfileUpdateRequest(long number, string ids, string timestamp)
		{
            pathSuffix = StringResources.ReadPrefixedString(23875);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = number;
            // A null or empty ids sends timestamp instead, and timestamp itself is not checked, so
            // it may be null or empty.
            if (string.IsNullOrEmpty(ids))
			{
                body[StringResources.ReadPrefixedString(21195)] = timestamp;
			}
			else
			{
                body[StringResources.ReadPrefixedString(22940)] = ids;
			}
		}
	}
}

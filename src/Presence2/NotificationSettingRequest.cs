/*
 * Builds a batch request with the unique id, number and ids, and turns the enabled flag into one
 * of two resource strings under key 23055.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class NotificationSettingRequest : BatchRequest
	{
        // Constructor
        public NotificationSettingRequest(long number, string ids, bool enabled)
		{
            pathSuffix = StringResources.ReadPrefixedString(23008);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            // Unlike the other requests, the number is stored here as a string rather than as a
            // long.
            body[StringResources.ReadPrefixedString(17204)] = number.ToString();
            body[StringResources.ReadPrefixedString(22940)] = ids;
            body[StringResources.ReadPrefixedString(23055)] = (enabled ? StringResources.ReadPrefixedString(8226) : StringResources.ReadPrefixedString(7248));
		}
	}
}

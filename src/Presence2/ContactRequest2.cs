/*
 * Builds a batch request carrying the unique id, the caller's number and an ids string under path
 * suffix 23066.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class ContactRequest2 : BatchRequest
	{
        // Constructor
		public ContactRequest2(long number, string ids)
		{
            pathSuffix = StringResources.ReadPrefixedString(23066);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = number;
            // Ids go in as given, with no check for null or empty.
            body[StringResources.ReadPrefixedString(22940)] = ids;
		}
	}
}

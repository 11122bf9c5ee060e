/*
 * Builds a join batch request carrying the unique id, number, ids and source; ids go under key
 * 22940 and source under 22864, the same keys other requests use for those arguments.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class ChatRoomJoinRequest : BatchRequest
	{
        // Constructor
        public ChatRoomJoinRequest(long number, string ids, string source)
		{
            pathSuffix = StringResources.ReadPrefixedString(22911);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = number;
            body[StringResources.ReadPrefixedString(22940)] = ids;
            body[StringResources.ReadPrefixedString(22864)] = source;
		}
	}
}

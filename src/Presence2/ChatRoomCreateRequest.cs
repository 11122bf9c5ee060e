/*
 * Builds a room-creation batch request with the unique id, number, target and source from the
 * caller, plus fixed values drawn from policy and from resources.
 */
using Presence2;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Resource;

namespace Presence2
{
	internal class ChatRoomCreateRequest : BatchRequest
	{
        // Constructor
        public ChatRoomCreateRequest(long number, string target, string source)
		{
            pathSuffix = StringResources.ReadPrefixedString(22743);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = number;
            // Sends one more than the policy maximum; for example, a maximum of 10 puts 11 in the
            // body.
            body[StringResources.ReadPrefixedString(22795)] = evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.MaximumVChatMemberCount + 1;
            body[StringResources.ReadPrefixedString(22818)] = 3;
            body[StringResources.ReadPrefixedString(22847)] = target;
            body[StringResources.ReadPrefixedString(22864)] = source;
            // Both trailing pairs are fixed resource strings that do not depend on any argument.
            body[StringResources.ReadPrefixedString(22885)] = StringResources.ReadPrefixedString(22892);
            body[StringResources.ReadPrefixedString(22899)] = StringResources.ReadPrefixedString(22906);
		}
	}
}

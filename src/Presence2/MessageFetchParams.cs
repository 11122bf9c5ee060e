/*
 * Builds the query for a message fetch request. It always sets the path suffix, the chat room id
 * and a true flag, and adds the count and the timestamp only when they carry a value.
 */
namespace Presence2
{
    internal class MessageFetchParams : MessageRequest
    {
        public MessageFetchParams(long chatRoomId, long lastMessageTimestamp, int messageCount)
        {
            pathSuffix = StringResources.ReadPrefixedString(51954);
            queryParams[StringResources.ReadPrefixedString(20007)] = chatRoomId;
            // A count of zero or less leaves the count key out. A timestamp of 0 likewise leaves
            // its key out.
            if (messageCount > 0)
            {
                queryParams[StringResources.ReadPrefixedString(18502)] = messageCount;
            }
            if (lastMessageTimestamp != 0)
            {
                queryParams[StringResources.ReadPrefixedString(51983)] = lastMessageTimestamp;
            }
            queryParams[StringResources.ReadPrefixedString(52008)] = true;
        }
    }
}

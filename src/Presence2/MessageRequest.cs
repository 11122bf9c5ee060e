namespace Presence2
{
    using System.Collections.Generic;

    /// <summary>
    /// Base of the chat-room and message requests: an app proxy GET with the bearer token headers
    /// of GetRequest. Subclasses set the path and parameters, and may switch to POST.
    /// </summary>
    internal class MessageRequest : GetRequest
    {
    }

    // The requests below are known only by their callers, so their paths are their own names. A
    // value that a sibling request also sends goes under that sibling's key; the rest go under
    // the names the callers give them.

    /// <summary>
    /// The user's favourite chat rooms.
    /// </summary>
    internal class MessageAckRequest : MessageRequest
    {
        internal MessageAckRequest()
        {
            pathSuffix = "/" + nameof(MessageAckRequest);
        }
    }

    /// <summary>
    /// Sets or clears the favourite mark of a chat room.
    /// </summary>
    internal class MessageStatusRequest : MessageRequest
    {
        internal MessageStatusRequest(long chatroomID, bool isFavorite)
        {
            method = HttpMethod.POST;
            pathSuffix = "/" + nameof(MessageStatusRequest);
            queryParams[StringResources.ReadPrefixedString(20007)] = chatroomID;
            queryParams[StringResources.ReadPrefixedString(20228)] = isFavorite.ToString().ToLower();
        }
    }

    /// <summary>
    /// The notice of a chat room.
    /// </summary>
    internal class MessageDeleteRequest : MessageRequest
    {
        internal MessageDeleteRequest(long chatroomID)
        {
            pathSuffix = "/" + nameof(MessageDeleteRequest);
            queryParams[StringResources.ReadPrefixedString(20007)] = chatroomID;
        }
    }

    /// <summary>
    /// Asks which of the given chat rooms the user is still in.
    /// </summary>
    internal class BulkMessageRequest : MessageRequest
    {
        internal BulkMessageRequest(IEnumerable<long> chatroomIDs)
        {
            method = HttpMethod.POST;
            pathSuffix = "/" + nameof(BulkMessageRequest);
            body[StringResources.ReadPrefixedString(20617)] = chatroomIDs;
        }
    }

    /// <summary>
    /// The sent and failed messages of a chat room, for the sync of reserved messages.
    /// </summary>
    internal class ReadStatusRequest : MessageRequest
    {
        internal ReadStatusRequest(long chatRoomId)
        {
            pathSuffix = "/" + nameof(ReadStatusRequest);
            queryParams[StringResources.ReadPrefixedString(20007)] = chatRoomId;
        }
    }

    /// <summary>
    /// The important messages of one chat room, or of all rooms when the id is zero.
    /// </summary>
    internal class ImportantMessagesRequest : MessageRequest
    {
        internal ImportantMessagesRequest(long chatRoomId)
        {
            pathSuffix = "/" + nameof(ImportantMessagesRequest);
            if (chatRoomId != 0L)
            {
                queryParams[StringResources.ReadPrefixedString(20007)] = chatRoomId;
            }
        }
    }

    /// <summary>
    /// The users who reacted to one message.
    /// </summary>
    internal class CredentialRequest : MessageRequest
    {
        internal CredentialRequest(string chatroomKey, string msgKey)
        {
            pathSuffix = "/" + nameof(CredentialRequest);
            queryParams[nameof(chatroomKey)] = chatroomKey;
            queryParams[nameof(msgKey)] = msgKey;
        }
    }
}

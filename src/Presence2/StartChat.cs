// Asks the app proxy to start a chat room (1:1, broadcast, conference, open chat, monologue or a
// conference with a video-chat channel); the server then announces the room to its members.
namespace Presence2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    internal class StartChat : ApiRequestBase<MessageRequest, BaseJsonEntry>
    {
        private readonly Action<bool> onDone;

        // resultDataType: where the reply carries its data (IMInfo); the reply is always read from
        // its body here.
        internal StartChat(Action<bool> onDone, int resultDataType)
        {
            Mode = RequestKind.ChatRoom;
            this.onDone = onDone;
        }

        // chatType: 3 = 1:1, 4 = single broadcast, 5 = broadcast, conference or monologue; open
        // chats pass their own type. channelId is the client's id of the new room.
        internal void ReqDefaultValue(IEnumerable<string> invitees, int chatType, string channelId, string subject = "", string description = "", bool isAlarmOn = false)
        {
            Request = NewRequest(invitees, chatType, channelId);
            Request.body[nameof(subject)] = subject ?? string.Empty;
            Request.body[nameof(description)] = description ?? string.Empty;
            Request.body[nameof(isAlarmOn)] = isAlarmOn;
        }

        internal bool ExecuteHttpRequest()
        {
            bool success = ExecuteWithRetry();
            if (onDone != null)
            {
                onDone(success);
            }
            return success;
        }

        // A conference room with the video-chat channel it belongs to and the users of that
        // channel's audio call.
        internal bool StartConferenceVChatRequest(List<string> invitees, string channelId, string localConferenceId, string vchatChannelId, IEnumerable<long> acCallList)
        {
            Request = NewRequest(invitees, 5, channelId);
            Request.body[nameof(localConferenceId)] = localConferenceId ?? string.Empty;
            Request.body[nameof(vchatChannelId)] = vchatChannelId ?? string.Empty;
            Request.body[nameof(acCallList)] = (acCallList ?? Enumerable.Empty<long>()).ToList();
            return ExecuteHttpRequest();
        }

        private static MessageRequest NewRequest(IEnumerable<string> invitees, int chatType, string channelId)
        {
            MessageRequest request = new MessageRequest();
            request.method = HttpMethod.POST;
            request.pathSuffix = "/" + nameof(StartChat);
            request.body[nameof(invitees)] = (invitees ?? Enumerable.Empty<string>()).ToList();
            request.body[nameof(chatType)] = chatType;
            request.body[nameof(channelId)] = channelId;
            return request;
        }
    }
}

/*
 * Builds a chatroom-setup form post from the square id, name, description, type and option, and
 * reads the reply only as a base JSON entry with no extra handling.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;

namespace Presence2
{
    internal class ChatroomSetupRequest : ApiRequestBase<FormPostRequest, BaseJsonEntry>
    {
        internal ChatroomSetupRequest(String squareId, String name, String description, String type, String option)
        {
            this.Mode = RequestKind.CHATROOM_SETUP;
            this.Request = new FormPostRequest(squareId, name, description, type, option);
        }
    }
}

/*
 * Requests the announcement of one chatroom. There is no OnResult override, so result handling
 * comes from StoreBackedRequest typed with ChatroomAnnouncementInfoStore.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;

    internal class GetChatAnnouncementRequest : StoreBackedRequest<MessageDeleteRequest, MsgCtxChatNoticeResponseEntry, ChatroomAnnouncementInfoStore>
    {
        internal GetChatAnnouncementRequest(long chatroomID)
        {
            Mode = RequestKind.GetChatAnnouncement;
            Request = new MessageDeleteRequest(chatroomID);
        }
    }
}

/*
 * Builds the announcement-list request, taking the time to send from the caller or, when the
 * caller passes zero, from AnnouncementMessageStore.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2
{
    class AnnouncementListSyncTask : StoreBackedRequest<UserIdParams, GetAnnouncementListResponseEntry, evlaVo.Messenger.SquareApi.InfoStore.AnnouncementMessageStore>
    {
        internal AnnouncementListSyncTask(long lastTime)
        {
            Mode = RequestKind.AnnouncementList;

            long time = lastTime == 0 ? AnnouncementMessageStore.LastAnnouncementTime : lastTime;
            // Either source is advanced by one, and a stored time of 0 stays 0. For example,
            // lastTime 0 with a stored 500 sends 501, and lastTime 42 sends 43.
            if (lastTime == 0)
                time = AnnouncementMessageStore.LastAnnouncementTime == 0 ? 0 : AnnouncementMessageStore.LastAnnouncementTime + 1;
            else
                time = lastTime + 1;
            Request = new UserIdParams(time);
        }
    }
}

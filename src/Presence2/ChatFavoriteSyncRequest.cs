/*
 * Fetches the server's list of favorite chatrooms and makes the local session favorite flags match
 * it. An empty reply clears the flag on every local favorite, whether it is NoContent, a null body
 * or an empty list. On OK, two set differences between the local favorites and the server list
 * decide which sessions lose the flag and which gain it. Each change is persisted and then
 * announced through a SquareApiManager event. Other statuses, and exceptions during the update,
 * return false.
 */
namespace Presence2
{
    using System;
    using System.Linq;
    using System.Net;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility.Log;
    using evlaVo.Messenger.Utility.Helper.Pattern;

    /// <summary>
    /// 즐겨찾기 목록을 받아오는 Request
    /// </summary>
    internal class ChatFavoriteSyncRequest : ApiRequestBase<MessageAckRequest, ChatGetFavoriteEntry>
    {
        internal ChatFavoriteSyncRequest()
        {
            Mode = RequestKind.GetChatFavorite;
            Request = new MessageAckRequest();
        }

        protected override bool OnResult(ChatGetFavoriteEntry responseEntryObj)
        {
            // API 응답에 데이터가 존재하지 않음
            if (StatusCode == HttpStatusCode.NoContent || responseEntryObj == null || responseEntryObj.fchatrooms.Count() == 0 /* 즐겨찾기가 없는지에 대한 체크 */ )
            {
                // 메신저 로컬에 세션 리스트 받아옴
                var sessionList = ChatroomStore.GetAllSession();

                // 즐겨찾기 설정된 세션 판별 후 즐겨찾기 해제
                foreach (var session in sessionList.Where(x => x.IsFavorite == true))
                {
                    // Each change is persisted before its event is raised; every flag change in
                    // this class uses that same order.
                    session.IsFavorite = false;
                    session.PersistProperties();
                    SquareApiManager.Instance.RaiseSessionChangedEvent_RemoveFavorite(session);
                }

                    // An empty server list is treated as a successful sync, after all local
                    // favorites are cleared.
                    return true;
            }

            if (StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // 메신저 로컬에 세션 리스트 받아옴
                    var sessionList = ChatroomStore.GetAllSession();
                    // These queries are deferred, so localList is evaluated again after the first
                    // loop clears flags. That loop only touches IDs missing from the server list,
                    // so diffExcept is unaffected.
                    var localList = sessionList.Where(x => x.IsFavorite == true)
                        .Select(x => x.ChatroomID);

                    // list 비교 차집합 구해서 로직 수행
                    var diffIntersection = localList.Except(responseEntryObj.fchatrooms);
                    // Example: local favorites {1,2} and server list {2,3}. diffIntersection is
                    // {1} and loses the flag, diffExcept is {3} and gains it, and 2 is left alone.
                    var diffExcept = responseEntryObj.fchatrooms.Except(localList);

                    if (diffIntersection != null)
                    {
                        if (diffIntersection.Count() > 0)
                        {
                            foreach (var chatRoomID in diffIntersection)
                            {
                                var session = ChatroomStore.FindSession(chatRoomID);
                                // 로컬 주기와 업데이트 주기가 비슷하기 때문에 이런 경우에 대해서 예외처리
                                if (session != null)
                                {
                                    // The flag is checked again so no remove event is raised for a
                                    // session that is no longer a favorite.
                                    if (session.IsFavorite == true)
                                    {
                                        session.IsFavorite = false;
                                        session.PersistProperties();
                                        SquareApiManager.Instance.RaiseSessionChangedEvent_RemoveFavorite(session);
                                    }
                                }
                            }
                        }
                    }

                    if (diffExcept != null)
                    {
                        if (diffExcept.Count() > 0)
                        {
                            foreach (var chatRoomID in diffExcept)
                            {
                                var session = ChatroomStore.FindSession(chatRoomID);
                                // 로컬 주기와 업데이트 주기가 비슷하기 때문에 이런 경우에 대해서 예외처리
                                if (session != null)
                                {
                                    // Likewise, the set event is raised only for a session that is
                                    // not already a favorite.
                                    if (session.IsFavorite == false)
                                    {
                                        session.IsFavorite = true;
                                        session.PersistProperties();
                                        SquareApiManager.Instance.RaiseSessionChangedEvent_SetFavorite(session);
                                    }
                                }
                            }
                        }
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    // Only the stack trace is logged, and the sync reports failure; changes made
                    // before the exception stay in place.
                    AppLog.Error(ex.StackTrace);                    
                    return false;
                }
            }
            
            // A status other than OK or NoContent that comes with a non-empty list returns false
            // without touching any session.
            return false;
        }
    }
}

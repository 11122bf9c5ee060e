/*
 * Sends a favorite on or off change for one chatroom. When the server answers OK, the same flag is
 * set on the local session and persisted, and the matching set or remove event is raised. The
 * chatroom ID and flag are kept from the constructor because OnResult needs them after the reply.
 */
namespace Presence2
{
    using System;
    using System.Net;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility.Log;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using ChatSetFavoriteEntry = Presence2.PlaceholderJsonEntry;

    /// <summary>
    /// 즐겨찾기 설정을 하는 Request
    /// </summary>
    internal class SetChatroomFavoriteRequest : ApiRequestBase<MessageStatusRequest, ChatSetFavoriteEntry>
    {
        private long _chatroomID;
        private bool _isFavorite;

        internal SetChatroomFavoriteRequest(long chatroomID, bool isFavorite)
        {
            Mode = RequestKind.SetChatFavorite;
            Request = new MessageStatusRequest(chatroomID, isFavorite);
            this._chatroomID = chatroomID;
            this._isFavorite = isFavorite;
        }

        protected override bool OnResult(ChatSetFavoriteEntry responseEntryObj)
        {
            if (StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // Any exception while finding or updating the session is logged below and
                    // yields false, with no event raised.
                    var session = ChatroomStore.FindSession(_chatroomID);
                    session.IsFavorite = _isFavorite;
                    session.PersistProperties();

                    // The event follows the requested flag, so true raises the set event and false
                    // raises the remove event.
                    if (_isFavorite)
                    {
                        SquareApiManager.Instance.RaiseSessionChangedEvent_SetFavorite(session);
                    }
                    else
                    {
                        SquareApiManager.Instance.RaiseSessionChangedEvent_RemoveFavorite(session);
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.StackTrace);
                    return false;
                }
            }

            // Any status other than OK leaves the local flag unchanged and returns false.
            return false;
        }
    }
}

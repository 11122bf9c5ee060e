/*
 * Sends two kinds of server requests and applies their outcomes to local state. AllowChatOperation
 * builds an AllowChat packet from a session's chatroom. SetPayload stores the reply and its result
 * code, and OnSent then updates the session, the stores and the chatroom state before it signals
 * CompletedSignal so a waiting caller can go on. GroupDeleteOperation asks for groups to be
 * deleted and removes them from GroupAndContactStore on success or when the error body says the
 * user is no longer in the chatroom.
 */
namespace Presence2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Google.ProtocolBuffers;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;

    /// <summary>
    /// AllowChat TCP 通信
    /// </summary>
    internal class AllowChatOperation : TcpRequestBase<AllowChatRequestPacket, AllowChatReplyPacket>
    {
        private long chatroomId;
        private ChatType chatType;
        private bool mergeFlag;
        private Session session;
        internal bool isAllowed;
        /// <summary>
        /// Set only in the innermost finally of OnSent, so a waiter is released even when reply
        /// processing throws; as an AutoResetEvent it frees one waiter per Set.
        /// </summary>
        internal AutoResetEvent CompletedSignal = new AutoResetEvent(false);
        /// <summary>
        /// Holds SUCCESS until OnSent copies ResultCode into it.
        /// </summary>
        internal TcpResultCode ResultCode2 = TcpResultCode.SUCCESS;

        internal AllowChatOperation(Session session, bool requestFlag1, int requestValue, bool requestFlag2, bool mergeFlag, bool requestFlag3, bool isHighPriority)
        {
            this.session = session;
            this.chatroomId = session.ChatroomID;
            this.chatType = session.ChatroomType;
            this.mergeFlag = mergeFlag;

            this.IsHighPriority = isHighPriority;

            // The chatroom id is read from the session now, so later changes to the session do not
            // alter this request.
            this.Request = new AllowChatRequestPacket(this.Id, session.ChatroomID, requestFlag1, requestValue, requestFlag2, mergeFlag, requestFlag3);
            this.Reply = new AllowChatReplyPacket();

        }

        /// <summary>
        /// Tcpパケットを解釈してメッセージを格納
        /// </summary>
        /// <param name="payload"></param>
        public override void SetPayload(IMessageLite payload)
        {
            this.Reply.Message = (AllowChatReply)payload;

            // SetPayload must run before OnSent, which reads Reply.Message without checking it.
            this.ResultCode = (TcpResultCode)this.Reply.Message.Result.Code;
        }

        /// <summary>
        /// 本処理
        /// </summary>
        public override void OnSent()
        {
            try
            {
                var reply = this.Reply.Message;
                this.ResultCode2 = this.ResultCode;

                // The raw result is recorded on the session before any branching, so failures are
                // visible there too.
                this.session._allowChatResult = (TcpResultCode)this.Reply.Message.Result.Code;
                TcpResultCode resultCode = (TcpResultCode)this.Reply.Message.Result.Code;
                if (TcpResultCode.SUCCESS == resultCode)
                {
                    this.isAllowed = true;
                }
                else
                {
                    this.isAllowed = false;
                }

                if (this.isAllowed)
                {
                    AppLog.Info("AllowChat Info  {0} {1} {2}", reply.RequestId, reply.ChatroomId, this.session.ChatroomState);
                    AllowChatStore.Save(reply);

                    if (this.session != null)
                    {
                        // The same mergeFlag that went into the request decides how the reply is
                        // merged into the session.
                        this.session.MergeInfo(reply, this.mergeFlag);
                    }
                }
                else
                {
                    AppLog.Info("AllowChat Error  {0} {1} {2} {3} {4}", reply.RequestId, reply.ChatroomId, this.session.ChatroomState, (TcpResultCode)reply.Result.Code, reply.Result.Msg);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed; the finally block still maps the chatroom
                // state and sets the signal.
                AppLog.Error("ParseResult: {0} ", ex.ToString());
            }
            finally
            {
                try
                {
                    if (this.session != null)
                    {
                        // このチャットルームIdのメッセージを取得する前に解散されていた場合、状態を返す
                        if (this.Reply.Message.Result.Code == (int)TcpResultCode.CHATROOM_NOT_EXIST)
                        {
                            this.session.ChatroomState = ChatroomState.NotExist;
                        }
                        // このチャットルームに自分が所属していない場合、状態を返す
                        else if (this.Reply.Message.Result.Code == (int)TcpResultCode.USER_NOT_CHATROOM_MEMBER)
                        {
                            this.session.ChatroomState = ChatroomState.NotInSession;

                            // 最後に同期したメッセージをクリアする
                            MessageSyncStore.ClearLastSyncMessage(this.session.ChatroomID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                finally
                {
                    this.CompletedSignal.Set();
                }
            }
        }


        public override void OnFailed()
        {
            // A SUCCESS code here skips the base error handling entirely.
            TcpResultCode resultCode = (TcpResultCode)this.Reply.Message.Result.Code;
            if (TcpResultCode.SUCCESS == resultCode)
            {
                return;
            }

            // エラー処理メソッド呼び出し
            base.OnFailed();
        }
    }
    internal class GroupDeleteOperation : ApiRequestBase<GroupDeleteRequest, PlaceholderJsonEntry>
    {
        private List<long> groupIds;

        internal GroupDeleteOperation(IEnumerable<long> groupIds)
        {
            this.Mode = RequestKind.GroupDelete;
            this.Request = new GroupDeleteRequest(groupIds);
            // ToList takes a snapshot of the ids at construction, and OnResult deletes exactly
            // these.
            this.groupIds = groupIds.ToList();
        }

        #region override

        /// <summary>
        /// The result is not used, which is why HandleErrorBody can call this with null.
        /// </summary>
        protected override bool OnResult(PlaceholderJsonEntry result)
        {
		        GroupAndContactStore.DeleteGroup(this.groupIds);
            return true;
        }

        protected override bool HandleErrorBody(string body, out bool handled)
        {
            // The base handler gets the first chance, and if it handled the body its return value
            // is kept.
            var ret = base.HandleErrorBody(body, out handled);
            if (handled)
            {
                return ret;
            }

            // From here the body counts as handled with a failing result unless one of the known
            // markers below matches.
            ret = false;
            handled = true;

            if (body.Contains("notExistUserInChatroom"))
            {
	            // 退出の場合はGroupAndContactStoreから消しても良い
	            ret = this.OnResult(null);

                AppLog.Info(@"notExistUserInChatroom");

                // Group/Contact取得を実行
                SingletonLazy<SquareApiManager>.Instance.GetGroupAndContactList(true, false);
            }
            else if (body.Contains("notFoundChatroom"))
            {
                // 特に処理を行わない
                ret = false;
            }
            else
            {
                // An unknown body is reported as unhandled and still returns false.
                handled = false;
            }

            return ret;
        }

        #endregion
    }
}

// GetAllUnreadMessage (14/15): asks the server to push every unread message as ForwardUnreadMessage pages.
namespace Presence2
{
    using Google.ProtocolBuffers;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;

    internal class GetAllUnreadSyncTask : TcpRequestBase<GetAllUnreadRequest, GetAllUnreadCall>
    {
        internal GetAllUnreadSyncTask()
        {
            Request = new GetAllUnreadRequest(Id);
            Reply = new GetAllUnreadCall();
        }

        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (GetAllUnreadMessageReply)payload;
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }

        public override void OnSent()
        {
            try
            {
                if (ResultCode == TcpResultCode.SUCCESS)
                {
                    SingletonLazy<SquareApiManager>.Instance.RaiseResumed();
                }
                else
                {
                    AppLog.Info("GetAllUnreadMessage failed: {0} {1}", ResultCode, Reply.Message.Result.Msg);
                }
            }
            finally
            {
                ResponseReady.Set();
            }
        }
    }
}

// ImportantMessage (57/58): registers, cancels or sets the alarm of an important message. The stores
// follow the server's IMPORTANT_MESSAGE_* notice; only a refusal is reported from here.
namespace Presence2
{
    using System.Windows.Forms;
    using Google.ProtocolBuffers;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;

    internal class ImportantMessageTask : TcpRequestBase<ImportantMessageRequest2, ImportantMessageCall>
    {
        private readonly Form ownerForm;

        internal ImportantMessageTask(ImportantMessageRequestType requestType, long userId, long deviceId, long chatroomId, long msgId, long alarmTime, Form ownerForm)
        {
            Request = new ImportantMessageRequest2(Id, requestType, userId, deviceId, chatroomId, msgId, alarmTime);
            Reply = new ImportantMessageCall();
            this.ownerForm = ownerForm;
        }

        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (ImportantMessageReply)payload;
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }

        public override void OnSent()
        {
            try
            {
                if (ResultCode != TcpResultCode.SUCCESS)
                {
                    AppLog.Info("ImportantMessage {0} failed: {1} {2}", Id, ResultCode, Reply.Message.Result.Msg);
                    SingletonLazy<SquareApiManager>.Instance.RaiseImportantMsgRequestError(ResultCode, ownerForm);
                }
            }
            finally
            {
                ResponseReady.Set();
            }
        }
    }
}

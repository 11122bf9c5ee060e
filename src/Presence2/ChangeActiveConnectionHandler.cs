/*
 * Asks the server to mark this connection active or inactive, and reports the result. The
 * constructor builds the request from the handler's Id and the flag. SetPayload stores the typed
 * reply and copies its result into ResultCode and Response. OnSent logs any code other than
 * SUCCESS.
 */
using Google.ProtocolBuffers;

using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.Utility.Log;


namespace Presence2
{
    internal class ChangeActiveConnectionHandler : TcpRequestBase<ChangeActiveConnectionRequestPacket, ChangeActiveConnectionReplyPacket>
    {
        internal ChangeActiveConnectionHandler(bool isActive)
        {
            Request = new ChangeActiveConnectionRequestPacket(Id, isActive);


            Reply = new ChangeActiveConnectionReplyPacket();
        }

        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (ChangeActiveConnectionReply)payload;
            // ResultCode and Response both come from the reply's Result object. Anything reading
            // either one after SetPayload sees the server's outcome.
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
            Response = Reply.Message.Result;
        }
        public override void Prepare()
        {

        }

        public override void OnSent()
        {
            base.OnFailed();

            var reply = Reply.Message;

            var resultCode = (TcpResultCode)reply.Result.Code;
            if (resultCode != TcpResultCode.SUCCESS)
            {
                AppLog.Info(StringResources.ReadPrefixedString(164823), (TcpResultCode)reply.Result.Code);
            }
        }
    }
}

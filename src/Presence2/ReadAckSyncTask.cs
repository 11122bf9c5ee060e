// GetAllReadAck (48/49): fetches the own read marks of every room since the last fetch and applies them.
namespace Presence2
{
    using Google.ProtocolBuffers;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.Utility.Log;

    internal class ReadAckSyncTask : TcpRequestBase<GetAllReadAckRequest2, ReadAckCall>
    {
        internal ReadAckSyncTask()
        {
            Request = new GetAllReadAckRequest2(Id);
            Reply = new ReadAckCall();
        }

        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (GetAllReadAckReply)payload;
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }

        public override void OnSent()
        {
            GetAllReadAckReply reply = Reply.Message;
            if (ResultCode != TcpResultCode.SUCCESS)
            {
                AppLog.Info("GetAllReadAck failed: {0} {1}", ResultCode, reply.Result.Msg);
                return;
            }

            ReadAckStore.Save(reply);
            foreach (WaterMarkEntry entry in reply.MyReadAckEntriesList)
            {
                ReadAckDispatcher.ApplyReadAck(entry.ChatroomId, entry);
            }
        }
    }
}

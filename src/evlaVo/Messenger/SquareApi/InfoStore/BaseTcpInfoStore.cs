/*
 * Serves as an empty generic base that ties each store to a protocol buffer message type.
 */
using evlaVo.Messenger.SquareApi.Util;
using Google.ProtocolBuffers;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public abstract class BaseTcpInfoStore<TMessage> where TMessage : IMessageLite
    {
        protected BaseTcpInfoStore()
        {

        }
    }
}

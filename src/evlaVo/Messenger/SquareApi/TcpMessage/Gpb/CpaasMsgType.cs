/*
 * Lists Cpaas message types with the non-contiguous values 0 and 10.
 */
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb
{
    // @messages.proto
    public enum CpaasMsgType
    {
        NONE_CPAAS_MSG = 0,
        DISASTER = 10,
    }
}

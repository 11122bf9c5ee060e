/*
 * Lists connection reset causes: duplicated login as 0 and shutdown by a mirror device as 1.
 */
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb
{
    // @squareframe_sockmsg.proto
    public enum ConnectionResetCause
    {
        DUPLICATED_LOGIN = 0,
        SHUTDOWN_BY_MIRROR_DEVICE = 1,
    }

}

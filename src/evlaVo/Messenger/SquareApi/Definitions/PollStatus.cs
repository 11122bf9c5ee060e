namespace evlaVo.Messenger.SquareApi.Definitions
{
    /// <summary>
    /// Status codes of a poll as the poll server sends them (srvyStatsCdByUtil); STAKCD02 is an
    /// ongoing poll (see PollListRequest).
    /// </summary>
    internal static class PollStatus
    {
        internal const string CLOSE = "STAKCD03";
    }
}

namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb
{
    //Text, Text+image, Text+video,Text+Audio 4 가지 타입지원
    // messages.proto
    public enum IsTypingContentType
    {
        /// <summary>
        /// Numbered as in messages.proto. Each value names the content kind being typed.
        /// </summary>
        CONTENT_TEXT = 0,
        CONTENT_IMAGE = 1,
        CONTENT_VIDEO = 2,
        CONTENT_AUDIO = 3,

    }



}

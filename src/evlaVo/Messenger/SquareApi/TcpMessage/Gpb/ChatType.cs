namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb
{
    /* @messages.proto
    enum ChatType {
        SINGLE = 0;
        GROUP = 1;
        BROADCAST = 2;
        SECURE = 3;
        MONOLOGUE = 4;
        BROADCAST_SINGLE = 5;
        PA = 6;
        CPAAS_SINGLE = 7;
        CPAAS_GROUP = 8;
    }
    */
    public enum ChatType
    {
        /// <summary>
        /// Values match the proto numbers above and must not be renumbered.
        /// </summary>
        SINGLE = 0,
        GROUP = 1,
        BROADCAST = 2,
        SECURE = 3,
        MONOLOGUE = 4,
        BROADCAST_SINGLE = 5,
        PA = 6,
        CPAAS_SINGLE = 7,
        CPAAS_GROUP = 8,
        /// <summary>
        /// OPEN = 9 is declared here in addition to the values listed in the proto excerpt.
        /// </summary>
        OPEN = 9,
    }
}

namespace evlaVo.Messenger.SquareApi.Util
{
    // Text values of the notification messages' flags.
    public static class Constant
    {
        public const string BOOL_TRUE = "true";
    }
}

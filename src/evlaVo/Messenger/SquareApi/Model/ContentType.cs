namespace evlaVo.Messenger.SquareApi.Model
{
    // Kinds of message content, as the raw strings the chat layer passes around.
    public class ContentType
    {
        public const string Text = "text";
    }
}

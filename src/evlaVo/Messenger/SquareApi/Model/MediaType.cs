/*
 * Defines lowercase string constants for six media kinds; because they are const, their values are
 * compiled into the code that uses them.
 */
namespace evlaVo.Messenger.SquareApi.Model
{
    public class MediaType
    {
        public const string Image = "image";
        public const string Video = "video";
        public const string Audio = "audio";
        public const string File = "file";
        public const string Contact = "contact";
        public const string Emoticon = "emoticon";
    }
}

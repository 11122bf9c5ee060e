using System;

namespace evlaVo.Messenger.Utility.Picture
{
    /// <summary>
    /// Raised by PictureManager once a chatbot's profile image is saved: the ID of the message
    /// that brought the chatbot, and the path of the saved image.
    /// </summary>
    public class ChatbotImageUpdatedEventArgs : EventArgs
    {
        public long MessageId { get; set; }
        public string ImagePath { get; set; }
    }
}

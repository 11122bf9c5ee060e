using evlaVo.Messenger.SquareApi.Model;
using System;

namespace evlaVo.Messenger.SquareApi.Entity
{
    /// <summary>
    /// Raised when a file of a message in a chat room has been downloaded; the plain-file
    /// counterpart of OgFileDownloadEventhandlerArgs.
    /// </summary>
    public class FileDownloadEventhandlerArgs : EventArgs
    {
        internal FileDownloadEventhandlerArgs(Session session, string filePath, string msgid, string chatRoomid)
        {
            Session = session;
            FilePath = filePath;
            MsgID = msgid;
            ChatRoomID = chatRoomid;
        }

        public ISession Session { get; private set; }

        public string FilePath { get; private set; }

        public string MsgID { get; private set; }

        public string ChatRoomID { get; private set; }
    }
}

/*
 * Immutable event payload that carries the session, the downloaded file path, the parsed OpenGraph
 * data and the message and chat-room ids. The constructor is internal, so only this assembly
 * raises it. The concrete Session is exposed as ISession.
 */
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility.OpenGraph;
using System;

namespace evlaVo.Messenger.SquareApi.Entity
{
    public class OgFileDownloadEventhandlerArgs : EventArgs
    {     
        internal OgFileDownloadEventhandlerArgs(Session session, string filePath, OpenGraph og, string msgid, string chatRoomid) 
        {
            Session = session;
            FilePath = filePath;
            OpenGraph = og;
            MsgID = msgid;
            ChatRoomID = chatRoomid;
        }

        public ISession Session { get; private set; }

        public string FilePath { get; private set; }

        public OpenGraph OpenGraph { get; private set; }

        public string MsgID { get; private set; }

        public string ChatRoomID { get; private set; }
    }
}

/*
 * Plain data holder for one session member's user ID, name and URI; both strings default to empty
 * rather than null.
 */
using System;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    internal class SessionMemberInfo
    {
        public long UserID;
        public string Name = string.Empty;
        public string Uri = string.Empty;


        internal SessionMemberInfo() { }

        internal SessionMemberInfo(long userID, string uri = "", string name = "")
        {
            UserID = userID;
            Uri = uri;
            Name = name;
        }


    }

}

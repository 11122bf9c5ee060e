/*
 * Holds the event arguments for profile work: failed lookups, a changed by-name, a request for
 * profile update times, and a chatroom participants' profile refresh with its success flag.
 */
using System;
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class GetProfileFailedEventHandlerArgs : EventArgs
    {
        /// <summary>
        /// UserIDs and Uris start as empty lists, so they are never null unless a constructor
        /// replaces them.
        /// </summary>
        public List<long> UserIDs = new List<long>();
        public List<string> Uris = new List<string>();
        internal GetProfileFailedEventHandlerArgs(long targetId, string uri)
        {
            // Adding to both lists keeps the user ID and its URI at the same index, here index 0.
            UserIDs.Add(targetId);
            Uris.Add(uri);
        }
        internal GetProfileFailedEventHandlerArgs(List<long> targetIds)
        {
            // The caller's list replaces UserIDs by reference and Uris stays empty, so the two
            // lists no longer line up by index.
            UserIDs = targetIds;
        }
    }

    public class ProfileByNameUpdatedEventHandlerArgs : EventArgs
    {
        public long UserID;
        public string ByName = string.Empty;
        internal ProfileByNameUpdatedEventHandlerArgs(long targetId, string byName)
        {
            UserID = targetId;
            // A null byName overwrites the empty default.
            ByName = byName;
        }
    }
    public class GetProfileUpdateTimeEventHandlerArgs : EventArgs
    {
        public string ChatroomId = string.Empty;
        internal GetProfileUpdateTimeEventHandlerArgs(string chatroomId)
        {
            ChatroomId = chatroomId;
        }
    }

    public class ParticipantsProfileUpdatedEventHandlerArgs : EventArgs
    {
        public bool Success;
        public string ChatroomId = string.Empty;

        internal ParticipantsProfileUpdatedEventHandlerArgs(bool success, string chatroomId)
        {
            Success = success;
            ChatroomId = chatroomId;
        }
    }
}

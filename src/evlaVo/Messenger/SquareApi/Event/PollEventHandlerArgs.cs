/*
 * Holds the event arguments for poll operations: reading one poll or a chatroom's poll list,
 * creating, ending and deleting polls, hitting the creation limit, paging through respondents, and
 * adding a response. Chatrooms and polls are identified by string IDs here. The empty-string field
 * initializers only last until the constructor runs, because each constructor assigns every field
 * it declares.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Entity;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class ReadPollDoneEventHandlerArgs : EventArgs
    {
        public string ChatroomId = String.Empty;
        public string PollId = String.Empty;
        public ReadPollResponseEntry PollItem;
        public bool IsByEndPoll;
        /// <summary>
        /// Tells whether the read succeeded; the other fields are stored as given either way.
        /// </summary>
        public bool IsSuccess;

        /// <summary>
        /// isByEndPoll marks a read that was made because a poll ended, so handlers can tell it
        /// apart from an ordinary read.
        /// </summary>
        internal ReadPollDoneEventHandlerArgs(string chatroomId, string pollId, ReadPollResponseEntry pollItem, bool isByEndPoll, bool isSuccess)
        {
            ChatroomId = chatroomId;
            PollId = pollId;
            PollItem = pollItem;
            IsByEndPoll = isByEndPoll;
            IsSuccess = isSuccess;
        }
    }

    public class ReadPollListDoneEventHandlerArgs : EventArgs
    {
        public String Chatroomid = String.Empty;
        /// <summary>
        /// The list is stored by reference, not copied.
        /// </summary>
        public List<Poll> PollList;

        internal ReadPollListDoneEventHandlerArgs(String chatroomId, List<Poll> pollList)
        {
            Chatroomid = chatroomId;
            PollList = pollList;
        }
    }

    public class CreatePollDoneEventHandlerArgs : EventArgs
    {
        public string ChatroomId = String.Empty;
        public string SrvyId = String.Empty;
        public string Title = String.Empty;
		/// <summary>
		/// The end time is kept as a string, exactly as passed.
		/// </summary>
		public string EndTime = String.Empty;

        internal CreatePollDoneEventHandlerArgs(string chatroomId, string srvyId, string title,string endTime)
        {
            ChatroomId = chatroomId;
            SrvyId = srvyId;
            Title = title;
			EndTime = endTime;
        }
    }

    /// <summary>
    /// Raised when poll creation is refused because of a maximum count, and carries only the
    /// chatroom.
    /// </summary>
    public class CreatePollMaximumCountFailEventHandlerArgs : EventArgs
    {
        public string ChatroomId = String.Empty;

        internal CreatePollMaximumCountFailEventHandlerArgs(string chatroomId)
        {
            ChatroomId = chatroomId;
        }
    }

    public class EndPollDoneEventHandlerArgs : EventArgs
    {
        public string ChatroomId = String.Empty;
        public string SrvyId = String.Empty;

        internal EndPollDoneEventHandlerArgs(string chatroomId, string srvyId)
        {
            ChatroomId = chatroomId;
            SrvyId = srvyId;
        }
    }

    public class DeletePollDoneEventHandlerArgs : EventArgs
    {
        public string ChatroomId = String.Empty;
        public string SrvyId = String.Empty;
        public string Title = String.Empty;

        internal DeletePollDoneEventHandlerArgs(string chatroomId, string srvyId, string title)
        {
            ChatroomId = chatroomId;
            SrvyId = srvyId;
            Title = title;
        }
    }

    /// <summary>
    /// One page of respondents; VoterCount is stored as given and is not derived from the length of
    /// Voters.
    /// </summary>
    public class RespondentPollDoneEventHandlerArgs : EventArgs
    {
        public string Rspsexmpid = String.Empty;
        public int VoterCount;
        public List<string> Voters;
        /// <summary>
        /// PageNumber and TotalPages are copied without checks, so nothing here forces the page to
        /// fall within the total.
        /// </summary>
        public int PageNumber;
        public int TotalPages;

        internal RespondentPollDoneEventHandlerArgs(string rspsexmpid, int voterCount, List<string> voters, int pageNumber, int totalPages)
        {
            Rspsexmpid = rspsexmpid;
            VoterCount = voterCount;
            Voters = voters;
            PageNumber = pageNumber;
            TotalPages = totalPages;
        }
    }

    public class AddRespPollDoneEventHandlerArgs : EventArgs
    {
        public string ChatroomId = String.Empty;
        public string SrvyId = String.Empty;

        internal AddRespPollDoneEventHandlerArgs(string chatroomId, string srvyId)
        {
            ChatroomId = chatroomId;
            SrvyId = srvyId;
        }
    }
}

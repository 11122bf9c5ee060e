/*
 * One answer choice of a poll, created by Poll from a response entry; its public fields can be
 * changed after construction.
 */
using System;
using evlaVo.Messenger.SquareApi.Definitions;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Resource;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Model;


namespace evlaVo.Messenger.SquareApi.Entity
{
    public class PollOption
    {
       
        public int Index;
        public string Content = string.Empty;
        public string ID = string.Empty;
        public bool IsVoted = false;
        public int ResponseCount = 0;

        public PollOption(int _Index, string _Content, string _ID, string _IsVoted, int _ResponseCount)
        {
            Index = _Index;
            Content = _Content;
            ID = _ID;
            // Only the exact string "1" marks the option as voted. Any other value, including
            // null, leaves it false.
            if (_IsVoted == "1") IsVoted = true;
            ResponseCount = _ResponseCount;
        }
    }
}

/*
 * Turns one ReadPollResponseEntry from the HTTP layer into read-only, display-ready values for a
 * single poll question. All work happens in the constructor: code flags become booleans, the start
 * and end dates become localized "month, day, time" strings, and each example entry becomes a
 * PollOption. The constructor catches and logs any exception, so a bad field stops conversion at
 * that point. Every field after it keeps its default: empty strings, false, 0, or a null
 * OptionList if the failure comes before the list is created.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Definitions;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Resource;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Model;

namespace evlaVo.Messenger.SquareApi.Entity
{
    public class Poll
    {
        private bool _isOwner = false;
        private bool _isVoted = false;
        private bool _isClosed = false;

        private string _pollID = string.Empty;
        private string _questionID = string.Empty;
        private string _title = string.Empty;
        private string _startTime = string.Empty;
        private string _closeTime = string.Empty;

        private string _registerTime = string.Empty;

        private int _responseCount = 0;

        private bool _isAnonymousResponse = false;
        private bool _isOptionAddible = false;

        private bool _isMultipleChoice = false;

        /// <summary>
        /// Stays null if the constructor fails before it reaches the option loop.
        /// </summary>
        private List<PollOption> _optionList = null;

        public Poll(ReadPollResponseEntry pollVO)
        {
            try
            {
                // Ownership means the poll's registrant id equals the signed-in user's id compared
                // as strings.
                _isOwner = ((RegistrationInfoStore.SelfUserID.ToString() == pollVO.cnvtRegrEpid) ? true : false);

                _isClosed = ((pollVO.srvyStatsCdByUtil == PollStatus.CLOSE) ? true : false);

                _pollID = pollVO.srvyId;
                _questionID = pollVO.qustId;
                _title = pollVO.srvyTtl;
                DateTime dt;

                // Dates are converted to local time. TimeOfDay.ToString() gives "hh:mm:ss", and
                // dropping the last three characters leaves hours and minutes, e.g. "14:05:30"
                // becomes "14:05". Month, day and that time fill the localized format.
                dt = Convert.ToDateTime(pollVO.srvyStrtDt).ToLocalTime();
                string m = dt.Month.ToString();
                string d = dt.Day.ToString();
                string t = dt.TimeOfDay.ToString();
                t = t.Substring(0, t.Length - 3);
                _startTime = string.Format(AppResource.Multilingual[PollSetting.MonthAndDayAndTime], m, d, t);

                dt = Convert.ToDateTime(pollVO.srvyEndDt).ToLocalTime();
                m = dt.Month.ToString();
                d = dt.Day.ToString();
                t = dt.TimeOfDay.ToString();
                t = t.Substring(0, t.Length - 3);
                _closeTime = string.Format(AppResource.Multilingual[PollSetting.MonthAndDayAndTime], m, d, t);

                _registerTime = pollVO.regDt;

                // int.Parse throws on a null or non-numeric count, and the catch below then leaves
                // every later field at its default.
                _responseCount = int.Parse(pollVO.rspndEmpNum);

                // Flags are true only for the exact string "1" (or "2" for multiple choice). Any
                // other value, including null, gives false.
                _isAnonymousResponse = ((pollVO.anmsUseYn == "1") ? true : false);

                _isOptionAddible = ((pollVO.rspsExmpAddYn == "1") ? true : false);

                _isMultipleChoice = ((pollVO.qustRspsTypeCd == "2") ? true : false);

                _optionList = new List<PollOption>();
                int count = 0;
                // The user has voted if at least one option comes back with ChosenFlag "1".
                // Options are added in the order the response lists them.
                foreach (var exampleVo in pollVO.exampleVOs)
                {
                    if (exampleVo.ChosenFlag == "1")
                    {
                        count++;
                    }
                   
                    _optionList.Add(new PollOption(exampleVo.RspsExmpAlignNo, exampleVo.RspsExmpCn,
                        exampleVo.RspsExmpId, exampleVo.ChosenFlag, exampleVo.RspsCnt));
                }

                _isVoted = count > 0 ? true : false;
            }
            catch (Exception e)
            {
                // Exceptions are only logged, so callers always get an object and cannot tell a
                // partial conversion apart from a complete one.
                AppLog.Error(e.ToString());
            }
            
        }

        public bool IsOwner { get { return _isOwner; } }

        public bool IsVoted { get { return _isVoted; } }

        public bool IsClosed { get { return _isClosed; } }

        public string PollID { get { return _pollID; } }

        public string QuestionID { get { return _questionID; } }

        public string Title { get { return _title; } }

        public string StartTime { get { return _startTime; } }

        public string CloseTime { get { return _closeTime; } }

        public string RegisterTime { get { return _registerTime; } }

        public int ResponseCount { get { return _responseCount; } }

        public bool IsAnonymousResponse { get { return _isAnonymousResponse; } }

        public bool IsOptionAddible { get { return _isOptionAddible; } }

        public bool IsMultipleChoice { get { return _isMultipleChoice; } }
        

        public List<PollOption> OptionList { get { return _optionList; } }
    }
}

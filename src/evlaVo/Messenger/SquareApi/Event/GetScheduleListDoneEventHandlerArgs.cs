/*
 * Reports a finished schedule-list request, with the parsed response and the target it was for.
 */
using System;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class GetScheduleListDoneEventHandlerArgs : EventArgs
    {
        public GetScheduleListResponseEntry ResultEntry;
        public String TargetID = String.Empty;

        internal GetScheduleListDoneEventHandlerArgs(GetScheduleListResponseEntry resultEntry, String targetId)
        {
            ResultEntry = resultEntry;
            // The target starts out empty but is replaced here, so a null targetId leaves it null.
            TargetID = targetId;
        }
    }
}

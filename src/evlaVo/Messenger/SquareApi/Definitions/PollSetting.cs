namespace evlaVo.Messenger.SquareApi.Definitions
{
    /// <summary>
    /// Keys of the poll texts in AppResource.Multilingual.
    /// </summary>
    internal static class PollSetting
    {
        /// <summary>
        /// Format with month, day and time as arguments 0, 1 and 2.
        /// </summary>
        internal const string MonthAndDayAndTime = "Poll_MonthAndDayAndTime";
    }
}

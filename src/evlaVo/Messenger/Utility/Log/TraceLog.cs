namespace evlaVo.Messenger.Utility.Log
{
    // Debug trace tagged with the type of the object that writes it.
    public static class TraceLog
    {
        public static void Debug(object sender, string message)
        {
            AppLog.Debug("[{0}] {1}", sender == null ? "-" : sender.GetType().Name, message);
        }
    }
}

// Log of the events that concern the notification server, written to the application log file.
namespace evlaVo.Messenger.SquareApi.FileLog
{
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;

    internal enum NotificationServerLogLevel
    {
        Info,
        Error,
    }

    internal static class POCTEnums
    {
        internal enum NotificationErrorType
        {
            ActiveConnectionChanged,
        }
    }

    internal class FileNotificationLogManager : SingletonLazy<FileNotificationLogManager>
    {
        private FileNotificationLogManager()
        {
        }

        internal void BroadcastNotificationServerLogEvent(NotificationServerLogLevel level, POCTEnums.NotificationErrorType type, string value, string source)
        {
            const string format = "[NotificationServer] {0} {1}={2} ({3})";
            if (level == NotificationServerLogLevel.Error)
            {
                AppLog.Error(format, level, type, value, source);
            }
            else
            {
                AppLog.Info(format, level, type, value, source);
            }
        }
    }
}

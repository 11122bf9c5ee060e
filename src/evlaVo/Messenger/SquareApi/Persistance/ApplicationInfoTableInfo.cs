// The table of application-wide stored values (registration and token fields).
namespace evlaVo.Messenger.SquareApi.Persistance
{
    using evlaVo.Messenger.SquareApi.InfoStore;

    internal static class ApplicationInfoTableInfo
    {
        public const string TableName = ApplicationInfoStore.ApplicationInfoTableName;
    }
}

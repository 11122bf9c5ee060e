/*
 * Lists the repository command kinds: table create, drop and rename, plus select, insert, update
 * and delete.
 */
namespace evlaVo.Messenger.SquareApi.Persistance.Repository
{
    public enum CommandQueryType
    {
        CreateTable,
        DropTable,
        Select,
        Insert,
        Update,
        Delete,
        RenameTable,
    }
}

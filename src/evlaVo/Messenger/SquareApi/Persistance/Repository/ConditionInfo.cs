// A WHERE condition on one column, compared with the parameter named after that column.
namespace evlaVo.Messenger.SquareApi.Persistance.Repository
{
    public enum CommandConditionType
    {
        Equal,
    }

    public class ConditionInfo
    {
        public ConditionInfo(string columnName, CommandConditionType conditionType)
        {
            ColumnName = columnName;
            ConditionType = conditionType;
        }

        public string ColumnName { get; private set; }

        public CommandConditionType ConditionType { get; private set; }

        // E.g. "[LocalPath] = @LocalPath".
        public override string ToString()
        {
            return "[" + ColumnName + "] = " + Presence2.SqliteDatabase.SqliteRunner.PARAMETERIZED_PREFIX + ColumnName;
        }
    }
}

// Formats of SQL parameter names.
namespace evlaVo.Messenger.SquareApi.Persistance.Repository
{
    public static class ColumnNameFormat
    {
        // {0} is the column name.
        public const string ParameterizeFormat = "@{0}";
    }

    public static class ParameterFormat
    {
        // {0} is the position of the value among the changed columns.
        public const string RepeatedUniqueWithIndex = "@param{0}";
    }
}

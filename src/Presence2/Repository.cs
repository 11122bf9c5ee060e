// Presence2 code names the repository's query kinds as Repository.CommandQueryType.X; inside
// namespace Presence2 this class is found before a file's own alias of that name.
namespace Presence2
{
    using QueryType = evlaVo.Messenger.SquareApi.Persistance.Repository.CommandQueryType;

    internal static class Repository
    {
        internal static class CommandQueryType
        {
            public const QueryType Update = QueryType.Update;
            public const QueryType Delete = QueryType.Delete;
        }
    }
}

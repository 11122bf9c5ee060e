/*
 * Declares an empty response entry with nothing beyond BaseJsonEntry.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    internal class PlaceholderJsonEntry : BaseJsonEntry
    {
    }
}

// Content types the request base tells apart; the same hidden strings the request classes set.
namespace Presence2
{
    internal static class ContentsTypeEntry
    {
        internal static readonly string APPLICATION_JSON = StringResources.ReadPrefixedString(16220);
        internal static readonly string APPLICATION_URLENCODED = StringResources.ReadPrefixedString(16253);
        internal static readonly string IMAGE_IMAGE = StringResources.ReadPrefixedString(16583);
    }
}

namespace Presence2
{
    /// <summary>
    /// Markers put in front of a message body.
    /// </summary>
    internal static class ETCItemType
    {
        /// <summary>
        /// Marks a body that holds zipped text (ZipHelper.ZipText); the same marker Packet uses
        /// for compressed chat messages.
        /// </summary>
        internal static readonly string COMPRESSED = StringResources.ReadPrefixedString(159822);
    }
}

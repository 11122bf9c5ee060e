/*
 * Two keyed request types take the caller's path as suffix and set the same two query keys,
 * sharing the first value and differing only in the second.
 */
namespace Presence2
{
    /// <summary>
    /// 
    /// </summary>
    class TextContentRequest : KeyedGetRequest
    {
        public TextContentRequest(string path)
        {
            pathSuffix = path;
            queryParams[StringResources.ReadPrefixedString(18840)] = StringResources.ReadPrefixedString(18886);
            queryParams[StringResources.ReadPrefixedString(18901)] = StringResources.ReadPrefixedString(18910);
        }

        /// <summary>
        /// Lets internal callers read the base's FullUrl for a text request; the media type offers
        /// no such accessor.
        /// </summary>
        internal string RequestUri { get { return FullUrl; } }
    }

    /// <summary>
    /// 
    /// </summary>
    class MediaContentRequest : KeyedGetRequest
    {
        public MediaContentRequest(string path)
        {
            pathSuffix = path;
            queryParams[StringResources.ReadPrefixedString(18840)] = StringResources.ReadPrefixedString(18886);
            queryParams[StringResources.ReadPrefixedString(18901)] = StringResources.ReadPrefixedString(18921);
        }
    }
}

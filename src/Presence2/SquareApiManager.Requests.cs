/*
 * Defines small request builders that each set a path plus query parameters. Two of them send an
 * enabled flag as a lowercase string. SearchPageRequest pages through search results, reading the
 * offset already stored for a keyword.
 */
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
    internal class SingleValueRequest2 : GetRequest
    {
        internal SingleValueRequest2(string value)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(73674);
            queryParams[StringResources.ReadPrefixedString(73711)] = value;
        }
    }

    internal class EnabledFlagRequest : GetRequest
    {
        public EnabledFlagRequest(bool enabled)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(73809);
            // bool.ToString gives "True" or "False", so ToLower sends "true" or "false".
            queryParams[StringResources.ReadPrefixedString(20228)] = enabled.ToString().ToLower();
        }
    }

    internal class SearchPageRequest : GetRequest
    {
        public SearchPageRequest(string keyword, int pageSize)
        {
            // Unlike the other builders here, no method is assigned, so the GetRequest default
            // applies.
            pathSuffix = StringResources.ReadPrefixedString(18580);
            queryParams[StringResources.ReadPrefixedString(18480)] = keyword;
            // The offset comes from metadata stored per keyword, so repeated searches for the same
            // keyword continue from the saved position.
            queryParams[StringResources.ReadPrefixedString(18489)] = SearchLoginIDStore.GetSearchResultMetaInfo(keyword).OffSet;
            // A pageSize of 0 or less omits the size parameter entirely.
            if (pageSize > 0)
            {
                queryParams[StringResources.ReadPrefixedString(18502)] = pageSize;
            }
            queryParams[StringResources.ReadPrefixedString(17377)] = StringResources.ReadPrefixedString(17402);
        }
    }

    internal class ToggleFlagRequest : GetRequest
    {
        public ToggleFlagRequest(bool enabled)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(73836);
            queryParams[StringResources.ReadPrefixedString(20228)] = enabled.ToString().ToLower();
        }
    }
}

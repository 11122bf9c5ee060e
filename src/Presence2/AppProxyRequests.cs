namespace Presence2
{
    using System.Collections.Generic;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    // App proxy requests known only by their callers: their paths are their own names. A value
    // that a sibling request also sends goes under that sibling's key, the rest under the names the
    // callers give them.

    /// <summary>
    /// One page of the members of an organisation group; keys as in PagedGetRequest.
    /// </summary>
    internal class PagedRequest : GetRequest
    {
        internal PagedRequest(string groupId, int pageIndex, int pageSize)
        {
            pathSuffix = "/" + nameof(PagedRequest);
            queryParams[StringResources.ReadPrefixedString(20475)] = groupId;
            queryParams[StringResources.ReadPrefixedString(20414)] = pageIndex.ToString();
            queryParams[StringResources.ReadPrefixedString(18901)] = pageSize.ToString();
        }
    }

    /// <summary>
    /// One user's profile; the user id goes under the key LongValueRequest uses for it.
    /// </summary>
    internal class GetProfileRequest : GetRequest
    {
        internal GetProfileRequest(long userId)
        {
            pathSuffix = "/" + nameof(GetProfileRequest);
            queryParams[StringResources.ReadPrefixedString(17293)] = userId;
        }
    }

    /// <summary>
    /// The user settings of one type, named as AddUserSettingsRequest names it.
    /// </summary>
    internal class SettingRequest : DefaultGetRequest
    {
        internal SettingRequest(SettingType type)
        {
            pathSuffix = "/" + nameof(SettingRequest);
            queryParams[StringResources.ReadPrefixedString(16477)] = type.ToString();
        }
    }

    /// <summary>
    /// State query with one flag, sent in lower case like the flag of ToggleFlagRequest.
    /// </summary>
    internal class NotifyRequest : GetRequest
    {
        internal NotifyRequest(bool isGetVersion)
        {
            pathSuffix = "/" + nameof(NotifyRequest);
            queryParams[StringResources.ReadPrefixedString(20228)] = isGetVersion.ToString().ToLower();
        }
    }

    /// <summary>
    /// POST of a list of read marks, one dictionary per chat room.
    /// </summary>
    internal class BatchRequest2 : BatchRequest
    {
        internal BatchRequest2(List<Dictionary<string, string>> items)
        {
            pathSuffix = "/" + nameof(BatchRequest2);
            body[nameof(items)] = items;
        }
    }
}

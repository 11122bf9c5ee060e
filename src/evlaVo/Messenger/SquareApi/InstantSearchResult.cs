using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi
{
    /// <summary>
    /// One hit of an instant search: the profile of a user that matched the keyword.
    /// </summary>
    public class InstantSearchResult : GetProfileResponseEntry
    {
    }
}

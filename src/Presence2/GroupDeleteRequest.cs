// POST of the ids of the groups to delete, as a list of one-key objects like IdListRequest. No
// string id names its path, so the path is the class name.
namespace Presence2
{
    using System.Collections.Generic;

    internal class GroupDeleteRequest : GetRequest
    {
        internal GroupDeleteRequest(IEnumerable<long> groupIds)
        {
            method = HttpMethod.POST;
            pathSuffix = "/" + nameof(GroupDeleteRequest);
            List<Dictionary<string, long>> items = new List<Dictionary<string, long>>();
            foreach (long id in groupIds)
            {
                Dictionary<string, long> item = new Dictionary<string, long>();
                item[StringResources.ReadPrefixedString(17293)] = id;
                items.Add(item);
            }
            body[StringResources.ReadPrefixedString(17426)] = items;
        }
    }
}

namespace Presence2
{
    using System.Collections.Generic;

    // Contact list changes, POSTs like the group requests beside their handlers in
    // ContactRequests.cs. Their paths are their own names; the group id and the contact
    // ids go under the keys IdAndListRequest uses for them. A group id of zero means no group and
    // is left out.

    internal class AddContactInput : GetRequest
    {
        internal AddContactInput(IEnumerable<long> contactList, long groupID)
        {
            method = HttpMethod.POST;
            pathSuffix = "/" + nameof(AddContactInput);
            if (groupID != 0)
            {
                body[StringResources.ReadPrefixedString(18394)] = groupID;
            }
            body[StringResources.ReadPrefixedString(73592)] = contactList;
        }
    }

    internal class DeleteContactInput : GetRequest
    {
        internal DeleteContactInput(IEnumerable<long> contactList, long groupID)
        {
            method = HttpMethod.POST;
            pathSuffix = "/" + nameof(DeleteContactInput);
            if (groupID != 0)
            {
                body[StringResources.ReadPrefixedString(18394)] = groupID;
            }
            body[StringResources.ReadPrefixedString(73592)] = contactList;
        }
    }

    internal class AddFavoriteInput : GetRequest
    {
        internal AddFavoriteInput(IEnumerable<long> contactList)
        {
            method = HttpMethod.POST;
            pathSuffix = "/" + nameof(AddFavoriteInput);
            body[StringResources.ReadPrefixedString(73592)] = contactList;
        }
    }

    internal class DeleteFavoriteInput : GetRequest
    {
        internal DeleteFavoriteInput(IEnumerable<long> contactList)
        {
            method = HttpMethod.POST;
            pathSuffix = "/" + nameof(DeleteFavoriteInput);
            body[StringResources.ReadPrefixedString(73592)] = contactList;
        }
    }
}

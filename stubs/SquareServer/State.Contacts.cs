// Stand-in server for the messenger's servers, written from the library's callers: the contact
// list state besides the groups (favourites, status messages, by-names). The client deletes a contact
// that is in none of its groups at the next sync and keeps a group named StringTable.OtherGroupName,
// so a contact added without a group, or taken out of its last group, goes to that group here.
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using evlaVo.Messenger.Utility;

    internal sealed partial class State
    {
        internal readonly Dictionary<long, HashSet<long>> ContactFavorites = new Dictionary<long, HashSet<long>>();
        internal readonly Dictionary<long, string> StatusMessages = new Dictionary<long, string>();
        // (viewer, user) -> the name the viewer gave the user.
        internal readonly Dictionary<Tuple<long, long>, string> ByNames = new Dictionary<Tuple<long, long>, string>();

        internal HashSet<long> ContactFavoritesOf(User user)
        {
            return Entry(ContactFavorites, user.Id);
        }

        // The ids in none of the user's groups go to the user's group of other contacts.
        internal void KeepAsContacts(User user, IEnumerable<long> ids)
        {
            List<long> loose = ids.Where(id => !user.Groups.Any(g => g.Members.Contains(id))).Distinct().ToList();
            if (loose.Count > 0)
            {
                (user.Groups.FirstOrDefault(g => g.Name == StringTable.OtherGroupName) ?? NewGroup(user, StringTable.OtherGroupName)).Members.AddRange(loose);
            }
        }
    }
}

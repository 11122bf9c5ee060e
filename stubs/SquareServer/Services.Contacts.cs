// Stand-in server for the messenger's servers, written from the library's callers: the app proxy's
// contact and group changes, the people and group searches and the profile extras (update times,
// by-names, status message). Replies are the library's entry classes.
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using Newtonsoft.Json.Linq;
    using Presence2;

    internal sealed partial class Services
    {
        partial void RegisterContacts()
        {
            string ap = HttpFront.AppProxy;
            http.Route(HttpFront.FileServer, PhotoPath, Photo);
            http.Route(ap, "/" + nameof(AddContactInput), Authorized(AddContacts));
            http.Route(ap, "/" + nameof(DeleteContactInput), Authorized(DeleteContacts));
            http.Route(ap, "/" + nameof(AddFavoriteInput), Authorized((call, user) => Favorite(call, user, true)));
            http.Route(ap, "/" + nameof(DeleteFavoriteInput), Authorized((call, user) => Favorite(call, user, false)));
            http.Route(ap, S(73730), Authorized(MoveContacts));
            http.Route(ap, S(73535), Authorized(ModifyGroupMembers));
            http.Route(ap, S(18339), Authorized(ModifyGroupOrder));
            http.Route(ap, "/" + nameof(GroupDeleteRequest), Authorized(DeleteGroups));
            http.Route(ap, "/" + nameof(GroupAndContactListRequest), Authorized(GroupsAndContacts));
            http.Route(ap, S(18439), Authorized(ContactSearch));
            http.Route(ap, S(17529), Authorized(InstantSearch));
            http.Route(ap, S(20509), Authorized(PortalUserSearch));
            http.Route(ap, S(20423), Authorized(PortalGroupSearch));
            http.Route(ap, "/" + nameof(PagedRequest), Authorized(PortalGroupDetail));
            http.Route(ap, S(17490), Authorized(ProfileUpdateTimes));
            http.Route(ap, S(18700), Authorized(UpdateByName));
            http.Route(ap, S(73674), Authorized(StatusMessage));
            http.Route(ap, S(18580), Authorized(SearchLoginIds));
        }

        // The file-server path of a user's profile picture (ProfilePhotoRequest asks for it).
        private const string PhotoPath = "/photo";

        private static string PhotoUrlOf(User user)
        {
            return PhotoPath + S(16217) + "user=" + user.Id;
        }

        // The picture is drawn from the user: a small PNG whose colour and width follow the id.
        private Reply Photo(Call call)
        {
            long id;
            User user = long.TryParse(call.Query.ContainsKey("user") ? call.Query["user"] : null, out id) ? state.FindUser(id) : null;
            if (user == null)
            {
                return Reply.Error(404, "no such user");
            }
            using (var bitmap = new System.Drawing.Bitmap(8 + (int)(user.Id % 8), 8))
            using (var png = new System.IO.MemoryStream())
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.FromArgb((int)(0xFF000000 | (user.Id * 2654435761L & 0xFFFFFF))));
                }
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                return new Reply { Body = png.ToArray() };
            }
        }

        // A list of ids, either bare numbers or one-key objects under the user id key.
        private static List<long> IdList(JToken list)
        {
            var array = list as JArray;
            return array == null ? null : array.Select(item => item.Type == JTokenType.Object ? (long)item[S(17293)] : (long)item).ToList();
        }

        private static Group OwnGroup(User user, string id)
        {
            long groupId;
            return long.TryParse(id, out groupId) ? user.Groups.FirstOrDefault(g => g.Id == groupId) : null;
        }

        // The other existing users among the ids.
        private List<User> OtherUsers(User user, IEnumerable<long> ids)
        {
            return ids.Distinct().Select(state.FindUser).Where(u => u != null && u != user).ToList();
        }

        // AddContactInput: the users become contacts, in the group when one is named.
        private Reply AddContacts(Call call, User user)
        {
            List<long> ids = IdList(call.Body[S(73592)]);
            Group group = OwnGroup(user, call.B(18394));
            if (ids == null || (call.B(18394) != null && group == null))
            {
                return Reply.Error(400, "invalid_request");
            }
            List<User> added = OtherUsers(user, ids);
            List<User> blocked = added.Where(c => c.Blocks.Contains(user.Id)).ToList();
            added.RemoveAll(blocked.Contains);
            if (group != null)
            {
                group.Members.AddRange(added.Select(c => c.Id).Where(id => !group.Members.Contains(id)));
            }
            state.KeepAsContacts(user, added.Select(c => c.Id));
            HashSet<long> favorites = state.ContactFavoritesOf(user);
            return Reply.Json(new AddContactResponseEntry
            {
                Users = added.Select(c => new AddContactResponseEntry.InternalUser
                {
                    UserId = c.Id,
                    Email = c.Email,
                    LocalName = c.Name,
                    GlobalName = c.Name,
                    IsContact = true,
                    IsFavorite = favorites.Contains(c.Id),
                    ProfileImageUrl = PhotoUrlOf(c),
                    ProfileUpdateTime = c.ProfileChanged,
                    StatusMessage = StatusMessageOf(c)
                }).ToList(),
                BlockedList = blocked.Select(c => new AddContactResponseEntry.InternalUser { UserId = c.Id, Email = c.Email }).ToList()
            });
        }

        // DeleteContactInput: out of the named group (still a contact), or no longer a contact.
        private Reply DeleteContacts(Call call, User user)
        {
            List<long> ids = IdList(call.Body[S(73592)]);
            Group group = OwnGroup(user, call.B(18394));
            if (ids == null || (call.B(18394) != null && group == null))
            {
                return Reply.Error(400, "invalid_request");
            }
            if (group != null)
            {
                group.Members.RemoveAll(ids.Contains);
                state.KeepAsContacts(user, ids);
            }
            else
            {
                user.Groups.ForEach(g => g.Members.RemoveAll(ids.Contains));
                state.ContactFavoritesOf(user).ExceptWith(ids);
            }
            return Reply.Json(new DeleteContactResponseEntry());
        }

        // AddFavoriteInput / DeleteFavoriteInput: only contacts can be favourites.
        private Reply Favorite(Call call, User user, bool add)
        {
            List<long> ids = IdList(call.Body[S(73592)]);
            if (ids == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            HashSet<long> favorites = state.ContactFavoritesOf(user);
            if (add)
            {
                favorites.UnionWith(state.Contacts(user).Select(c => c.Id).Intersect(ids));
            }
            else
            {
                favorites.ExceptWith(ids);
            }
            return Reply.Json(new BaseJsonEntry());
        }

        // GroupContactsRequest: the contacts move from the source group (if any) to the target.
        private Reply MoveContacts(Call call, User user)
        {
            List<long> ids = IdList(call.Body[S(17426)]);
            Group source = OwnGroup(user, call.Q(73767));
            Group target = OwnGroup(user, call.Q(73790));
            if (ids == null || target == null || (call.Q(73767) != null && source == null))
            {
                return Reply.Error(400, "invalid_request");
            }
            List<long> moving = OtherUsers(user, ids).Select(u => u.Id).ToList();
            if (source != null)
            {
                source.Members.RemoveAll(moving.Contains);
            }
            target.Members.AddRange(moving.Where(id => !target.Members.Contains(id)));
            return Reply.Json(new BaseJsonEntry());
        }

        // IdAndListRequest: the group's members become exactly the listed users.
        private Reply ModifyGroupMembers(Call call, User user)
        {
            List<long> ids = IdList(call.Body[S(73592)]);
            Group group = OwnGroup(user, call.B(18394));
            if (ids == null || group == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            List<long> removed = group.Members.ToList();
            group.Members.Clear();
            group.Members.AddRange(OtherUsers(user, ids).Select(u => u.Id));
            state.KeepAsContacts(user, removed);
            return Reply.Json(new ModifyGroupMemberResponseEntry());
        }

        // GroupListRequest: the groups in the listed positions; unlisted ones keep their order after.
        private Reply ModifyGroupOrder(Call call, User user)
        {
            var list = call.Body[S(18420)] as JArray;
            if (list == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            var positions = list.ToDictionary(item => (long)item[S(18394)], item => (long)item[S(18409)]);
            List<Group> ordered = user.Groups.Select((g, i) => new { g, i })
                .OrderBy(x => positions.ContainsKey(x.g.Id) ? 0 : 1).ThenBy(x => positions.ContainsKey(x.g.Id) ? positions[x.g.Id] : x.i)
                .Select(x => x.g).ToList();
            user.Groups.Clear();
            user.Groups.AddRange(ordered);
            return Reply.Json(new ModifyGroupOrderResponseEntry
            {
                GroupList = user.Groups.Select((g, i) => new ModifyGroupOrderResponseEntry.GroupOrderEntry { GroupID = g.Id, GroupName = g.Name, Order = i }).ToList()
            });
        }

        // GroupDeleteRequest: the groups go; their members stay contacts.
        private Reply DeleteGroups(Call call, User user)
        {
            List<long> ids = IdList(call.Body[S(17426)]);
            if (ids == null || ids.Any(id => user.Groups.All(g => g.Id != id)))
            {
                return Reply.Error(400, "invalid_request");
            }
            List<long> members = user.Groups.Where(g => ids.Contains(g.Id)).SelectMany(g => g.Members).ToList();
            user.Groups.RemoveAll(g => ids.Contains(g.Id));
            state.KeepAsContacts(user, members);
            return Reply.Json(new PlaceholderJsonEntry());
        }

        private List<User> UsersMatching(string keyword)
        {
            keyword = (keyword ?? string.Empty).Trim();
            return state.Users.Where(u => keyword.Length > 0 && new[] { u.Name, u.Email, u.Login }.Any(t => t.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
        }

        private static int IntOr(string text, int fallback)
        {
            int value;
            return int.TryParse(text, out value) ? value : fallback;
        }

        // Pages numbered from 1.
        private static IEnumerable<T> PageOf<T>(IEnumerable<T> items, int page, int size)
        {
            return items.Skip((Math.Max(page, 1) - 1) * size).Take(size);
        }

        // SearchPageRequest (GET): users whose login holds the keyword, from an offset;
        // StringListRequest (POST): the users of the listed login ids.
        private Reply SearchLoginIds(Call call, User user)
        {
            List<User> found;
            if (call.Method == "POST")
            {
                var list = call.Body[S(18644)] as JArray;
                if (list == null)
                {
                    return Reply.Error(400, "invalid_request");
                }
                found = list.Select(item => state.FindUser((string)item[S(18627)] ?? string.Empty)).Where(u => u != null).Distinct().ToList();
            }
            else
            {
                string keyword = call.Q(18480) ?? string.Empty;
                found = state.Users.Where(u => keyword.Length > 0 && u.Login.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            }
            int offset = IntOr(call.Q(18489), 0), limit = IntOr(call.Q(18502), found.Count);
            return Reply.Json(new SearchLoginIDResponseEntry
            {
                UserSearchResults = new SearchLoginIDResponseEntry.SearchResultList
                {
                    HasMore = offset + limit < found.Count,
                    searchResultCount = found.Count,
                    Users = found.Skip(offset).Take(limit).Select(u => ProfileOf(u, user)).ToList()
                }
            });
        }

        // NamedValueRequest: users whose name, email or login holds the keyword, from an offset.
        private Reply ContactSearch(Call call, User user)
        {
            List<User> found = UsersMatching(call.Q(18480));
            int offset = IntOr(call.Q(18489), 0), limit = IntOr(call.Q(18502), 20);
            return Reply.Json(new SearchByCategoryResponseEntry
            {
                HasMore = offset + limit < found.Count,
                searchResultCount = found.Count,
                SearchResultList = found.Skip(offset).Take(limit).Select(u => ProfileOf(u, user)).ToList()
            });
        }

        // InstantSearchRequest in its JSON form (body and header objects); the flat form carries the
        // keyword only inside a hidden format string, so it can't be answered.
        private Reply InstantSearch(Call call, User user)
        {
            var query = call.Body[S(17877)] as JObject;
            if (query == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            List<User> found = UsersMatching((string)query[S(17632)]);
            int offset = (int?)query[S(17699)] ?? 0, limit = (int?)query[S(17722)] ?? 20;
            return Reply.Json(new InstantSearchResponseEntry
            {
                TotalResultCount = found.Count,
                InstantSearchResultList = found.Skip(offset).Take(limit).Select(u => JObject.FromObject(ProfileOf(u, user)).ToObject<InstantSearchResult>()).ToList()
            });
        }

        // PagedSearchRequest: users as portal entries.
        private Reply PortalUserSearch(Call call, User user)
        {
            List<User> found = UsersMatching(call.Q(20475));
            return Reply.Json(new PortalContactGroupListSearchResponseEntry
            {
                TotalResultCount = found.Count,
                PortalSearchResultList = PageOf(found, IntOr(call.Q(20414), 1), IntOr(call.Q(18901), 20))
                    .Select(u => new PortalGroupListSearchResult { TYPE = call.Q(16477), SUBJECT = u.Name, UID = u.Id.ToString(), EMAIL = u.Email }).ToList()
            });
        }

        // PagedGetRequest: the caller's groups whose name holds the keyword, with their members,
        // typed "ou" as PortalContact.Create reads a group.
        private Reply PortalGroupSearch(Call call, User user)
        {
            string keyword = call.Q(20475) ?? string.Empty;
            List<Group> found = user.Groups.Where(g => keyword.Length > 0 && g.Name.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            return Reply.Json(new PortalContactGroupListSearchResponseEntry
            {
                TotalResultCount = found.Count,
                PortalSearchResultList = PageOf(found, IntOr(call.Q(20414), 1), IntOr(call.Q(18901), 20)).Select(g => new PortalGroupListSearchResult
                {
                    TYPE = "ou",
                    TITLE = g.Name,
                    SUBJECT = g.Name,
                    GROUPNAME = g.Name,
                    UID = g.Id.ToString(),
                    MEMBERS = g.Members.Select(state.FindUser).Where(u => u != null).Select(u => u.Email).ToList()
                }).ToList()
            });
        }

        // PagedRequest: the members of one of the caller's groups.
        private Reply PortalGroupDetail(Call call, User user)
        {
            Group group = OwnGroup(user, call.Q(20475));
            if (group == null)
            {
                return Reply.Error(404, "no such group");
            }
            List<User> members = group.Members.Select(state.FindUser).Where(u => u != null).ToList();
            return Reply.Json(new PortalContactGroupDetailSearchResponseEntity
            {
                TotalResultCount = members.Count,
                PortalSearchResultList = PageOf(members, IntOr(call.Q(20414), 1), IntOr(call.Q(18901), 20))
                    .Select(u => new PortalGroupDetailSearchResult { SUBJECT = u.Name, UID = u.Id.ToString(), EMAIL = u.Email, GROUPNAME = group.Name }).ToList()
            });
        }

        // IdBatchRequest: the profile update time of each listed user that exists.
        private Reply ProfileUpdateTimes(Call call, User user)
        {
            List<long> ids = IdList(call.Body[S(17426)]);
            if (ids == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            return Reply.Json(new GetProfileUpdateTimeResponseEntry
            {
                profileUpdateTimeList = ids.Select(state.FindUser).Where(u => u != null)
                    .Select(u => new GetProfileResponseEntry { userId = u.Id, ProfileUpdateTime = u.ProfileChanged }).ToList()
            });
        }

        // LongValueRequest: the name the caller gives another user.
        private Reply UpdateByName(Call call, User user)
        {
            long id;
            if (!long.TryParse(call.B(17293), out id) || state.FindUser(id) == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            state.ByNames[Tuple.Create(user.Id, id)] = call.B(18513) ?? string.Empty;
            // A name the user gives itself is its own profile's nickname: its devices read it again.
            if (id == user.Id)
            {
                state.Notify(user.Id, evlaVo.Messenger.Utility.Helper.Pattern.SpMessenger.CONSTVAL.Event.Profile.NICKNAME_CHANGE);
            }
            return Reply.Json(new BaseJsonEntry());
        }

        // SingleValueRequest2: the caller's status message.
        private Reply StatusMessage(Call call, User user)
        {
            string message = call.Q(73711);
            if (message == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            state.StatusMessages[user.Id] = message;
            return Reply.Json(new BaseJsonEntry());
        }

        private string ByNameOf(User viewer, User user)
        {
            string name;
            return state.ByNames.TryGetValue(Tuple.Create(viewer.Id, user.Id), out name) ? name : string.Empty;
        }

        private string StatusMessageOf(User user)
        {
            string message;
            return state.StatusMessages.TryGetValue(user.Id, out message) ? message : string.Empty;
        }
    }
}

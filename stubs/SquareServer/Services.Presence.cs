// Stand-in server for the messenger's servers, written from the library's callers: the presence
// proxy (presence of users, the client's reports of its own state) and, on the app proxy, the
// user settings (VIP alarm list, keyword list) and the pinned contacts.
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using Newtonsoft.Json.Linq;
    using Presence2;

    internal sealed partial class Services
    {
        // Settings of each user by id, in the order they were added; a value's id is its SeqId.
        private readonly Dictionary<long, List<Tuple<SettingType, SettingValueEntry>>> settings = new Dictionary<long, List<Tuple<SettingType, SettingValueEntry>>>();
        // The users each user pinned, by id.
        private readonly Dictionary<long, List<long>> pins = new Dictionary<long, List<long>>();
        private long nextSeqId = 1;

        partial void RegisterPresence()
        {
            // The policy under which the client uses presence at all (PolicyStore.EnablePresence).
            state.Policies[FeaturePolicyCode.EnablePresence] = "Y";
            string pp = HttpFront.PresenceProxy;
            http.Route(pp, S(20563), Authorized(RegisteredDevice(PresenceOfUsers)));
            // PresenceStateMessage, RemoteStateMessage, TcpPresenceMessage: the state is formatted
            // into the path with a hidden format string, which here has no place for it, so each
            // report arrives without its value and is only acknowledged.
            http.Route(pp, S(20772), Authorized(RegisteredDevice(OwnStateReport)));
            http.Route(pp, S(20696), Authorized(RegisteredDevice(OwnStateReport)));
            http.Route(pp, S(20737), Authorized(RegisteredDevice(OwnStateReport)));
            string ap = HttpFront.AppProxy;
            http.Route(ap, S(16442), Authorized(AddSettings));
            http.Route(ap, S(18845), Authorized(DeleteSettings));
            http.Route(ap, "/" + nameof(SettingRequest), Authorized(GetSettings));
            http.Route(ap, S(18669), Authorized(SetPin));
            http.Route(ap, S(17248), Authorized(DeletePin));
            http.Route(ap, S(17449), Authorized(PinList));
        }

        // The presence proxy knows a request's device by its header; a device it does not know
        // gets the error text the presence handlers map to an unregistered device.
        private Func<Call, User, Reply> RegisteredDevice(Func<Call, User, Reply> handler)
        {
            return (call, user) => DeviceOfHeader(call, user) == null ? Reply.Error(400, S(27875)) : handler(call, user);
        }

        // IdListPayload: the presence of each listed user the server knows. A user counts as
        // connected and available while one of its access tokens is live.
        private Reply PresenceOfUsers(Call call, User user)
        {
            var list = call.Body[S(20617)] as JArray;
            if (list == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            return Reply.Json(new PresenceGetByUserIdResponseEntry
            {
                pList = list.Select(item => state.FindUser((long)item[S(20604)])).Where(target => target != null).Distinct().Select(target =>
                {
                    bool connected = state.Tokens.Any(t => t.UserId == target.Id && t.Expires > DateTime.UtcNow);
                    return new PresenceResponseEntry
                    {
                        userID = target.Id,
                        TcpConn = connected ? SquarePresenceTcpConn.Connected : SquarePresenceTcpConn.NotConnected,
                        MobileInstall = SquarePresenceMobile.NotInstalled,
                        Presence = connected ? SquarePresenceState.Available : SquarePresenceState.Unknown,
                        RemoteState = SquareRemoteState.Office
                    };
                }).ToList()
            });
        }

        // A report of the client's own state; the TCP report names its user by login id.
        private Reply OwnStateReport(Call call, User user)
        {
            string login = call.Q(20679);
            if (login != null && !string.Equals(login, user.Login, StringComparison.OrdinalIgnoreCase))
            {
                return Reply.Error(400, "invalid_request");
            }
            return Reply.Json(null);
        }

        private List<Tuple<SettingType, SettingValueEntry>> SettingsOf(User user)
        {
            return State.Entry(settings, user.Id);
        }

        private static IEnumerable<GetUserSettingsEntry> Grouped(IEnumerable<Tuple<SettingType, SettingValueEntry>> items)
        {
            return items.GroupBy(i => i.Item1).Select(g => new GetUserSettingsEntry { Type = g.Key, Values = g.Select(i => i.Item2).ToList() }).ToList();
        }

        // AddUserSettingsRequest: new values get a SeqId; a value with a SeqId changes the stored
        // one. A VIP already in the list is not stored twice but answered with its entry. The
        // reply holds these entries, which the client adds to its store.
        private Reply AddSettings(Call call, User user)
        {
            var list = call.Body[S(16508)] as JArray;
            if (list == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            List<Tuple<SettingType, SettingValueEntry>> stored = SettingsOf(user);
            var changed = new List<Tuple<SettingType, SettingValueEntry>>();
            foreach (JToken item in list)
            {
                SettingType type;
                string value = (string)item[S(16486)];
                if (!Enum.TryParse((string)item[S(16477)], out type) || string.IsNullOrEmpty(value))
                {
                    return Reply.Error(400, "invalid_request");
                }
                long seqId;
                if (long.TryParse((string)item[S(16497)], out seqId))
                {
                    Tuple<SettingType, SettingValueEntry> old = stored.FirstOrDefault(s => s.Item1 == type && s.Item2.SeqId == seqId);
                    if (old == null)
                    {
                        return Reply.Error(400, "no such setting");
                    }
                    old.Item2.Value = value;
                    changed.Add(old);
                }
                else
                {
                    Tuple<SettingType, SettingValueEntry> added = type == SettingType.VipAlarmList ? stored.FirstOrDefault(s => s.Item1 == type && s.Item2.Value == value) : null;
                    if (added == null)
                    {
                        added = Tuple.Create(type, new SettingValueEntry { SeqId = nextSeqId++, Value = value });
                        stored.Add(added);
                    }
                    changed.Add(added);
                }
            }
            return Reply.Json(new AddUserSettingsResponseEntry { Settings = Grouped(changed) });
        }

        // DeleteUserSettingsRequest: removes the listed values of the user by type and SeqId.
        private Reply DeleteSettings(Call call, User user)
        {
            var list = call.Body[S(16508)] as JArray;
            if (list == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            List<Tuple<SettingType, SettingValueEntry>> stored = SettingsOf(user);
            foreach (JToken item in list)
            {
                SettingType type;
                Enum.TryParse((string)item[S(16477)], out type);
                long seqId = (long)item[S(16497)];
                stored.RemoveAll(s => s.Item1 == type && s.Item2.SeqId == seqId);
            }
            return Reply.Json(null);
        }

        // SettingRequest: the user's values of one type.
        private Reply GetSettings(Call call, User user)
        {
            SettingType type;
            if (!Enum.TryParse(call.Q(16477), out type))
            {
                return Reply.Error(400, "invalid_request");
            }
            var values = SettingsOf(user).Where(s => s.Item1 == type).Select(s => s.Item2).ToList();
            return Reply.Json(new GetUserSettingsResponseEntry { Settings = new[] { new GetUserSettingsEntry { Type = type, Values = values } } });
        }

        private List<long> PinsOf(User user)
        {
            return State.Entry(pins, user.Id);
        }

        // SingleValueRequest: pins a user given by its user number.
        private Reply SetPin(Call call, User user)
        {
            long id;
            User target = long.TryParse(call.B(17293), out id) ? state.FindUser(id) : null;
            if (target == null)
            {
                return Reply.Error(400, "no such user");
            }
            if (!PinsOf(user).Contains(id))
            {
                PinsOf(user).Add(id);
            }
            return Reply.Json(null);
        }

        // PostBodyRequest: unpins a user given by its user number.
        private Reply DeletePin(Call call, User user)
        {
            long id;
            if (!long.TryParse(call.B(17293), out id) || !PinsOf(user).Remove(id))
            {
                return Reply.Error(400, "not pinned");
            }
            return Reply.Json(null);
        }

        // EmptyGetRequest: the pinned users, each by its employee id, which for the stand-in's
        // users is the login id.
        private Reply PinList(Call call, User user)
        {
            return Reply.Json(new ContactGetPinInfoListResponseEntry
            {
                ElementList = PinsOf(user).Select(state.FindUser).Where(u => u != null).Select(u => new ContactGetPinInfoListResponseEntry.PinInfoEntry { EPID = u.Login }).ToList()
            });
        }
    }
}

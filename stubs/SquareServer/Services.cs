// Stand-in server for the messenger's servers, written from the library's callers: the replies of
// the directory and the app proxy for log-on and log-off. Each reply is the library's own entry
// class, so the JSON names are the ones the client reads.
namespace SquareServer
{
    using System;
    using System.Linq;
    using System.Text;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using Newtonsoft.Json.Linq;
    using Presence2;

    internal sealed partial class Services
    {
        // The refusal RegisterDeviceHandler recognises; it then deregisters a device and retries.
        private const string Denied = "Request not allowed";

        private readonly State state;
        private readonly HttpFront http;
        private readonly int chatPort;

        internal Services(State state, HttpFront http, int chatPort)
        {
            this.state = state;
            this.http = http;
            this.chatPort = chatPort;

            http.Route(string.Empty, S(161546), Directory);
            string ap = HttpFront.AppProxy;
            http.Route(ap, "/" + nameof(FeaturePolicyRequest), Policies);
            http.Route(ap, "/" + nameof(TokenIssueRequest), IssueToken);
            http.Route(ap, S(16905), RefreshToken);
            http.Route(ap, S(148807), Authorized(DeviceList));
            http.Route(ap, S(148822), Authorized(RegisterDevice));
            http.Route(ap, S(18731), Authorized(UpdateDevice));
            http.Route(ap, S(73437), Authorized(RemoveDevices));
            http.Route(ap, "/" + nameof(GetProfileRequest), Authorized(Profile));
            http.Route(ap, S(17409), Authorized(Profiles));
            http.Route(ap, S(148896), Authorized(Keys));
            http.Route(ap, S(21291), Authorized(Configuration));
            http.Route(ap, S(21229), Authorized(StoreConfiguration));
            http.Route(ap, S(73487), Authorized(GroupsAndContacts));
            http.Route(ap, "/" + nameof(ImportantMessagesRequest), Authorized(ImportantMessages));
            RegisterAccounts();
            RegisterContacts();
            RegisterPresence();
            RegisterRooms();
            RegisterFiles();
            RegisterBoards();
            RegisterVChat();
        }

        // Each area of the stand-in registers its routes in its own file (Services.<Area>.cs).
        partial void RegisterAccounts();

        partial void RegisterContacts();

        partial void RegisterPresence();

        partial void RegisterRooms();

        partial void RegisterFiles();

        partial void RegisterBoards();

        partial void RegisterVChat();

        private static string S(int id)
        {
            return StringResources.ReadPrefixedString(id);
        }

        // DeviceInfoParams: the addresses of the other servers. No role of its own is needed for
        // the presence proxy and the file server, but they get their own prefix so that a request
        // names the server it was sent to.
        private Reply Directory(Call call)
        {
            return Reply.Json(new GldGetServerAddressResponseEntry
            {
                Primary = new[]
                {
                    new GldGetServerAddressResponseEntry.ServerAddressEntry { ServerType = StatusCode.Pending, ServerAddress = http.AddressOf(HttpFront.AppProxy), ServerPort = http.Port },
                    new GldGetServerAddressResponseEntry.ServerAddressEntry { ServerType = StatusCode.Accepted, ServerAddress = "127.0.0.1", ServerPort = chatPort },
                    new GldGetServerAddressResponseEntry.ServerAddressEntry { ServerType = StatusCode.Failed, ServerAddress = http.AddressOf(HttpFront.FileServer), ServerPort = http.Port },
                    new GldGetServerAddressResponseEntry.ServerAddressEntry { ServerType = StatusCode.Rejected, ServerAddress = http.AddressOf(HttpFront.PresenceProxy), ServerPort = http.Port },
                }
            });
        }

        // AuthorizedRequest carries the client credentials in its form instead of a token.
        private static bool HasClientCredentials(Call call)
        {
            return !string.IsNullOrEmpty(call.B(16677)) && !string.IsNullOrEmpty(call.B(16696));
        }

        // FeaturePolicyRequest: each code and value is AES-encrypted (zero IV) under the key the
        // client derives from the login id (PolicyStore's version 2 keys) and sent as base64.
        private Reply Policies(Call call)
        {
            string login = call.B(16799);
            if (!HasClientCredentials(call) || string.IsNullOrEmpty(login))
            {
                return Reply.Error(400, "invalid_client");
            }
            lock (state.Lock)
            {
                return Reply.Json(new GetFeaturePolicyResponseEntry
                {
                    Feature = state.Policies.Select(p =>
                    {
                        string code = ((int)p.Key).ToString();
                        return new GetFeaturePolicyResponseEntry.FeaturePolicyEntry
                        {
                            Code = Encrypt(code, PolicyKey(string.Empty, login)),
                            Policy = Encrypt(p.Value, PolicyKey(code, login))
                        };
                    }).ToList()
                });
            }
        }

        private static byte[] PolicyKey(string code, string login)
        {
            var key = new StringBuilder().Append(code).Append("/").Append(login).Append("//WW/v4.0");
            key.Length = 32;
            return Encoding.ASCII.GetBytes(key.ToString());
        }

        private static string Encrypt(string text, byte[] key)
        {
            return Convert.ToBase64String(CryptoHelper.EncryptAes(Encoding.UTF8.GetBytes(text), key, new byte[16]));
        }

        // TokenIssueRequest: login id, password and device; a wrong login or password gets the OAuth
        // error the token handlers look for.
        private Reply IssueToken(Call call)
        {
            if (!HasClientCredentials(call))
            {
                return Reply.Error(400, "invalid_client");
            }
            lock (state.Lock)
            {
                User user = state.FindUser(call.B(16799) ?? string.Empty);
                string password = call.B(16816);
                if (user == null || password == null || password != user.Password)
                {
                    return Reply.Error(400, "invalid_grant");
                }
                return Reply.Json(TokenReply(state.IssueToken(user, call.B(16978))));
            }
        }

        // RefreshTokenRequest: a new access token for a known refresh token.
        private Reply RefreshToken(Call call)
        {
            if (!HasClientCredentials(call))
            {
                return Reply.Error(400, "invalid_client");
            }
            if (call.B(16930) != S(16951))
            {
                return Reply.Error(400, "unsupported_grant_type");
            }
            lock (state.Lock)
            {
                Token token = state.Tokens.FirstOrDefault(t => t.Refresh == call.B(16951));
                if (token == null || (call.B(16978) != null && token.DeviceUniqueId != null && call.B(16978) != token.DeviceUniqueId))
                {
                    return Reply.Error(400, "invalid_grant");
                }
                return Reply.Json(TokenReply(state.Refresh(token)));
            }
        }

        private static TokenResponseEntry TokenReply(Token token)
        {
            return new TokenResponseEntry
            {
                AccessToken = token.Access,
                RefreshToken = token.Refresh,
                ExpiresIn = State.TokenLifetimeSeconds,
                TokenType = "Bearer"
            };
        }

        // GetRequest and its kin send the access token in one header and the device id in another;
        // an unknown or expired token gets 401, after which the client refreshes it. The retry
        // after a refresh (ApiRequestBase.EnsureAuthorized) adds the new token under the literal
        // name "Token" beside the old one, so that name wins.
        private Func<Call, Reply> Authorized(Func<Call, User, Reply> handler)
        {
            return call =>
            {
                lock (state.Lock)
                {
                    User user = state.UserOfAccessToken(call.Headers["Token"] ?? call.Headers[S(16320)]);
                    return user == null ? Reply.Error(401, "invalid_token") : handler(call, user);
                }
            };
        }

        private Device DeviceOfHeader(Call call, User user)
        {
            long id;
            Device device;
            return long.TryParse(call.Headers[S(16387)], out id) && state.Devices.TryGetValue(id, out device) && device.UserId == user.Id ? device : null;
        }

        // GetDeviceListRequest.
        private Reply DeviceList(Call call, User user)
        {
            return Reply.Json(new GetDeviceListResponseEntry
            {
                deviceList = state.Devices.Values.Where(d => d.UserId == user.Id).Select(d => new GetDeviceListResponseEntry.GetDeviceListEntry
                {
                    deviceServerID = d.Id,
                    model = d.Model,
                    deviceType = d.Type,
                    date = d.Registered.ToString("yyyy-MM-dd HH:mm:ss"),
                    AppCode = d.AppCode
                }).ToList()
            });
        }

        // RegisterDeviceRequest: a device registers once per unique id; a new one is refused while
        // the user already has as many devices of its type as the policy allows.
        private Reply RegisterDevice(Call call, User user)
        {
            string uniqueId = call.B(148843);
            string type = call.B(148860) ?? string.Empty;
            Device device = state.Devices.Values.FirstOrDefault(d => d.UserId == user.Id && d.UniqueId == uniqueId);
            if (device == null)
            {
                int limit = int.Parse(state.Policies[FeaturePolicyCode.UserDeviceLimitationForPC]);
                if (state.Devices.Values.Count(d => d.UserId == user.Id && string.Equals(d.Type, type, StringComparison.OrdinalIgnoreCase)) >= limit)
                {
                    return Reply.Error(400, Denied);
                }
                device = state.NewDevice(user);
                device.UniqueId = uniqueId;
            }
            device.Type = type;
            AppCode appCode;
            device.AppCode = Enum.TryParse(call.B(148881), out appCode) ? appCode : AppCode.Teams;
            Describe(device, call);
            return Reply.Json(new RegisterDeviceResponseEntry { DeviceServerID = device.Id, UserID = user.Id });
        }

        // DeviceInfoRequest: the registered device's versions and model.
        private Reply UpdateDevice(Call call, User user)
        {
            long id;
            Device device;
            if (!long.TryParse(call.B(18760), out id) || !state.Devices.TryGetValue(id, out device) || device.UserId != user.Id)
            {
                return Reply.Error(400, Denied);
            }
            Describe(device, call);
            return Reply.Json(null);
        }

        private static void Describe(Device device, Call call)
        {
            device.OsVersion = call.B(18789);
            device.AppVersion = call.B(18808);
            device.Model = call.B(18829);
            device.OsType = call.B(18840);
        }

        // IdListRequest2: unbinds the listed devices of the user.
        private Reply RemoveDevices(Call call, User user)
        {
            var list = call.Body[S(73466)] as JArray;
            if (list == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            foreach (JToken item in list)
            {
                long id = (long)item[S(18760)];
                Device device;
                if (state.Devices.TryGetValue(id, out device) && device.UserId == user.Id)
                {
                    state.Devices.Remove(id);
                }
            }
            return Reply.Json(null);
        }

        // GetProfileRequest.
        private Reply Profile(Call call, User user)
        {
            long id;
            User target = long.TryParse(call.Q(17293), out id) ? state.FindUser(id) : null;
            return target == null ? Reply.Error(404, "no such user") : Reply.Json(ProfileOf(target, user));
        }

        // IdListRequest: the profiles of the listed users that exist.
        private Reply Profiles(Call call, User user)
        {
            var list = call.Body[S(17426)] as JArray;
            if (list == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            return Reply.Json(new GetMultipleProfileResponseEntry
            {
                profileList = list.Select(item => state.FindUser((long)item[S(17293)])).Where(u => u != null).Select(u => ProfileOf(u, user)).ToList()
            });
        }

        private GetProfileResponseEntry ProfileOf(User target, User viewer)
        {
            return new GetProfileResponseEntry
            {
                userId = target.Id,
                localName = target.Name,
                globalName = target.Name,
                email = target.Email,
                isContact = state.Contacts(viewer).Contains(target),
                statusMsg = StatusMessageOf(target),
                byname = ByNameOf(viewer, target),
                ProfileImageUrl = PhotoUrlOf(target),
                ProfileUpdateTime = target.ProfileChanged
            };
        }

        // DeviceStatusRequest: the message key and the channel-auth key of the calling device.
        private Reply Keys(Call call, User user)
        {
            Device device = DeviceOfHeader(call, user);
            if (device == null)
            {
                return Reply.Error(400, Denied);
            }
            return Reply.Json(new GetKeysResponseEntry { SystemKey = device.EncryptionKey, ExpiredKey = device.ExpiredKey, ChannelAuthKey = device.ChannelAuthKey });
        }

        // IdGetRequest: the configuration text when it changed after the time the client has.
        private Reply Configuration(Call call, User user)
        {
            long since;
            long.TryParse(call.Q(21316), out since);
            return Reply.Json(new LAGetConfigurationSettingResponseEntry
            {
                Context = user.ConfigTime > since ? user.ConfigContext : string.Empty,
                LastUpdateTime = user.ConfigTime
            });
        }

        // SinglePostRequest: the user's configuration text, kept with the time it arrived.
        private Reply StoreConfiguration(Call call, User user)
        {
            string context = call.B(21276);
            if (context == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            user.ConfigContext = context;
            user.ConfigTime = State.Now;
            return Reply.Json(new LAGetConfigurationSettingResponseEntry { Context = context, LastUpdateTime = user.ConfigTime });
        }

        // GroupAndContactListRequest (GET): the user's groups and the contacts in them, for a delta
        // request (one with a sync time) too, as the client takes every reply for the whole list.
        // TextRequest (POST of a name) creates a group, as the client does for its group of
        // other contacts.
        private Reply GroupsAndContacts(Call call, User user)
        {
            if (call.Method == "POST")
            {
                string name = call.Q(73516);
                if (string.IsNullOrEmpty(name))
                {
                    return Reply.Error(400, "invalid_request");
                }
                Group group = user.Groups.FirstOrDefault(g => g.Name == name) ?? state.NewGroup(user, name);
                return Reply.Json(new MakeGroupResponseEntry
                {
                    GroupList = new[] { new MakeGroupResponseEntry.InternalGroup { GroupId = group.Id, GroupName = group.Name, Order = user.Groups.IndexOf(group) } }
                });
            }
            var reply = new GetGroupAndContactListResponseEntry { SyncTime = State.Now };
            reply.ContactList = state.Contacts(user).Select(c => new GetGroupAndContactListResponseEntry.InternalContact
            {
                UserId = c.Id,
                Email = c.Email,
                LocalName = c.Name,
                GlobalName = c.Name,
                ProfileImageUrl = PhotoUrlOf(c),
                ProfileUpdateTime = c.ProfileChanged
            }).ToList();
            reply.GroupList = user.Groups.Select((g, i) => new GetGroupAndContactListResponseEntry.InternalGroup
            {
                GroupId = g.Id,
                GroupName = g.Name,
                Order = i,
                UserIds = g.Members.ToList()
            }).ToList();
            return Reply.Json(reply);
        }

        // ImportantMessagesRequest: the user's important messages, of one room when it is named.
        private Reply ImportantMessages(Call call, User user)
        {
            long room;
            bool oneRoom = long.TryParse(call.Q(20007), out room);
            return Reply.Json(new GetImportantMessageListResponseEntry
            {
                ImportantMessageInfoEntryList = user.Important.Where(i => !oneRoom || i.Message.RoomId == room).Select(i => new ImportantMessageInfoEntry
                {
                    chatroomId = i.Message.RoomId,
                    msgId = i.Message.Id,
                    alarmTime = i.AlarmTime,
                    createTime = i.CreateTime,
                    msgInfo = new ImportantMessageContentsEntry
                    {
                        MsgId = i.Message.Id,
                        MsgType = (int)i.Message.Type,
                        Content = i.Message.Text,
                        Sender = i.Message.Sender,
                        SentTime = i.Message.SentTime,
                        SenderLocalName = state.FindUser(i.Message.Sender).Name,
                        SenderGlobalName = state.FindUser(i.Message.Sender).Name
                    }.ToString()
                }).ToList()
            });
        }
    }
}

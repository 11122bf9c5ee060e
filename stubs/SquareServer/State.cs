// Stand-in server for the messenger's servers, written from the library's callers: the in-memory
// state (users, tokens, devices, groups, rooms, messages) that every reply is computed from.
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

    internal sealed class User
    {
        internal long Id;
        internal string Email;
        internal string Login;
        internal string Password;
        internal string Name;
        internal readonly List<Group> Groups = new List<Group>();
        // Messages of the user's rooms that arrived while none of the user's devices was online.
        internal readonly List<Message> Unread = new List<Message>();
        // Messages the user marked as important (ImportantMessage requests), newest last.
        internal readonly List<ImportantMark> Important = new List<ImportantMark>();
        internal readonly long ProfileChanged = State.Now;
        internal string ConfigContext = string.Empty;
        internal long ConfigTime;
        // Users whose adding this user as a contact the server refuses (the "block" command).
        internal readonly HashSet<long> Blocks = new HashSet<long>();
    }

    internal sealed class Group
    {
        internal long Id;
        internal string Name;
        internal readonly List<long> Members = new List<long>();
    }

    internal sealed class ImportantMark
    {
        internal Message Message;
        internal long AlarmTime;
        internal long CreateTime;
    }

    internal sealed class Device
    {
        internal long Id;
        internal long UserId;
        internal string UniqueId;
        internal string Type;
        internal string Model;
        internal string OsVersion;
        internal string AppVersion;
        internal string OsType;
        internal AppCode AppCode;
        internal DateTime Registered;
        internal string EncryptionKey;
        internal string ExpiredKey;
        internal string ChannelAuthKey;
    }

    internal sealed class Token
    {
        internal string Access;
        internal string Refresh;
        internal long UserId;
        internal string DeviceUniqueId;
        internal DateTime Expires;
    }

    internal sealed class Room
    {
        internal long Id;
        internal readonly List<long> Members = new List<long>();
        internal readonly List<Message> Messages = new List<Message>();

        internal ChatType Type
        {
            get { return Members.Count == 1 ? ChatType.MONOLOGUE : Members.Count == 2 ? ChatType.SINGLE : ChatType.GROUP; }
        }
    }

    internal sealed class Message
    {
        internal long Key;
        internal long Id;
        internal long RoomId;
        internal ChatType ChatType;
        internal long Sender;
        internal MsgType Type;
        internal string Text;
        internal long SentTime;
        internal long ReservedTime;
        internal List<long> Mentioned;
    }

    internal sealed partial class State
    {
        internal const int TokenLifetimeSeconds = 3600;

        internal readonly object Lock = new object();
        internal readonly List<User> Users = new List<User>();
        internal readonly Dictionary<long, Device> Devices = new Dictionary<long, Device>();
        internal readonly List<Token> Tokens = new List<Token>();
        internal readonly Dictionary<long, Room> Rooms = new Dictionary<long, Room>();
        // The policies handed to every user; the device limit is also enforced by the registration.
        // Each number PolicyStore reads has the value coded beside its getter (0 for the event
        // effect times is their "not set").
        internal readonly Dictionary<FeaturePolicyCode, string> Policies = new Dictionary<FeaturePolicyCode, string>
        {
            { FeaturePolicyCode.SecureGradeCode, "1" },
            { FeaturePolicyCode.UserDeviceLimitationForPC, "5" },
            { FeaturePolicyCode.ServerEchoIntervalforPC, "15" },
            { FeaturePolicyCode.BackupMessageDurationForPC, "60" },
            { FeaturePolicyCode.PresenceAutoRefreshInterval, "120" },
            { FeaturePolicyCode.PresenceRefreshProhibitTime, "10" },
            { FeaturePolicyCode.ContactGroupLimitation, "50" },
            { FeaturePolicyCode.MaximumReservationMessageCount, "50" },
            { FeaturePolicyCode.FirstRetryIntervalRangeforPC, "120" },
            { FeaturePolicyCode.ActiveDeviceSettingInterval, "2000" },
            { FeaturePolicyCode.MaximumAttachmentSize, "30" },
            { FeaturePolicyCode.MaximumVChatMemberCount, "25" },
            { FeaturePolicyCode.EventEffectStartTime, "0" },
            { FeaturePolicyCode.EventEffectEndTime, "0" },
            { FeaturePolicyCode.ImportantMessageCount, "0" },
            { FeaturePolicyCode.ImportantMessageNotiCount, "0" },
            { FeaturePolicyCode.MaximumVipMemberCount, "30" },
            { FeaturePolicyCode.MaximumKeywordCount, "20" },
            { FeaturePolicyCode.ShortHoldTimeDownloadAPI, "86400000" },
            { FeaturePolicyCode.ShortIntervalDownladAPI, "1000" },
            { FeaturePolicyCode.MaxRequestCountDownloadAPI, "100" },
            { FeaturePolicyCode.MaxMonitorCountDownloadAPI, "6" },
        };
        // Device ids start from the start time, so an id a client kept from an earlier run of the
        // server does not name someone else's device.
        private long nextDeviceId = Now;
        private long nextGroupId = 1;
        private long nextMessageKey = 1;

        // The value kept under the key, made empty on first use.
        internal static TValue Entry<TKey, TValue>(IDictionary<TKey, TValue> map, TKey key) where TValue : new()
        {
            TValue value;
            if (!map.TryGetValue(key, out value))
            {
                map[key] = value = new TValue();
            }
            return value;
        }

        internal static long Now
        {
            get { return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds; }
        }

        // --user EMAIL:PASSWORD:NAME; the login id is the part of the email before '@', as the
        // client derives it.
        internal void AddUser(string spec)
        {
            string[] parts = spec.Split(new[] { ':' }, 3);
            if (parts.Length < 2)
            {
                throw new ArgumentException("--user EMAIL:PASSWORD[:NAME] expected: " + spec);
            }
            string login = parts[0].Split('@')[0];
            Users.Add(new User
            {
                Id = 1001 + Users.Count,
                Email = parts[0],
                Login = login,
                Password = parts[1],
                Name = parts.Length > 2 ? parts[2] : login
            });
        }

        // --group OWNER:NAME=LOGIN,LOGIN: a contact group of OWNER; its members are OWNER's contacts.
        internal void AddGroup(string spec)
        {
            int colon = spec.IndexOf(':');
            int equals = spec.IndexOf('=', colon + 1);
            if (colon < 0 || equals < 0)
            {
                throw new ArgumentException("--group OWNER:NAME=LOGIN,... expected: " + spec);
            }
            Group group = NewGroup(RequireUser(spec.Substring(0, colon)), spec.Substring(colon + 1, equals - colon - 1));
            group.Members.AddRange(Logins(spec.Substring(equals + 1)).Select(u => u.Id));
        }

        // --room ID:LOGIN,LOGIN: a chat room and its members.
        internal void AddRoom(string spec)
        {
            int colon = spec.IndexOf(':');
            long id;
            if (colon < 0 || !long.TryParse(spec.Substring(0, colon), out id))
            {
                throw new ArgumentException("--room ID:LOGIN,... expected: " + spec);
            }
            var room = new Room { Id = id };
            room.Members.AddRange(Logins(spec.Substring(colon + 1)).Select(u => u.Id));
            Rooms[id] = room;
        }

        internal User FindUser(string login)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase));
        }

        internal User FindUser(long id)
        {
            return Users.FirstOrDefault(u => u.Id == id);
        }

        internal IEnumerable<User> Contacts(User user)
        {
            return user.Groups.SelectMany(g => g.Members).Distinct().Select(FindUser).Where(u => u != null && u != user);
        }

        internal Token IssueToken(User user, string deviceUniqueId)
        {
            return AddToken(user.Id, RandomHex(32), deviceUniqueId);
        }

        // A refresh gives a new access token under the same refresh token; the earlier access
        // token stays valid until it expires.
        internal Token Refresh(Token token)
        {
            return AddToken(token.UserId, token.Refresh, token.DeviceUniqueId);
        }

        private Token AddToken(long userId, string refresh, string deviceUniqueId)
        {
            var token = new Token { Access = RandomHex(32), Refresh = refresh, UserId = userId, DeviceUniqueId = deviceUniqueId, Expires = DateTime.UtcNow.AddSeconds(TokenLifetimeSeconds) };
            Tokens.Add(token);
            return token;
        }

        // The client sends "<token type> <access token>"; only the token part is compared.
        internal User UserOfAccessToken(string header)
        {
            if (string.IsNullOrEmpty(header))
            {
                return null;
            }
            string access = header.Substring(header.LastIndexOf(' ') + 1);
            Token token = Tokens.FirstOrDefault(t => t.Access == access && t.Expires > DateTime.UtcNow);
            return token == null ? null : FindUser(token.UserId);
        }

        internal Device NewDevice(User user)
        {
            var device = new Device { Id = ++nextDeviceId, UserId = user.Id, Registered = DateTime.Now };
            NewKeys(device);
            Devices[device.Id] = device;
            return device;
        }

        // 48 random bytes as hex: the client takes the first 32 as AES key and the last 16 as IV.
        internal static void NewKeys(Device device)
        {
            device.ExpiredKey = device.EncryptionKey;
            device.EncryptionKey = RandomHex(48);
            device.ChannelAuthKey = RandomHex(48);
        }

        internal Group NewGroup(User user, string name)
        {
            var group = new Group { Id = nextGroupId++, Name = name };
            user.Groups.Add(group);
            return group;
        }

        internal long NextMessageKey()
        {
            return nextMessageKey++;
        }

        private IEnumerable<User> Logins(string list)
        {
            return list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(l => RequireUser(l.Trim())).ToList();
        }

        private User RequireUser(string login)
        {
            User user = FindUser(login);
            if (user == null)
            {
                throw new ArgumentException("no --user with the login " + login);
            }
            return user;
        }

        private static string RandomHex(int bytes)
        {
            var data = new byte[bytes];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(data);
            }
            return BitConverter.ToString(data).Replace("-", string.Empty);
        }
    }
}

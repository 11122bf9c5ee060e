// Stand-in server for the messenger's servers, written from the library's callers: the state of
// the rooms area (rooms made by clients, their kinds, notices, recalled messages, read marks and
// reactions).
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using Newtonsoft.Json;

    internal sealed partial class State
    {
        // The kind a client asked for when it made the room; rooms of the command line have the
        // kind their member count gives.
        internal readonly Dictionary<long, ChatType> RoomTypes = new Dictionary<long, ChatType>();
        internal readonly Dictionary<long, long> RoomOwners = new Dictionary<long, long>();
        internal readonly Dictionary<long, string> RoomTitles = new Dictionary<long, string>();
        // The notice of each room, as a member last set it.
        internal readonly Dictionary<long, MsgCtxChatNoticeResponseEntry.InternalMessage> RoomNotices = new Dictionary<long, MsgCtxChatNoticeResponseEntry.InternalMessage>();
        internal readonly Dictionary<long, HashSet<long>> FavoriteRooms = new Dictionary<long, HashSet<long>>();
        // Messages sent for a later time, kept here until then.
        internal readonly List<Message> Reserved = new List<Message>();
        internal readonly HashSet<Message> Recalled = new HashSet<Message>();
        // READ_ACK entries and the member whose read each reports.
        internal readonly Dictionary<Message, long> Readers = new Dictionary<Message, long>();
        // Per room and member: the sent time of the latest message the member has read.
        internal readonly Dictionary<long, Dictionary<long, long>> ReadUpTo = new Dictionary<long, Dictionary<long, long>>();
        // Per message key: each emoji's reacting users, in the order they reacted.
        internal readonly Dictionary<long, SortedDictionary<int, List<long>>> Reactions = new Dictionary<long, SortedDictionary<int, List<long>>>();
        // Hands a message of the server to every member of the room (set by the chat gateway).
        internal Action<Room, Message> Announce = (room, message) => { };
        // Signals the room's members on line, outside the message flow (set by the chat gateway).
        internal Action<Room, Message> AlternativePush = (room, message) => { };
        // Tells the user's chat connections of a change to its own profile (set by the chat gateway).
        internal Action<long, string> Notify = (user, type) => { };
        // Room ids of clients count from far above those of the command line.
        private long nextRoomId = 500000;
        private long nextNoticeId = 1;

        // Ids of the server's own notices (NOTI messages), far from the clients' message ids.
        internal long NextNoticeId()
        {
            return nextNoticeId++;
        }

        internal Room NewRoom(ChatType type, IEnumerable<long> members)
        {
            var room = new Room { Id = nextRoomId++ };
            room.Members.AddRange(members.Distinct());
            Rooms[room.Id] = room;
            RoomTypes[room.Id] = type;
            RoomOwners[room.Id] = room.Members.FirstOrDefault();
            return room;
        }

        // The member who made the room; for rooms of the command line, the first member.
        internal long OwnerOf(Room room)
        {
            long owner;
            return RoomOwners.TryGetValue(room.Id, out owner) ? owner : room.Members.FirstOrDefault();
        }

        // The user's favourite rooms, made on first use.
        internal HashSet<long> FavoriteRoomsOf(User user)
        {
            return Entry(FavoriteRooms, user.Id);
        }

        // A member reacts to a message of the room with an emoji (or takes the reaction back when
        // it is there already); the members learn of it from a ReactionEmojiChanged notice naming
        // the message's key and the emoji. False when user, room or message are not so.
        internal bool React(string login, long roomId, long msgId, int emoji)
        {
            User user = FindUser(login);
            Room room;
            Message message = null;
            if (user == null || !Rooms.TryGetValue(roomId, out room) || !room.Members.Contains(user.Id)
                || (message = room.Messages.FirstOrDefault(m => m.Id == msgId)) == null)
            {
                return false;
            }
            List<long> users = Entry(Entry(Reactions, message.Key), emoji);
            bool added = !users.Remove(user.Id);
            if (added)
            {
                users.Add(user.Id);
            }
            var entry = new NotificationChatMessageEntry
            {
                Type = NotificationChatMessageEntry.NotificationType.CUSTOM_MESSAGE,
                UserId = user.Id,
                Data1 = NotificationChatMessageEntry.CUSTOM_MESSAGE_TYPE.ReactionEmojiChanged.ToString(),
                Data2 = message.Key.ToString(),
                Data3 = emoji.ToString(),
                Data4 = added ? "reaction" : string.Empty
            };
            Announce(room, new Message { Key = NextMessageKey(), Id = NextNoticeId(), RoomId = room.Id, ChatType = TypeOf(room), Sender = user.Id, Type = MsgType.NOTI, Text = JsonConvert.SerializeObject(new[] { entry }), SentTime = Now, Mentioned = new List<long>() });
            return true;
        }

        internal ChatType TypeOf(Room room)
        {
            ChatType type;
            return RoomTypes.TryGetValue(room.Id, out type) ? type : room.Type;
        }
    }
}

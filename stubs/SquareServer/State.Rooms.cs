// Stand-in server for the messenger's servers, written from the library's callers: the state of
// the rooms area (rooms made by clients, their kinds, recalled messages and read marks).
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

    internal sealed partial class State
    {
        // The kind a client asked for when it made the room; rooms of the command line have the
        // kind their member count gives.
        internal readonly Dictionary<long, ChatType> RoomTypes = new Dictionary<long, ChatType>();
        internal readonly Dictionary<long, long> RoomOwners = new Dictionary<long, long>();
        internal readonly Dictionary<long, string> RoomTitles = new Dictionary<long, string>();
        internal readonly Dictionary<long, HashSet<long>> FavoriteRooms = new Dictionary<long, HashSet<long>>();
        // Messages sent for a later time, kept here until then.
        internal readonly List<Message> Reserved = new List<Message>();
        internal readonly HashSet<Message> Recalled = new HashSet<Message>();
        // READ_ACK entries and the member whose read each reports.
        internal readonly Dictionary<Message, long> Readers = new Dictionary<Message, long>();
        // Per room and member: the sent time of the latest message the member has read.
        internal readonly Dictionary<long, Dictionary<long, long>> ReadUpTo = new Dictionary<long, Dictionary<long, long>>();
        // Hands a message of the server to every member of the room (set by the chat gateway).
        internal Action<Room, Message> Announce = (room, message) => { };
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
            HashSet<long> favorites;
            if (!FavoriteRooms.TryGetValue(user.Id, out favorites))
            {
                FavoriteRooms[user.Id] = favorites = new HashSet<long>();
            }
            return favorites;
        }

        internal ChatType TypeOf(Room room)
        {
            ChatType type;
            return RoomTypes.TryGetValue(room.Id, out type) ? type : room.Type;
        }
    }
}

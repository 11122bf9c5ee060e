// Stand-in server for the messenger's servers, written from the library's callers: the app proxy's
// side of the rooms area. StartChat makes a room of the caller and its invitees and announces it to
// the members over the chat gateway.
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Presence2;

    internal sealed partial class Services
    {
        partial void RegisterRooms()
        {
            http.Route(HttpFront.AppProxy, "/" + nameof(StartChat), Authorized(StartRoom));
            http.Route(HttpFront.AppProxy, "/" + nameof(MessageStatusRequest), Authorized(SetFavorite));
            http.Route(HttpFront.AppProxy, "/" + nameof(MessageAckRequest), Authorized(FavoriteRooms));
            http.Route(HttpFront.AppProxy, "/" + nameof(BulkMessageRequest), Authorized(RoomDetails));
            http.Route(HttpFront.AppProxy, S(51954), Authorized(History));
            http.Route(HttpFront.AppProxy, "/" + nameof(ReadStatusRequest), Authorized(ReservedMessages));
            http.Route(HttpFront.AppProxy, "/" + nameof(CredentialRequest), Authorized(ReactionDetail));
            http.Route(HttpFront.AppProxy, S(161893), Authorized(ChatRooms));
            http.Route(HttpFront.AppProxy, "/" + nameof(BatchRequest2), Authorized(ReadRooms));
            http.Route(HttpFront.AppProxy, "/" + nameof(MessageDeleteRequest), Authorized(RoomNotice));
            http.Route(HttpFront.AppProxy, S(17133), Authorized(EdmLink));
            http.Route(HttpFront.AppProxy, S(21144), Authorized(ExportRoom));
            // The domains whose links the client hands to the server (PolicyStore.AllowedEdmDomainList).
            state.Policies[FeaturePolicyCode.AllowedEdmDomainList] = "edm.corp.example";
        }

        // ChatroomSyncParams (GetChatInfoList): the user's rooms with their members and last
        // message, in one page.
        private Reply ChatRooms(Call call, User user)
        {
            return Reply.Json(new GetChatInfoListResponseEntry
            {
                LastUpdateTime = State.Now.ToString(),
                ChatRoomInfos = state.Rooms.Values.Where(r => r.Members.Contains(user.Id)).Select(r =>
                {
                    string title;
                    Message last = r.Messages.LastOrDefault(m => !state.Recalled.Contains(m)) ?? new Message();
                    return new ChatRoomInfoEntry
                    {
                        ServerChatRoomId = r.Id,
                        ChatType = state.TypeOf(r),
                        OwnerUserId = state.OwnerOf(r),
                        Title = state.RoomTitles.TryGetValue(r.Id, out title) ? title : string.Empty,
                        LastMessageId = last.Id,
                        LastMessageType = (int)last.Type,
                        LastMessageBody = last.Text,
                        LastMessageSenderId = last.Sender,
                        LastMessageTimestamp = last.SentTime,
                        ChatRoomMemberInfos = r.Members.Select(m => new ChatRoomMemberInfoEntry { Id = m, Name = state.FindUser(m).Name }).ToList()
                    };
                }).ToList()
            });
        }

        // StartChat: invitees by mail address or login; chat type 3 is a 1:1 room, 4 a single
        // broadcast, 5 a conference (a monologue when the caller invites only itself), any other
        // an open chat. An invitee that is no user refuses the request.
        private Reply StartRoom(Call call, User user)
        {
            var invitees = call.Body["invitees"] as JArray;
            int? chatType = (int?)call.Body["chatType"];
            if (invitees == null || chatType == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            List<User> members = invitees.Select(i => state.FindUser(((string)i).Split('@')[0])).ToList();
            if (members.Any(m => m == null))
            {
                return Reply.Error(400, "invalid_receiver");
            }
            members.Insert(0, user);
            int count = members.Distinct().Count();
            ChatType type = chatType == 3 ? ChatType.SINGLE : chatType == 4 ? ChatType.BROADCAST_SINGLE
                : chatType == 5 ? (count == 1 ? ChatType.MONOLOGUE : ChatType.GROUP) : ChatType.OPEN;
            Room room = state.NewRoom(type, members.Select(m => m.Id));
            // The members learn of the room from a notification that each of them joined.
            var joined = room.Members.Select(id => new NotificationChatMessageEntry
            {
                Type = NotificationChatMessageEntry.NotificationType.JOIN,
                UserId = id,
                Data1 = state.FindUser(id).Name
            }).ToList();
            state.Announce(room, new Message
            {
                Key = state.NextMessageKey(),
                Id = state.NextNoticeId(),
                RoomId = room.Id,
                ChatType = type,
                Sender = user.Id,
                Type = MsgType.NOTI,
                Text = JsonConvert.SerializeObject(joined),
                SentTime = State.Now,
                Mentioned = new List<long>()
            });
            return Reply.Json(new JObject { ["chatroomId"] = room.Id });
        }

        // MessageStatusRequest: marks one of the user's rooms as favourite or drops the mark.
        private Reply SetFavorite(Call call, User user)
        {
            long id;
            bool favorite;
            Room room;
            if (!long.TryParse(call.Q(20007), out id) || !bool.TryParse(call.Q(20228), out favorite))
            {
                return Reply.Error(400, "invalid_request");
            }
            if (!state.Rooms.TryGetValue(id, out room) || !room.Members.Contains(user.Id))
            {
                return Reply.Error(404, "no such room");
            }
            HashSet<long> favorites = state.FavoriteRoomsOf(user);
            if (favorite)
            {
                favorites.Add(id);
            }
            else
            {
                favorites.Remove(id);
            }
            return Reply.Json(new JObject());
        }

        // MessageAckRequest: the user's favourite rooms that still exist.
        private Reply FavoriteRooms(Call call, User user)
        {
            return Reply.Json(new ChatGetFavoriteEntry { fchatrooms = state.FavoriteRoomsOf(user).Where(state.Rooms.ContainsKey).ToList() });
        }

        // BulkMessageRequest: owner, title and members of the listed rooms the user is in.
        private Reply RoomDetails(Call call, User user)
        {
            var ids = call.Body[S(20617)] as JArray;
            if (ids == null)
            {
                return Reply.Error(400, "invalid_request");
            }
            Room room = null;
            return Reply.Json(new AllowChatInfoEntry
            {
                chatroomList = ids.Select(i => (long)i).Where(id => state.Rooms.TryGetValue(id, out room) && room.Members.Contains(user.Id)).Select(id => state.Rooms[id]).Select(r =>
                {
                    string title;
                    Dictionary<long, long> marks;
                    state.ReadUpTo.TryGetValue(r.Id, out marks);
                    return new ChatRoomDetailEntry
                    {
                        chatroomid = r.Id,
                        owneruserid = state.OwnerOf(r),
                        title = state.RoomTitles.TryGetValue(r.Id, out title) ? title : string.Empty,
                        lastreadacktimestamp = State.Now,
                        chatmemberdetails = r.Members.Select(m =>
                        {
                            long read = 0;
                            marks?.TryGetValue(m, out read);
                            return new ChatMemberDetailEntry { userid = m, name = state.FindUser(m).Name, insession = true, readacktimestamp = read };
                        }).ToList()
                    };
                }).ToList()
            });
        }

        // MessageFetchParams: the latest messages of one of the user's rooms, as many as asked
        // for (all without a count), sent before the given time when one is given; recalled ones
        // are left out.
        private Reply History(Call call, User user)
        {
            long id, before;
            int count;
            Room room;
            if (!long.TryParse(call.Q(20007), out id) || !state.Rooms.TryGetValue(id, out room) || !room.Members.Contains(user.Id))
            {
                return Reply.Error(404, "no such room");
            }
            bool limited = int.TryParse(call.Q(18502), out count);
            List<Message> older = room.Messages.Where(m => !state.Recalled.Contains(m) && (!long.TryParse(call.Q(51983), out before) || m.SentTime < before)).ToList();
            List<Message> page = limited ? older.Skip(Math.Max(0, older.Count - count)).ToList() : older;
            return Reply.Json(new MessageListEntry
            {
                HasMore = page.Count < older.Count,
                Messages = page.Select(m => new MessageListEntry.InternalMessage
                {
                    Id = m.Id,
                    MessageType = (int)m.Type,
                    SenderId = m.Sender,
                    Timestamp = m.SentTime,
                    MentionedUserIds = m.Mentioned,
                    Content = m.Text,
                    MsgKey = m.Key.ToString()
                }).ToList()
            });
        }

        // CredentialRequest (GetReactionUserInfo): who reacted with which emoji to a message of one
        // of the user's rooms, named by its key.
        private Reply ReactionDetail(Call call, User user)
        {
            long id, key;
            Room room;
            if (!long.TryParse(call.Query.TryGetValue("chatroomKey", out string roomText) ? roomText : null, out id) || !state.Rooms.TryGetValue(id, out room) || !room.Members.Contains(user.Id))
            {
                return Reply.Error(404, "no such room");
            }
            if (!long.TryParse(call.Query.TryGetValue("msgKey", out string keyText) ? keyText : null, out key) || room.Messages.All(m => m.Key != key))
            {
                return Reply.Error(404, "no such message");
            }
            SortedDictionary<int, List<long>> emojis;
            state.Reactions.TryGetValue(key, out emojis);
            return Reply.Json(new GetReactionUserInfoResponseEntry
            {
                Reactioninfo = (emojis ?? new SortedDictionary<int, List<long>>()).Where(e => e.Value.Count > 0)
                    .Select(e => new ReactionInfoEntry { Emoji = e.Key.ToString(), Userids = e.Value.ToList() }).ToList()
            });
        }

        // ReadStatusRequest: the user's messages of the room that wait for their time.
        private Reply ReservedMessages(Call call, User user)
        {
            long id;
            Room room;
            if (!long.TryParse(call.Q(20007), out id) || !state.Rooms.TryGetValue(id, out room) || !room.Members.Contains(user.Id))
            {
                return Reply.Error(404, "no such room");
            }
            return Reply.Json(new ChatMessageSyncEntry
            {
                Messages = state.Reserved.Where(m => m.RoomId == id && m.Sender == user.Id).Select(m => new ChatMessageSyncEntry.InternalMessage
                {
                    MsgId = m.Id,
                    MessageType = m.Type,
                    MsgBody = m.Text,
                    SenderId = m.Sender,
                    RegisterTimeUtms = m.SentTime,
                    ReservedTimeUtms = m.ReservedTime
                }).ToList()
            });
        }

        // A room of the user named by its id, or null.
        private Room RoomOf(User user, string id)
        {
            long number;
            Room room;
            return long.TryParse(id, out number) && state.Rooms.TryGetValue(number, out room) && room.Members.Contains(user.Id) ? room : null;
        }

        // BatchRequest2 (ReadAckInfo): the user has read each listed room (its id under the key
        // the message requests use for it) up to its latest message; a room that is not the
        // user's refuses the request.
        private Reply ReadRooms(Call call, User user)
        {
            List<Room> rooms = (call.Body["items"] as JArray)?.Select(i => RoomOf(user, (string)i[S(20007)])).ToList();
            if (rooms == null || rooms.Contains(null))
            {
                return Reply.Error(404, "no such room");
            }
            foreach (Room room in rooms)
            {
                Dictionary<long, long> marks = State.Entry(state.ReadUpTo, room.Id);
                long earlier;
                marks[user.Id] = Math.Max(room.Messages.Select(m => m.SentTime).LastOrDefault(), marks.TryGetValue(user.Id, out earlier) ? earlier : 0);
            }
            return Reply.Json(new JObject());
        }

        // MessageDeleteRequest (GetAnnouncement): the notice of one of the user's rooms as a member
        // last set it over the chat gateway; none when it was never set or was cleared.
        private Reply RoomNotice(Call call, User user)
        {
            Room room = RoomOf(user, call.Q(20007));
            if (room == null)
            {
                return Reply.Error(404, "no such room");
            }
            MsgCtxChatNoticeResponseEntry.InternalMessage notice;
            return Reply.Json(new MsgCtxChatNoticeResponseEntry
            {
                Chatroomid = room.Id,
                Messages = state.RoomNotices.TryGetValue(room.Id, out notice) ? new[] { notice } : new MsgCtxChatNoticeResponseEntry.InternalMessage[0]
            });
        }

        // PostFormRequest (SendEdmLinkIfExist): a link for one of the user's rooms, taken (with
        // no content, the only reply the client counts as success) when its host is an allowed
        // EDM domain of the policy or under one. The client matches the domain anywhere in the
        // link, so a link that only names it elsewhere gets here and is refused with a result
        // code the client reports by SendEdmLinkFailed.
        private Reply EdmLink(Call call, User user)
        {
            if (RoomOf(user, call.B(17204)) == null)
            {
                return Reply.Error(404, "no such room");
            }
            Uri link;
            string host = Uri.TryCreate(call.B(17225), UriKind.Absolute, out link) ? link.Host : string.Empty;
            if (state.Policies[FeaturePolicyCode.AllowedEdmDomainList].Split(',').Any(d => host == d || host.EndsWith("." + d)))
            {
                return new Reply { Status = 204 };
            }
            string text = "Links to " + host + " are not allowed.";
            return Reply.Json(new SiSendEdmLinkResponseEntry
            {
                ResultCode = "SGI-20048",
                Data = new SiSendEdmLinkResponseEntry.EdmLinkData { DetailMessage = new SiSendEdmLinkResponseEntry.DetailMessageEntry { DetailMessageKo = text, DetailMessageEn = text, DetailMessageCn = text } }
            });
        }

        // FormPostRequest (ChatStore): the export of one of the user's rooms, of the messages sent
        // from the start to the end time (milliseconds; either may be left out); the reply counts
        // them. The period and what to include are not looked at.
        private Reply ExportRoom(Call call, User user)
        {
            Room room = RoomOf(user, call.B(17204));
            if (room == null)
            {
                return Reply.Error(404, "no such room");
            }
            long from, to;
            long.TryParse(call.B(21195), out from);
            if (!long.TryParse(call.B(21214), out to))
            {
                to = long.MaxValue;
            }
            return Reply.Json(new JObject { ["messages"] = room.Messages.Count(m => !state.Recalled.Contains(m) && m.SentTime >= from && m.SentTime <= to) });
        }
    }
}

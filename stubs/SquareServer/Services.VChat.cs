// Stand-in server for the messenger's servers, written from the library's callers: the video chat
// side of the app proxy (channels of a chat room and their actors, the conference-room devices,
// their layouts and favourites, reservations, audio calling) and the meeting links of the
// directory. Each reply is the library's own entry class, computed from the request and the
// channels kept here.
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.Utility;
    using Newtonsoft.Json.Linq;
    using Presence2;

    internal sealed partial class Services
    {
        // Error codes of the video chat replies; the client upper-cases them for its events.
        private const string NoChannel = "vchat-no-channel", ChannelExists = "vchat-channel-exists", NotOwner = "vchat-not-owner", NoDevice = "vchat-no-device", NoUser = "vchat-no-user";

        // The conference-room devices (VC) of the one company of this stand-in, by depth.
        private static readonly VcDevice[] VcDevices =
        {
            new VcDevice { Id = 101, Depth = "D1", Name = "Board Room" },
            new VcDevice { Id = 102, Depth = "D1", Name = "Huddle Room" },
            new VcDevice { Id = 201, Depth = "D2", Name = "Lab Room" },
        };

        private static readonly string[] VcDepths = { "D1", "D2" };
        private const string VcCompany = "C1";

        private readonly List<VChannel> channels = new List<VChannel>();
        private readonly Dictionary<long, HashSet<int>> vcFavorites = new Dictionary<long, HashSet<int>>();
        private readonly HashSet<long> vchatMembers = new HashSet<long>();
        private int nextChannel = 1;

        private sealed class VcDevice
        {
            internal int Id;
            internal string Depth;
            internal string Name;
        }

        private sealed class VActor
        {
            internal ActorType Type;
            internal string Id;
            internal string CallNumber = string.Empty;
            internal int Status;
            internal long Joined;
            internal string DeviceType = string.Empty;
        }

        private sealed class VChannel
        {
            internal string Id;
            internal long RoomId;
            internal long OwnerId;
            internal bool Ac, Vc, Stt;
            internal bool Reserved;
            internal long StartTime;
            internal string AlarmBeforeStart = "N", AcCall = "N";
            internal readonly List<VActor> Actors = new List<VActor>();
            internal readonly Dictionary<string, string> Layouts = new Dictionary<string, string>();
            internal List<PaneInfoEntry> Panes = new List<PaneInfoEntry>();
            internal string DeviceLayoutId = string.Empty;
        }

        partial void RegisterVChat()
        {
            string ap = HttpFront.AppProxy;
            http.Route(ap, S(29270), Authorized(CreateChannel));
            http.Route(ap, S(28845), Authorized((c, u) => Close(c, u, NotificationChatMessageEntry.NotificationType.VCHATCANCEL)));
            http.Route(ap, S(29066), Authorized((c, u) => Join(c, u, false)));
            http.Route(ap, S(28973), Authorized((c, u) => Join(c, u, true)));
            http.Route(ap, S(28454), Authorized(CancelJoin));
            http.Route(ap, S(28902), Authorized(Reject));
            http.Route(ap, S(29227), Authorized(ChannelStatus));
            http.Route(ap, S(23703), Authorized(ChannelActors));
            http.Route(ap, S(29101), Authorized(ActorStatus));
            http.Route(ap, S(23599), Authorized((c, u) => ActorList(c, u, false)));
            http.Route(ap, S(23648), Authorized((c, u) => ActorList(c, u, true)));
            http.Route(ap, S(28719), Authorized(CallList));
            http.Route(ap, S(28690), Authorized(VChatAuth));
            http.Route(ap, S(23531), Authorized(SignUp));
            http.Route(ap, S(28758), Authorized(CallActors));
            http.Route(ap, S(28503), Authorized(RemoveActor));
            http.Route(ap, S(23066), Authorized((c, u) => Close(c, u, NotificationChatMessageEntry.NotificationType.VCHATEND)));
            http.Route(ap, S(23008), Authorized(ChangeStt));
            http.Route(ap, S(29319), Authorized(VcTree));
            http.Route(ap, S(28392), Authorized(VcSearch));
            http.Route(ap, S(23752), Authorized(VcConnected));
            http.Route(ap, S(23875), Authorized(VcFavorites));
            http.Route(ap, S(23803), Authorized((c, u) => VcFavorite(c, u, true)));
            http.Route(ap, S(23928), Authorized((c, u) => VcFavorite(c, u, false)));
            http.Route(ap, "/" + nameof(ChannelMemberRequest), Authorized(VcStatus));
            http.Route(ap, "/" + nameof(PainReportRequest), Authorized(VcLayoutAll));
            http.Route(ap, "/" + nameof(ChannelInfoRequest), Authorized((c, u) => VcLayoutOf(c, u, true)));
            http.Route(ap, "/" + nameof(VcDetailRequest), Authorized((c, u) => VcLayoutOf(c, u, false)));
            http.Route(ap, "/" + nameof(VcLayoutRequest), Authorized(VcLayout));
            http.Route(ap, "/" + nameof(VcLayoutListRequest), Authorized(VcLayoutList));
            http.Route(ap, S(23162), Authorized((c, u) => Reserve(c, u, false)));
            http.Route(ap, S(23472), Authorized((c, u) => Reserve(c, u, true)));
            http.Route(ap, S(23103), Authorized(ReserveCancel));
            http.Route(ap, S(23344), Authorized(ReserveStatusList));
            http.Route(ap, S(23413), Authorized(ReserveStatus));
            http.Route(ap, S(22743), Authorized(CreateAc));
            http.Route(ap, S(22911), Authorized(JoinAc));
            http.Route(ap, S(22959), Authorized(AcPhoneCodeList));
            http.Route(ap, S(21810), Authorized(EnterMeeting));
            http.Route(ap, S(21531), Authorized(AudioConference));
            http.Route(string.Empty, "/" + nameof(DeviceRequest), AppLink);
        }

        private static long RoomOf(Call call)
        {
            long room;
            return long.TryParse(call.B(17204), out room) ? room : 0;
        }

        // The video-room requests send their own values under the names of their parameters.
        private static string Plain(Call call, string name)
        {
            JToken value = call.Body[name];
            return value == null || value.Type == JTokenType.Null ? null : value.ToString();
        }

        private static bool Yes(string value)
        {
            return value == S(8226) || value == "Y";
        }

        private static string Yn(bool value)
        {
            return value ? "Y" : "N";
        }

        // The live (not reserved) channel of the room, or the one the request names.
        private VChannel ChannelOf(Call call)
        {
            long room = RoomOf(call);
            string id = call.B(22940);
            return channels.FirstOrDefault(c => (id == null ? c.RoomId == room && !c.Reserved : c.Id == id) && (room == 0 || c.RoomId == room));
        }

        private VChannel NewChannel(User user, long room)
        {
            var channel = new VChannel { Id = "vc" + nextChannel++, RoomId = room, OwnerId = user.Id };
            channels.Add(channel);
            return channel;
        }

        private static VActor ActorOf(VChannel channel, User user)
        {
            string id = user.Id.ToString();
            VActor actor = channel.Actors.FirstOrDefault(a => a.Id == id && a.Type != ActorType.VC);
            if (actor == null)
            {
                actor = new VActor { Type = ActorType.K, Id = id };
                channel.Actors.Add(actor);
            }
            return actor;
        }

        // The device-type header names the client's kind; this library is the PC client. No call:
        // another member's client (see OpenByPeer).
        private static string DeviceKind(Call call)
        {
            return call != null && call.Headers[S(16410)] == S(16437) ? VChatDeviceDivision.NB : VChatDeviceDivision.MB;
        }

        private static void Enter(VActor actor, Call call)
        {
            actor.Status = 1;
            actor.Joined = State.Now;
            actor.DeviceType = DeviceKind(call);
        }

        // The room's members on line hear of the channel's change from a VCHAT notice over the chat
        // gateway (AlternativePush 90): its kind, who did it, the channel and what else it names.
        private void Signal(VChannel channel, User user, NotificationChatMessageEntry.NotificationType type, string data3 = null, string autoReject = null)
        {
            Room room;
            if (!state.Rooms.TryGetValue(channel.RoomId, out room))
            {
                return;
            }
            var entry = new NotificationChatMessageEntry { Type = type, UserId = user.Id, Data2 = channel.Id, Data3 = data3, IsAutoReject = autoReject };
            state.AlternativePush(room, new Message { Key = state.NextMessageKey(), Id = state.NextNoticeId(), RoomId = room.Id, ChatType = state.TypeOf(room), Sender = user.Id,
                Type = evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.VCHAT, Text = Newtonsoft.Json.JsonConvert.SerializeObject(new[] { entry }), SentTime = State.Now, Mentioned = new List<long>() });
        }

        // The video chat jobs take the whole error body as the code.
        private static Reply Refuse(string code)
        {
            return new Reply { Status = 400, Body = code };
        }

        private static VIVChatActorJoinResponseEntry JoinReply(VChannel channel, User user)
        {
            return new VIVChatActorJoinResponseEntry { ActorId = user.Id.ToString(), ChannelId = channel.Id, ServiceId = channel.RoomId.ToString(), VcAuthYn = Yn(channel.Vc) };
        }

        // VChatMemberListRequest: a channel for the room with its owner joined; the listed users
        // that exist are called (status 0), the others come back as failed calls.
        private Reply CreateChannel(Call call, User user)
        {
            long room = RoomOf(call);
            if (ChannelOf(call) != null)
            {
                return Refuse(ChannelExists);
            }
            var ids = ((call.Body[S(28787)] as JArray) ?? new JArray()).Select(i => (long)i).ToList();
            VChannel channel = Open(user, room, call, ids.Select(state.FindUser).Where(u => u != null));
            channel.Ac = Yes(call.B(22847));
            channel.Vc = Yes(call.B(23207));
            channel.Stt = Yes(call.B(23055));
            return Reply.Json(new VIVChatV2ChannelCreateResponseEntry
            {
                response = new VIVChatChannelCreateResponseEntry { ActorId = user.Id.ToString(), ChannelId = channel.Id, ServiceId = room.ToString(), VcAuthYn = Yn(channel.Vc) },
                callList = new VIVChatCallListInfoEntry
                {
                    success = new VIVChatCreateCallSuccessEntry { userIdList = ids.Where(i => state.FindUser(i) != null).ToList() },
                    fail = ids.Where(i => state.FindUser(i) == null).Select(i => new VIVChatCreateCallFailEntry { userId = i, code = NoUser }).ToList()
                }
            });
        }

        // The owner's channel for the room, the owner joined and the users called (status 0); the
        // room's members on line hear of it (VCHATSTART).
        private VChannel Open(User owner, long room, Call call, IEnumerable<User> called)
        {
            VChannel channel = NewChannel(owner, room);
            Enter(ActorOf(channel, owner), call);
            foreach (User user in called)
            {
                ActorOf(channel, user);
            }
            Signal(channel, owner, NotificationChatMessageEntry.NotificationType.VCHATSTART);
            return channel;
        }

        // "vchat LOGIN ROOM": the room's other member opens a channel there as CreateChannel does,
        // calling the user; the channel's id, or null when the room has a channel or no such member.
        internal string OpenByPeer(string login, long roomId)
        {
            User user = state.FindUser(login);
            Room room;
            if (user == null || !state.Rooms.TryGetValue(roomId, out room) || !room.Members.Contains(user.Id) || room.Members.All(m => m == user.Id)
                || channels.Any(c => c.RoomId == roomId && !c.Reserved))
            {
                return null;
            }
            return Open(state.FindUser(room.Members.First(m => m != user.Id)), roomId, null, new[] { user }).Id;
        }

        // "timeout LOGIN ROOM": the user's call into the room's channel, never answered, times out:
        // the user is no longer called, and the room's members on line hear of it (VCHATTIMEOUT).
        internal bool TimeOut(string login, long roomId)
        {
            User user = state.FindUser(login);
            VChannel channel = channels.FirstOrDefault(c => c.RoomId == roomId && !c.Reserved);
            VActor actor = channel?.Actors.FirstOrDefault(a => user != null && a.Id == user.Id.ToString() && a.Type == ActorType.K && a.Status == 0 && a.Joined == 0);
            if (actor == null)
            {
                return false;
            }
            channel.Actors.Remove(actor);
            Signal(channel, user, NotificationChatMessageEntry.NotificationType.VCHATTIMEOUT);
            return true;
        }

        // SimpleIdRequest: the owner withdraws the room's channel before anyone else joined
        // (VCHATCANCEL); ContactRequest2: the owner ends the channel (VCHATEND).
        private Reply Close(Call call, User user, NotificationChatMessageEntry.NotificationType signal)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null || channel.OwnerId != user.Id)
            {
                return Refuse(channel == null ? NoChannel : NotOwner);
            }
            channels.Remove(channel);
            Signal(channel, user, signal);
            return Reply.Json(null);
        }

        // VChatStatusInquiry joins the named channel; VChatStatusRequest (a forced join, the
        // channel switch) first leaves every other channel the user is in, whose room hears of the
        // change (VCHATCHANGE, Data3 the room switched to).
        private Reply Join(Call call, User user, bool force)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            if (force)
            {
                foreach (VChannel other in channels.Where(c => c != channel))
                {
                    var left = other.Actors.Where(a => a.Id == user.Id.ToString() && a.Status == 1).ToList();
                    left.ForEach(a => a.Status = 0);
                    if (left.Any())
                    {
                        Signal(other, user, NotificationChatMessageEntry.NotificationType.VCHATCHANGE, channel.RoomId.ToString());
                    }
                }
            }
            Enter(ActorOf(channel, user), call);
            channel.Stt = channel.Stt || Yes(call.B(23055));
            VIVChatActorJoinResponseEntry reply = JoinReply(channel, user);
            return Reply.Json(force ? new VIVChatChannelSwitchResponseEntry { ActorId = reply.ActorId, ChannelId = reply.ChannelId, ServiceId = reply.ServiceId, VcAuthYn = reply.VcAuthYn } : reply);
        }

        // ChatPayloadWithOwner: the user's join is withdrawn (status 0).
        private Reply CancelJoin(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            ActorOf(channel, user).Status = 0;
            return Reply.Json(null);
        }

        // NamedRequest: the user declines the call (status 2), or with the flag the client
        // declined it by itself after an error (status 3); the message is logged.
        private Reply Reject(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            ActorOf(channel, user).Status = call.B(28948) == null ? 2 : 3;
            Console.WriteLine("VChat reject {0} by {1}: {2}", channel.Id, user.Login, call.B(28929));
            Signal(channel, user, NotificationChatMessageEntry.NotificationType.VCHATREJECT, call.B(28929), (call.B(28948) != null).ToString());
            return Reply.Json(null);
        }

        // IdOnlyRequest: the room's channel.
        private Reply ChannelStatus(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            return channel == null ? Refuse(NoChannel) : Reply.Json(new VIVChatChannelStatusResponseEntry { ChannelId = channel.Id, ServiceId = channel.RoomId.ToString(), VcAuthYn = Yn(channel.Vc) });
        }

        // ChatInfoRequest: the room's channel, its owner and actors; type 2 is an audio (AC)
        // channel, 4 one of video devices only, to which AC may be invited.
        private Reply ChannelActors(Call call, User user)
        {
            long room = RoomOf(call);
            VChannel channel = channels.FirstOrDefault(c => c.RoomId == room);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            return Reply.Json(new ChannelActorStatusEntry
            {
                OwnerUserId = channel.OwnerId,
                ChannelType = channel.Ac ? "2" : channel.Vc ? "4" : "1",
                ChannelInfo = new ChannelActorStatusEntry.ChannelDetail { ChannelId = channel.Id, ServiceId = room.ToString(), ReserveYn = Yn(channel.Reserved), VcAuthYn = Yn(channel.Vc) },
                ActorInfo = new ChannelActorStatusEntry.ActorListDetail
                {
                    ChannelId = channel.Id,
                    ActorList = channel.Actors.Select(a => new ChannelActorStatusEntry.ActorDetail { ActorType = a.Type, ActorId = a.Id, CallNumber = a.CallNumber, Status = a.Status, JoinUtms = a.Joined }).ToList()
                }
            });
        }

        // FlagRequest: one actor's status in the channel (0 when it is not there).
        private Reply ActorStatus(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            VActor actor = channel.Actors.FirstOrDefault(a => a.Id == call.B(29140) && a.Type != ActorType.VC) ?? new VActor { Id = call.B(29140) };
            return Reply.Json(new VIVChatActorStatusResponseEntry { Status = actor.Status, ActorId = actor.Id, ChannelId = channel.Id, deviceType = actor.DeviceType, connectCount = channel.Actors.Count(a => a.Status == 1) });
        }

        // ChatRequestBase (the room's channel) and ChatMessageRequest (the named channel).
        private Reply ActorList(Call call, User user, bool named)
        {
            VChannel channel = named ? ChannelOf(call) : channels.FirstOrDefault(c => c.RoomId == RoomOf(call) && !c.Reserved);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            return Reply.Json(new VIVChatActorStatusListResponseEntry
            {
                ChannelId = channel.Id,
                ActorList = channel.Actors.Select(a => new VIVChatActorStatusListResponseEntry.Actor { ActorId = a.Id, Status = a.Status, JoinUtms = a.Joined }).ToList()
            });
        }

        // IdListRequest3: the users in a call, in the room's channel or else among the listed users.
        private Reply CallList(Call call, User user)
        {
            long room = RoomOf(call);
            var listed = ((call.Body[S(20617)] as JArray) ?? new JArray()).Select(i => i.ToString()).ToList();
            var ids = channels.Where(c => room == 0 || c.RoomId == room)
                .SelectMany(c => c.Actors).Where(a => a.Status == 1 && (a.Type == ActorType.K || a.Type == ActorType.KAC) && (room != 0 || listed.Contains(a.Id)))
                .Select(a => long.Parse(a.Id)).Distinct().ToList();
            return Reply.Json(new VIVChatCallListResponseEntry { UserIdList = ids });
        }

        // ClientIdentityRequest: the user's rights; the membership comes with the sign-up.
        private Reply VChatAuth(Call call, User user)
        {
            string site = "http://" + http.AddressOf(HttpFront.AppProxy) + "/vchat/";
            return Reply.Json(new VIVChatAuthResponseEntry
            {
                AcAuthority = true,
                VcAuthority = true,
                Membership = vchatMembers.Contains(user.Id),
                SignUpUrl = vchatMembers.Contains(user.Id) ? string.Empty : site + "signup?user=" + user.Id,
                PrivacyAgreementUrl = site + "privacy?lang=#{lang}"
            });
        }

        // LanguageSettingRequest: signs the user up for video chat.
        private Reply SignUp(Call call, User user)
        {
            vchatMembers.Add(user.Id);
            return Reply.Json(null);
        }

        // SelectionRequest: calls users and phone numbers, or conference-room devices, into the
        // channel; unknown ones come back as failed calls.
        private Reply CallActors(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            var users = ((call.Body[S(28787)] as JArray) ?? new JArray()).Select(i => (long)i).ToList();
            var numbers = ((call.Body[S(28816)] as JArray) ?? new JArray()).Select(i => (string)i).ToList();
            var devices = ((call.Body[S(23224)] as JArray) ?? new JArray()).Select(i => (int)i).ToList();
            users.Select(state.FindUser).Where(u => u != null).ToList().ForEach(u => ActorOf(channel, u));
            numbers.ForEach(n => channel.Actors.Add(new VActor { Type = ActorType.AC, Id = "ac:" + n, CallNumber = n }));
            devices.Where(d => VcDevices.Any(v => v.Id == d)).ToList().ForEach(d => channel.Actors.Add(new VActor { Type = ActorType.VC, Id = d.ToString() }));
            return Reply.Json(new VIVChatCallResponseEntry
            {
                success = new VIVChatCallSuccessEntry
                {
                    userIdList = users.Where(u => state.FindUser(u) != null).ToList(),
                    vcDeviceIdList = devices.Where(d => VcDevices.Any(v => v.Id == d)).ToList()
                },
                fail = users.Where(u => state.FindUser(u) == null).Select(u => new VIVChatCallFailEntry { userId = u, code = NoUser })
                    .Concat(devices.Where(d => VcDevices.All(v => v.Id != d)).Select(d => new VIVChatCallFailEntry { vcDeviceId = d, code = NoDevice })).ToList()
            });
        }

        // ActorChatRequest: the owner removes a user (by id) or a device (by its id, the value).
        private Reply RemoveActor(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null || channel.OwnerId != user.Id)
            {
                return Refuse(channel == null ? NoChannel : NotOwner);
            }
            bool device = call.B(28548) == S(28584);
            string id = device ? call.B(28616) : call.B(28589);
            if (channel.Actors.RemoveAll(a => a.Id == id && (a.Type == ActorType.VC) == device) == 0)
            {
                return Refuse(NoUser);
            }
            return Reply.Json(new VIVChatActorRemoveResponseEntry());
        }

        // NotificationSettingRequest: speech-to-text of the channel on or off.
        private Reply ChangeStt(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            channel.Stt = Yes(call.B(23055));
            return Reply.Json(null);
        }

        private static VCDeviceEntry DeviceEntry(VcDevice device, int status)
        {
            return new VCDeviceEntry { DeviceId = device.Id.ToString(), Status = status, EngDeviceName = device.Name, KorDeviceName = device.Name };
        }

        // FallbackNameRequest: without a company the companies; with one, the depths under the
        // given depth (none: the top) and the devices at that depth.
        private Reply VcTree(Call call, User user)
        {
            string company = call.B(29354), depth = call.B(29377);
            if (string.IsNullOrEmpty(company))
            {
                return Reply.Json(new VIVChatVcTreeResponseEntry { CompanyList = new[] { new CompanyInfoEntry { CompanyCode = VcCompany, EngCompanyName = "Corp", KorCompanyName = "Corp" } }, ExistSubtree = true });
            }
            if (company != VcCompany)
            {
                return Refuse(NoDevice);
            }
            var depths = string.IsNullOrEmpty(depth) ? VcDepths : new string[0];
            var devices = VcDevices.Where(d => d.Depth == depth).ToList();
            return Reply.Json(new VIVChatVcTreeResponseEntry
            {
                DepthList = depths.Select(d => new DepthInfoEntry { DepthCode = d, EngDepthName = d, KorDepthName = d }).ToList(),
                DeviceList = devices.Select(d => new DeviceInfoEntry { DeviceId = d.Id, EngDeviceName = d.Name, KorDeviceName = d.Name }).ToList(),
                ExistSubtree = depths.Length > 0
            });
        }

        // ChatPayloadWithChannel: the devices whose name holds the keyword.
        private Reply VcSearch(Call call, User user)
        {
            string keyword = call.B(28431) ?? string.Empty;
            return Reply.Json(new VIVChatVcSearchResponseEntry
            {
                Devices = VcDevices.Where(d => d.Name.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0).Select(d => DeviceEntry(d, 0)).ToList()
            });
        }

        // ChatSettingRequest: the devices called into the channel and their status.
        private Reply VcConnected(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            return Reply.Json(new VIVChatVcConnectListResponseEntry
            {
                Devices = channel.Actors.Where(a => a.Type == ActorType.VC).Select(a => new VCConnectedDeviceEntry
                {
                    ActorId = a.Id,
                    DeviceId = a.Id,
                    Status = a.Status,
                    EngDeviceName = VcDevices.First(d => d.Id.ToString() == a.Id).Name,
                    KorDeviceName = VcDevices.First(d => d.Id.ToString() == a.Id).Name
                }).ToList()
            });
        }

        private HashSet<int> FavoritesOf(User user)
        {
            return State.Entry(vcFavorites, user.Id);
        }

        // ProfileUpdateRequest: the user's favourite devices.
        private Reply VcFavorites(Call call, User user)
        {
            return Reply.Json(new VIVChatVcFavoriteListResponseEntry { Devices = VcDevices.Where(d => FavoritesOf(user).Contains(d.Id)).Select(d => DeviceEntry(d, 0)).ToList() });
        }

        // ThemeRequest adds a device to the favourites, StickerRequest removes one.
        private Reply VcFavorite(Call call, User user, bool add)
        {
            int id;
            if (!int.TryParse(call.B(23854), out id) || VcDevices.All(d => d.Id != id))
            {
                return Refuse(NoDevice);
            }
            if (add)
            {
                FavoritesOf(user).Add(id);
            }
            else
            {
                FavoritesOf(user).Remove(id);
            }
            return Reply.Json(null);
        }

        // ChannelMemberRequest: a called device reports it connected ("Y", status 1) or not.
        private Reply VcStatus(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            VActor device = channel?.Actors.FirstOrDefault(a => a.Type == ActorType.VC && a.Id == Plain(call, "targetId"));
            if (device == null)
            {
                return Refuse(channel == null ? NoChannel : NoDevice);
            }
            device.Status = Plain(call, "memberType") == "Y" ? 1 : 0;
            return Reply.Json(null);
        }

        // PainReportRequest: the layout every device of the channel shows.
        private Reply VcLayoutAll(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            channel.DeviceLayoutId = Plain(call, "comment") ?? string.Empty;
            channel.Panes = ((call.Body["painList"] as JArray) ?? new JArray()).Select(p => new PaneInfoEntry { index = (string)p["index"], type = (string)p["type"] }).ToList();
            return Reply.Json(null);
        }

        // ChannelInfoRequest sets one device's own layout, VcDetailRequest removes it.
        private Reply VcLayoutOf(Call call, User user, bool set)
        {
            VChannel channel = ChannelOf(call);
            string device = Plain(call, "seq");
            if (channel == null || string.IsNullOrEmpty(device))
            {
                return Refuse(channel == null ? NoChannel : NoDevice);
            }
            if (set)
            {
                channel.Layouts[device] = Plain(call, "type");
            }
            else if (!channel.Layouts.Remove(device))
            {
                return Refuse(NoDevice);
            }
            return Reply.Json(null);
        }

        // VcLayoutRequest: one device's own layout, empty when it has none.
        private Reply VcLayout(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            string type;
            channel.Layouts.TryGetValue(Plain(call, "seq") ?? string.Empty, out type);
            return Reply.Json(new VIVChatVcLayoutResponseEntry { type = type ?? string.Empty });
        }

        // VcLayoutListRequest: the layout of all devices.
        private Reply VcLayoutList(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            return channel == null ? Refuse(NoChannel) : Reply.Json(new VIVChatVcLayoutListResponseEntry { deviceLayoutId = channel.DeviceLayoutId, paneList = channel.Panes });
        }

        // MediaUploadRequest reserves a channel of the room, MediaSendRequest changes a reserved
        // one. Without a start time, or one that has passed, the channel starts at once (not
        // reserved). The listed devices are called; unknown ones come back as failed.
        private Reply Reserve(Call call, User user, bool update)
        {
            long room = RoomOf(call);
            VChannel channel;
            if (update)
            {
                channel = channels.FirstOrDefault(c => c.Id == call.B(22940) && c.RoomId == room && c.Reserved);
                if (channel == null || channel.OwnerId != user.Id)
                {
                    return Refuse(channel == null ? NoChannel : NotOwner);
                }
            }
            else
            {
                channel = NewChannel(user, room);
            }
            long start;
            long.TryParse(call.B(21195), out start);
            bool later = call.B(23253) != S(8226) && start > State.Now;
            channel.Reserved = later;
            channel.StartTime = later ? start : State.Now;
            channel.Ac = Yes(call.B(22847));
            channel.Vc = Yes(call.B(23207));
            channel.AlarmBeforeStart = Yn(Yes(call.B(23290)));
            channel.AcCall = Yn(Yes(call.B(23327)));
            var devices = ((call.Body[S(23224)] as JArray) ?? new JArray()).Select(i => (int)i).ToList();
            channel.Actors.RemoveAll(a => a.Type == ActorType.VC);
            devices.Where(d => VcDevices.Any(v => v.Id == d)).ToList().ForEach(d => channel.Actors.Add(new VActor { Type = ActorType.VC, Id = d.ToString() }));
            if (!later)
            {
                Enter(ActorOf(channel, user), call);
            }
            var reply = new VIVChatReserveResponseEntry
            {
                ChannelId = channel.Id,
                ImmediatelyStartYn = Yn(!later),
                ReserveYn = Yn(later),
                StartTime = channel.StartTime,
                SuccessVcDeviceIdList = devices.Where(d => VcDevices.Any(v => v.Id == d)).Select(d => (long)d).ToList(),
                FailedVcDeviceIdList = devices.Where(d => VcDevices.All(v => v.Id != d)).Select(d => (long)d).ToList()
            };
            return Reply.Json(reply);
        }

        private IEnumerable<VChannel> ReservedOf(User user)
        {
            return channels.Where(c => c.Reserved && (c.OwnerId == user.Id || c.Actors.Any(a => a.Id == user.Id.ToString())));
        }

        // DeviceRegisterRequest: the owner cancels a reservation.
        private Reply ReserveCancel(Call call, User user)
        {
            VChannel channel = ReservedOf(user).FirstOrDefault(c => c.Id == call.B(22940));
            if (channel == null || channel.OwnerId != user.Id)
            {
                return Refuse(channel == null ? NoChannel : NotOwner);
            }
            channels.Remove(channel);
            return Reply.Json(new VIVChatReserveCancelResponseEntry());
        }

        // PingRequest: the user's reservations, of the room when one is named.
        private Reply ReserveStatusList(Call call, User user)
        {
            long room = RoomOf(call);
            return Reply.Json(new VIVChatReserveStatusListResponseEntry
            {
                ReserveStatusList = ReservedOf(user).Where(c => room == 0 || c.RoomId == room).Select(c => new ChannelReserveStatusEntry
                {
                    ChatroomId = c.RoomId,
                    ChannelId = c.Id,
                    OwnerUserId = c.OwnerId,
                    VchatStartMillisecond = c.StartTime,
                    AcAuthYn = Yn(c.Ac),
                    AlarmBeforeStartYn = c.AlarmBeforeStart,
                    AcCallYn = c.AcCall
                }).ToList()
            });
        }

        // TokenRefreshRequest: one reservation with its devices.
        private Reply ReserveStatus(Call call, User user)
        {
            VChannel channel = ReservedOf(user).FirstOrDefault(c => c.Id == call.B(22940));
            if (channel == null)
            {
                return Refuse(NoChannel);
            }
            return Reply.Json(new VIVChatReserveStatusResponseEntry
            {
                ChatroomId = channel.RoomId,
                ChannelId = channel.Id,
                OwnerUserId = channel.OwnerId,
                VchatStartMillisecond = channel.StartTime,
                AcAuthYn = Yn(channel.Ac),
                VcAuthYn = Yn(channel.Vc),
                AlarmBeforeStartYn = channel.AlarmBeforeStart,
                AcCallYn = channel.AcCall,
                Devices = channel.Actors.Where(a => a.Type == ActorType.VC).Select(a => new ReservedDeviceEntry { DeviceId = int.Parse(a.Id), ActorId = a.Id, EngDeviceName = VcDevices.First(d => d.Id.ToString() == a.Id).Name }).ToList()
            });
        }

        // ChatRoomCreateRequest: an audio (AC) channel for the room, the caller joined by phone;
        // only with the AC right.
        private Reply CreateAc(Call call, User user)
        {
            if (ChannelOf(call) != null || !Yes(call.B(22847)))
            {
                return Refuse(ChannelExists);
            }
            VChannel channel = NewChannel(user, RoomOf(call));
            channel.Ac = true;
            VActor actor = ActorOf(channel, user);
            Enter(actor, call);
            actor.Type = ActorType.KAC;
            actor.CallNumber = call.B(22864) ?? string.Empty;
            return Reply.Json(null);
        }

        // ChatRoomJoinRequest: the caller joins the room's audio channel by phone.
        private Reply JoinAc(Call call, User user)
        {
            VChannel channel = ChannelOf(call);
            if (channel == null || !channel.Ac)
            {
                return Refuse(NoChannel);
            }
            VActor actor = ActorOf(channel, user);
            Enter(actor, call);
            actor.Type = ActorType.KAC;
            actor.CallNumber = call.B(22864) ?? string.Empty;
            return Reply.Json(null);
        }

        // SessionStartRequest: the published area codes.
        private Reply AcPhoneCodeList(Call call, User user)
        {
            return Reply.Json(new VIVChatAcPhoneCodeListResponseEntry { PhoneCodeList = Board("accode").Select(c => new PhoneCodeSet { Fields = c }).ToList() });
        }

        // GreetingRequest: the meeting of the room named as target. A request with the option
        // (screen sharing) gets the return-code form with the meeting link, else the host link.
        private Reply EnterMeeting(Call call, User user)
        {
            string room = call.B(17204);
            if (string.IsNullOrEmpty(room))
            {
                return Refuse(NoChannel);
            }
            string link = "http://" + http.AddressOf(HttpFront.AppProxy) + "/meeting/" + room;
            if (call.B(22059) != null)
            {
                var reply = new RtnCodeResponse();
                reply.RtnCode.Code = "200";
                reply.RtnData.KnoxmeetingUrl = link + "?share=1";
                return Reply.Json(reply);
            }
            return Reply.Json(new HostEnterResponse { HostEnterUrl = link + "?host=" + user.Id });
        }

        // NamedPostRequest: the audio conference of the room; a video chat member hosts it,
        // anyone else gets the sign-up link.
        private Reply AudioConference(Call call, User user)
        {
            long room;
            if (!long.TryParse(call.B(17204), out room))
            {
                return Refuse(NoChannel);
            }
            string site = "http://" + http.AddressOf(HttpFront.AppProxy) + "/audio/";
            bool host = vchatMembers.Contains(user.Id);
            return Reply.Json(new ChatroomResultEntry
            {
                chatroomId = room,
                result = host ? S(35157) : S(35310),
                hostLink = host ? site + room + "?type=" + call.B(16477) : string.Empty,
                signupLink = host ? string.Empty : site + "signup?user=" + user.Id
            });
        }

        // DeviceRequest (directory): the link of the app kind asked for (8 conference, 16 the
        // remote connect client).
        private Reply AppLink(Call call)
        {
            string kind = call.Query.ContainsKey("device") ? call.Query["device"] : null;
            string app = kind == "8" ? "conference" : kind == "16" ? "connect" : null;
            if (app == null)
            {
                return Refuse(NoDevice);
            }
            return Reply.Json(new GldGetAppLinkResponseEntry { AppLinks = new[] { new AppLinkInfoEntry { PcLinkUrl = "http://" + http.AddressOf(HttpFront.AppProxy) + "/" + app } } });
        }
    }
}

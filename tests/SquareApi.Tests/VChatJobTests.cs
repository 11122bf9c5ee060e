namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using Xunit;
    using static LogonTests.StandIn;

    // Video chat through SquareApiManager.Instance after log-on against the stand-in server
    // (jobs 29-33): channels and their actors, conference-room devices and layouts, reservations,
    // audio calling, meetings and links. Each test works in a chat room of its own.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class VChatJobTests : IClassFixture<LogonTests.LoggedOn>
    {
        private const long Unknown = 999999;

        private readonly LogonTests.StandIn server;

        public VChatJobTests(LogonTests.LoggedOn server)
        {
            this.server = server;
        }

        private static long Self
        {
            get { return Api.SelfContact.UserID; }
        }

        // Creates a channel in the room for the user and an unknown one; returns the done event.
        private static CreateVChatV2ChannelDoneEventArgs Create(long room, bool ac = false)
        {
            CreateVChatV2ChannelDoneEventArgs done = null;
            CreateVChatV2ChannelDoneEventHandler handler = (sender, e) => done = e;
            Api.CreateVChatV2ChannelDone += handler;
            try
            {
                Api.CreateVChatV2Channel(room, ac, true, new[] { Self, Unknown }, false);
            }
            finally
            {
                Api.CreateVChatV2ChannelDone -= handler;
            }
            Assert.NotNull(done);
            return done;
        }

        private static VIVChatActorStatusListResponseEntry.Actor MyActor(long room, string channel)
        {
            GetVChatActorListDoneEventArgs list = null;
            GetVChatActorListDoneEventHandler handler = (sender, e) => list = e;
            Api.GetVChatV2ActorListDone += handler;
            try
            {
                Assert.True(Api.GetVChatV2ActorList(room, channel));
            }
            finally
            {
                Api.GetVChatV2ActorListDone -= handler;
            }
            Assert.Equal(room, list.ConferenceSqNo);
            return list.Entry.ActorList.Single(a => a.ActorId == Self.ToString());
        }

        [Fact]
        public void CreatedChannelIsFoundWithItsOwnerAndEndedOnlyOnce()
        {
            CreateVChatV2ChannelDoneEventArgs created = Create(2901, ac: true);

            string channel = created.Entry.response.ChannelId;
            Assert.Equal("2901", created.UserId);
            Assert.Equal(new[] { Self }, created.Entry.callList.success.userIdList);
            Assert.Equal(Unknown, created.Entry.callList.fail.Single().userId);
            string found;
            Assert.True(Api.IsChannelExist(2901, out found));
            Assert.Equal(channel, found);
            bool isAc, vcOnly, reserved;
            long owner;
            int myStatus;
            Assert.True(Api.IsChannelExist(2901, out found, out isAc, out owner, out vcOnly, out reserved, out myStatus));
            Assert.Equal(Self, owner);
            Assert.True(isAc);
            Assert.False(reserved);
            Assert.Equal(1, myStatus);
            Assert.False(Api.IsEnableInviteAC(2901));
            Assert.True(Api.IsJoinChannel(2901, channel));
            Assert.Equal(CheckvChatJoinStatus.WINDOWS_JOINED, Api.CheckJoinChannel(2901, channel));

            // A second channel for the room is refused with the server's code.
            CreateVChatV2ChannelFailedEventArgs failed = null;
            CreateVChatV2ChannelFailedEventHandler onFailed = (sender, e) => failed = e;
            Api.CreateVChatV2ChannelFailed += onFailed;
            try
            {
                Api.CreateVChatV2Channel(2901, false, true, new[] { Self }, false);
            }
            finally
            {
                Api.CreateVChatV2ChannelFailed -= onFailed;
            }
            Assert.Equal("VCHAT-CHANNEL-EXISTS", failed.ErrorCode);

            Assert.True(Api.VChatEndChannel(2901, channel));
            Assert.False(Api.IsChannelExist(2901, out found));
            VChatEndFailedEventArgs endFailed = null;
            VChatEndFailedEventHandler onEndFailed = (sender, e) => endFailed = e;
            Api.VChatEndFailed += onEndFailed;
            try
            {
                Assert.False(Api.VChatEndChannel(2901, channel));
            }
            finally
            {
                Api.VChatEndFailed -= onEndFailed;
            }
            Assert.Equal(2901, endFailed.ConferenceSqNo);
            Assert.Equal("VCHAT-NO-CHANNEL", endFailed.EndReason);
        }

        // The members of a room on line hear of its channel's cancel, reject and end over the chat
        // gateway (AlternativePush 90, acked with 91): VChatCancelRequested, VChatRejectRequested
        // and VChatEndRequested name the room and the channel.
        [Fact]
        public void ChannelCancelRejectAndEndAreSignalledToTheRoom()
        {
            long room = NewRoom(() => Api.StartMonologue(false));
            var cancels = new List<VChatCancelRequestedEventArgs>();
            var rejects = new List<VChatRejectRequestedEventArgs>();
            var ends = new List<VChatEndRequestedEventArgs>();
            VChatCancelRequestedEventHandler onCancel = (sender, e) => { lock (cancels) cancels.Add(e); };
            VChatRejectRequestedEventHandler onReject = (sender, e) => { lock (rejects) rejects.Add(e); };
            VChatEndRequestedEventHandler onEnd = (sender, e) => { lock (ends) ends.Add(e); };
            Api.VChatCancelRequested += onCancel;
            Api.VChatRejectRequested += onReject;
            Api.VChatEndRequested += onEnd;
            try
            {
                string cancelled = Create(room).Entry.response.ChannelId;
                Api.CancelCreateVChatChannel(room);
                Assert.True(Until(() => { lock (cancels) return cancels.Any(); }), "no VChatCancelRequested");
                string ended = Create(room).Entry.response.ChannelId;
                Api.RejectVChatWithMsg(room, ended, "busy now");
                Assert.True(Until(() => { lock (rejects) return rejects.Any(); }), "no VChatRejectRequested");
                Assert.True(Api.VChatEndChannel(room, ended));
                Assert.True(Until(() => { lock (ends) return ends.Any(); }), "no VChatEndRequested");

                Assert.Equal(room, cancels.Single().ChatroomId);
                Assert.Equal(cancelled, cancels.Single().ChannelId);
                Assert.Equal(new object[] { Self, room, ended, "busy now" }, new object[] { rejects[0].ActorSqNo, rejects[0].ConferenceSqNo, rejects[0].ActorOuId, rejects[0].ActorOuName });
                Assert.Equal(new object[] { room, ended, Self }, new object[] { ends[0].ChatroomId, ends[0].ChannelId, ends[0].UserId });
            }
            finally
            {
                Api.VChatCancelRequested -= onCancel;
                Api.VChatRejectRequested -= onReject;
                Api.VChatEndRequested -= onEnd;
            }
        }

        // Cancel, join, force-join and the two rejects set the user's status in the channel;
        // the owner's cancel of the creation removes it.
        [Fact]
        public void JoinCancelAndRejectChangeTheUsersStatus()
        {
            string channel = Create(2902).Entry.response.ChannelId;
            Assert.True(Api.IsEnableInviteAC(2902));

            Api.CancelJoinVChatChannel(2902, channel);
            Assert.False(Api.IsJoinChannel(2902, channel));
            Assert.Equal(CheckvChatJoinStatus.NOTJOINED, Api.CheckJoinChannel(2902, channel));

            var joins = new List<JoinVChatActorDoneEventArgs>();
            JoinVChatActorDoneEventHandler onJoin = (sender, e) => joins.Add(e);
            Api.JoinVChatActorDone += onJoin;
            try
            {
                Api.JoinVChatChannel(2902, channel, false, false);
                Assert.Equal(1, MyActor(2902, channel).Status);
                Api.RejectVChatWithMsg(2902, channel, "busy now");
                Assert.Equal(2, MyActor(2902, channel).Status);
                Assert.True(server.WaitFor("VChat reject " + channel + " by " + server.Login + ": busy now"));
                Api.AutoRejectVChat(2902, channel);
                Assert.Equal(3, MyActor(2902, channel).Status);
                Api.ForceJoinVChatChannel(2902, channel, false, true);
                Assert.Equal(1, MyActor(2902, channel).Status);
                Api.RejectVChat(2902, channel);
                Assert.Equal(2, MyActor(2902, channel).Status);
            }
            finally
            {
                Api.JoinVChatActorDone -= onJoin;
            }
            Assert.Equal(new[] { channel, channel }, joins.Select(j => j.Entry.ChannelId));
            Assert.Equal(new[] { false, true }, joins.Select(j => j.IsForced));

            JoinVChatActorFailedEventArgs failed = null;
            JoinVChatActorFailedEventHandler onFailed = (sender, e) => failed = e;
            Api.JoinVChatActorFailed += onFailed;
            try
            {
                Api.JoinVChatChannel(2902, "no-such-channel", false, false);
            }
            finally
            {
                Api.JoinVChatActorFailed -= onFailed;
            }
            Assert.Equal("VCHAT-NO-CHANNEL", failed.ErrorCode);

            Api.CancelCreateVChatChannel(2902);
            string found;
            Assert.False(Api.IsChannelExist(2902, out found));
        }

        // Users, phone numbers and devices are called into the channel; unknown ones fail. The
        // call list and the connected devices follow, and the owner can remove a device.
        [Fact]
        public void CalledActorsAreListedAndCanBeRemoved()
        {
            string channel = Create(2903).Entry.response.ChannelId;

            VChatCallDoneEventArgs acCall = null, vcCall = null;
            VChatCallDoneEventHandler onCall = (sender, e) => { if (acCall == null) acCall = e; else vcCall = e; };
            GetVcConnectListDoneEventArgs connected = null;
            GetVcConnectListDoneEventHandler onConnected = (sender, e) => connected = e;
            VChatCallListDoneEventArgs calls = null;
            VChatCallListDoneEventHandler onCalls = (sender, e) => calls = e;
            GetVChatActorListDoneEventArgs actors = null;
            GetVChatActorListDoneEventHandler onActors = (sender, e) => actors = e;
            VChatActorRemoveDoneEventArgs removed = null;
            VChatActorRemoveDoneEventHandler onRemoved = (sender, e) => removed = e;
            Api.VChatCallDone += onCall;
            Api.GetVcConnectListDone += onConnected;
            Api.GetVChatCallListDone += onCalls;
            Api.GetVChatActorListDone += onActors;
            Api.VChatActorRemoveDone += onRemoved;
            try
            {
                Assert.True(Api.VChatACCall(2903, channel, new[] { Self, Unknown }, new[] { "0101", "0102" }));
                Assert.True(Api.VChatVCCall(2903, channel, new[] { 101, 999 }));
                Assert.True(Api.VChatVcStatusUpdate(2903, channel, "101", "Y"));
                Assert.True(Api.GetVcConnectList(2903, channel));
                Assert.True(Api.GetVChatCallList(2903, new[] { Self, Unknown }));
                Assert.True(Api.GetVChatActorList(2903));
                Assert.True(Api.VChatActorRemove(2903, channel, ActorType.VC, string.Empty, "101", 1));
                Assert.False(Api.VChatActorRemove(2903, channel, ActorType.VC, string.Empty, "101", 1));
            }
            finally
            {
                Api.VChatCallDone -= onCall;
                Api.GetVcConnectListDone -= onConnected;
                Api.GetVChatCallListDone -= onCalls;
                Api.GetVChatActorListDone -= onActors;
                Api.VChatActorRemoveDone -= onRemoved;
            }
            Assert.Equal(new[] { Self }, acCall.Entry.success.userIdList);
            Assert.Equal(Unknown, acCall.Entry.fail.Single().userId);
            Assert.Equal(new[] { 101 }, vcCall.Entry.success.vcDeviceIdList);
            Assert.Equal(999, vcCall.Entry.fail.Single().vcDeviceId);
            Assert.Equal(2903, connected.SenderRequestId);
            Assert.Equal(1, connected.Entry.Devices.Single(d => d.DeviceId == "101").Status);
            Assert.Equal(new List<long> { Self }, calls.ConferenceSqNos);
            Assert.Equal(channel, actors.Entry.ChannelId);
            Assert.Equal(new[] { Self.ToString(), "ac:0101", "ac:0102", "101" }, actors.Entry.ActorList.Select(a => a.ActorId));
            Assert.Equal(2903, removed.ConferenceSqNo);
        }

        [Fact]
        public void ActorListOfAnUnknownChannelFailsWithTheServersCode()
        {
            GetVChatV2ActorListFailedEventArgs failed = null;
            GetVChatV2ActorListFailedEventHandler handler = (sender, e) => failed = e;
            Api.GetVChatV2ActorListFailed += handler;
            try
            {
                Assert.False(Api.GetVChatV2ActorList(2904, "no-such-channel"));
            }
            finally
            {
                Api.GetVChatV2ActorListFailed -= handler;
            }
            Assert.Equal(2904, failed.ConferenceSqNo);
            Assert.Equal("VCHAT-NO-CHANNEL", failed.Code);
        }

        // The rights land in the policy store; the sign-up makes the user a member, who then
        // hosts the room's audio conference instead of being sent to the sign-up page.
        [Fact]
        public void SignUpMakesTheUserAMemberWhoHostsAudioConferences()
        {
            var policies = new[] { FeaturePolicyCode.VChatCreateAuth, FeaturePolicyCode.VChatSignUpUrl, FeaturePolicyCode.VChatPolicyUrl };
            var saved = policies.Select(p => PolicyStore.FeaturePolicy[p]).ToList();
            var auths = new List<GetVChatAuthDoneEventArgs>();
            GetVChatAuthDoneEventHandler onAuth = (sender, e) => auths.Add(e);
            var audio = new List<RequestACDoneEventHandlerArgs>();
            var signal = new SemaphoreSlim(0);
            RequestACEventHandler onAudio = (sender, e) => { audio.Add(e); signal.Release(); };
            Api.GetVChatAuthDone += onAuth;
            Api.RequestACDone += onAudio;
            try
            {
                Assert.True(Api.GetVChatAuth());
                Assert.Equal("AV", PolicyStore.FeaturePolicy[FeaturePolicyCode.VChatCreateAuth]);
                Api.CreateAudioConference("2905", "IM");
                Assert.True(signal.Wait(Wait));

                Assert.True(Api.VChatRequestSignUp());
                Assert.True(Api.GetVChatAuth());
                Assert.Equal("AVC", PolicyStore.FeaturePolicy[FeaturePolicyCode.VChatCreateAuth]);
                Assert.DoesNotContain("#{lang}", PolicyStore.FeaturePolicy[FeaturePolicyCode.VChatPolicyUrl]);
                Api.CreateAudioConference("2905", "IM");
                Assert.True(signal.Wait(Wait));
            }
            finally
            {
                Api.GetVChatAuthDone -= onAuth;
                Api.RequestACDone -= onAudio;
                for (int i = 0; i < policies.Length; i++)
                {
                    PolicyStore.SavePolicy(policies[i], saved[i]);
                }
            }
            Assert.Equal(new[] { false, true }, auths.Select(a => a.Entry.Membership));
            Assert.Equal(new[] { false, true }, audio.Select(a => a.Approve));
            Assert.Contains("signup", audio[0].RoomId);
            Assert.Contains("/2905?type=IM", audio[1].RoomId);
        }

        [Fact]
        public void SpeechToTextChangeIsReportedForKnownChannelsOnly()
        {
            string channel = Create(2906).Entry.response.ChannelId;
            var changes = new List<VChatSTTStatusChangeDoneEventHandlerArgs>();
            VChatSTTStatusChangeDoneEventHandler handler = (sender, e) => changes.Add(e);
            Api.VChatSTTChange += handler;
            try
            {
                Assert.True(Api.requestChangeSttStatus(2906, channel, true));
                Assert.False(Api.requestChangeSttStatus(2906, "no-such-channel", true));
            }
            finally
            {
                Api.VChatSTTChange -= handler;
            }
            Assert.Equal(new[] { true, false }, changes.Select(c => c.IsSuccess));
            Assert.All(changes, c => Assert.Equal(2906, c.SenderRequestId));
        }

        // The device tree goes company, depth, devices; the search matches names and sends
        // nothing for an empty keyword; favourites are kept per user.
        [Fact]
        public void DeviceTreeSearchAndFavorites()
        {
            var trees = new List<VIVChatVcTreeResponseEntry>();
            GetVChatVcTreeDoneEventHandler onTree = (sender, e) => trees.Add(e.Entry);
            VIVChatVcFavoriteListResponseEntry favorites = null;
            GetVChatVcFavoriteListDoneEventHandler onFavorites = (sender, e) => favorites = e.Entry;
            Api.GetVChatVcTreeDone += onTree;
            Api.GetVChatVcFavoriteListDone += onFavorites;
            try
            {
                Assert.True(Api.GetVChatVcTree(2907, string.Empty, string.Empty, string.Empty, "1"));
                Assert.True(Api.GetVChatVcTree(2907, string.Empty, trees[0].CompanyList.Single().CompanyCode, string.Empty, "1"));
                Assert.True(Api.GetVChatVcTree(2907, string.Empty, trees[0].CompanyList.Single().CompanyCode, trees[1].DepthList.First().DepthCode, "1"));

                Assert.True(Api.VChatVcFavoriteAdd(101));
                Assert.True(Api.VChatVcFavoriteAdd(201));
                Assert.False(Api.VChatVcFavoriteAdd(999));
                Assert.True(Api.VChatVcFavoriteRemove(101));
                Assert.True(Api.GetVcFavoriteList(2907, string.Empty, "1"));
            }
            finally
            {
                Api.GetVChatVcTreeDone -= onTree;
                Api.GetVChatVcFavoriteListDone -= onFavorites;
            }
            Assert.Equal(2, trees[1].DepthList.Count());
            Assert.Equal(new[] { 101, 102 }, trees[2].DeviceList.Select(d => d.DeviceId));
            Assert.Equal(new[] { "201" }, favorites.Devices.Select(d => d.DeviceId));

            Assert.Equal(3, Api.VChatVcSearch("room", string.Empty, "1").SearchResultList.Count);
            Assert.Equal("101", Api.VChatVcSearch("board", string.Empty, "1").SearchResultList.Single().DeviceId);
            Assert.Empty(Api.VChatVcSearch(string.Empty, string.Empty, "1").SearchResultList);
        }

        [Fact]
        public void LayoutsForAllDevicesAndForOneDevice()
        {
            string channel = Create(2908).Entry.response.ChannelId;
            VIVChatVcLayoutListResponseEntry list = null;
            VIVChatVcLayoutListEventHandler handler = (sender, e) => list = e.Entry;
            Api.VChatVcLayoutListDone += handler;
            try
            {
                Assert.True(Api.VChatVcLayoutChangeAll(2908, channel, "L2", new[] { new PainInfo { index = "0", type = "speaker" }, new PainInfo { index = "1", type = "grid" } }));
                Assert.True(Api.VChatVcLayoutList(2908, channel));
            }
            finally
            {
                Api.VChatVcLayoutListDone -= handler;
            }
            Assert.Equal("L2", list.deviceLayoutId);
            Assert.Equal(new[] { "0:speaker", "1:grid" }, list.paneList.Select(p => p.index + ":" + p.type));

            string type;
            Assert.True(Api.VChatVcLayoutChange(2908, channel, "101", "grid"));
            Assert.True(Api.VChatVcLayout(2908, channel, "101", out type));
            Assert.Equal("grid", type);
            Assert.True(Api.VChatVcLayoutRemove(2908, channel, "101"));
            Assert.True(Api.VChatVcLayout(2908, channel, "101", out type));
            Assert.Equal(string.Empty, type);
            Assert.False(Api.VChatVcLayoutRemove(2908, channel, "101"));
        }

        // A reservation in the future is listed and can be changed to start now or cancelled; one
        // without a start time starts at once.
        [Fact]
        public void ReservationsAreListedUpdatedAndCancelled()
        {
            string later = (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 3600000).ToString();
            VChatReserveDoneEventArgs now = null;
            VChatReserveDoneEventHandler onNow = (sender, e) => now = e;
            var lists = new List<VIVChatReserveStatusListResponseEntry>();
            GetVChatReserveStatusListDoneEventHandler onList = (sender, e) => lists.Add(e.Entry);
            VIVChatReserveStatusResponseEntry status = null;
            GetVChatReserveStatusDoneEventHandler onStatus = (sender, e) => status = e.Entry;
            VChatReserveUpdateDoneEventArgs updated = null;
            VChatReserveUpdateDoneEventHandler onUpdated = (sender, e) => updated = e;
            VChatReserveUpdateFailEventArgs updateFailed = null;
            VChatReserveUpdateFailedEventHandler onUpdateFailed = (sender, e) => updateFailed = e;
            VChatReserveCancelDoneEventArgs cancelled = null;
            VChatReserveCancelDoneEventHandler onCancelled = (sender, e) => cancelled = e;
            Api.VChatReserveDone += onNow;
            Api.GetVChatReserveStatusListDone += onList;
            Api.GetVChatReserveStatusDone += onStatus;
            Api.VChatReserveUpdateDone += onUpdated;
            Api.VChatReserveUpdateFailed += onUpdateFailed;
            Api.VChatReserveCancelDone += onCancelled;
            string first;
            try
            {
                Assert.True(Api.VChatReserve(2909, new[] { 101, 102 }, later, true, false));
                Assert.True(Api.VChatReserve(2909, new[] { 201 }, later, false, false));
                Assert.Null(now);
                Assert.True(Api.GetVChatReserveStatusList(2909));
                first = lists[0].ReserveStatusList.First().ChannelId;
                string second = lists[0].ReserveStatusList.Last().ChannelId;
                Assert.True(Api.GetVChatReserveStatus(first));

                Assert.True(Api.VChatReserveUpdate(2909, first, new[] { 101 }, string.Empty, false, false, "7"));
                Assert.False(Api.VChatReserveUpdate(2909, "no-such-channel", new[] { 101 }, later, false, false, "7"));
                Assert.True(Api.VChatReserveCancel(2909, second));
                Assert.False(Api.VChatReserveCancel(2909, second));
                Assert.True(Api.GetVChatReserveStatusList(2909));

                Assert.True(Api.VChatReserve(2910, new[] { 101 }, string.Empty, false, false));
            }
            finally
            {
                Api.VChatReserveDone -= onNow;
                Api.GetVChatReserveStatusListDone -= onList;
                Api.GetVChatReserveStatusDone -= onStatus;
                Api.VChatReserveUpdateDone -= onUpdated;
                Api.VChatReserveUpdateFailed -= onUpdateFailed;
                Api.VChatReserveCancelDone -= onCancelled;
            }
            Assert.Equal(2, lists[0].ReserveStatusList.Count());
            Assert.Equal(new[] { "Y", "N" }, lists[0].ReserveStatusList.Select(r => r.AlarmBeforeStartYn));
            Assert.Equal(first, status.ChannelId);
            Assert.Equal(long.Parse(later), status.VchatStartMillisecond);
            Assert.Equal(2909, updated.SenderRequestId);
            Assert.Equal(7, updated.OrgVcId);
            Assert.Equal("N", updated.Entry.ReserveYn);
            Assert.Equal("VCHAT-NO-CHANNEL", updateFailed.ResultMessage);
            Assert.Equal(2909, cancelled.SenderRequestId);
            Assert.Empty(lists[1].ReserveStatusList);
            Assert.Equal(2910, now.SenderRequestId);
            Assert.Equal("Y", now.Entry.ImmediatelyStartYn);
            string found;
            Assert.True(Api.IsChannelExist(2910, out found));
            Assert.Equal(now.Entry.ChannelId, found);
        }

        // Audio calling: creating needs the AC right, a second one for the room is refused, and
        // joining goes to the secondary event; the published area codes are fetched once and
        // cached.
        [Fact]
        public void AudioCallIsCreatedOnceAndJoinedAndAreaCodesAreCached()
        {
            string saved = PolicyStore.FeaturePolicy[FeaturePolicyCode.VChatCreateAuth];
            var created = new List<VChatAcCreateJoinDoneEventArgs>();
            VChatAcCreateJoinDoneEventHandler onCreated = (sender, e) => created.Add(e);
            VChatAcCreateJoinDoneEventArgs joined = null;
            VChatAcCreateJoinDoneEventHandler onJoined = (sender, e) => joined = e;
            Api.VChatAcCreateDone += onCreated;
            Api.VChatAcJoinDone += onJoined;
            try
            {
                PolicyStore.SavePolicy(FeaturePolicyCode.VChatCreateAuth, "A");
                Api.CreateAc(2911, "0101");
                Api.CreateAc(2911, "0101");
                string channel;
                bool isAc, vcOnly, reserved;
                long owner;
                Assert.True(Api.IsChannelExist(2911, out channel, out isAc, out owner, out vcOnly, out reserved));
                Assert.True(isAc);
                Api.JoinAc(2911, channel, "0102");
            }
            finally
            {
                Api.VChatAcCreateDone -= onCreated;
                Api.VChatAcJoinDone -= onJoined;
                PolicyStore.SavePolicy(FeaturePolicyCode.VChatCreateAuth, saved);
            }
            Assert.Equal(new[] { true, false }, created.Select(c => c.IsSuccess));
            Assert.Equal("VCHAT-CHANNEL-EXISTS", created[1].ResultMessage);
            Assert.Equal(2911, joined.SenderRequestId);
            Assert.True(joined.IsSuccess);

            server.Publish("accode", new { code = "82" });
            server.Publish("accode", new { code = "44" });
            ACCodeListStore.CodeList = new List<PhoneCodeSet>();
            try
            {
                List<PhoneCodeSet> codes = Api.GetACCodeList();
                Assert.Equal(new[] { "82", "44" }, codes.Select(c => (string)c.Fields["code"]));
                Assert.Same(codes, Api.GetACCodeList());
            }
            finally
            {
                ACCodeListStore.CodeList = new List<PhoneCodeSet>();
            }
        }

        // Screen sharing gets the meeting link of the return-code reply, a web conference the host
        // link; the directory hands out the conference and connect links.
        [Fact]
        public void ConferencesAndLinks()
        {
            var links = new List<CreateWCDoneEventHandlerArgs>();
            var signal = new SemaphoreSlim(0);
            CreateWCEventHandler handler = (sender, e) => { links.Add(e); signal.Release(); };
            Api.CreateWCDone += handler;
            try
            {
                Api.CreateScreenShare("2912");
                Assert.True(signal.Wait(Wait));
                Api.CreateWebConference("2912");
                Assert.True(signal.Wait(Wait));
            }
            finally
            {
                Api.CreateWCDone -= handler;
            }
            Assert.EndsWith("/meeting/2912?share=1", links[0].RoomId);
            Assert.EndsWith("/meeting/2912?host=" + Self, links[1].RoomId);

            Assert.EndsWith("/conference", Api.GetConferenceAddress());
            Assert.EndsWith("/connect", Api.GetSelvinixConnectAddress());
            Assert.StartsWith("https://audio.example/a?authkey=", Api.GetAudioConferenceURL("https://audio.example/a"));
        }

        // A room the client was told of by ChatroomAdded after start.
        private static long NewRoom(Action start)
        {
            var added = new List<ISession>();
            ChatroomEventHandler onAdded = (sender, e) => { lock (added) added.Add(e.Session); };
            Api.ChatroomAdded += onAdded;
            try
            {
                start();
                Assert.True(Until(() => { lock (added) return added.Any(); }), "no room");
            }
            finally
            {
                Api.ChatroomAdded -= onAdded;
            }
            return ((evlaVo.Messenger.SquareApi.Entity.Session)added[0]).ChatroomID;
        }

        // A 1:1 room with a new user, in which that user opens a channel calling this one (the
        // stand-in's "vchat" command); returns the room and the channel.
        private long PeerOpens(out string channel)
        {
            string peer = "peer" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@corp.example";
            server.Command("user " + peer + ":pw:Peer", "Added user " + peer);
            long room = NewRoom(() => Api.StartImSession(peer, false));
            server.Command("vchat " + server.Login + " " + room, "VChat " + server.Login + " " + room + ": vc");
            Assert.True(Api.IsChannelExist(room, out channel));
            return room;
        }

        // VCHATSTART rings (VChatStartRequested) only when another member opened the channel and
        // the user has not joined it: the user's own channel in the same room raises nothing.
        [Fact]
        public void ChannelOfAnotherMemberRaisesVChatStartRequested()
        {
            var starts = new List<VChatStartRequestedEventArgs>();
            VChatStartRequestedEventHandler handler = (sender, e) => { lock (starts) starts.Add(e); };
            Api.VChatStartRequested += handler;
            long room;
            string channel;
            try
            {
                long own = NewRoom(() => Api.StartMonologue(false));
                Create(own);
                room = PeerOpens(out channel);
                Assert.True(Until(() => { lock (starts) return starts.Any(); }), "no VChatStartRequested");
            }
            finally
            {
                Api.VChatStartRequested -= handler;
            }
            VChatStartRequestedEventArgs start = starts.Single();
            Assert.NotEqual(Self, start.UserId);
            Assert.Equal(new object[] { room, channel, false }, new object[] { start.ChatroomId, start.ChannelId, start.IsReserved });
        }

        // Switching channel (ForceJoinVChatChannel) takes the user out of the channel it was in,
        // whose room hears VCHATCHANGE naming the room switched to: its session raises VChatChange
        // and the manager VChatChangeRequested.
        [Fact]
        public void ChannelSwitchIsSignalledToTheRoomLeft()
        {
            long left = NewRoom(() => Api.StartMonologue(false));
            string own = Create(left).Entry.response.ChannelId;
            string channel;
            long room = PeerOpens(out channel);
            ISession leftSession = ChatroomStore.FindSession(left);
            var changes = new List<VChatChangeEventArgs>();
            var requested = new List<VChatChangeRequestedEventArgs>();
            VChatChangeEventHandler onChange = (sender, e) => { lock (changes) changes.Add(e); };
            VChatChangeRequestedEventHandler onRequested = (sender, e) => { lock (requested) requested.Add(e); };
            leftSession.VChatChange += onChange;
            Api.VChatChangeRequested += onRequested;
            try
            {
                Api.ForceJoinVChatChannel(room, channel, false);
                Assert.True(Until(() => { lock (requested) lock (changes) return requested.Any(r => r.ActorOuId == own) && changes.Any(); }), "no VChatChange");
            }
            finally
            {
                leftSession.VChatChange -= onChange;
                Api.VChatChangeRequested -= onRequested;
            }
            Assert.Equal(new object[] { room, left, Self, own }, new object[] { changes[0].ChatroomId, changes[0].PrevChatroomId, changes[0].SenderId, changes[0].ChannelId });
            // The user left the channels of other tests too.
            VChatChangeRequestedEventArgs change = requested.First(r => r.ActorOuId == own);
            Assert.Equal(new[] { room, left }, new[] { change.NewConferenceSqNo, change.PrevConferenceSqNo });
            Assert.Equal(0, MyActor(left, own).Status);
            Assert.Equal(1, MyActor(room, channel).Status);
        }

        // A call never answered times out at the server (its "timeout" command): the room hears
        // VCHATTIMEOUT naming the user (VChatTimeoutRequested), who is no longer called, so a
        // second timeout is refused.
        [Fact]
        public void UnansweredCallTimesOut()
        {
            string channel;
            long room = PeerOpens(out channel);
            var timeouts = new List<VChatTimeoutRequestedEventArgs>();
            VChatTimeoutRequestedEventHandler handler = (sender, e) => { lock (timeouts) timeouts.Add(e); };
            Api.VChatTimeoutRequested += handler;
            try
            {
                server.Command("timeout " + server.Login + " " + room, "Timeout " + server.Login + " " + room + ": ");
                Assert.True(Until(() => { lock (timeouts) return timeouts.Any(); }), "no VChatTimeoutRequested");
            }
            finally
            {
                Api.VChatTimeoutRequested -= handler;
            }
            Assert.Equal(new object[] { Self, room, channel }, new object[] { timeouts[0].ActorSqNo, timeouts[0].ConferenceSqNo, timeouts[0].ActorOuId });
            server.Command("timeout " + server.Login + " " + room, "Timeout " + server.Login + " " + room + ": refused");
        }
    }
}

/*
 * Defines request handlers on ApiRequestBase and two BatchRequest payloads for voice-chat calls.
 * Each handler's constructor sets Mode and a Request object. Its overrides then turn a response or
 * an error result code into events on the SquareApiManager singleton, or, for ActorStatusMapper,
 * into properties the caller reads afterwards. Each HandleErrorBody override sets isCompleted to
 * true and returns false. The two payload classes only fill pathSuffix and the body dictionary,
 * with keys read from StringResources.
 */
using evlaVo.Messenger.Utility.Helper.Pattern;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using PlaceholderEntry1 = Presence2.PlaceholderJsonEntry;

namespace Presence2
{
    /// <summary>
    /// Sends a reserve update for an existing chat and reports it through the
    /// RaiseVChatReserveUpdate events, always passing groupId and deviceId back so listeners can
    /// tell which call finished.
    /// </summary>
    internal class ReserveUpdateHandler : ApiRequestBase<MediaSendRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveUpdateResponseEntry>
    {
        /// <summary>
        /// Empty until the constructor runs; only read back when a failure event is raised.
        /// </summary>
        string deviceId =
            string.Empty;

        long groupId;
        long vchatId;

        internal ReserveUpdateHandler(long groupId, string deviceId, IEnumerable<int> vcAppTypeList, string channelName, bool isReserved, bool isAcVchat, string vchatId)
        {
            Mode = RequestKind.VIVReserve;
            this.groupId = groupId;
            this.deviceId = deviceId;

            // A null or empty vchatId becomes 0, and "12345" becomes 12345; long.Parse throws on
            // non-numeric or out-of-range text, so callers must pass digits or nothing.
            this.vchatId = (!string.IsNullOrEmpty(vchatId)) ? long.Parse(vchatId) : 0;

            var enableInviteAc = evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableInviteAC ? "Y" : "N";
            var enableInviteVc = evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableInviteVC ? "Y" : "N";
            // The request carries one more than the policy maximum, e.g. a policy value of 8 is
            // sent as 9.
            var maximumCount = evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.MaximumVChatMemberCount + 1;
            var reserveYn = isReserved ? "Y" : "N";
            // "Y" needs both the caller's isAcVchat and the EnableInviteAC policy; with isAcVchat
            // true but the policy off, "N" is sent.
            var acVchatYn = isAcVchat && evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableInviteAC ? "Y" : "N";

            Request = 
                new MediaSendRequest(
                    groupId, 
                    deviceId, 
                    enableInviteAc,
                    enableInviteVc,
                    maximumCount,
                    vcAppTypeList,
                    channelName,
                    reserveYn,
                    acVchatYn);
        }

        /// <summary>
        /// Error path: the failure event gets groupId as text, the device id, the result code
        /// upper-cased and an empty failed-device list. That empty list tells listeners the whole
        /// call failed rather than individual devices.
        /// </summary>
        protected override bool HandleErrorBody(string resultCode, out bool isCompleted)
        {
            SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance
                .RaiseVChatReserveUpdateFailed(
                    groupId.ToString(),
                    deviceId,
                    resultCode.ToUpperInvariant(),
                    new List<long>());

            isCompleted = true;

            return false;
        }

        /// <summary>
        /// A null response raises no event. ReserveYn of "n" raises the done event and stops.
        /// Otherwise a non-empty FailedVcDeviceIdList raises the failure event with an empty result
        /// code. Every path, including no event at all, ends in base.OnResult.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveUpdateResponseEntry responseEntry)
        {
            if (responseEntry != null)
            {
                // ToLower makes "N" and "n" both select the done branch.
                if (responseEntry.ReserveYn.ToLower().Equals("n"))
                {
                    // 실시간
                    SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseVChatReserveUpdateDone(groupId, vchatId, responseEntry);
                    return base.OnResult(responseEntry);
                }
            }

            // Only reached when ReserveYn is not "n", so failed devices are never reported for a
            // response whose ReserveYn is "n".
            if (responseEntry != null)
            {
                if (responseEntry.FailedVcDeviceIdList.Count() > 0)
                {
                    // The ids are copied into a new List<long> because the failure event takes a
                    // list, not the response's sequence.
                    var failedIds = new List<long>();

                    foreach (var failedId in responseEntry.FailedVcDeviceIdList)
                        failedIds.Add(failedId);

                    SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance
                        .RaiseVChatReserveUpdateFailed(
                            groupId.ToString(),
                            deviceId,
                            string.Empty,
                            failedIds);

                    return base.OnResult(responseEntry);
                }
            }

            return base.OnResult(responseEntry);
        }
    }

    /// <summary>
    /// Same flow as ReserveUpdateHandler, but for a new reservation: no device id or chat id is
    /// sent or reported, and the RaiseVChatReserve events are used instead of the update ones.
    /// </summary>
    internal class ReserveHandler : ApiRequestBase<MediaUploadRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveResponseEntry>
    {
        long groupId;

        /// <summary>
        /// The flag and count derivation matches ReserveUpdateHandler's constructor, so a policy
        /// change affects both requests alike.
        /// </summary>
        internal ReserveHandler(long groupId, IEnumerable<int> vcAppTypeList, string channelName, bool isReserved, bool isAcVchat)
        {
            Mode = RequestKind.VIVReserveImmediately;
            this.groupId = groupId;

            var enableInviteAc = evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableInviteAC ? "Y" : "N";
            var enableInviteVc = evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableInviteVC ? "Y" : "N";
            var maximumCount = evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.MaximumVChatMemberCount + 1;
            var reserveYn = isReserved ? "Y" : "N";
            var acVchatYn = isAcVchat && evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.EnableInviteAC ? "Y" : "N";
            
            Request =
                new MediaUploadRequest(
                    groupId,
                    enableInviteAc,
                    enableInviteVc,
                    maximumCount,
                    vcAppTypeList,
                    channelName,
                    reserveYn,
                    acVchatYn);
        }
        /// <summary>
        /// The failure event carries groupId as text, the upper-cased code and an empty device
        /// list, with no device id.
        /// </summary>
        protected override bool HandleErrorBody(string resultCode, out bool isCompleted)
        {
            SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance
                .RaiseVChatReserveFailed(
                    groupId.ToString(),
                    resultCode.ToUpperInvariant(),
                    new List<long>());

            isCompleted = true;

            return false;
        }

        /// <summary>
        /// Branch order matches ReserveUpdateHandler.OnResult. The done branch has priority, and
        /// the failed-device branch uses an empty result code to separate partial failure from the
        /// error path.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveResponseEntry responseEntry)
        {
            if (responseEntry != null)
            {
                if (responseEntry.ReserveYn.ToLower().Equals("n"))
                {
                    // 실시간
                    SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseVChatReserveDone(groupId, responseEntry);
                    return base.OnResult(responseEntry);
                }
            }

            if (responseEntry != null)
            {
                if (responseEntry.FailedVcDeviceIdList.Count() > 0)
                {
                    var failedIds = new List<long>();

                    foreach (var failedId in responseEntry.FailedVcDeviceIdList)
                        failedIds.Add(failedId);

                    SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance
                        .RaiseVChatReserveFailed(
                            groupId.ToString(),
                            string.Empty,
                            failedIds);
                    
                    return base.OnResult(responseEntry);
                }
            }

            return base.OnResult(responseEntry);
        }
    }

    /// <summary>
    /// The error path only logs the result code. OnResult ignores the entry and returns true
    /// without calling base.OnResult, so no event is raised either way.
    /// </summary>
    internal class VcLogHandler : ApiRequestBase<LanguageSettingRequest, PlaceholderEntry1>
    {
        internal VcLogHandler()
        {
            Mode = RequestKind.VIVGetAvailableVChat;
            Request = new LanguageSettingRequest();
        }

        protected override bool HandleErrorBody(string resultCode, out bool isCompleted)
        {
            evlaVo.Messenger.Utility.Log.AppLog.VChatInfo("GetAvailableVChatApi ResultCode fail:" + resultCode);
            isCompleted = true;
            return false;
        }

        protected override bool OnResult(PlaceholderEntry1 responseEntry)
        {
            return true;
        }
    }

    /// <summary>
    /// Holds the parsed channel state in properties with private setters. Nothing is raised, so the
    /// caller must read them after the request completes. Until OnResult succeeds they keep their
    /// defaults: 0, null and false.
    /// </summary>
    internal class ActorStatusMapper : ApiRequestBase<ChatInfoRequest, ChannelActorStatusEntry>
    {
        long ownerId;
        public long OwnerId
        {
            get { return ownerId; }
            private set { ownerId = value; }
        }

        string channelId;
        public string ChannelId
        {
            get { return channelId; }
            private set { channelId = value; }
        }

        bool isAc;
        public bool IsAc
        {
            get { return isAc; }
            private set { isAc = value; }
        }

        bool isEnableInviteAc;
        public bool IsEnableInviteAC
        {
            get { return isEnableInviteAc; }
            private set { isEnableInviteAc = value; }
        }

        bool isOnlyVcConnected;
        public bool IsOnlyVCConnected
        {
            get { return isOnlyVcConnected; }
            private set { isOnlyVcConnected = value; }
        }

        bool isReserved;
        public bool IsReserved
        {
            get { return isReserved; }
            private set { isReserved = value; }
        }

        int myStatus;
        public int MyStatus
        {
            get { return myStatus; }
            private set { myStatus = value; }
        }

        /// <summary>
        /// groupId is only passed into the request; it is not stored on the mapper.
        /// </summary>
        internal ActorStatusMapper(long groupId)
        {
            Mode = RequestKind.VIVJoin;
            Request = new ChatInfoRequest(groupId);
        }

        /// <summary>
        /// A null entry returns false and leaves every property unchanged.
        /// </summary>
        protected override bool OnResult(ChannelActorStatusEntry responseEntry)
        {
            if (responseEntry == null)
                return false;

            OwnerId = responseEntry.OwnerUserId;
            ChannelId = responseEntry.ChannelInfo.ChannelId;
            // This match is exact, so "y" counts as not reserved, unlike the lower-casing used by
            // the reserve handlers.
            IsReserved = responseEntry.ChannelInfo.ReserveYn.Equals("Y") ? true : false;
            // Both flags test the same ChannelType string, so at most one of IsAc and
            // IsEnableInviteAC is true.
            IsAc = responseEntry.ChannelType.Equals("2");
            IsEnableInviteAC = responseEntry.ChannelType.Equals("4") ? true : false;

            // True only if at least one actor has Status 1 and every such actor is of type VC. The
            // loop breaks at the first non-VC actor. Example: two VC actors with status 1 give
            // true, while a VC plus another type gives false. Actors with a null Status never
            // match 1, and none matching leaves false.
            IsOnlyVCConnected = false;
            foreach (var actor in responseEntry.ActorInfo.ActorList.Where(x => x.Status == 1).ToList())
            {
                if (actor.ActorType != evlaVo.Messenger.SquareApi.Enumeration.ActorType.VC)
                {
                    IsOnlyVCConnected = false;
                    break;
                }

                IsOnlyVCConnected = true;
            }

            // The own user id is compared as text with ActorId. If no actor matches, or its Status
            // is null, MyStatus keeps its earlier value.
            var deviceId = SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.SelfContact.UserID.ToString();
            var me = responseEntry.ActorInfo.ActorList.Where(x => x.ActorId == deviceId).FirstOrDefault();
            if (me != null)
            {
                if (me.Status.HasValue)
                    MyStatus = me.Status.Value;
            }

            return true;
        }
    }

    /// <summary>
    /// Fetches the actor status list for a channel, reading the response body itself, and reports
    /// it through RaiseActorListDoneAlternate or RaiseActorListV2Failed.
    /// </summary>
    internal class ActorStatusHandler : ApiRequestBase<ChatMessageRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatActorStatusListResponseEntry>
    {
        long groupId;

        internal ActorStatusHandler(long groupId, string channelId)
        {
            Mode = RequestKind.GetVchatActorStatusList;
            Request = new ChatMessageRequest(groupId, channelId);
            this.groupId = groupId;
        }

        /// <summary>
        /// Reads the whole body into one string before deserializing. NullValueHandling.Ignore
        /// keeps JSON nulls from overwriting the entry's default property values. A null result
        /// from JsonConvert reaches OnResult, which returns false.
        /// </summary>
        protected override evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatActorStatusListResponseEntry DeserializeResponse(HttpWebResponse webResponse)
        {
            evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatActorStatusListResponseEntry responseEntry = null;
            // Disposing the response stream here closes the body after reading, so it cannot be
            // read a second time.
            using (var responseStream = webResponse.GetResponseStream())
            {
                StreamReader sr = null;
                var responseString = string.Empty;
                sr = new StreamReader(responseStream);
                responseString = sr.ReadToEnd();

                var jsonString = responseString;
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                responseEntry =
                JsonConvert
                    .DeserializeObject
                    <evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatActorStatusListResponseEntry>
                    (jsonString, settings);
            }
            return responseEntry;
        }

        /// <summary>
        /// Unlike the reserve handlers, groupId is passed as a long and no list is sent.
        /// </summary>
        protected override bool HandleErrorBody(string resultCode, out bool isCompleted)
        {
            SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance
                .RaiseActorListV2Failed(
                    groupId,
                    resultCode.ToUpperInvariant());
            
            isCompleted = true;

            return false;
        }

        /// <summary>
        /// A null entry returns false with no event, so listeners hear nothing in that case.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatActorStatusListResponseEntry responseEntry)
        {
            if (responseEntry == null)
                return false;

            SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseActorListDoneAlternate(groupId, responseEntry);
            return true;
        }
    }

    /// <summary>
    /// Fetches the connected-device list for a channel. Errors complete silently with no event.
    /// OnResult raises the done event even for a null entry, then defers to base.OnResult.
    /// </summary>
    internal class VcConnectHandler : ApiRequestBase<ChatSettingRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatVcConnectListResponseEntry>
    {
        long groupId;

        internal VcConnectHandler(long groupId, string channelId)
        {
            Mode = RequestKind.GetVchatVcConnectList;
            Request = new ChatSettingRequest(groupId, channelId);
            this.groupId = groupId;
        }

        protected override bool HandleErrorBody(string resultCode, out bool isCompleted)
        {
            isCompleted = true;
            return false;
        }

        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatVcConnectListResponseEntry responseEntry)
        {
            SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseGetVcConnectListDone(groupId, responseEntry);

            return base.OnResult(responseEntry);
        }
    }

    /// <summary>
    /// Builds a batch payload. pathSuffix and every body key come from StringResources, and
    /// UniqueId.Value is stored under the first key.
    /// </summary>
    internal class ChatPayloadWithChannel : BatchRequest
    {
        public ChatPayloadWithChannel(string targetId, string channelId, string alternateId)
        {
            pathSuffix = StringResources.ReadPrefixedString(28392);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(28431)] = targetId;
            // Exactly one of channelId and alternateId is written. alternateId is used whenever
            // channelId is null or empty, even if alternateId is itself empty.
            if (!string.IsNullOrEmpty(channelId))
                body[StringResources.ReadPrefixedString(22940)] = channelId;
            else
                body[StringResources.ReadPrefixedString(21195)] = alternateId;
        }
    }

    /// <summary>
    /// Builds a batch payload with the same unique-id key as ChatPayloadWithChannel. groupId is
    /// stored as a long and channelId is written as given, even if null or empty.
    /// </summary>
    internal class ChatPayloadWithOwner : BatchRequest
    {
        public ChatPayloadWithOwner(long groupId, string channelId)
        {
            pathSuffix = StringResources.ReadPrefixedString(28454);
            body[StringResources.ReadPrefixedString(22776)] = evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = groupId;
            body[StringResources.ReadPrefixedString(22940)] = channelId;
        }
    }
}

/*
 * Defines request jobs that each derive from ApiRequestBase, pairing a request payload type with a
 * response entry type. Each constructor sets Mode to a RequestKind and builds Request from its
 * arguments. The base class is left to send the request and then call the two overrides. Every
 * HandleErrorBody marks the error as a limit error response and returns false. Most OnResult
 * overrides pass the parsed entry to a SquareApiManager event or into a job field, then defer to
 * base.OnResult; VcSearchJob instead returns true itself. The Zoom auth job passes its token and
 * owner id on to SquareApiManager.CreateZoomMeeting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using httpRes = evlaVo.Messenger.SquareApi.HttpResponseEntry;
using PlaceholderEntry2 = Presence2.PlaceholderJsonEntry;
using PlaceholderEntry3 = Presence2.PlaceholderJsonEntry;
using PlaceholderEntry4 = Presence2.PlaceholderJsonEntry;
using PlaceholderEntry5 = Presence2.PlaceholderJsonEntry;
using PlaceholderEntry6 = Presence2.PlaceholderJsonEntry;
using PlaceholderEntry7 = Presence2.PlaceholderJsonEntry;

namespace Presence2
{
    /// <summary>
    /// Asks for a new VChat channel for a list of member index numbers, and reports success or
    /// failure to SquareApiManager keyed by the owner's index number.
    /// </summary>
    internal class ChannelCreateJob : ApiRequestBase<VChatMemberListRequest, httpRes.VIVChatV2ChannelCreateResponseEntry>
    {
        /// <summary>
        /// Owner index kept from the constructor so that both the failure and done events can be
        /// keyed by it, converted to text with ToString().
        /// </summary>
        long owerIndexNumber = 0;

        internal ChannelCreateJob(long myIndexNumber, bool mySendResultMine, bool myPriorityFirst, IEnumerable<long> indexNumberList, bool myUseAsync)
        {
            this.Mode = RequestKind.VChatChannelCreate;
            // The same index number goes into the request and into owerIndexNumber below; the
            // three flags and the member list are forwarded unchanged.
            Request = new VChatMemberListRequest(myIndexNumber, mySendResultMine, myPriorityFirst, indexNumberList, myUseAsync);
            owerIndexNumber = myIndexNumber;
        }

        /// <summary>
        /// Logs the raw code, then raises the failure event with the error code upper-cased in
        /// invariant culture, so a code "abc" arrives as "ABC" whatever the current culture is.
        /// </summary>
        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            AppLog.VChatInfo("VChat create failed. error code : " + errorCode);

            SingletonLazy<SquareApiManager>.Instance.RaiseCreateVChatV2ChannelFailed(owerIndexNumber.ToString(), errorCode.ToUpperInvariant());

            // As in every job here, the error is flagged as a limit error response and false is
            // returned; what follows from these two values is up to ApiRequestBase.
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(httpRes.VIVChatV2ChannelCreateResponseEntry resultEntry)
        {
            AppLog.VChatInfo("VChat create success. id : " + resultEntry.response.ChannelId);

            // The event gets the owner id as text, the whole response entry and
            // Timestamp.LongValue, and is raised before base.OnResult runs.
            SingletonLazy<SquareApiManager>.Instance.RaiseCreateVChatV2ChannelDone(owerIndexNumber.ToString(), resultEntry, Timestamp.LongValue);

            return base.OnResult(resultEntry);
        }
    }

    /// <summary>
    /// Sends a ThemeRequest built from a sequence number; a result gets no handling beyond
    /// base.OnResult.
    /// </summary>
    internal class ItemInfoJob : ApiRequestBase<ThemeRequest, PlaceholderEntry2>
    {
        internal ItemInfoJob(int seq)
        {
            this.Mode = RequestKind.ItemInfo;
            Request = new ThemeRequest(seq);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(PlaceholderEntry2 resultEntry)
        {
            return base.OnResult(resultEntry);
        }
    }

    /// <summary>
    /// Fetches the favorite list with a ProfileUpdateRequest built from an index number, id and
    /// password. It shares RequestKind.AvChat with VcTreeJob, so Mode alone does not tell the two
    /// apart.
    /// </summary>
    internal class FavoriteListJob : ApiRequestBase<ProfileUpdateRequest, httpRes.VIVChatVcFavoriteListResponseEntry>
    {
        internal FavoriteListJob(long myIndexNumber, string id, string password)
        {
            this.Mode = RequestKind.AvChat;
            Request = new ProfileUpdateRequest(myIndexNumber, id, password);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(httpRes.VIVChatVcFavoriteListResponseEntry resultEntry)
        {
            // The favorite list entry is handed to the done event before base handling.
            SingletonLazy<SquareApiManager>.Instance.RaiseGetVChatVcFavoriteListDone(resultEntry);

            return base.OnResult(resultEntry);
        }
    }

    /// <summary>
    /// Sends a StickerRequest built from a sequence number; like ItemInfoJob, it leaves results
    /// entirely to base.OnResult.
    /// </summary>
    internal class ProfileInfoJob : ApiRequestBase<StickerRequest, PlaceholderEntry3>
    {
        internal ProfileInfoJob(int seq)
        {
            this.Mode = RequestKind.ProfileInfo;
            Request = new StickerRequest(seq);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(PlaceholderEntry3 resultEntry)
        {
            return base.OnResult(resultEntry);
        }
    }

    /// <summary>
    /// Sends a report with a channel code, a comment and a PainInfo sequence that is passed to
    /// PainReportRequest as given.
    /// </summary>
    internal class PainReportJob : ApiRequestBase<PainReportRequest, PlaceholderEntry4>
    {
        internal PainReportJob(long myIndexNumber, string chnlCode, string comment, IEnumerable<PainInfo> painList)
        {
            this.Mode = RequestKind.PainReport;
            Request = new PainReportRequest(myIndexNumber, chnlCode, comment, painList);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(PlaceholderEntry4 resultEntry)
        {
            return base.OnResult(resultEntry);
        }
    }

    /// <summary>
    /// Requests channel info by index number, channel code, sequence and type strings; results go
    /// straight to base handling.
    /// </summary>
    internal class ChannelInfoJob : ApiRequestBase<ChannelInfoRequest, PlaceholderEntry5>
    {
        internal ChannelInfoJob(long myIndexNumber, string chnlCode, string seq, string type)
        {
            this.Mode = RequestKind.ChannelInfo;
            Request = new ChannelInfoRequest(myIndexNumber, chnlCode, seq, type);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(PlaceholderEntry5 resultEntry)
        {
            return base.OnResult(resultEntry);
        }
    }

    /// <summary>
    /// Requests the layout list for a channel and raises the layout list done event with the
    /// response before base handling.
    /// </summary>
    internal class VcLayoutListJob : ApiRequestBase<VcLayoutListRequest, httpRes.VIVChatVcLayoutListResponseEntry>
    {
        internal VcLayoutListJob(long myIndexNumber, string chnlCode)
        {
            this.Mode = RequestKind.VcLayoutList;
            Request = new VcLayoutListRequest(myIndexNumber, chnlCode);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(httpRes.VIVChatVcLayoutListResponseEntry resultEntry)
        {
            SingletonLazy<SquareApiManager>.Instance.RaiseVcLayoutListDone(resultEntry);

            return base.OnResult(resultEntry);
        }
    }

    /// <summary>
    /// Requests detail for one channel sequence; no extra result handling.
    /// </summary>
    internal class VcDetailJob : ApiRequestBase<VcDetailRequest, PlaceholderEntry6>
    {
        internal VcDetailJob(long myIndexNumber, string chnlCode, string seq)
        {
            this.Mode = RequestKind.VcDetail;
            Request = new VcDetailRequest(myIndexNumber, chnlCode, seq);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(PlaceholderEntry6 resultEntry)
        {
            return base.OnResult(resultEntry);
        }
    }

    internal class VcLayoutJob : ApiRequestBase<VcLayoutRequest, httpRes.VIVChatVcLayoutResponseEntry>
    {
        /// <summary>
        /// Starts empty and is set only when a non-null response arrives, so a caller reading it
        /// after a null result sees an empty string, not null.
        /// </summary>
        public string LayoutType = string.Empty;

        internal VcLayoutJob(long myIndexNumber, string chnlCode, string seq)
        {
            this.Mode = RequestKind.VcLayout;
            Request = new VcLayoutRequest(myIndexNumber, chnlCode, seq);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(httpRes.VIVChatVcLayoutResponseEntry resultEntry)
        {
            // Guards the read of type; a null entry still reaches base.OnResult.
            if (resultEntry != null)
            {
                this.LayoutType = resultEntry.type;
            }

            return base.OnResult(resultEntry);
        }
    }

    internal class VcSearchJob : ApiRequestBase<ChatPayloadWithChannel, VIVChatVcSearchResponseEntry>
    {
        /// <summary>
        /// Created in the constructor, so it is never null for callers; its SearchResultList is
        /// assigned only when devices come back.
        /// </summary>
        internal VIVChatVcSearchResult SearchResult;

        internal VcSearchJob(string keyword, string chnlCode, string teamCode)
        {
            this.Mode = RequestKind.VcSearch;
            Request = new ChatPayloadWithChannel(keyword, chnlCode, teamCode);
            SearchResult = new VIVChatVcSearchResult();
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(VIVChatVcSearchResponseEntry resultEntry)
        {
            // A null entry, a null Devices or an empty Devices all end the call here with true,
            // leaving SearchResultList as it was.
            if (resultEntry == null || resultEntry.Devices == null || resultEntry.Devices.Count() == 0)
            {
                return true;
            }

            // ToList copies the devices into a new list held by the search result.
            SearchResult.SearchResultList = resultEntry.Devices.ToList();

            // Returns true directly; base.OnResult is not called on either path of this override.
            return true;
        }
    }

    /// <summary>
    /// Sends a member request for a target id and member type in a channel; results go to base
    /// handling.
    /// </summary>
    internal class ChannelMemberJob : ApiRequestBase<ChannelMemberRequest, PlaceholderEntry7>
    {
        internal ChannelMemberJob(long myIndexNumber, string chnlCode, string targetId, string memberType)
        {
            this.Mode = RequestKind.ChannelMember;
            Request = new ChannelMemberRequest(myIndexNumber, chnlCode, targetId, memberType);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(PlaceholderEntry7 resultEntry)
        {
            return base.OnResult(resultEntry);
        }
    }

    internal class VcTreeJob : ApiRequestBase<FallbackNameRequest, httpRes.VIVChatVcTreeResponseEntry>
    {
        long owerIndexNumber = 0;

        internal VcTreeJob(long myIndexNumber, string roomCode, string cateCode, string roomName, string teamCode)
        {
            // Uses RequestKind.AvChat, the same Mode as FavoriteListJob.
            this.Mode = RequestKind.AvChat;
            Request = new FallbackNameRequest(myIndexNumber, roomCode, cateCode, roomName, teamCode);

            owerIndexNumber = myIndexNumber;
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(httpRes.VIVChatVcTreeResponseEntry resultEntry)
        {
            // The tree entry goes to the done event before base handling.
            SingletonLazy<SquareApiManager>.Instance.RaiseVcTreeDone(resultEntry);

            return base.OnResult(resultEntry);
        }
    }

    internal class ZoomAuthJob : ApiRequestBase<ZoomAuthRequest, httpRes.ZoomAuthRequestTokenResponseEntry>
    {
        /// <summary>
        /// Here the owner id is a string, unlike the long kept by ChannelCreateJob; it is not part
        /// of the request and is only used in OnResult.
        /// </summary>
        string owerIndexNumber = string.Empty;

        internal ZoomAuthJob(string myIndexNumber, string accountId, string clientId, string clientSecret, string grantType)
        {
            owerIndexNumber = myIndexNumber;
            this.Mode = RequestKind.ZoomAuth;
            // The account id, client id, secret and grant type are all handed to ZoomAuthRequest.
            Request = new ZoomAuthRequest(accountId, clientId, clientSecret, grantType);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(httpRes.ZoomAuthRequestTokenResponseEntry resultEntry)
        {
            // Passes the owner id and the returned access token on to CreateZoomMeeting, whose
            // signature matches the two arguments ZoomMeetingJob takes.
            SingletonLazy<SquareApiManager>.Instance.CreateZoomMeeting(owerIndexNumber, resultEntry.Access_token);

            return base.OnResult(resultEntry);
        }
    }

    internal class ZoomMeetingJob : ApiRequestBase<ZoomMeetingRequest, httpRes.ZoomCreateMeetingResponseEntry>
    {
        string owerIndexNumber = string.Empty;

        internal ZoomMeetingJob(string myIndexNumber, string accessToken)
        {
            // Kept only so that OnResult can tag the join event with the same owner id.
            owerIndexNumber = myIndexNumber;
            this.Mode = RequestKind.ZoomMeeting;
            Request = new ZoomMeetingRequest(accessToken);
        }

        protected override bool HandleErrorBody(string errorCode, out bool isLimitErrorResponse)
        {
            isLimitErrorResponse = true;

            return false;
        }

        protected override bool OnResult(httpRes.ZoomCreateMeetingResponseEntry resultEntry)
        {
            string startUrl = resultEntry.Start_url;

            Uri startUri;
            if (Uri.TryCreate(startUrl, UriKind.Absolute, out startUri)
                && (startUri.Scheme == Uri.UriSchemeHttps || startUri.Scheme == Uri.UriSchemeHttp))
            {
                // AbsoluteUri gives the parsed, canonical form of the address rather than the raw
                // string.
                Process.Start(startUri.AbsoluteUri);
            }
            else
            {
                AppLog.VChatInfo("Zoom start url is not a web address.");
            }

            // The join event is raised whether or not the start url was opened, carrying the join
            // url as received.
            SingletonLazy<SquareApiManager>.Instance.RaiseZoomJoinMeeting(owerIndexNumber, resultEntry.Join_url);

            return base.OnResult(resultEntry);
        }
    }
}

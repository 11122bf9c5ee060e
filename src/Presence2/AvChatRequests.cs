namespace Presence2
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.SquareApi.Util;

    // Bodies of the video-room jobs in AvChatJobs.cs. Like their siblings (ProfileUpdateRequest,
    // FallbackNameRequest, ChatPayloadWithOwner) they start with the client's unique id and send
    // the owner's index number and the channel code under the same keys. Their paths are their
    // own names, and the other values go under the names the jobs give them.

    internal class VcLayoutListRequest : BatchRequest
    {
        internal VcLayoutListRequest(long myIndexNumber, string chnlCode)
        {
            pathSuffix = "/" + GetType().Name;
            body[StringResources.ReadPrefixedString(22776)] = UniqueId.Value;
            body[StringResources.ReadPrefixedString(17204)] = myIndexNumber;
            body[StringResources.ReadPrefixedString(22940)] = chnlCode;
        }
    }

    internal class VcDetailRequest : VcLayoutListRequest
    {
        internal VcDetailRequest(long myIndexNumber, string chnlCode, string seq)
            : base(myIndexNumber, chnlCode)
        {
            body[nameof(seq)] = seq;
        }
    }

    internal class VcLayoutRequest : VcLayoutListRequest
    {
        internal VcLayoutRequest(long myIndexNumber, string chnlCode, string seq)
            : base(myIndexNumber, chnlCode)
        {
            body[nameof(seq)] = seq;
        }
    }

    internal class ChannelInfoRequest : VcLayoutListRequest
    {
        internal ChannelInfoRequest(long myIndexNumber, string chnlCode, string seq, string type)
            : base(myIndexNumber, chnlCode)
        {
            body[nameof(seq)] = seq;
            body[nameof(type)] = type;
        }
    }

    internal class ChannelMemberRequest : VcLayoutListRequest
    {
        internal ChannelMemberRequest(long myIndexNumber, string chnlCode, string targetId, string memberType)
            : base(myIndexNumber, chnlCode)
        {
            body[nameof(targetId)] = targetId;
            body[nameof(memberType)] = memberType;
        }
    }

    internal class PainReportRequest : VcLayoutListRequest
    {
        internal PainReportRequest(long myIndexNumber, string chnlCode, string comment, IEnumerable<PainInfo> painList)
            : base(myIndexNumber, chnlCode)
        {
            body[nameof(comment)] = comment;
            body[nameof(painList)] = painList;
        }
    }

    /// <summary>
    /// Zoom's account-credentials token request, sent to the fixed Zoom endpoint (StatusCode.Retry)
    /// with the client id and secret as basic authorization. Parameter names are Zoom's.
    /// </summary>
    internal class ZoomAuthRequest : ApiRequest
    {
        internal ZoomAuthRequest(string accountId, string clientId, string clientSecret, string grantType)
        {
            endpoint = StatusCode.Retry;
            method = HttpMethod.POST;
            headers[HttpHeaders.AuthorizationHeader.HeaderName] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret));
            queryParams["grant_type"] = grantType;
            queryParams["account_id"] = accountId;
        }
    }

    /// <summary>
    /// Creates a Zoom meeting for the token's user at the fixed Zoom endpoint (StatusCode.Closed).
    /// </summary>
    internal class ZoomMeetingRequest : ApiRequest
    {
        internal ZoomMeetingRequest(string accessToken)
        {
            endpoint = StatusCode.Closed;
            method = HttpMethod.POST;
            contentType = StringResources.ReadPrefixedString(16220);
            headers[HttpHeaders.AuthorizationHeader.HeaderName] = "Bearer " + accessToken;
        }
    }
}

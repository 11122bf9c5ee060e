/*
 * Builds the request objects for a messaging service's HTTP API. Each class only has a
 * constructor, which fills fields it inherits from DefaultGetRequest, ApiRequest or
 * KeyedGetRequest: path suffix, method, content type, endpoint, query parameters, body and
 * headers. Nothing is sent here. Several constructors read global state when they run: the
 * IsLangKorean flag, the SquareApiManager singleton's SelfContact, the current timestamp, the
 * application name, the access token and the device ID. A request object therefore keeps the
 * values that held when it was built. Every key and most values come from StringResources by
 * number, and their text does not appear in these files.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Enumeration;
using Model = evlaVo.Messenger.SquareApi.Model;
using HttpResponseEntry = evlaVo.Messenger.SquareApi.HttpResponseEntry;
using InfoStore = evlaVo.Messenger.SquareApi.InfoStore;
using Util = evlaVo.Messenger.SquareApi.Util;
using Utility = evlaVo.Messenger.Utility;

namespace Presence2
{
    /// <summary>
    /// Holds a two-entry dictionary that pairs an integer id and a string value under two keys read
    /// from resources. Dictionary.Add throws if both resource keys are the same string.
    /// </summary>
    internal class ParameterSet
    {
        public Dictionary<string, object> Parameters;

        public ParameterSet(int id, string value)
        {
            Parameters = new Dictionary<string, object>();
            Parameters.Add(StringResources.ReadPrefixedString(21020), id);
            Parameters.Add(StringResources.ReadPrefixedString(21051), value);
        }
    }

    /// <summary>
    /// Builds a POST whose body carries a greeting text made from a multilingual template, a fixed
    /// set of numeric flags, a language code, a type marker and the target id.
    /// </summary>
    internal class GreetingRequest : DefaultGetRequest
    {
        public GreetingRequest(string targetId, IncommingType incomingType, bool includeOption = false)
        {
            pathSuffix = StringResources.ReadPrefixedString(21810);
            method = HttpMethod.POST;
            contentType = StringResources.ReadPrefixedString(16220);
            // The template is expected to have a placeholder that string.Format fills with the
            // user's own name.
            string format = Utility.Resource.AppResource.Multilingual[StringResources.ReadPrefixedString(21847)];
            // The name is LocalName when IsLangKorean is set, and GlobalName otherwise.
            string userName;
            if (!InfoStore.SystemInfoStore.IsLangKorean)
            {
                userName = Utility.Helper.Pattern.SingletonLazy<SquareApiManager>.Instance.SelfContact.GlobalName;
            }
            else
            {
                userName = Utility.Helper.Pattern.SingletonLazy<SquareApiManager>.Instance.SelfContact.LocalName;
            }
            string message = string.Format(format, userName);
            // A message longer than 40 characters is cut to its first 37 characters and given a
            // resource suffix. For example, a 45-character message becomes 37 characters plus the
            // suffix. A message of exactly 40 characters is kept whole.
            body[StringResources.ReadPrefixedString(21862)] = message.Length > 40 ? message.Substring(0, 37) + StringResources.ReadPrefixedString(21873) : message;
            body[StringResources.ReadPrefixedString(21880)] = 0;
            body[StringResources.ReadPrefixedString(21907)] = 3;
            body[StringResources.ReadPrefixedString(21930)] = 1;
            body[StringResources.ReadPrefixedString(21945)] = 0;
            body[StringResources.ReadPrefixedString(21968)] = 0;
            body[StringResources.ReadPrefixedString(21979)] = InfoStore.SystemInfoStore.IsLangKorean ? StringResources.ReadPrefixedString(22015) : StringResources.ReadPrefixedString(22008);
            // Only the zero value of IncommingType selects the first marker; every other value
            // selects the second.
            body[StringResources.ReadPrefixedString(22022)] = incomingType == default(IncommingType) ? StringResources.ReadPrefixedString(22054) : StringResources.ReadPrefixedString(22049);
            body[StringResources.ReadPrefixedString(17204)] = targetId;
            // When includeOption is false, the option key is left out of the body entirely rather
            // than sent as 0.
            if (includeOption)
            {
                body[StringResources.ReadPrefixedString(22059)] = 1;
            }
        }
    }

    /// <summary>
    /// Sends the user and channel ids as query parameters on a POST that has no body entries.
    /// </summary>
    internal class ContactRequest : DefaultGetRequest
    {
        public ContactRequest(string userId, string channelId)
        {
            pathSuffix = StringResources.ReadPrefixedString(22076);
            method = HttpMethod.POST;
            contentType = StringResources.ReadPrefixedString(16220);
            queryParams[StringResources.ReadPrefixedString(20007)] = userId;
            queryParams[StringResources.ReadPrefixedString(20913)] = channelId;
        }
    }

    /// <summary>
    /// Identical to ContactRequest except for the path suffix.
    /// </summary>
    internal class ContactUpdateRequest : DefaultGetRequest
    {
        public ContactUpdateRequest(string userId, string channelId)
        {
            pathSuffix = StringResources.ReadPrefixedString(22101);
            method = HttpMethod.POST;
            contentType = StringResources.ReadPrefixedString(16220);
            queryParams[StringResources.ReadPrefixedString(20007)] = userId;
            queryParams[StringResources.ReadPrefixedString(20913)] = channelId;
        }
    }

    /// <summary>
    /// Puts the id into the path through a resource format string. Method and content type stay at
    /// whatever the base class sets.
    /// </summary>
    internal class ResourceByIdRequest : DefaultGetRequest
    {
        public ResourceByIdRequest(long resourceId)
        {
            pathSuffix = string.Format(StringResources.ReadPrefixedString(22120), resourceId);
        }
    }

    /// <summary>
    /// Sets the Pending endpoint and adds four query values: a timestamp taken at construction, a
    /// language code, and the application name under its own key.
    /// </summary>
    internal class SessionInitRequest : DefaultGetRequest
    {
        public SessionInitRequest()
        {
            endpoint = StatusCode.Pending;
            pathSuffix = StringResources.ReadPrefixedString(22181);
            queryParams[StringResources.ReadPrefixedString(16674)] = Util.Timestamp.StringValue;
            // This is the same dictionary as queryParams under another name, so writing through it
            // writes to queryParams.
            IDictionary<string, object> query = queryParams;
            string languageKey = StringResources.ReadPrefixedString(21498);
            string language;
            // The language code depends on IsLangKorean. DisclaimerAcceptRequest and
            // DisclaimerStatusRequest2 use the same resource pair for this choice.
            if (!InfoStore.SystemInfoStore.IsLangKorean)
            {
                language = StringResources.ReadPrefixedString(21521);
            }
            else
            {
                language = StringResources.ReadPrefixedString(21526);
            }
            query[languageKey] = language;
            queryParams[StringResources.ReadPrefixedString(19606)] = InfoStore.ApplicationInfoStore.ApplicationName;
        }
    }

    /// <summary>
    /// Derives from ApiRequest, so it sets its own method, base path and four headers. The access
    /// token and device ID are copied when the object is built, and a token refreshed later is not
    /// picked up by this object.
    /// </summary>
    internal class GetByIdRequest : ApiRequest
    {
        internal GetByIdRequest(long id)
        {
            pathSuffix = StringResources.ReadPrefixedString(22204);
            // The id is stored as a long and is not formatted into the path.
            queryParams[StringResources.ReadPrefixedString(22249)] = id;
            endpoint = StatusCode.Pending;
            method = HttpMethod.GET;
            basePath = StringResources.ReadPrefixedString(16220);
            headers[StringResources.ReadPrefixedString(16320)] = HttpHeaders.AuthorizationHeader.AccessToken;
            headers[StringResources.ReadPrefixedString(16347)] = StringResources.ReadPrefixedString(16376);
            headers[StringResources.ReadPrefixedString(16387)] = HttpHeaders.DeviceIdHeader.DeviceId;
            headers[StringResources.ReadPrefixedString(16410)] = StringResources.ReadPrefixedString(16437);
        }
    }

    /// <summary>
    /// Uses the same header setup as GetByIdRequest, plus two fixed query values.
    /// </summary>
    internal class GetAppInfoRequest : ApiRequest
    {
        internal GetAppInfoRequest()
        {
            pathSuffix = StringResources.ReadPrefixedString(22270);
            queryParams[StringResources.ReadPrefixedString(19663)] = StringResources.ReadPrefixedString(19676);
            queryParams[StringResources.ReadPrefixedString(22311)] = StringResources.ReadPrefixedString(17402);
            endpoint = StatusCode.Pending;
            method = HttpMethod.GET;
            basePath = StringResources.ReadPrefixedString(16220);
            headers[StringResources.ReadPrefixedString(16320)] = HttpHeaders.AuthorizationHeader.AccessToken;
            headers[StringResources.ReadPrefixedString(16347)] = StringResources.ReadPrefixedString(16376);
            headers[StringResources.ReadPrefixedString(16387)] = HttpHeaders.DeviceIdHeader.DeviceId;
            headers[StringResources.ReadPrefixedString(16410)] = StringResources.ReadPrefixedString(16437);
        }
    }

    /// <summary>
    /// Sets only a path and the user id. Method and content type stay at the base class defaults.
    /// </summary>
    internal class LookupRequest : DefaultGetRequest
    {
        public LookupRequest(string userId)
        {
            pathSuffix = StringResources.ReadPrefixedString(22320);
            queryParams[StringResources.ReadPrefixedString(20007)] = userId;
        }
    }

    /// <summary>
    /// All four values go into the query string. The user id key here is a different resource than
    /// the one the other requests use for their user id.
    /// </summary>
    internal class RegisterRequest : DefaultGetRequest
    {
        public RegisterRequest(string userId, string deviceId, string pushToken, string appVersion)
        {
            pathSuffix = StringResources.ReadPrefixedString(22351);
            queryParams[StringResources.ReadPrefixedString(22414)] = userId;
            queryParams[StringResources.ReadPrefixedString(22429)] = deviceId;
            queryParams[StringResources.ReadPrefixedString(22440)] = pushToken;
            queryParams[StringResources.ReadPrefixedString(22459)] = appVersion;
        }
    }

    /// <summary>
    /// Same query pair as ContactRequest, but on a different path and with the base class's default
    /// method.
    /// </summary>
    internal class LoginRequest2 : DefaultGetRequest
    {
        public LoginRequest2(string userId, string channelId)
        {
            pathSuffix = StringResources.ReadPrefixedString(22476);
            queryParams[StringResources.ReadPrefixedString(20007)] = userId;
            queryParams[StringResources.ReadPrefixedString(20913)] = channelId;
        }
    }

    /// <summary>
    /// The page number is passed through unchanged, and the page size is fixed at 50.
    /// </summary>
    internal class SearchRequest : DefaultGetRequest
    {
        public SearchRequest(string userId, string channelId, string keyword, string category, int page)
        {
            pathSuffix = StringResources.ReadPrefixedString(22497);
            queryParams[StringResources.ReadPrefixedString(20007)] = userId;
            queryParams[StringResources.ReadPrefixedString(20913)] = channelId;
            queryParams[StringResources.ReadPrefixedString(20926)] = keyword;
            queryParams[StringResources.ReadPrefixedString(22530)] = category;
            queryParams[StringResources.ReadPrefixedString(22551)] = page;
            queryParams[StringResources.ReadPrefixedString(22572)] = 50;
        }
    }

    /// <summary>
    /// The body is a list with one question. That question holds its id and a list of answers, one
    /// per example, each made of RspsExmpId and RespVO.
    /// </summary>
    internal class SubmitExamplesRequest : DefaultGetRequest
    {
        public SubmitExamplesRequest(string userId, string channelId, string questionId, List<Model.ExampleVO> examples)
        {
            pathSuffix = StringResources.ReadPrefixedString(22589);
            method = HttpMethod.POST;
            contentType = StringResources.ReadPrefixedString(16220);
            queryParams[StringResources.ReadPrefixedString(20007)] = userId;
            queryParams[StringResources.ReadPrefixedString(20913)] = channelId;
            Dictionary<string, object> question = new Dictionary<string, object>();
            question[StringResources.ReadPrefixedString(20939)] = questionId;
            List<Dictionary<string, object>> answers = new List<Dictionary<string, object>>();
            // An empty examples list still sends the question with an empty answers list. A null
            // list makes the foreach throw a NullReferenceException.
            foreach (Model.ExampleVO example in examples)
            {
                Dictionary<string, object> answer = new Dictionary<string, object>();
                answer[StringResources.ReadPrefixedString(21081)] = example.RspsExmpId;
                answer[StringResources.ReadPrefixedString(21102)] = example.RespVO;
                answers.Add(answer);
            }
            question[StringResources.ReadPrefixedString(21123)] = answers;
            // The single question is wrapped in a list because the body key takes a list of
            // questions.
            List<Dictionary<string, object>> questions = new List<Dictionary<string, object>> { question };
            body[StringResources.ReadPrefixedString(22618)] = questions;
        }
    }

    /// <summary>
    /// Repeats SessionInitRequest's endpoint, path and query setup, then turns the request into a
    /// POST whose body carries a disclaimer.
    /// </summary>
    internal class DisclaimerAcceptRequest : DefaultGetRequest
    {
        public DisclaimerAcceptRequest()
        {
            endpoint = StatusCode.Pending;
            pathSuffix = StringResources.ReadPrefixedString(22181);
            queryParams[StringResources.ReadPrefixedString(16674)] = Util.Timestamp.StringValue;
            IDictionary<string, object> query = queryParams;
            string languageKey = StringResources.ReadPrefixedString(21498);
            string language;
            if (!InfoStore.SystemInfoStore.IsLangKorean)
            {
                language = StringResources.ReadPrefixedString(21521);
            }
            else
            {
                language = StringResources.ReadPrefixedString(21526);
            }
            query[languageKey] = language;
            queryParams[StringResources.ReadPrefixedString(19606)] = InfoStore.ApplicationInfoStore.ApplicationName;
            method = HttpMethod.POST;
            contentType = StringResources.ReadPrefixedString(16220);
            // The DisclaimerID and Content returned by InfoStore.DisclaimerStore.SetDisclaimer
            // become the two body fields.
            HttpResponseEntry.DisclaimerAccept disclaimer = InfoStore.DisclaimerStore.SetDisclaimer();
            body[StringResources.ReadPrefixedString(22635)] = disclaimer.DisclaimerID;
            body[StringResources.ReadPrefixedString(22660)] = disclaimer.Content;
        }
    }

    /// <summary>
    /// Unlike the session requests, it puts the language code in the body, next to a status string.
    /// </summary>
    internal class DisclaimerStatusRequest2 : DefaultGetRequest
    {
        public DisclaimerStatusRequest2(bool accepted)
        {
            method = HttpMethod.POST;
            contentType = StringResources.ReadPrefixedString(16220);
            pathSuffix = StringResources.ReadPrefixedString(21457);
            body[StringResources.ReadPrefixedString(21498)] = InfoStore.SystemInfoStore.IsLangKorean ? StringResources.ReadPrefixedString(21526) : StringResources.ReadPrefixedString(21521);
            IDictionary<string, object> values = body;
            string statusKey = StringResources.ReadPrefixedString(22675);
            string status;
            // False selects one status resource and true selects the other; there is no third
            // state.
            if (!accepted)
            {
                status = StringResources.ReadPrefixedString(22706);
            }
            else
            {
                status = StringResources.ReadPrefixedString(22719);
            }
            values[statusKey] = status;
        }
    }

    /// <summary>
    /// Accepts either an absolute URL or a relative path.
    /// </summary>
    internal class EmoticonRequest : KeyedGetRequest
    {
        internal EmoticonRequest(string url, EmoticonSize size)
        {
            pathSuffix = url;
            Uri uri = null;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                if (uri.IsAbsoluteUri)
                {
                    pathSuffix = uri.PathAndQuery;
                }
            }
            queryParams[StringResources.ReadPrefixedString(18840)] = StringResources.ReadPrefixedString(18886);
            // Large and small each add a size parameter with their own value. Any other size
            // leaves the size parameter out, so only the first query value is sent.
            if (size == EmoticonSize.large)
            {
                queryParams[StringResources.ReadPrefixedString(18901)] = StringResources.ReadPrefixedString(18910);
                return;
            }
            switch (size)
            {
                case EmoticonSize.small:
                    queryParams[StringResources.ReadPrefixedString(18901)] = StringResources.ReadPrefixedString(22732);
                    return;
                default:
                    return;
            }
        }
    }
}

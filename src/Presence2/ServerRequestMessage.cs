/*
 * Builds the request objects for a set of server calls. Each request class sets its HTTP method,
 * path suffix, content type, query parameters and body entries entirely in its constructor, on
 * fields it inherits from its base type. Every key and fixed value is read by number from
 * StringResources.ReadPrefixedString, and several numbers recur across classes so that related
 * requests share field names. The only outside state read is SystemInfoStore, and only at
 * construction time. Nested payloads are lists of dictionaries; ScheduledMessageRequest also uses
 * ParameterSet and MessageEnvelope to build its nested body.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Picture;

namespace Presence2
{
    #region 1. paged get...
    /// <summary>
    /// Sends four query parameters under the same four keys as PagedSearchRequest. The two differ
    /// only in path, in the fixed value under key 16477, and in the prefix handling below.
    /// </summary>
    internal class PagedGetRequest : GetRequest
    {
        public PagedGetRequest(string nextPage, int pageIndex, int pageSize)
        {
            method = HttpMethod.GET;
            pathSuffix = StringResources.ReadPrefixedString(20423);
            // IndexOf returning 0 means nextPage starts with the string read at 20472, and only
            // then is its first character removed. A null nextPage throws here before any
            // parameter is set.
            if (nextPage.IndexOf(StringResources.ReadPrefixedString(20472)) == 0)
            {
                nextPage = nextPage.Substring(1);
            }

            this.queryParams[StringResources.ReadPrefixedString(20475)] = nextPage;
            this.queryParams[StringResources.ReadPrefixedString(16477)] = StringResources.ReadPrefixedString(20490);
            // pageIndex and pageSize are sent as decimal text with no range check, so zero or
            // negative values go out as given.
            this.queryParams[StringResources.ReadPrefixedString(20414)] = pageIndex.ToString();
            this.queryParams[StringResources.ReadPrefixedString(18901)] = pageSize.ToString();
        }
    }
    #endregion

    #region 2. paged search...
    internal class PagedSearchRequest : GetRequest
    {
        /// <summary>
        /// Unlike PagedGetRequest, nextPage is sent exactly as passed, with no prefix check.
        /// </summary>
        public PagedSearchRequest(string nextPage, int pageIndex, int pageSize)
        {
            method = HttpMethod.GET;
            pathSuffix = StringResources.ReadPrefixedString(20509);
            this.queryParams[StringResources.ReadPrefixedString(20475)] = nextPage;
            this.queryParams[StringResources.ReadPrefixedString(16477)] = StringResources.ReadPrefixedString(20556);
            this.queryParams[StringResources.ReadPrefixedString(20414)] = pageIndex.ToString();
            this.queryParams[StringResources.ReadPrefixedString(18901)] = pageSize.ToString();
        }
    }
    #endregion


    #region 3. id list...
    /// <summary>
    /// Wraps each member ID in its own one-entry dictionary. For example, [5, 9] becomes two
    /// dictionaries, each holding its ID under key 20604, and the list goes under a single body
    /// key. Order and duplicates are kept, an empty list yields an empty array, and a null list
    /// throws in the foreach.
    /// </summary>
    internal class IdListPayload : SearchRequest2
    {
        public IdListPayload(List<long> memberIDs)
        {
            pathSuffix = StringResources.ReadPrefixedString(20563);

            List<Dictionary<string, long>> loMembers = new List<Dictionary<string, long>>();
            foreach (var loMember in memberIDs)
            {
                Dictionary<string, long> data = new Dictionary<string, long>();
                data.Add(StringResources.ReadPrefixedString(20604), loMember);
                loMembers.Add(data);
            }
            body[StringResources.ReadPrefixedString(20617)] = loMembers;
        }
    }
    #endregion


    #region 4. mobile presence...
    internal class MobilePresenceMessage : SearchRequest2
    {
        public MobilePresenceMessage(SquarePresenceMobile state)
        {
            // The integer value of state is the format argument, so the path carries the enum's
            // number rather than its member name.
            pathSuffix = String.Format(StringResources.ReadPrefixedString(20638), (int)state);
            // LoginID is copied at construction, so a later login change does not affect an
            // already built message.
            queryParams[StringResources.ReadPrefixedString(20679)] = SystemInfoStore.LoginID;
        }
    }
    #endregion


    #region 5. remote state...
    internal class RemoteStateMessage : SearchRequest2
    {
        public RemoteStateMessage(SquareRemoteState state)
        {
            // Same path pattern as the mobile and TCP messages, but without the login ID query
            // parameter.
            pathSuffix = String.Format(StringResources.ReadPrefixedString(20696), (int)state);
        }
    }
    #endregion


    #region 6. tcp presence...
    internal class TcpPresenceMessage : SearchRequest2
    {
        public TcpPresenceMessage(SquarePresenceTcpConn conn)
        {
            pathSuffix = String.Format(StringResources.ReadPrefixedString(20737), (int)conn);
            queryParams[StringResources.ReadPrefixedString(20679)] = SystemInfoStore.LoginID;
        }
    }
    #endregion


    #region 7. presence state...
    internal class PresenceStateMessage : SearchRequest2
    {
        public PresenceStateMessage(SquarePresenceState state)
        {
            // Like RemoteStateMessage, only the path is set, and it comes from the enum's integer
            // value.
            pathSuffix = String.Format(StringResources.ReadPrefixedString(20772), (int)state);
        }
    }
    #endregion


    #region 8. picture link...
    internal class PictureLink : KeyedGetRequest
    {
        internal PictureLink(string pictureURL)
        {
            pathSuffix = pictureURL;
            Uri uri = null;
            if (Uri.TryCreate(pictureURL, UriKind.Absolute, out uri))
            {
                if (uri.IsAbsoluteUri)
                {
                    pathSuffix = uri.PathAndQuery;
                }
            }
        }

        internal PictureLink(string pictureURL, PictureType pictureType)
        {
            pathSuffix = pictureURL;
            Uri uri = null;
            if (Uri.TryCreate(pictureURL, UriKind.Absolute, out uri))
            {
                if (uri.IsAbsoluteUri)
                {
                    pathSuffix = uri.PathAndQuery;
                }
            }

            // Only C_DRAGIMOTICON adds the extra query parameter; any other type yields the same
            // request as the one-argument constructor.
            if (pictureType == PictureType.C_DRAGIMOTICON)
            {
                queryParams[StringResources.ReadPrefixedString(20807)] = StringResources.ReadPrefixedString(20818);
            }
        }
    }
    #endregion


    #region 9. info...
    internal class InfoRequest : DefaultGetRequest
    {
        public InfoRequest()
        {
            pathSuffix = StringResources.ReadPrefixedString(20831);
        }
    }
    #endregion


    #region 10. Example...
    internal class ExampleSubmitRequest : DefaultGetRequest
    {
        /// <summary>
        /// guestNo is sent twice, once as a query parameter and once in the body under a different
        /// key.
        /// </summary>
        public ExampleSubmitRequest(string creatorNo, string roomNo, string guestNo, string guestId, bool mandatoryAnswerYn, List<ExampleVO> answerList)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(20866);
            contentType = StringResources.ReadPrefixedString(16220);
            queryParams[StringResources.ReadPrefixedString(20007)] = creatorNo;
            queryParams[StringResources.ReadPrefixedString(20913)] = roomNo;
            queryParams[StringResources.ReadPrefixedString(20926)] = guestNo;
            body[StringResources.ReadPrefixedString(20939)] = guestNo;
            body[StringResources.ReadPrefixedString(20952)] = guestId;
            // The flag is encoded as one of two resource strings, 8229 for true and 20994 for
            // false. MessageEnvelope writes the same key with the same pair.
            if (mandatoryAnswerYn)
            {
                body[StringResources.ReadPrefixedString(20965)] = StringResources.ReadPrefixedString(8229);
            }
            else
            {
                body[StringResources.ReadPrefixedString(20965)] = StringResources.ReadPrefixedString(20994);
            }
            // Key 20999 always gets the fixed value 8226 here. ScheduledMessageRequest passes the
            // same value through the envelope's thirdFlag.
            body[StringResources.ReadPrefixedString(20999)] = StringResources.ReadPrefixedString(8226);

            List<Dictionary<string, object>> answers = new List<Dictionary<string, object>>();
            // Each answer keeps its list position. A null answerList throws here after the
            // top-level body keys are already set.
            foreach (ExampleVO item in answerList)
            {
                Dictionary<string, object> answer = new Dictionary<string, object>();
                answer[StringResources.ReadPrefixedString(21020)] = item.RspsExmpAlignNo;
                answer[StringResources.ReadPrefixedString(21051)] = item.RspsExmpCn;

                // Each answer dictionary gets exactly one of two keys. With no ID, key 21072 holds
                // a fixed string; otherwise key 21081 holds RspsExmpId.
                if (string.IsNullOrEmpty(item.RspsExmpId))
                {
                    answer[StringResources.ReadPrefixedString(21072)] = StringResources.ReadPrefixedString(18330);
                }
                else
                {
                    answer[StringResources.ReadPrefixedString(21081)] = item.RspsExmpId;
                }

                // RespVO is stored as the object itself, not flattened into fields.
                answer[StringResources.ReadPrefixedString(21102)] = item.RespVO;
                answers.Add(answer);
            }
            body[StringResources.ReadPrefixedString(21123)] = answers;
        }
    }
    #endregion


    #region 11. form post...
    internal class FormPostRequest : MessageRequest
    {
        /// <summary>
        /// Derives from MessageRequest rather than the GET bases, and sends its five values only in
        /// the body. Key 17204 is also NamedPostRequest's name key.
        /// </summary>
        internal FormPostRequest(string creatorNo, string firstValue, string secondValue, string thirdValue, string fourthValue)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(21144);
            contentType = StringResources.ReadPrefixedString(16220);

            body[StringResources.ReadPrefixedString(17204)] = creatorNo;
            body[StringResources.ReadPrefixedString(21167)] = firstValue;
            body[StringResources.ReadPrefixedString(21180)] = secondValue;
            body[StringResources.ReadPrefixedString(21195)] = thirdValue;
            body[StringResources.ReadPrefixedString(21214)] = fourthValue;
        }
    }
    #endregion


    #region 12. single post...
    internal class SinglePostRequest : DefaultGetRequest
    {
        public SinglePostRequest(string value)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(21229);
            contentType = StringResources.ReadPrefixedString(16220);
            body[StringResources.ReadPrefixedString(21276)] = value;
        }
    }
    #endregion


    #region 13. get by room...
    internal class IdGetRequest : DefaultGetRequest
    {
        /// <summary>
        /// Although the method is GET, a content type is set. chatRoomNo is stored as a long, not
        /// converted to text as the paged requests do with their numbers.
        /// </summary>
        public IdGetRequest(long chatRoomNo)
        {
            method = HttpMethod.GET;
            pathSuffix = StringResources.ReadPrefixedString(21291);
            contentType = StringResources.ReadPrefixedString(16220);
            queryParams[StringResources.ReadPrefixedString(21316)] = chatRoomNo;
        }
    }
    #endregion


    #region 14. id payload...
    internal class IdPayload : GetRequest
    {
        /// <summary>
        /// No method is set, so the request uses whatever its GetRequest base defaults to.
        /// </summary>
        public IdPayload(long id)
        {
            pathSuffix = StringResources.ReadPrefixedString(21345);
            queryParams[StringResources.ReadPrefixedString(21392)] = id;
        }
    }
    #endregion


    #region 15. id request...
    internal class IdRequest : DefaultGetRequest
    {
        public IdRequest(long id)
        {
            pathSuffix = StringResources.ReadPrefixedString(21403);
            queryParams[StringResources.ReadPrefixedString(21442)] = id;
        }
    }
    #endregion


    #region 16. language...
    internal class LanguageRequest : DefaultGetRequest
    {
        public LanguageRequest()
        {
            pathSuffix = StringResources.ReadPrefixedString(21457);
            // The language value is fixed when the request is built. A language change afterwards
            // needs a new LanguageRequest.
            queryParams[StringResources.ReadPrefixedString(21498)] = SystemInfoStore.IsLangKorean
                ? StringResources.ReadPrefixedString(21526)
                : StringResources.ReadPrefixedString(21521);
        }
    }
    #endregion


    #region 17. named post...
    internal class NamedPostRequest : DefaultGetRequest
    {
        /// <summary>
        /// Sends its type under key 16477, the same key the paged requests use for their fixed
        /// query value.
        /// </summary>
        public NamedPostRequest(string name, string type)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(21531);
            contentType = StringResources.ReadPrefixedString(16220);
            body[StringResources.ReadPrefixedString(17204)] = name;
            body[StringResources.ReadPrefixedString(16477)] = type;
        }
    }
    #endregion


    #region 18. scheduled message...
    internal class ScheduledMessageRequest : DefaultGetRequest
    {
        public ScheduledMessageRequest(string creatorNo, string title, List<string> items, string endTime, bool firstFlag, bool multipleAnswerYn, bool mandatoryAnswerYn)
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(21570);
            contentType = StringResources.ReadPrefixedString(16220);
            queryParams[StringResources.ReadPrefixedString(20007)] = creatorNo;

            // Convert.ToDateTime parses with the current culture, throws FormatException on
            // unparseable text, and returns DateTime.MinValue for null. A parsed time without an
            // offset is treated as local time, so on a UTC+9 machine it moves back nine hours.
            DateTime endTimeUtc = Convert.ToDateTime(endTime).ToUniversalTime();
            body[StringResources.ReadPrefixedString(21595)] = endTimeUtc.ToString(StringResources.ReadPrefixedString(21614));
            body[StringResources.ReadPrefixedString(21647)] = StringResources.ReadPrefixedString(21674);
            body[StringResources.ReadPrefixedString(21679)] = StringResources.ReadPrefixedString(21700);
            // The same 8226/7248 pair encodes multipleAnswerYn in the envelope below.
            body[StringResources.ReadPrefixedString(21705)] = firstFlag
                ? StringResources.ReadPrefixedString(8226)
                : StringResources.ReadPrefixedString(7248);
            body[StringResources.ReadPrefixedString(21724)] = title;

            List<Dictionary<string, object>> options = new List<Dictionary<string, object>>();
            // Each option is built from its zero-based index and text, so option order follows
            // items. An empty list sends an empty option array.
            for (int i = 0; i < items.Count; i++)
            {
                options.Add(new ParameterSet(i, items[i]).Parameters);
            }

            // sequence is always 0 here, and title goes both into the top-level body and into the
            // envelope.
            MessageEnvelope envelope = new MessageEnvelope(
                mandatoryAnswerYn ? StringResources.ReadPrefixedString(8229) : StringResources.ReadPrefixedString(20994),
                multipleAnswerYn ? StringResources.ReadPrefixedString(8226) : StringResources.ReadPrefixedString(7248),
                StringResources.ReadPrefixedString(8226),
                0,
                title,
                options);
            body[StringResources.ReadPrefixedString(21739)] = envelope.Parameters;
        }
    }
    #endregion


    #region 19. message envelope...
    /// <summary>
    /// Uses the same keys for flags, title and answers as ExampleSubmitRequest's body, so both
    /// produce the same nested layout.
    /// </summary>
    internal class MessageEnvelope
    {
        /// <summary>
        /// Public and mutable. ScheduledMessageRequest stores this same dictionary in its body, so
        /// later edits to it would appear in that request.
        /// </summary>
        public Dictionary<string, object> Parameters;

        public MessageEnvelope(string mandatoryAnswerYn, string multipleAnswerYn, string thirdFlag, int sequence, string title, List<Dictionary<string, object>> answers)
        {
            Parameters = new Dictionary<string, object>();
            Parameters.Add(StringResources.ReadPrefixedString(20965), mandatoryAnswerYn);
            Parameters.Add(StringResources.ReadPrefixedString(21760), multipleAnswerYn);
            Parameters.Add(StringResources.ReadPrefixedString(20999), thirdFlag);
            // sequence is stored as a boxed int, unlike the flags, which are strings.
            Parameters.Add(StringResources.ReadPrefixedString(21787), sequence);
            Parameters.Add(StringResources.ReadPrefixedString(20952), title);
            Parameters.Add(StringResources.ReadPrefixedString(21123), answers);
        }
    }
    #endregion
}

/*
 * Each class here is a request description built entirely in its constructor. The constructor
 * picks a path suffix, sometimes switches the method to POST, and fills the base's queryParams or
 * body dictionaries, with every key and most constant values taken from StringResources by index.
 * Several values are read from the static InfoStore classes, so those stores need their values
 * before the request is constructed. Several types reuse the same key indexes for keyword, offset
 * and limit, which keeps their query shapes alike. InstantSearchRequest picks between a nested
 * body and a flat body by a configuration flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility;
using Model = evlaVo.Messenger.SquareApi.Model;
using Entity = evlaVo.Messenger.SquareApi.Entity;
using InfoStore = evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
    /// <summary>
    /// 
    /// </summary>
    class GroupListRequest : GetRequest
    {
        /// <summary>
        /// 그룹 순서 Request
        /// </summary>
        /// <param name="Groups"></param>
        internal GroupListRequest(List<Model.IGroup> Groups)
        {
            {
                // Uses POST, and the order is sent as a list in the body rather than as query
                // parameters.
                method = HttpMethod.POST;
                pathSuffix = StringResources.ReadPrefixedString(18339);

                // Each group becomes a two-key map of its id and its 1-based position in list
                // order, e.g. groups A, B, C get positions 1, 2, 3.
                List<Dictionary<string, long>> groupEntry = new List<Dictionary<string, long>>();
                foreach (Model.IGroup Rows in Groups)
                {
                    Dictionary<string, long> kv = new Dictionary<string, long>();
                    // Every element must be an Entity.Group, because the as-cast yields null for
                    // any other IGroup implementation and reading _groupID then throws
                    // NullReferenceException.
                    kv[StringResources.ReadPrefixedString(18394)] = (Rows as Entity.Group)._groupID;
                    // The position comes from IndexOf, which returns the first match, so a group
                    // present twice gets the earlier position for both entries.
                    kv[StringResources.ReadPrefixedString(18409)] = Groups.IndexOf(Rows) + 1;
                    groupEntry.Add(kv);
                }
                // An empty list still sends this key, with an empty array as its value.
                body[StringResources.ReadPrefixedString(18420)] = groupEntry;
            }
        }
    }

    /// <summary>
    /// Instant Search
    /// </summary>
    class InstantSearchRequest : GetRequest
    {
        /// <summary>
        /// Instant Search API Request
        /// </summary>
        /// <param name="keyword">키워드</param>
        /// <param name="offset">Offset</param>
        /// <param name="limit">Limit</param>
        /// <param name="organizationChartVersion">버전</param>
        public InstantSearchRequest(string keyword, int offset, int limit, int organizationChartVersion)
        {
            pathSuffix = StringResources.ReadPrefixedString(17529);
            method = HttpMethod.POST;
            // This query parameter is set in both body formats below.
            queryParams[StringResources.ReadPrefixedString(17576)] = StringResources.ReadPrefixedString(17597);

            // The flag picks the body shape: when set, search data and caller identity go into two
            // nested maps under separate keys, otherwise everything is a flat set of body fields.
            if (ApplicationConfigFlag.SquareInstantSearchJsonFormat)
            {
                // Only the nested format adds this second query parameter.
                queryParams[StringResources.ReadPrefixedString(17612)] = StringResources.ReadPrefixedString(17627);

                Dictionary<string, object> requestBody = new Dictionary<string, object>();
                // Only the text before the first '/' is sent as the keyword, e.g. "kim/sales"
                // sends "kim"; a keyword without '/' is sent whole, and a null keyword throws.
                requestBody.Add(StringResources.ReadPrefixedString(17632), keyword.Split('/')[0]);
                // IndexOf > 0 requires the marker to appear after the first character, so a
                // keyword that starts with it adds no extra field; the first marker is tested
                // before the second, so a keyword holding both takes the first value.
                if (keyword.IndexOf(StringResources.ReadPrefixedString(17655)) > 0)
                {
                    requestBody.Add(StringResources.ReadPrefixedString(17660), StringResources.ReadPrefixedString(17681));
                }
                else if (keyword.IndexOf(StringResources.ReadPrefixedString(6883)) > 0)
                {
                    requestBody.Add(StringResources.ReadPrefixedString(17660), StringResources.ReadPrefixedString(17690));
                }
                // Paging values and the chart version go into the nested body exactly as given,
                // with no range check.
                requestBody.Add(StringResources.ReadPrefixedString(17699), offset);
                requestBody.Add(StringResources.ReadPrefixedString(17722), limit);
                requestBody.Add(StringResources.ReadPrefixedString(17747), organizationChartVersion);

                Dictionary<string, object> requestHeader = new Dictionary<string, object>();
                // The header map identifies the caller from SystemInfoStore values read at
                // construction, plus one constant entry at the end.
                requestHeader.Add(StringResources.ReadPrefixedString(17766), InfoStore.SystemInfoStore.EPID);
                requestHeader.Add(StringResources.ReadPrefixedString(17775), InfoStore.SystemInfoStore.CompanyCode);
                requestHeader.Add(StringResources.ReadPrefixedString(17788), InfoStore.SystemInfoStore.DeptCode);
                requestHeader.Add(StringResources.ReadPrefixedString(17801), InfoStore.SystemInfoStore.SecurityGradeCode);
                requestHeader.Add(StringResources.ReadPrefixedString(17820), InfoStore.SystemInfoStore.SubOrgCode);
                requestHeader.Add(StringResources.ReadPrefixedString(17837), StringResources.ReadPrefixedString(17848));

                // The two maps are attached as separate top-level body entries.
                body.Add(StringResources.ReadPrefixedString(17877), requestBody);
                body.Add(StringResources.ReadPrefixedString(17888), requestHeader);
            }
            else
            {
                // The flat format sends fixed numeric and string fields alongside the company and
                // department codes, and leaves one field as an empty string.
                body[StringResources.ReadPrefixedString(17897)] = 2;

                body[StringResources.ReadPrefixedString(17900)] = InfoStore.SystemInfoStore.CompanyCode;
                body[StringResources.ReadPrefixedString(17903)] = string.Empty;
                body[StringResources.ReadPrefixedString(17906)] = InfoStore.SystemInfoStore.DeptCode;
                body[StringResources.ReadPrefixedString(17909)] = StringResources.ReadPrefixedString(17912);
                body[StringResources.ReadPrefixedString(17931)] = StringResources.ReadPrefixedString(17402);

                // Limit and offset are sent as given, next to a further field fixed at 0.
                body[StringResources.ReadPrefixedString(17934)] = limit;
                body[StringResources.ReadPrefixedString(17937)] = offset;
                body[StringResources.ReadPrefixedString(17940)] = 0;

                // The keyword is placed into a format template from StringResources, and unlike
                // the nested format it is not cut at '/'.
                body[StringResources.ReadPrefixedString(17943)] = string.Format(StringResources.ReadPrefixedString(17946), keyword);
                body[StringResources.ReadPrefixedString(18330)] = 0;
                body[StringResources.ReadPrefixedString(18333)] = 1;
                // The last field is 2 when the keyword contains a space and 1 otherwise, e.g. "kim
                // min" gives 2 and "kim" gives 1.
                body[StringResources.ReadPrefixedString(18336)] = keyword.Contains(' ') ? 2 : 1;
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    class NamedValueRequest : GetRequest
    {
        /// <summary>
        /// Search API Request
        /// </summary>
        /// <param name="keyword">키워드</param>
        /// <param name="offset">Offset</param>
        /// <param name="limit">Limit</param>
        /// <param name="SearchType">검색 타입</param>
        /// <param name="isInitial">초기화 여부</param>
        /// <param name="nodeId">조직도 ID. Default : Empty</param>
        public NamedValueRequest(string keyword, int offset, int limit, string SearchType = "NAME", int isInitial = 0, string nodeId = "")
        {
            // No method is assigned here, so GetRequest's own default applies, and only query
            // parameters are filled; SearchType defaults to "NAME".
            pathSuffix = StringResources.ReadPrefixedString(18439);
            queryParams[StringResources.ReadPrefixedString(16477)] = SearchType;
            queryParams[StringResources.ReadPrefixedString(18480)] = keyword;
            queryParams[StringResources.ReadPrefixedString(18489)] = offset;
            queryParams[StringResources.ReadPrefixedString(18502)] = limit;
            // A zero isInitial, which is the default, leaves this parameter out entirely rather
            // than sending 0.
            if (isInitial != 0)
            {
                queryParams[StringResources.ReadPrefixedString(18513)] = isInitial;
            }
            // This same constant query pair is also added by FlaggedRequest and StringListRequest.
            queryParams[StringResources.ReadPrefixedString(17377)] = StringResources.ReadPrefixedString(17402);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    class FlaggedRequest : GetRequest
    {
        public FlaggedRequest(string keyword, int offset, int limit, string nodeId = "")
        {
            // Shares the keyword, offset and limit keys with NamedValueRequest but uses its own
            // path and adds a boolean parameter fixed to true, with no search type or isInitial.
            pathSuffix = StringResources.ReadPrefixedString(18526);

            queryParams[StringResources.ReadPrefixedString(18480)] = keyword;
            queryParams[StringResources.ReadPrefixedString(18557)] = true;
            queryParams[StringResources.ReadPrefixedString(18489)] = offset;
            queryParams[StringResources.ReadPrefixedString(18502)] = limit;
            queryParams[StringResources.ReadPrefixedString(17377)] = StringResources.ReadPrefixedString(17402);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    class LongValueRequest : GetRequest
    {
        internal LongValueRequest(long userId, string id)
        {
            // Both ids travel in a POST body under two keys, the numeric user id and the string
            // id.
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(18700);
            body[StringResources.ReadPrefixedString(17293)] = userId;
            body[StringResources.ReadPrefixedString(18513)] = id;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    class DeviceInfoRequest : GetRequest
    {
        public DeviceInfoRequest()
        {
            method = HttpMethod.POST;
            pathSuffix = StringResources.ReadPrefixedString(18731);

            // Each body value is read from RegistrationInfoStore, SystemInfoStore or
            // ApplicationInfoStore at the moment the request is built.
            body[StringResources.ReadPrefixedString(18760)] = InfoStore.RegistrationInfoStore.DeviceID;
            body[StringResources.ReadPrefixedString(18789)] = evlaVo.Messenger.SquareApi.InfoStore.SystemInfoStore.OSDotNetVersion;
            body[StringResources.ReadPrefixedString(18808)] = evlaVo.Messenger.SquareApi.InfoStore.ApplicationInfoStore.AppVersion;
            body[StringResources.ReadPrefixedString(18829)] = evlaVo.Messenger.SquareApi.InfoStore.SystemInfoStore.Model;
            body[StringResources.ReadPrefixedString(18840)] = evlaVo.Messenger.SquareApi.InfoStore.SystemInfoStore.OsType;
        }
    }
    
    /// <summary>
    /// 
    /// </summary>
    class DeleteUserSettingsRequest : DefaultGetRequest
    {
        internal DeleteUserSettingsRequest(IEnumerable<DeleteUserSettingsEntry> Settings)
        {
            pathSuffix = StringResources.ReadPrefixedString(18845);
            method = HttpMethod.POST;
            // Unlike the other types here, it derives from DefaultGetRequest and sets contentType
            // explicitly.
            contentType = StringResources.ReadPrefixedString(16220);

            List<IDictionary<string, object>> dataList = new List<IDictionary<string, object>>();
            // Each entry becomes a map of its Type in string form and its SeqId, e.g. two entries
            // give a two-element list; an empty sequence sends an empty list.
            foreach (DeleteUserSettingsEntry row in Settings)
            {
                Dictionary<string, object> entry = new Dictionary<string, object>();
                entry[StringResources.ReadPrefixedString(16477)] = row.Type.ToString();
                entry[StringResources.ReadPrefixedString(16497)] = row.SeqId;
                dataList.Add(entry);
            }
            body[StringResources.ReadPrefixedString(16508)] = dataList;
        }
    }
}

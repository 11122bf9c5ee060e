/*
 * Builds a POST request whose body lists each given id as a one-key map, with offset fixed at 0 in
 * the query and an optional limit.
 */
using System.Collections.Generic;

namespace Presence2
{
    /// <summary>
    /// 문자열 목록을 서버에 요청하기 위한 오브젝트
    /// </summary>
    class StringListRequest : GetRequest
    {
        public StringListRequest(List<string> ToID, int limit, string countryCode)
        {
            pathSuffix = StringResources.ReadPrefixedString(18580);
            method = HttpMethod.POST;
            // Offset is always 0, so this request always starts from the first item.
            queryParams[StringResources.ReadPrefixedString(18489)] = 0;
            // A limit of zero or less leaves the parameter out entirely.
            if (limit > 0)
            {
                queryParams[StringResources.ReadPrefixedString(18502)] = limit;
            }

            List<Dictionary<string, string>> ToIDEntry = new List<Dictionary<string, string>>();
            // ["a","b"] yields two maps each holding one id; a null list throws when enumerated.
            foreach (string Rows in ToID)
            {
                Dictionary<string, string> kv = new Dictionary<string, string>();
                kv.Add(StringResources.ReadPrefixedString(18627), Rows);
                ToIDEntry.Add(kv);
            }
            body[StringResources.ReadPrefixedString(18644)] = ToIDEntry;
            queryParams[StringResources.ReadPrefixedString(17377)] = StringResources.ReadPrefixedString(17402);
        }
    }
}

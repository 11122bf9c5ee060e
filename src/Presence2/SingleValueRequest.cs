namespace Presence2
{
    /// <summary>
    /// 단일 값을 서버에 요청하기 위한 오브젝트
    /// </summary>
    class SingleValueRequest : GetRequest
    {
        /// <summary>
        /// 단일 값 Request
        /// </summary>
        /// <param name="contact_search_query">조회 쿼리</param>
        public SingleValueRequest(string contact_search_query)
        {
            // The query string travels in the POST body under a single key, not in the URL.
            this.method = HttpMethod.POST;

            this.pathSuffix = StringResources.ReadPrefixedString(18669);
            this.body[StringResources.ReadPrefixedString(17293)] = contact_search_query;
        }
    }
}

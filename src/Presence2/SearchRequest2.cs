/*
 * Configures an authenticated POST with the same headers, base path and content type as
 * GetRequest, but aimed at the rejected endpoint instead of the pending one.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class SearchRequest2:ApiRequest{
internal SearchRequest2(){
endpoint=StatusCode.Rejected;
method=HttpMethod.POST;
basePath=StringResources.ReadPrefixedString(16220);
contentType=StringResources.ReadPrefixedString(16220);
headers[StringResources.ReadPrefixedString(16320)]=HttpHeaders.AuthorizationHeader.AccessToken;
headers[StringResources.ReadPrefixedString(16410)]=StringResources.ReadPrefixedString(16437);
headers[StringResources.ReadPrefixedString(16387)]=HttpHeaders.DeviceIdHeader.DeviceId;}
}

}

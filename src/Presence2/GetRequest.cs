/*
 * Base for authenticated calls: a GET to the pending endpoint and shared base path that carries
 * the stored access token, the device ID and a fixed header value. Subclasses change the method or
 * the path suffix.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class GetRequest:ApiRequest{internal GetRequest(){
endpoint=StatusCode.Pending;
method=HttpMethod.GET;
basePath=StringResources.ReadPrefixedString(16220);
contentType=StringResources.ReadPrefixedString(16220);
headers[StringResources.ReadPrefixedString(16320)]=HttpHeaders.AuthorizationHeader.AccessToken;
headers[StringResources.ReadPrefixedString(16410)]=StringResources.ReadPrefixedString(16437);
headers[StringResources.ReadPrefixedString(16387)]=HttpHeaders.DeviceIdHeader.DeviceId;}}

}

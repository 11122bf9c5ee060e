/*
 * Configures a POST with the same pending endpoint and base path as GetRequest, sending the stored
 * access token, the device ID and a fixed header value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class BatchRequest:ApiRequest{internal BatchRequest(){
endpoint=StatusCode.Pending;
method=HttpMethod.POST;
basePath=StringResources.ReadPrefixedString(16220);
contentType=StringResources.ReadPrefixedString(16220);headers[StringResources.ReadPrefixedString(16320)]=HttpHeaders.AuthorizationHeader.AccessToken;
headers[StringResources.ReadPrefixedString(16387)]=HttpHeaders.DeviceIdHeader.DeviceId;
headers[StringResources.ReadPrefixedString(16410)]=StringResources.ReadPrefixedString(16437);}}

}

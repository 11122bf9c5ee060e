/*
 * Base for credential-carrying calls: a POST to the pending endpoint that adds a timestamp query
 * value and puts the stored client ID and secret in the body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class AuthorizedRequest:ApiRequest{
internal AuthorizedRequest(){
endpoint=StatusCode.Pending;
method=HttpMethod.POST;
basePath=StringResources.ReadPrefixedString(16220);
// Login, login-check, token, refresh and register requests remove this header again.
contentType=StringResources.ReadPrefixedString(16253);headers[StringResources.ReadPrefixedString(16410)]=StringResources.ReadPrefixedString(16437);
queryParams[StringResources.ReadPrefixedString(16674)]=Timestamp.StringValue;
body[StringResources.ReadPrefixedString(16677)]=SystemInfoStore.ClientID;
body[StringResources.ReadPrefixedString(16696)]=SystemInfoStore.ClientSecret;

}}

}

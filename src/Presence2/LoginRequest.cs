/*
 * Builds the credential login call: as in LoginCheckRequest, it swaps the fixed header for the
 * device unique ID header, then sends the stored login ID with the given password and
 * authentication method.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class LoginRequest:AuthorizedRequest{
public LoginRequest(string password,string authMethod){
pathSuffix=StringResources.ReadPrefixedString(16723);
headers.Remove(StringResources.ReadPrefixedString(16410));headers[StringResources.ReadPrefixedString(16766)]=HttpHeaders.DeviceProfileHeader.DeviceUniqueId;
body[StringResources.ReadPrefixedString(16799)]=SystemInfoStore.LoginID;
body[StringResources.ReadPrefixedString(16816)]=password;
body[StringResources.ReadPrefixedString(16841)]=authMethod;
}
}

}

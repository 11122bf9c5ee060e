/*
 * Checks a login ID with client credentials: it drops the inherited fixed header, adds the device
 * unique ID header and puts the given login ID in the body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class LoginCheckRequest:AuthorizedRequest{
public LoginCheckRequest(string loginId){
pathSuffix=StringResources.ReadPrefixedString(16866);
headers.Remove(StringResources.ReadPrefixedString(16410));headers[StringResources.ReadPrefixedString(16766)]=HttpHeaders.DeviceProfileHeader.DeviceUniqueId;
body[StringResources.ReadPrefixedString(16799)]=loginId;
}
}

}

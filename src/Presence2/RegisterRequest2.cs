/*
 * Credential request that drops the inherited fixed header and posts the given login ID and code
 * with the stored device unique ID, using the same login ID body key as the login calls.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class RegisterRequest2:AuthorizedRequest{
public RegisterRequest2(string loginId,string code){
pathSuffix=StringResources.ReadPrefixedString(17089);
headers.Remove(StringResources.ReadPrefixedString(16410));body[StringResources.ReadPrefixedString(16799)]=loginId;body[StringResources.ReadPrefixedString(17116)]=code;body[StringResources.ReadPrefixedString(16978)]=SystemInfoStore.DeviceUniqueID;
}
}

}

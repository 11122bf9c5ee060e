/*
 * Credential request that drops the inherited fixed header and sends the stored refresh token
 * together with the device unique ID.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class RefreshTokenRequest:AuthorizedRequest{
public RefreshTokenRequest()
{
// The value of the first body entry comes from the same resource as the key of the second entry,
// which holds the refresh token.
pathSuffix=StringResources.ReadPrefixedString(16905);headers.Remove(StringResources.ReadPrefixedString(16410));body[StringResources.ReadPrefixedString(16930)]=StringResources.ReadPrefixedString(16951);body[StringResources.ReadPrefixedString(16951)]=TokenStore.RefreshTokenValue;body[StringResources.ReadPrefixedString(16978)]=SystemInfoStore.DeviceUniqueID;
}
}

}

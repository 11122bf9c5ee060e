/*
 * Credential token call that drops the inherited fixed header and, depending on useRefreshToken,
 * sends one stored token under a single body key with a matching type value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class TokenRequest:AuthorizedRequest{public TokenRequest(bool useRefreshToken){
pathSuffix=StringResources.ReadPrefixedString(16995);
headers.Remove(StringResources.ReadPrefixedString(16410));if(useRefreshToken
)
{
// True sends the refresh token, paired with the same resource value that RefreshTokenRequest
// sends.
body[StringResources.ReadPrefixedString(17022)]=TokenStore.RefreshTokenValue;body[StringResources.ReadPrefixedString(17033)]=StringResources.ReadPrefixedString(16951);
}
else 
{
// False sends the access token under the same key, with a different fixed type value.
body[StringResources.ReadPrefixedString(17022)]=TokenStore.AccessTokenValue;body[StringResources.ReadPrefixedString(17033)]=StringResources.ReadPrefixedString(17064);}}
}

}

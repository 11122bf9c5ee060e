/*
 * Authenticated GET to a fixed path with two fixed query parameters, the second of which
 * IdListRequest also adds.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class ProfileRequest:GetRequest{public ProfileRequest(){
pathSuffix=StringResources.ReadPrefixedString(17306);
queryParams[StringResources.ReadPrefixedString(17339)]=StringResources.ReadPrefixedString(17358);
queryParams[StringResources.ReadPrefixedString(17377)]=StringResources.ReadPrefixedString(17402);}
}

}

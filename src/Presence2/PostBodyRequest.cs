/*
 * Changes the authenticated GET setup into a POST that sends one string ID under the same body key
 * the ID-list requests use.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class PostBodyRequest:GetRequest{
public PostBodyRequest(string id){
method=HttpMethod.POST;
pathSuffix=StringResources.ReadPrefixedString(17248);
body[StringResources.ReadPrefixedString(17293)]=id;
}
}

}

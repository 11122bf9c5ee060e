/*
 * Changes the authenticated GET setup into a POST to a fixed path, placing the two given strings
 * under two separate body keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class PostFormRequest:GetRequest{
public PostFormRequest(string firstValue,string secondValue){
method=HttpMethod.POST;
pathSuffix=StringResources.ReadPrefixedString(17133);
body[StringResources.ReadPrefixedString(17204)]=firstValue;
body[StringResources.ReadPrefixedString(17225)]=secondValue;
}
}

}

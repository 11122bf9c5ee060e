/*
 * Makes an authenticated GET that keeps every GetRequest setting and only sets a fixed path
 * suffix.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class EmptyGetRequest:GetRequest{
public EmptyGetRequest()
{
pathSuffix=StringResources.ReadPrefixedString(17449);
}
}
}

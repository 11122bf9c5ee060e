/*
 * Posts IDs in the same shape as IdBatchRequest, but to another path, and adds the fixed query
 * parameter that ProfileRequest also sets.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class IdListRequest:GetRequest{
public IdListRequest(IEnumerable<long>ids){
method=HttpMethod.POST;
pathSuffix=StringResources.ReadPrefixedString(17409);queryParams[StringResources.ReadPrefixedString(17377)]=StringResources.ReadPrefixedString(17402);
// The order of ids is kept, and duplicates become separate entries because each ID gets its own
// dictionary.
List<Dictionary<string,long>>items=new List<Dictionary<string,long>>();foreach(long id in ids)
{
Dictionary<string,long>entry=new Dictionary<string,long>();
entry.Add(StringResources.ReadPrefixedString(17293),id);
items.Add(entry);}
body[StringResources.ReadPrefixedString(17426)]=items;
}
}

}

/*
 * Sends a set of IDs as a POST, with each ID wrapped in its own one-entry object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
namespace Presence2 {
internal class IdBatchRequest:GetRequest{
public IdBatchRequest(IEnumerable<long>ids){
method=HttpMethod.POST;
pathSuffix=StringResources.ReadPrefixedString(17490);List<Dictionary<string,long>>items=new List<Dictionary<string,long>>();
// Three IDs give a list of three single-key entries, and an empty sequence gives an empty list.
foreach(long id in ids){
Dictionary<string,long>entry=new Dictionary<string,long>();
entry.Add(StringResources.ReadPrefixedString(17293),id);
items.Add(entry);}body[StringResources.ReadPrefixedString(17426)]=items;
}
}

}

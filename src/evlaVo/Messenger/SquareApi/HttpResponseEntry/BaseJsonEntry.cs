/*
 * Base response entry whose string form is its JSON serialization.
 */
using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    [DataContractAttribute]
    public class BaseJsonEntry
    {
        public BaseJsonEntry()
        {
        }

        public override String ToString()
        {
            // Serializes the runtime type, so derived entries show their own members.
            return JsonConvert.SerializeObject(this);
        }
    }
}

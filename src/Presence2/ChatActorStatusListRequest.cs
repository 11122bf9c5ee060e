/*
 * Asks the server for the status list of one user's chat actors. The response body is read whole
 * and parsed as JSON with Newtonsoft.Json, ignoring null values. OnResult hands a non-null result
 * to SquareApiManager along with the user id stored at construction.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;
using System.Net;

namespace Presence2
{
    internal class ChatActorStatusListRequest : ApiRequestBase<ChatRequestBase, VIVChatActorStatusListResponseEntry>
    {
        private long baseMyUserId;

        internal ChatActorStatusListRequest(Int64 myUserId)
        {
            this.Mode = RequestKind.ChatActorStatusList;
            this.Request = new ChatRequestBase(myUserId);
            this.baseMyUserId = myUserId;
        }

        protected override VIVChatActorStatusListResponseEntry DeserializeResponse(HttpWebResponse response)
        {
            VIVChatActorStatusListResponseEntry result = null;

            using (System.IO.Stream stream = response.GetResponseStream())
            {
                string s = string.Empty;
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                s = reader.ReadToEnd();
                // NullValueHandling.Ignore leaves properties at their defaults where the JSON
                // holds null, and an empty body yields a null result.
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<VIVChatActorStatusListResponseEntry>(s, new Newtonsoft.Json.JsonSerializerSettings
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                });
            }

            return result;
        }

        protected override bool OnResult(VIVChatActorStatusListResponseEntry responseEntry)
        {
            // A null entry raises no event and reports failure.
            if (responseEntry == null)
            {
                return false;
            }

            SquareApiManager.Instance.RaiseActorListDone(baseMyUserId, responseEntry);

            return true;
        }
    }
}

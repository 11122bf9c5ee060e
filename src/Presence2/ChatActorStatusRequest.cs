/*
 * Queries the status of one target client for the given user and session. OnResult copies the
 * response's status and device type into public fields, which the caller can read after the
 * request completes. It reports success only when the status equals 1.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;
using System.Net;

namespace Presence2
{
    internal class ChatActorStatusRequest : ApiRequestBase<FlagRequest, VIVChatActorStatusResponseEntry>
    {
        /// <summary>
        /// Set by OnResult from the response, and stays 0 until a non-null response arrives.
        /// </summary>
        public int Status;
        /// <summary>
        /// Stays empty until OnResult copies the response's device type into it.
        /// </summary>
        public string DeviceType = string.Empty;

        internal ChatActorStatusRequest(Int64 myUserId, String sessionKey, String targetClientId)
        {
            this.Mode = RequestKind.ChatActorStatus;
            this.Request = new FlagRequest(myUserId, sessionKey, targetClientId);
        }

        protected override VIVChatActorStatusResponseEntry DeserializeResponse(HttpWebResponse response)
        {
            VIVChatActorStatusResponseEntry result = null;

            using (System.IO.Stream stream = response.GetResponseStream())
            {
                string s = string.Empty;
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                s = reader.ReadToEnd();
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<VIVChatActorStatusResponseEntry>(s, new Newtonsoft.Json.JsonSerializerSettings
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                });
            }

            return result;
        }

        protected override bool OnResult(VIVChatActorStatusResponseEntry responseEntry)
        {
            if (responseEntry == null)
            {
                return false;
            }

            Status = responseEntry.Status;
            DeviceType = responseEntry.deviceType;

            // The fields are already filled by this point, so a status other than 1 still leaves
            // them readable even though false is returned.
            if (Status == 1)
            {
                return true;
            }

            return false;
        }
    }
}

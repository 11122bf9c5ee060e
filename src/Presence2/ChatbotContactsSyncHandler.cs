/*
 * Requests the chatbot list and, when it is non-empty, passes every chatbot's user ID to the
 * shared SquareApiManager. It also passes the user ID of the first chatbot flagged IsTop. OnResult
 * returns true in every case.
 */
using System.Linq;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace Presence2
{
    internal class ChatbotContactsSyncHandler : ApiRequestBase<ProfileRequest, ChatbotResponseEntry>
    {
        internal ChatbotContactsSyncHandler()
        {
            this.Mode = RequestKind.CHATBOT_LIST;
            Request = new ProfileRequest();
        }

        protected override bool OnResult(ChatbotResponseEntry responseEntry)
        {
            if (responseEntry.ChatbotList != null && responseEntry.ChatbotList.Count() > 0)
            {
                var topChatbot = responseEntry.ChatbotList.FirstOrDefault(x => x.IsTop);
                // Stays 0 when no chatbot has IsTop set, so the manager then receives 0 as the
                // admin ID.
                long adminProfileID = 0;
                if (topChatbot != null)
                {
                    adminProfileID = topChatbot.UserID;
                }

                SingletonLazy<SquareApiManager>.Instance.OnContactGetChatbotList(responseEntry.ChatbotList.Select(x => x.UserID).ToList(), adminProfileID);
            }
            return true;
        }
    }

}

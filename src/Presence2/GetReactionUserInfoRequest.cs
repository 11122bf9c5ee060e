/*
 * Fetches who reacted to one chat message and rewrites that message's stored reactions. The
 * message is looked up by the key given to the constructor. Its reaction list is then rebuilt,
 * persisted and announced through SquareApiManager so that listeners receive the new list.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Helper.Pattern;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;


namespace Presence2
{
  internal class GetReactionUserInfoRequest : ApiRequestBase<CredentialRequest, GetReactionUserInfoResponseEntry>
  {
    private string _msgKey;

    internal GetReactionUserInfoRequest(string chatroomKey, string msgKey)
    {
      this._msgKey = msgKey;
      this.Mode = RequestKind.GetReactionUserInfo;
      this.Request = new CredentialRequest(chatroomKey, msgKey);
    }

    protected override bool OnResult(GetReactionUserInfoResponseEntry result)
    {
      BaseMessageEntry messageByMsgKey = ChatMessageStore.GetMessageByMsgKey(this._msgKey);
      // If no cached message is found, nothing is stored and the request counts as failed.
      if (messageByMsgKey != null)
      {
        // The list is reset before the status check. A non-OK reply therefore leaves the message
        // with no reactions, and that empty state is still persisted and announced.
        messageByMsgKey.ReactionJson = new ObservableCollection<ReactionEntry>();
        if (this.StatusCode == HttpStatusCode.OK)
        {
          foreach (ReactionInfoEntry reactioninfo in result.Reactioninfo)
          {
            ReactionEntry reactionEntry = new ReactionEntry();
            reactionEntry.UserIds = reactioninfo.Userids.ToList<long>();
            // Emoji must hold a decimal integer, or int.Parse throws out of OnResult. Count is the
            // number of user ids, so ids 5, 9 and 12 give a Count of 3.
            reactionEntry.ReactionId = int.Parse(reactioninfo.Emoji);
            reactionEntry.Count = reactionEntry.UserIds.Count;
            reactionEntry.IncludeMe = reactionEntry.UserIds.Contains(SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID);
            messageByMsgKey.ReactionJson.Add(reactionEntry);
          }
        }
        messageByMsgKey.PersistProperties();
        SingletonLazy<SquareApiManager>.Instance.RaiseReceivedReactionInfoDone(messageByMsgKey.MsgKey, messageByMsgKey.ReactionJson.ToList<ReactionEntry>());
        return true;
      }
      return false;
    }
  }
}

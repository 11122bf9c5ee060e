/*
 * Asks the server to send an EDM link for a message in a chat session, and turns a failure reply
 * into a localized notice on that session. The constructor keeps the session and message ids.
 * OnResult picks the detail text by app language, and HandleErrorBody makes error bodies count as
 * errors.
 */
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Resource;


namespace Presence2
{
  internal class SendEdmLinkRequest : ApiRequestBase<PostFormRequest, SiSendEdmLinkResponseEntry>
  {
    private string m_sessionId;
    private string m_messageId;

    internal SendEdmLinkRequest(string sessionId, string messageId)
    {
      this.Mode = RequestKind.SendEdmLink;
      this.Request = new PostFormRequest(sessionId, messageId);
      this.m_sessionId = sessionId;
      this.m_messageId = messageId;
    }

    protected override bool OnResult(SiSendEdmLinkResponseEntry result)
    {
      // A missing reply body counts as success, while any parsed reply ends in false below.
      if (result == null)
        return true;
      string empty = string.Empty;
      // m_sessionId must hold a long, because long.Parse throws on anything else.
      Session session = ChatroomStore.FindSession(long.Parse(this.m_sessionId));
      if (session != null)
      {
        // Detail text is only looked up for these two result codes. For any other code it stays
        // empty and the code is only logged.
        if (result.ResultCode.Equals("SGI-20048") || result.ResultCode.Equals("SGI-20049"))
        {
          if (result.Data != null && result.Data.DetailMessage != null)
          {
            if (AppResource.LangCode == "KO")
              empty = result.Data.DetailMessage.DetailMessageKo;
            else if (AppResource.LangCode == "EN")
              empty = result.Data.DetailMessage.DetailMessageEn;
            else if (AppResource.LangCode == "ZH-CHS")
              empty = result.Data.DetailMessage.DetailMessageCn;
            else if (AppResource.LangCode == "ZH-CN")
              empty = result.Data.DetailMessage.DetailMessageEn;
            else
              empty = result.Data.DetailMessage.DetailMessageEn;
          }
        }
        if (!string.IsNullOrEmpty(empty))
          session.FireSendEdmLinkFailed(result.ResultCode, empty);
        else
          AppLog.Error("Fail to GetEdmLinkOutgoingHttpRequest => result code : {0}", result.ResultCode);
      }
      AppLog.Info("SendEDM result : {0}, resultDetail : {1}", result.ResultCode, empty);
      return false;
    }

    protected override bool HandleErrorBody(string message, out bool error)
    {
      // If the base already flags an error, its verdict stands. Otherwise the body is still marked
      // as an error and false is returned.
      bool flag = base.HandleErrorBody(message, out error);
      if (error)
        return flag;
      flag = false;
      error = true;
      return flag;
    }
  }
}

/*
 * Sends a batch of new user settings and merges the server's reply into SyncSettingStore. The
 * constructor fixes the request kind and body, the base class runs the call and passes the parsed
 * reply to OnResult, and HandleErrorBody turns one specific error text into a plain failure.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using System.Collections.Generic;


namespace Presence2
{
  internal class AddUserSettingsRequest2 : ApiRequestBase<AddUserSettingsRequest, AddUserSettingsResponseEntry>
  {
    internal AddUserSettingsRequest2(IEnumerable<AddUserSettingsEntry> items)
    {
      this.Mode = RequestKind.AddUserSettings;
      this.Request = new AddUserSettingsRequest(items);
    }

    protected override bool HandleErrorBody(string message, out bool error)
    {
      // The message is upper-cased before the comparison, so the match ignores case. On a match
      // the error is reported here and the base handling is skipped.
      if (message.ToUpperInvariant() == StringResources.ReadPrefixedString(26260))
      {
        error = true;
        return false;
      }
      return base.HandleErrorBody(message, out error);
    }

    protected override bool OnResult(AddUserSettingsResponseEntry result)
    {
      if (result == null)
        return false;
      foreach (GetUserSettingsEntry setting in result.Settings)
      {
        // Only keyword lists and VIP alarm lists are stored, and other setting types in the reply
        // are skipped.
        switch (setting.Type)
        {
          case SettingType.KeywordList:
            foreach (SettingValueEntry setting1 in setting.Values)
              SyncSettingStore.AddKeyword(setting1);
            break;
          case SettingType.VipAlarmList:
            SyncSettingStore.AddVipUsers(setting.Values);
            break;
        }
      }
      return true;
    }
  }
}

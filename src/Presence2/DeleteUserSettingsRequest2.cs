/*
 * Deletes user settings on the server, then removes the same items from SyncSettingStore. The
 * items given to the constructor are kept so that OnResult can replay them, and the reply body is
 * never read.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Log;
using System.Collections.Generic;
using System.Linq;


namespace Presence2
{
  internal class DeleteUserSettingsRequest2 : ApiRequestBase<DeleteUserSettingsRequest, BaseJsonEntry>
  {
    private IEnumerable<DeleteUserSettingsEntry> m_deleteItemLists;

    internal DeleteUserSettingsRequest2(IEnumerable<DeleteUserSettingsEntry> items)
    {
      this.Mode = RequestKind.DeleteUserSettings;
      this.Request = new DeleteUserSettingsRequest(items);
      this.m_deleteItemLists = items;
    }

    protected override bool OnResult(BaseJsonEntry result)
    {
      try
      {
        // The first item's type decides for the whole batch. VIP entries are removed together by
        // SeqId, and anything else is removed one keyword at a time. An empty list makes the Type
        // access throw, which lands in the catch and yields false.
        if (this.m_deleteItemLists.FirstOrDefault<DeleteUserSettingsEntry>().Type == SettingType.VipAlarmList)
        {
          SyncSettingStore.RemoveVipUsers(this.m_deleteItemLists.Select<DeleteUserSettingsEntry, long>(settingItem => settingItem.SeqId));
        }
        else
        {
          foreach (DeleteUserSettingsEntry settingItem in this.m_deleteItemLists)
            SyncSettingStore.RemoveKeyword(settingItem.SeqId);
        }
        return true;
      }
      catch (System.Exception ex)
      {
        AppLog.Error(ex.ToString());
      }
      return false;
    }
  }
}

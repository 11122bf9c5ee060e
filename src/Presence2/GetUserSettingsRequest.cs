/*
 * Requests the user settings of one SettingType and hands the returned list to SyncSettingStore so
 * the local copy matches the server. A null reply counts as a failure.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2
{
  internal class GetUserSettingsRequest : ApiRequestBase<SettingRequest, GetUserSettingsResponseEntry>
  {
    internal GetUserSettingsRequest(SettingType type)
    {
      this.Mode = RequestKind.GetUserSettings;
      this.Request = new SettingRequest(type);
    }

    protected override bool OnResult(GetUserSettingsResponseEntry result)
    {
      if (result == null)
        return false;
      SyncSettingStore.SyncUserSettings(result.Settings);
      return true;
    }
  }
}

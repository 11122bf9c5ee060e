/*
 * Keeps the keyword and VIP-user settings in two static lists shared by all callers. Save fills
 * them from a configuration response. The Add and Remove methods change single entries and raise
 * the matching SquareApiManager event. SyncUserSettings reconciles both lists against a newer
 * settings list by removing first and then adding, and Clear empties both lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    internal class SyncSettingStore : BaseHttpInfoStore<LAGetConfigurationSettingResponseEntry>
    {
        private static List<SettingValueEntry> _vipUserInfos = new List<SettingValueEntry>();

        private static List<SettingValueEntry> _keywordInfos = new List<SettingValueEntry>();

        /// <summary>
        /// Appends every item without checking for duplicate SeqIds, then raises the add event with
        /// the same sequence, so items is enumerated twice.
        /// </summary>
        internal static void AddVipUsers(IEnumerable<SettingValueEntry> items)
        {
            foreach (var item in items)
            {
                _vipUserInfos.Add(item);
            }

            SingletonLazy<SquareApiManager>.Instance.RaiseAddVipUserDone(items);
        }

        /// <summary>
        /// Removes the first entry matching each SeqId and collects its Value. Ids with no match
        /// are skipped, and the remove event is raised once, even when the name list is empty.
        /// </summary>
        internal static void RemoveVipUsers(IEnumerable<long> segIds)
        {
            List<string> usernames = new List<string>();
            foreach (var id in segIds)
            {
                var setting = _vipUserInfos.FirstOrDefault(x => x.SeqId == id);
                if (setting != null)
                {
                    _vipUserInfos.Remove(setting);
                    usernames.Add(setting.Value);
                }
            }

            SingletonLazy<SquareApiManager>.Instance.RaiseRemoveVipUserDone(usernames);
        }

        /// <summary>
        /// Upserts by SeqId. A new SeqId is appended and raises the add event; an existing one
        /// takes the incoming Value and raises the modify event with the incoming item.
        /// </summary>
        internal static void AddKeyword(SettingValueEntry item)
        {
            var keyword = _keywordInfos.FirstOrDefault(x => x.SeqId == item.SeqId);
            if (keyword == null)
            {
                _keywordInfos.Add(item);
                SingletonLazy<SquareApiManager>.Instance.RaiseAddKeywordDone(item);
            }
            else
            {
                keyword.Value = item.Value;
                SingletonLazy<SquareApiManager>.Instance.RaiseModifyKeywordDone(item);
            }
        }

        /// <summary>
        /// A SeqId not in the list does nothing and raises no event; otherwise the stored entry is
        /// passed to the event.
        /// </summary>
        internal static void RemoveKeyword(long seqId)
        {
            var setting = _keywordInfos.FirstOrDefault(x => x.SeqId == seqId);
            if (setting != null)
            {
                var isRemoved = _keywordInfos.Remove(setting);
                SingletonLazy<SquareApiManager>.Instance.RaiseRemoveKeywordDone(setting);
            }
        }

        internal static void SyncUserSettings(IEnumerable<GetUserSettingsEntry> settings)
        {
            // Sync the key words.
            var keywords = settings.Where(x => x.Type == SettingType.KeywordList).FirstOrDefault();
            if (keywords != null)
            {
                // Only the first KeywordList entry is used. Except compares by SettingValueEntry's
                // own equality. ToList snapshots each difference before RemoveKeyword or
                // AddKeyword changes _keywordInfos, which a lazy query would still be reading.
                var newKeywords = keywords.Values;
                var delete = _keywordInfos.Except(newKeywords).ToList();
                delete.ForEach(x => RemoveKeyword(x.SeqId));

                var add = newKeywords.Except(_keywordInfos).ToList();
                add.ForEach(x => AddKeyword(x));
            }

            // Sync the Vip Users.
            var vipUsers = settings.Where(x => x.Type == SettingType.VipAlarmList).FirstOrDefault();
            if(vipUsers != null)
            {
                var newVips = vipUsers.Values;
                // VIP removals go by SeqId, so RemoveVipUsers drops the first stored entry with
                // each of those ids.
                var delete = _vipUserInfos.Except(newVips).ToList();
                RemoveVipUsers(delete.Select(v => v.SeqId));

                var add = newVips.Except(_vipUserInfos).ToList();
                AddVipUsers(add);
            }
        }

        /// <summary>
        /// Appends each setting's Values to the list for its type and logs any other type. Existing
        /// entries are kept, so repeated calls add the entries again unless Clear runs first.
        /// </summary>
        internal override void Save(LAGetConfigurationSettingResponseEntry resultEntry)
        {
            if (resultEntry != null)
            {
                if (resultEntry.Settings != null)
                {
                    foreach (var settingItem in resultEntry.Settings)
                    {
                        var type = settingItem.Type;
                        switch (type)
                        {
                            case SettingType.KeywordList:
                                _keywordInfos.AddRange(settingItem.Values);
                                break;
                            case SettingType.VipAlarmList:
                                _vipUserInfos.AddRange(settingItem.Values);
                                break;
                            default:
                                AppLog.Info("Unhandle setting type {0}.", settingItem.Type);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any exception while clearing is logged and not rethrown.
        /// </summary>
        internal static void Clear()
        {
            try
            {
                _vipUserInfos.Clear();
                _keywordInfos.Clear();
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the live list, so callers see later changes and can change the store's contents
        /// directly.
        /// </summary>
        internal static List<SettingValueEntry> VipUserInfos { get { return _vipUserInfos; } }

        internal static List<SettingValueEntry> KeywordInfos { get { return _keywordInfos; } }
    }
}

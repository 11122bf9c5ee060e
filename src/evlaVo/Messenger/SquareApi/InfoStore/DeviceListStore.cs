/*
 * Caches the server's device-list response in a static dictionary keyed by deviceServerID, and
 * answers questions about it. It can list the devices that match this machine's device type,
 * optionally only those with the Teams app code. It can also report whether the current device ID
 * is registered under Teams, and pick devices to deregister. Save replaces the whole cache from a
 * response, RemoveDeviceInfo drops single IDs, and Clear resets both DeviceList and the
 * dictionary. All state is static, so every caller shares one cache.
 */
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    /// <summary>
    /// 사용자 등록 단말 제한 수 : ios, android, desktop, web 별로 각각 제한 됨.
    /// </summary>
    public class DeviceListStore : BaseHttpInfoStore<GetDeviceListResponseEntry>
    {
        /// <summary>
        /// Returns the current count of same-type Teams devices in the cache rather than a fixed
        /// number, so the value changes after each Save or RemoveDeviceInfo.
        /// </summary>
        public static int MAX_DEVICE_LIMIT
        {
            get
            {
                return RegisteredDeviceCount;
            }
        }
        /// <summary>
        /// full list of devices that the user has registered.
        /// </summary>
        public static IEnumerable<GetDeviceListResponseEntry.GetDeviceListEntry> DeviceList = null;
        /// <summary>
        /// Save writes with the indexer, so a later entry with the same deviceServerID overwrites
        /// an earlier one; this dictionary can therefore hold fewer items than DeviceList.
        /// </summary>
        private static IDictionary<long, GetDeviceListResponseEntry.GetDeviceListEntry> _deviceListStorage = new ConcurrentDictionary<long, GetDeviceListResponseEntry.GetDeviceListEntry>();
        /// <summary>
        /// Nothing in this class reads or changes this flag beyond its initial false, and Clear
        /// leaves it as it is.
        /// </summary>
        internal static bool DeregistrationRequired = false;
        /// <summary>
        /// Resets both the raw list and the keyed cache, so the lookups below return empty results
        /// until the next Save.
        /// </summary>
        internal static void Clear()
        {
            DeviceList = null;
            _deviceListStorage.Clear();
        }
        internal static IEnumerable<GetDeviceListResponseEntry.GetDeviceListEntry> GetAllDeviceList()
        {
            return _deviceListStorage.Values;
        }
        internal static List<GetDeviceListResponseEntry.GetDeviceListEntry> GetSameTypeDeviceList()
        {
            // The type match ignores case because both sides are lowered, so a cached "Desktop"
            // matches a local "desktop". Only Teams entries are kept, which makes this the basis
            // of RegisteredDeviceCount.
            return _deviceListStorage.Values.Where(device => device.deviceType.ToLower() == SystemInfoStore.DeviceType.ToLower() && device.AppCode == AppCode.Teams).ToList();
        }

        internal static List<GetDeviceListResponseEntry.GetDeviceListEntry> GetSameTypeDeviceListWithoutAppCode()
        {
            // Unlike GetSameTypeDeviceList, this keeps same-type devices of any app code; both
            // deregistration pickers draw from this list.
            return _deviceListStorage.Values.Where(device => device.deviceType.ToLower() == SystemInfoStore.DeviceType.ToLower()).ToList();
        }

        /// <summary>
        /// Returns null when the ID is not in the cache.
        /// </summary>
        internal static GetDeviceListResponseEntry.GetDeviceListEntry GetDeviceInfo(long deviceID)
        {
            GetDeviceListResponseEntry.GetDeviceListEntry entry = null;
            _deviceListStorage.TryGetValue(deviceID, out entry);
            return entry;
        }
        /* no app code but vdi */
        internal static List<GetDeviceListResponseEntry.GetDeviceListEntry> GetVdiDeviceInfosWithoutAppCd()
        {
            List<GetDeviceListResponseEntry.GetDeviceListEntry> entries = new List<GetDeviceListResponseEntry.GetDeviceListEntry>();
            foreach (GetDeviceListResponseEntry.GetDeviceListEntry entry in _deviceListStorage.Values)
            {
                // An entry counts as shared VDI if it has this machine's device type and the older
                // shared-VDI model name. It also counts if its isSharedVdi flag is "1", whatever
                // its type.
                if ((entry.deviceType.ToLower() == SystemInfoStore.DeviceType &&
                    entry.model == SystemInfoStore.SHARED_VDI_DEVICE_NAME_OLD) || entry.isSharedVdi == "1")
                {
                    entries.Add(entry);
                }
            }
            return entries;
        }
        /// <summary>
        /// Returns at most one candidate, in dictionary enumeration order. The first shared-VDI
        /// entry wins; otherwise the first same-type entry is taken, with no check against the
        /// current device ID. If neither exists, the result is an empty list after every cached
        /// device is logged.
        /// </summary>
        internal static List<GetDeviceListResponseEntry.GetDeviceListEntry> GetDeregiCandidate()
        {
            List<GetDeviceListResponseEntry.GetDeviceListEntry> _entries = new List<GetDeviceListResponseEntry.GetDeviceListEntry>();
            /* without appcode vdi device */
            List<GetDeviceListResponseEntry.GetDeviceListEntry> vdiDevices = GetVdiDeviceInfosWithoutAppCd();
            // The helper always returns a list, so in practice only the count decides this branch.
            if (vdiDevices != null && vdiDevices.Count() > 0)
            {
                AppLog.Info("device info list does not include vdi device.... de regi it [{0}]", vdiDevices.First().deviceServerID);
                _entries.Add(vdiDevices.First());
                return _entries;
            }
            /* without vdi and appCd device */
            List<GetDeviceListResponseEntry.GetDeviceListEntry> devices = GetSameTypeDeviceListWithoutAppCode();
            // Reached only when no VDI entry was found; an empty same-type list means nothing on
            // this platform can be offered.
            if (devices == null || devices.Count() == 0)
            {
                AppLog.Info("Unknown type... can't find candidate");
                StringBuilder devicesBuilder = new StringBuilder();
                devicesBuilder.AppendLine("Print all device info [{0}]");
                foreach (GetDeviceListResponseEntry.GetDeviceListEntry device in _deviceListStorage.Values)
                {
                    devicesBuilder.AppendFormat("name: [{0}] server id: [{1}] type: [{2}] registration date: [{3}]", device.model, device.deviceServerID, device.deviceType, device.date);
                    devicesBuilder.AppendLine();
                }
                AppLog.Info(devicesBuilder.ToString());
                return _entries;
            }
            _entries.Add(devices.First());
            AppLog.Info("No candidate of vdi. [{0}-{1}-{2}-{3}]", _entries.First().model, _entries.First().deviceServerID, _entries.First().deviceType, _entries.First().date);
            return _entries;
        }
        /// <summary>
        /// Collects up to candidateCount devices: shared-VDI entries first, then eligible same-type
        /// entries. Zero or a negative count gives null, not an empty list. The result can be
        /// shorter than requested once the cache runs out. Example: a count of 2 with one VDI entry
        /// and three eligible same-type entries returns the VDI entry plus the first eligible one.
        /// </summary>
        internal static List<GetDeviceListResponseEntry.GetDeviceListEntry> GetDeregiCandidateDevices(int candidateCount)
        {
            AppLog.Info("TO BE Deregisted: [{0}]", candidateCount);
            if (candidateCount <= 0)
            {
                return null;
            }
            List<GetDeviceListResponseEntry.GetDeviceListEntry> _entries = new List<GetDeviceListResponseEntry.GetDeviceListEntry>();
            /* without appcode vdi device */
            List<GetDeviceListResponseEntry.GetDeviceListEntry> vdiDevices = GetVdiDeviceInfosWithoutAppCd();
            if (vdiDevices != null && vdiDevices.Count() > 0)
            {
                foreach (GetDeviceListResponseEntry.GetDeviceListEntry device in vdiDevices)
                {
                    AppLog.Info("device info list does not include vdi device.... de regi it [{0}]", device.deviceServerID);
                    _entries.Add(device);
                    // Stops as soon as the requested count is reached, so later VDI entries and
                    // the same-type pass are skipped.
                    if (_entries.Count >= candidateCount)
                    {
                        return _entries;
                    }
                }
            }
            /* without vdi and appCd device */
            foreach (GetDeviceListResponseEntry.GetDeviceListEntry device in GetSameTypeDeviceListWithoutAppCode())
            {
                // The current device ID is not picked in this pass. Entries already counted as
                // shared VDI are excluded so none is added twice, although the old-model check
                // here does not require a type match.
                if (device.deviceServerID != RegistrationInfoStore.DeviceID && device.model != SystemInfoStore.SHARED_VDI_DEVICE_NAME_OLD &&
                            device.isSharedVdi != "1")
                {
                    AppLog.Info("No candidate of vdi. [{0}]", device.deviceServerID);
                    _entries.Add(device);
                    if (_entries.Count >= candidateCount)
                    {
                        return _entries;
                    }
                }
            }
            // Reached only when fewer than candidateCount devices were found. An empty result logs
            // the full cache for diagnosis; otherwise only the count found is logged.
            if (_entries == null || _entries.Count() == 0)
            {
                AppLog.Info("Unknown type... can't find candidate");
                StringBuilder devicesBuilder = new StringBuilder();
                devicesBuilder.AppendLine("Print all device info [{0}]");
                foreach (GetDeviceListResponseEntry.GetDeviceListEntry device in _deviceListStorage.Values)
                {
                    devicesBuilder.AppendFormat("name: [{0}] server id: [{1}] type: [{2}] registration date: [{3}]", device.model, device.deviceServerID, device.deviceType, device.date);
                    devicesBuilder.AppendLine();
                }
                AppLog.Info(devicesBuilder.ToString());
            }
            else
            {
                AppLog.Info("final entry candidate: [{0}]", _entries.Count());
            }
            return _entries;
        }
        /// <summary>
        /// True only when the current device ID is cached with the Teams app code. An entry under
        /// another app code, or no entry at all, gives false.
        /// </summary>
        internal static bool IsCurrentDeviceRegistered
        {
            get
            {
                GetDeviceListResponseEntry.GetDeviceListEntry entry;
                if (_deviceListStorage.TryGetValue(RegistrationInfoStore.DeviceID, out entry))
                {
                    if (entry.AppCode == AppCode.Teams)
                    {
                        return true;
                    }
                    else
                    {
                        // Current Device is registered, maybe different app.
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        internal static int RegisteredDeviceCount
        {
            get
            {
                // Recomputed from the cache on every read, and MAX_DEVICE_LIMIT reads it too.
                return GetSameTypeDeviceList().Count();
            }
        }
        /// <summary>
        /// remove devices from storage, return true if any device was removed.
        /// </summary>
        /// <param name="deviceIDs"></param>
        /// <returns></returns>
        internal static bool RemoveDeviceInfo(IEnumerable<long> deviceIDs)
        {
            bool retReult = false;
            GetDeviceListResponseEntry.GetDeviceListEntry entry = null;
            foreach (long id in deviceIDs)
            {
                // IDs not in the cache are skipped, and a repeated ID only counts the first time.
                // DeviceList is not touched, so it can still list devices removed here.
                if (_deviceListStorage.TryGetValue(id, out entry))
                {
                    _deviceListStorage.Remove(id);
                    retReult = true;
                }
            }
            return retReult;
        }
        internal override void Save(GetDeviceListResponseEntry resultEntry)
        {
            // A null response or null deviceList leaves the previous cache and DeviceList
            // untouched.
            if (resultEntry == null || resultEntry.deviceList == null)
            {
                return;
            }
            DeviceList = resultEntry.deviceList;
            // Clearing before refilling makes the cache mirror only the latest response, so
            // devices missing from it are dropped.
            _deviceListStorage.Clear();
            foreach (GetDeviceListResponseEntry.GetDeviceListEntry entry in resultEntry.deviceList)
            {
                _deviceListStorage[entry.deviceServerID] = entry;
            }

            // Logs the count and each kept device after duplicates collapse, which can differ from
            // the raw response.
            StringBuilder stb = new StringBuilder();
            stb.AppendFormat("registered device count: [{0}]", _deviceListStorage.Count).AppendLine();
            foreach (GetDeviceListResponseEntry.GetDeviceListEntry entry in _deviceListStorage.Values)
            {
                stb.AppendFormat("name: [{0}] type: [{1}] serverID: [{2}] date: [{3}] appCode [{4}]", entry.model, entry.deviceType, entry.deviceServerID, entry.date, entry.AppCode).AppendLine();
            }
            AppLog.Info(stb.ToString());
        }
    }
}

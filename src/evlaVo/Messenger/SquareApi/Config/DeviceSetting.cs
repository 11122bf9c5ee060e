/*
 * Exposes device settings whose List is rebuilt from the SquareApiManager singleton on every read,
 * plus the options and result enums for the deregistration prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static evlaVo.Messenger.SquareApi.HttpResponseEntry.GetDeviceListResponseEntry;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace evlaVo.Messenger.SquareApi.Config
{
    public class DeviceSetting
    {
        public DeviceSetting()
        {
            this.Register = new RegisterOption();
        }
        public IEnumerable<GetDeviceListEntry> RegisterDeviceList { get; set; }
        public RegisterOption Register { get; set; }

        public IEnumerable<GetDeviceListEntry> List
        {
            get
            {
                // Sorting descending on the bool key puts the current device first, since true
                // sorts after false; the remaining devices follow by date.
                return
                    SingletonLazy<SquareApiManager>.Instance.GetAllDeviceList()
                        .OrderByDescending(
                            r => r.deviceServerID == SingletonLazy<SquareApiManager>.Instance.GetCurrentDeviceID())
                        .ThenBy(
                            r =>
                            {
                                // Parse throws on a null or unparsable date, but only once the
                                // sequence is enumerated; an Unspecified parsed time such as 18:00
                                // becomes 09:00, and ToLocalTime then treats it as UTC.
                                var d = DateTime.Parse(r.date);
                                return d.AddHours(-9).ToLocalTime();
                            });
            }
        }
    }
    public class RegisterOption
    {
        public RegisterOption()
        {
            // Both registration flags start false.
            this.IsAutoDeregister = false;
            this.IsNotAskDeregisterAgain = false;
        }
        public bool IsAutoDeregister { get; set; }
        public bool IsNotAskDeregisterAgain { get; set; }

        public enum CloseType
        {
            Logoff = 0,
            Close,
        }

        public enum ConfirmResult
        {
            None = 0,
            DeregisterAndLogoff,
            Logoff,
            DeregisterAndClose,
            Close,
        }
    }
}

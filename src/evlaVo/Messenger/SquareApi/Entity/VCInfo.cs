/*
 * VCInfo is a model that raises change notifications and describes a company, depth or device
 * entry. It holds a code, Korean and English names, a type, an actor id, a status and a favorite
 * flag. Static Create overloads build it from response entries or from plain values, and they
 * mostly write the backing fields directly, so construction raises no change events. A null entry
 * or an empty device id yields a blank instance rather than null. DisplayName picks the Korean or
 * English name from AppResource.LangCode.
 */
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.Utility.Resource;

namespace evlaVo.Messenger.SquareApi.Entity
{
    using evlaVo.Messenger.SquareApi.Enumeration;
    using System;

    public class VCInfo : NotifyPropertyChangedImpl
    {
        internal const long INVALID_USER_ID = 0L;
        internal const long ADMIN_USER_ID = -100L;
        
        /// <summary>
        /// Because these fields start as String.Empty, a blank VCInfo returns empty strings from
        /// Code and the name properties, not null.
        /// </summary>
        private String _depthCode = String.Empty;
        private String _engDepthName = String.Empty;
        private String _korDepthName = String.Empty;
        /// <summary>
        /// _type has no initializer, so a blank instance holds the enum value 0. Type has no
        /// setter, so only the Create overloads assign it.
        /// </summary>
        private VCInfoType _type;
        private string _actorId = String.Empty;
        private int _status;

        private bool _favorite;

        public VCInfo()
        {
        }

        /// <summary>
        /// The persistence name "DepthCode" differs from the property name, but the change event
        /// uses "Code". The != test is an ordinal string comparison, so assigning an equal value
        /// raises no event.
        /// </summary>
        [PersistanceProperty("DepthCode")]
        public String Code
        {
            get
            {
                return _depthCode;
            }
            set
            {
                if (_depthCode != value)
                {
                    _depthCode = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Code"));
                }
            }
        }

        [PersistanceProperty("KorDepthName")]
        public String KorDepthName
        {
            get
            {
                return _korDepthName;
            }
            set
            {
                if (_korDepthName != value)
                {
                    _korDepthName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorDepthName"));
                }
            }
        }

        [PersistanceProperty("EnDepthName")]
        public String EnDepthName
        {
            get
            {
                return _engDepthName;
            }
            set
            {
                if (_engDepthName != value)
                {
                    _engDepthName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("EnDepthName"));
                }
            }
        }

        [PersistanceProperty("Status")]
        public int Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Status"));
                }
            }
        }

        /// <summary>
        /// The "ko" check is exact and case-sensitive, so "ko-KR" or "en" both return the English
        /// name. Setting KorDepthName or EnDepthName raises no "DisplayName" change.
        /// </summary>
        public String DisplayName
        {
            get
            {
                if (AppResource.LangCode.Equals("ko"))
                {
                    return _korDepthName;
                }
                else
                {
                    return _engDepthName;
                }
            }
        }

        public VCInfoType Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// ActorID stays empty unless the VCConnectedDeviceEntry overload or the string overload
        /// supplies a value.
        /// </summary>
        public string ActorID
        {
            get
            {
                return _actorId;
            }
        }
        /// <summary>
        /// Unlike the persisted properties, Favorite writes its field without any change
        /// notification. No Create overload sets it, so it starts false.
        /// </summary>
        public bool Favorite
        {
            get { return _favorite; }
            set { _favorite = value; }
        }
        /// <summary>
        /// A null entry returns a blank instance with Code "", status 0 and Type left at the enum
        /// value 0, not Company. Callers therefore cannot detect a null entry by checking for null.
        /// </summary>
        public static VCInfo Create(CompanyInfoEntry entry)
        {
            if (entry == null)
            {
                return new VCInfo();
            }

            VCInfo retObj   = new VCInfo();
            retObj._depthCode       = entry.CompanyCode;
            retObj._engDepthName    = entry.EngCompanyName;
            retObj._korDepthName    = entry.KorCompanyName;
            retObj._type            = VCInfoType.Company;
            return retObj;
        }

        public static VCInfo Create(DepthInfoEntry entry)
        {
            if (entry == null)
            {
                return new VCInfo();
            }

            VCInfo retObj   = new VCInfo();
            retObj._depthCode       = entry.DepthCode;
            retObj._engDepthName    = entry.EngDepthName;
            retObj._korDepthName    = entry.KorDepthName;
            retObj._type            = VCInfoType.Depth;
            return retObj;
        }

        /// <summary>
        /// Only this overload assigns Status through its property. That raises a "Status" event on
        /// the fresh object whenever the entry's status is non-zero; a status of 0 equals the
        /// default, so no event fires. DeviceId goes through ToString to fit the string Code.
        /// </summary>
        public static VCInfo Create(DeviceInfoEntry entry)
        {
            if (entry == null)
            {
                return new VCInfo();
            }

            VCInfo retObj   = new VCInfo();
            retObj._depthCode       = entry.DeviceId.ToString();
            retObj._engDepthName    = entry.EngDeviceName;
            retObj._korDepthName    = entry.KorDeviceName;
            retObj.Status    = entry.Status;
            retObj._type            = VCInfoType.Device;
            return retObj;
        }

        /// <summary>
        /// This overload copies DeviceId without conversion and leaves ActorID empty.
        /// </summary>
        public static VCInfo Create(VCDeviceEntry entry)
        {
            if (entry == null)
            {
                return new VCInfo();
            }

            VCInfo retObj = new VCInfo();
            retObj._depthCode = entry.DeviceId;
            retObj._engDepthName = entry.EngDeviceName;
            retObj._korDepthName = entry.KorDeviceName;
            retObj._status = entry.Status;
            retObj._type = VCInfoType.Device;
            return retObj;
        }
        /// <summary>
        /// This is the only entry overload that copies an actor id.
        /// </summary>
        public static VCInfo Create(VCConnectedDeviceEntry entry)
        {
            if (entry == null)
            {
                return new VCInfo();
            }

            VCInfo retObj = new VCInfo();
            retObj._depthCode = entry.DeviceId;
            retObj._engDepthName = entry.EngDeviceName;
            retObj._korDepthName = entry.KorDeviceName;
            retObj._actorId = entry.ActorId;
            retObj._status = entry.Status;
            retObj._type = VCInfoType.Device;
            return retObj;
        }

        /// <summary>
        /// The parameter order puts the Korean name before the English one. Only deviceId is
        /// checked: Create("", "a", "b", 1) ignores the other arguments and returns a blank
        /// instance with status 0. Passing null for actorId makes ActorID return null.
        /// </summary>
        public static VCInfo Create(string deviceId, string korDeviceName, string engDeviceName, int status, string actorId = "")
        {
            if (string.IsNullOrEmpty(deviceId))
            {
                return new VCInfo();
            }

            VCInfo retObj = new VCInfo();
            retObj._depthCode = deviceId;
            retObj._engDepthName = engDeviceName;
            retObj._korDepthName = korDeviceName;
            retObj._type = VCInfoType.Device;
            retObj._actorId = actorId;
            retObj._status = status;
            return retObj;
        }
    }
}

using System;
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi.Config
{
    /// <summary>
    /// Settings the user does not edit in the options dialog. The defaults match those of
    /// ConfigSettingEntry; the list and side-file strings start empty, never null, because
    /// SettingManager encrypts them as they are.
    /// </summary>
    public class HiddenSetting
    {
        public HiddenSetting()
        {
            this.IsAlwaysTopView = false;
            this.IsShowMyLocation = true;
            this.SelectedMyLocationIndex = -1;
            this.LastView = LastView.ContactList;
            this.MyLocations = new List<string>();
            this.IsSetFirstBaseCommonUseTalk = false;
            this.IsSetFirstBaseRejectMessage = false;
            this.IsOriginalTextTransfer = true;
            this.MaintenanceAlertStartTime = 0;
            this.MaintenanceAlertEndTime = 0;
            this.DoNotShowSendToMemoFormatWarning = false;
            this.DoNotShowAlertVChatCreate = new DateTime();
            this.ShowTeamsGuide = true;
            this.GroupList = string.Empty;
            this.FloatingBuddies = string.Empty;
            this.InviteOptions = string.Empty;
            this.FontOptions = string.Empty;
            this.Options = string.Empty;
        }

        public bool IsAlwaysTopView { get; set; }
        public bool IsShowMyLocation { get; set; }
        public int SelectedMyLocationIndex { get; set; }
        public LastView LastView { get; set; }
        public List<string> MyLocations { get; set; }
        public bool IsSetFirstBaseCommonUseTalk { get; set; }
        public bool IsSetFirstBaseRejectMessage { get; set; }
        public bool IsOriginalTextTransfer { get; set; }
        public long MaintenanceAlertStartTime { get; set; }
        public long MaintenanceAlertEndTime { get; set; }
        public bool DoNotShowSendToMemoFormatWarning { get; set; }

        /// <summary>
        /// The day the user chose not to see the video chat warning again; DateTime.MinValue when
        /// never chosen.
        /// </summary>
        public DateTime DoNotShowAlertVChatCreate { get; set; }
        public bool ShowTeamsGuide { get; set; }
        public long TeamsDeviceId { get; set; }

        // Contents of the .gl, .fbe, .iol, .foe and .ots side files.
        public string GroupList { get; set; }
        public string FloatingBuddies { get; set; }
        public string InviteOptions { get; set; }
        public string FontOptions { get; set; }
        public string Options { get; set; }
    }
}

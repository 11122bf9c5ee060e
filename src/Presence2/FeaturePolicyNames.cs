/*
 * Builds one shared lookup table from FeaturePolicyCode values to strings fetched from
 * StringResources by integer id. The collection initializer fills it when the class is first used,
 * so every GetString2 call runs once at that point. Later reads through PolicyNames only consult
 * the dictionary and never touch the resources again. The enum file beside it fixes the numeric
 * values that the keys compare by.
 */
namespace Presence2
{
    using System.Collections.Generic;
    using evlaVo.Messenger.SquareApi.Enumeration;

    /// <summary>
    /// FeaturePolicy コードとサーバ上の名称の対応表
    /// </summary>
    internal class FeaturePolicyNames
    {
        /// <summary>
        /// Keys compare by their underlying enum number, so each key added here must differ from
        /// the others. Add throws on a repeat, and inside a static initializer that failure
        /// surfaces as a TypeInitializationException the first time the class is used. Enum members
        /// that share a number with a listed member reuse its entry. For example, the other members
        /// set to 66 and 67 return the strings stored for EnableVchatSTT and EnableZoom. A code
        /// with no entry, such as the one valued 71, makes the indexer throw KeyNotFoundException,
        /// so callers that might pass one should use TryGetValue.
        /// </summary>
        internal static Dictionary<FeaturePolicyCode, string> PolicyNames = new Dictionary<FeaturePolicyCode, string>()
        {
            { FeaturePolicyCode.UserLimitation, StringResources.GetString2(141515) },
            { FeaturePolicyCode.UserDeviceLimitationForMobile, StringResources.GetString2(141576) },
            { FeaturePolicyCode.UserDeviceLimitationForPC, StringResources.GetString2(141637) },
            { FeaturePolicyCode.ContactGroupLimitation, StringResources.GetString2(141698) },
            { FeaturePolicyCode.MaximumPasswordAge, StringResources.GetString2(141759) },
            { FeaturePolicyCode.SupportedClient, StringResources.GetString2(141820) },
            { FeaturePolicyCode.LockScreenTimeoutPeriod, StringResources.GetString2(141881) },
            { FeaturePolicyCode.ShowOrganizationChart, StringResources.GetString2(141942) },
            { FeaturePolicyCode.EnableSquareService, StringResources.GetString2(142003) },
            { FeaturePolicyCode.EnablePresence, StringResources.GetString2(142064) },
            { FeaturePolicyCode.PresenceAutoRefreshInterval, StringResources.GetString2(142125) },
            { FeaturePolicyCode.PresenceRefreshProhibitTime, StringResources.GetString2(142186) },
            { FeaturePolicyCode.EnableReadStatusCheck, StringResources.GetString2(142247) },
            { FeaturePolicyCode.BackupMessageDurationForServer, StringResources.GetString2(142308) },
            { FeaturePolicyCode.BackupMessageDurationForPC, StringResources.GetString2(142369) },
            { FeaturePolicyCode.EnablePushForPC, StringResources.GetString2(142430) },
            { FeaturePolicyCode.BackupMessageDurationForMobile, StringResources.GetString2(142491) },
            { FeaturePolicyCode.ServerEchoIntervalforPC, StringResources.GetString2(142552) },
            { FeaturePolicyCode.EnableSecureChat, StringResources.GetString2(142613) },
            { FeaturePolicyCode.EnableCopyForward, StringResources.GetString2(142674) },
            { FeaturePolicyCode.MaximumChatMemberCount, StringResources.GetString2(142735) },
            { FeaturePolicyCode.MaximumNoticeMemberCount, StringResources.GetString2(142796) },
            { FeaturePolicyCode.MaximumMessageLength, StringResources.GetString2(142857) },
            { FeaturePolicyCode.EnableExcelRTF, StringResources.GetString2(142918) },
            { FeaturePolicyCode.MaximumAttachmentSize, StringResources.GetString2(142979) },
            { FeaturePolicyCode.EnableAttachmentDownload, StringResources.GetString2(143040) },
            { FeaturePolicyCode.UseCompressedMessage, StringResources.GetString2(143101) },
            { FeaturePolicyCode.FirstRetryIntervalRangeforPC, StringResources.GetString2(143162) },
            { FeaturePolicyCode.EnableChangeImToConf, StringResources.GetString2(143223) },
            { FeaturePolicyCode.EnableVChatACVC, StringResources.GetString2(143284) },
            { FeaturePolicyCode.ConferenceCall, StringResources.GetString2(143345) },
            { FeaturePolicyCode.EnablePIMS, StringResources.GetString2(143406) },
            { FeaturePolicyCode.EnableAnalyticsLogUpload, StringResources.GetString2(143467) },
            { FeaturePolicyCode.EnableVchatLogging, StringResources.GetString2(143528) },
            { FeaturePolicyCode.EnableReservationSending, StringResources.GetString2(143577) },
            { FeaturePolicyCode.MaximumReservationMessageCount, StringResources.GetString2(143638) },
            { FeaturePolicyCode.AddParticipantInAddOnMenu, StringResources.GetString2(143711) },
            { FeaturePolicyCode.AddApplicationCount, StringResources.GetString2(143772) },
            { FeaturePolicyCode.EnableUserIntegration, StringResources.GetString2(143833) },
            { FeaturePolicyCode.RetryIntervalforPC, StringResources.GetString2(143894) },
            { FeaturePolicyCode.MaintenanceAlertStartTime, StringResources.GetString2(143955) },
            { FeaturePolicyCode.MaintenanceAlertEndTime, StringResources.GetString2(144016) },
            { FeaturePolicyCode.ActiveDeviceSettingInterval, StringResources.GetString2(144077) },
            { FeaturePolicyCode.EnableForwardAttachment, StringResources.GetString2(144138) },
            { FeaturePolicyCode.EnableUploadAttachment, StringResources.GetString2(144199) },
            { FeaturePolicyCode.SupportedAttachmentTypesforPC, StringResources.GetString2(144260) },
            { FeaturePolicyCode.EnableStreamingAttachment, StringResources.GetString2(144321) },
            { FeaturePolicyCode.EnableVChatForPC, StringResources.GetString2(144382) },
            { FeaturePolicyCode.EnableSetEventWallpaper, StringResources.GetString2(144443) },
            { FeaturePolicyCode.MaximumVChatMemberCount, StringResources.GetString2(144504) },
            { FeaturePolicyCode.SecureGradeCode, StringResources.GetString2(144565) },
            { FeaturePolicyCode.EncryptkeyforPCClient, StringResources.GetString2(144626) },
            { FeaturePolicyCode.VChatCreateAuth, StringResources.GetString2(144687) },
            { FeaturePolicyCode.VChatSignUpUrl, StringResources.GetString2(144748) },
            { FeaturePolicyCode.VChatPolicyUrl, StringResources.GetString2(144809) },
            { FeaturePolicyCode.ImportantMessageCount, StringResources.GetString2(144870) },
            { FeaturePolicyCode.EnableClientLogging, StringResources.GetString2(144931) },
            { FeaturePolicyCode.EnableImportantMessage, StringResources.GetString2(144992) },
            { FeaturePolicyCode.EnableReplyMessage, StringResources.GetString2(145053) },
            { FeaturePolicyCode.ImportantMessageNotiCount, StringResources.GetString2(145114) },
            { FeaturePolicyCode.EventEffectStartTime, StringResources.GetString2(145175) },
            { FeaturePolicyCode.EventEffectEndTime, StringResources.GetString2(145236) },
            { FeaturePolicyCode.EnableTeams, StringResources.GetString2(145297) },
            { FeaturePolicyCode.EnableVchatARDrawing, StringResources.GetString2(145358) },
            { FeaturePolicyCode.EnableVchatSTT, StringResources.GetString2(145419) },
            { FeaturePolicyCode.EnableZoom, StringResources.GetString2(145480) },
            { FeaturePolicyCode.CanVoipCall, StringResources.GetString2(145541) },
            { FeaturePolicyCode.EnableUseCompanyMemberList, StringResources.GetString2(145602) },
            { FeaturePolicyCode.MaximumVipMemberCount, StringResources.GetString2(145663) },
            { FeaturePolicyCode.MaximumKeywordCount, StringResources.GetString2(145724) },
            { FeaturePolicyCode.EnableAllowChatOnLogon, StringResources.GetString2(145785) },
            { FeaturePolicyCode.EnableCreatePrivateOpenChat, StringResources.GetString2(145846) },
            { FeaturePolicyCode.EnableSendFileOpenChat, StringResources.GetString2(145907) },
            { FeaturePolicyCode.EnableDDOSDownloadAPI, StringResources.GetString2(145968) },
            { FeaturePolicyCode.ShortHoldTimeDownloadAPI, StringResources.GetString2(146029) },
            { FeaturePolicyCode.ShortIntervalDownladAPI, StringResources.GetString2(146090) },
            { FeaturePolicyCode.MaxRequestCountDownloadAPI, StringResources.GetString2(146151) },
            { FeaturePolicyCode.MaxMonitorCountDownloadAPI, StringResources.GetString2(146212) },
            { FeaturePolicyCode.EnableSelvinixConnect, StringResources.GetString2(146273) },
            { FeaturePolicyCode.MelrizoOpenChatAuthority, StringResources.GetString2(146334) },
            { FeaturePolicyCode.EnableWatermarkForImageUpload, StringResources.GetString2(146395) },
            { FeaturePolicyCode.AllowedEdmDomainList, StringResources.GetString2(146456) }
        };
    }
}

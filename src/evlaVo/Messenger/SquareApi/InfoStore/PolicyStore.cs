/*
 * Keeps the client's feature policies as strings in one static dictionary keyed by
 * FeaturePolicyCode, and turns them into typed static properties. Save takes the server's
 * feature-policy response and first resets the known keys with Initialize. It then decrypts each
 * code and value with keys built from the login ID (version 2) or the device ID (version 1), and
 * falls back to reading the entries as plain text when neither pass succeeds. After that it pushes
 * the echo interval and the VChat logging flag to other components and logs a dump with the client
 * encryption key masked. Getters read the shared dictionary on each call, so their results change
 * as soon as Save, SavePolicy, the CanVoipCall setter, Initialize or Clear touch it.
 */
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.RegistryManager;
using Presence2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    /// <summary>
    /// Overrides Save from BaseHttpInfoStore. All policy state and every accessor are static, so
    /// every instance and every caller share one set of values.
    /// </summary>
    public class PolicyStore : BaseHttpInfoStore<GetFeaturePolicyResponseEntry>
    {
        /// <summary>
        /// Seeded with an empty value for every code the getters read except MaximumVipMemberCount
        /// and MaximumKeywordCount, so indexer reads on seeded keys work before the first Save.
        /// With an empty value, numeric getters return their defaults and flag getters return
        /// false. Values stay strings and each getter parses its own.
        /// </summary>
        public static IDictionary<FeaturePolicyCode, string> FeaturePolicy = new Dictionary<FeaturePolicyCode, string>()
        {
            { FeaturePolicyCode.UserLimitation , "" },
            { FeaturePolicyCode.BackupMessageDurationForPC , "" },
            { FeaturePolicyCode.EnablePushForPC , "" },
            { FeaturePolicyCode.MaximumChatMemberCount , "" },
            { FeaturePolicyCode.MaximumNoticeMemberCount , "" },
            { FeaturePolicyCode.MaximumMessageLength , "" },
            { FeaturePolicyCode.EnableExcelRTF , "" },
            { FeaturePolicyCode.EnableSquareService , "" },
            { FeaturePolicyCode.ServerEchoIntervalforPC , "" },
            { FeaturePolicyCode.MaximumAttachmentSize , "" },
            { FeaturePolicyCode.EnableAttachmentDownload , "" },
            { FeaturePolicyCode.UserDeviceLimitationForMobile , "" },
            { FeaturePolicyCode.UserDeviceLimitationForPC , "" },
            { FeaturePolicyCode.EnablePresence , "" },
            { FeaturePolicyCode.PresenceAutoRefreshInterval , "" },
            { FeaturePolicyCode.PresenceRefreshProhibitTime , "" },
            { FeaturePolicyCode.EnableReadStatusCheck , "" },
            { FeaturePolicyCode.ContactGroupLimitation , "" },
            { FeaturePolicyCode.RetryIntervalforPC, "" },
            { FeaturePolicyCode.MaintenanceAlertStartTime , "" },
            { FeaturePolicyCode.MaintenanceAlertEndTime , "" },
            { FeaturePolicyCode.EnablePIMS , "" },
            { FeaturePolicyCode.EnableAnalyticsLogUpload , "" },
            { FeaturePolicyCode.EnableVchatLogging , "" },
            { FeaturePolicyCode.EnableReservationSending , "" },
            { FeaturePolicyCode.MaximumReservationMessageCount , "" },
            { FeaturePolicyCode.UseCompressedMessage , "" },
            { FeaturePolicyCode.FirstRetryIntervalRangeforPC , "" },
            { FeaturePolicyCode.ActiveDeviceSettingInterval , "" },
            { FeaturePolicyCode.EnableForwardAttachment , "" },
            { FeaturePolicyCode.EnableUploadAttachment , "" },
            { FeaturePolicyCode.SupportedAttachmentTypesforPC , "" },
            { FeaturePolicyCode.EnableStreamingAttachment , "" },
            { FeaturePolicyCode.EnableVChatForPC , "" },
            { FeaturePolicyCode.EnableReservationVChat , "" },
            { FeaturePolicyCode.EnableSetEventWallpaper , "" },
            { FeaturePolicyCode.MaximumVChatMemberCount , "" },
            { FeaturePolicyCode.EnablePerfSDK , "" },
            { FeaturePolicyCode.EnableVChatP2PMode,  "" },
            { FeaturePolicyCode.EnableVChatP2PModeDebug,  "" },
            { FeaturePolicyCode.SecureGradeCode , "" },
            { FeaturePolicyCode.EncryptkeyforPCClient , "" },
            { FeaturePolicyCode.VChatCreateAuth , "" },
            { FeaturePolicyCode.VChatSignUpUrl ,  String.Empty},
            { FeaturePolicyCode.EnableVChatACVC ,  "" },
            { FeaturePolicyCode.EnableChangeImToConf ,  "" },
            { FeaturePolicyCode.VChatPolicyUrl ,  String.Empty},
            { FeaturePolicyCode.ImportantMessageCount ,  "" },
            { FeaturePolicyCode.EnableClientLogging ,  "" },
            { FeaturePolicyCode.EnableImportantMessage ,  "" },
            { FeaturePolicyCode.EnableReplyMessage ,  "" },
            { FeaturePolicyCode.ImportantMessageNotiCount ,  "" },
            { FeaturePolicyCode.EventEffectStartTime ,  "" },
            { FeaturePolicyCode.EventEffectEndTime ,  "" },
            { FeaturePolicyCode.EnableTeams , "" },
            { FeaturePolicyCode.EnableVchatARDrawing , "" },
            { FeaturePolicyCode.EnableVchatSTT , "" },
            { FeaturePolicyCode.EnableZoom , "" },
            { FeaturePolicyCode.CanVoipCall , "" },
            { FeaturePolicyCode.EnableUseCompanyMemberList,""},
            { FeaturePolicyCode.EnableAllowChatOnLogon,""},
            { FeaturePolicyCode.EnableCreatePrivateOpenChat,""},
            { FeaturePolicyCode.EnableSendFileOpenChat,""},
            { FeaturePolicyCode.EnableDDOSDownloadAPI,""},
            { FeaturePolicyCode.ShortHoldTimeDownloadAPI,""},
            { FeaturePolicyCode.ShortIntervalDownladAPI,""},
            { FeaturePolicyCode.MaxRequestCountDownloadAPI,""},
            { FeaturePolicyCode.MaxMonitorCountDownloadAPI,""},
            { FeaturePolicyCode.EnableSelvinixConnect,""},
            { FeaturePolicyCode.MelrizoOpenChatAuthority,""},
            { FeaturePolicyCode.ShowOrganizationChart, "" },
            { FeaturePolicyCode.EnableWatermarkForImageUpload, "" },
            { FeaturePolicyCode.AllowedEdmDomainList, "" },
        };

        /// <summary>
        /// ServerEchoInterval 값
        /// </summary>
        public static int ServerEchoInverval { get { int result = 15; if (!int.TryParse(FeaturePolicy[FeaturePolicyCode.ServerEchoIntervalforPC], out result)) { result = 15; } return result; } }

        /// <summary>
        /// Square Service 사용 여부 (false 일 경우 user login 불가)
        /// </summary>
        internal static bool EnableSquareService { get { string value = FeaturePolicy[FeaturePolicyCode.EnableSquareService].ToLower(); return value == "n" || value == "false"; } }

        /// <summary>
        /// 백업메시지 저장 시간 (일)
        /// </summary>
        public static int BackupMessageDuration { get { int result = 60; if (!int.TryParse(FeaturePolicy[FeaturePolicyCode.BackupMessageDurationForPC], out result)) { result = 60; } return result; } }

        /// <summary>
        /// PC Client 단말 제한 수
        /// </summary>
        internal static int UserDeviceLimitForPC { get { int result = 5; if (!int.TryParse(FeaturePolicy[FeaturePolicyCode.UserDeviceLimitationForPC], out result)) { result = 5; } return result; } }

        /// <summary>
        /// Enable Presence 에 대한 Policy 값
        /// </summary>
        public static bool EnablePresence
        {
            // A registry value under usePresenceSetData takes priority over the server policy: a
            // boxed int 1 gives true and any other int gives false. The policy string decides only
            // when that value is absent or the cast fails.
            get
            {
                bool result = false;

                try
                {
                    object value = Utility.RegistryManager.EvlaVoRegistryManager.Instance.GetValue(EvlaVoRegistryValueName.usePresenceSetData);
                    if (value != null)
                    {
                        // The cast needs a boxed int. Any other stored type throws
                        // InvalidCastException, which the catch logs before control falls through
                        // to the policy check below.
                        switch ((int)value)
                        {
                            case 1: return true;
                            default: return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                try
                {
                    // ToLower makes "Y" and "y" both count, while "yes" or "true" give false. The
                    // empty catch turns a missing key into false instead of an exception.
                    if (FeaturePolicy[FeaturePolicyCode.EnablePresence].ToLower() == "y")
                    {
                        result = true;
                    }
                }
                catch
                {
                }

                return result;
            }
        }

        /// <summary>
        /// Presence 자동갱신 Interval. 단위: 초
        /// </summary>
        public static int PresenceAutoRefreshInterval
        {
            // Only the text before the first comma is used, read as seconds and returned in
            // milliseconds. For example, "30,60" gives 30000, and an empty or non-numeric value
            // falls back to 120, which returns 120000.
            get
            {
                int result = 120;
                try
                {
                    string[] values = FeaturePolicy[FeaturePolicyCode.PresenceAutoRefreshInterval].Split(',');
                    string value = values[0];
                    // TryParse sets result to 0 when it fails, which is why the default is
                    // assigned again on the next line.
                    bool success = int.TryParse(value, out result);
                    if (!success) result = 120;
                }
                catch
                {
                }
                return result * 1000;
            }
        }

        /// <summary>
        /// Presence 수동갱신 금지 시간
        /// </summary>
        public static int PresenceRefreshProhibitTime
        {
            // The policy number is multiplied by 1000: "15" gives 15000 and an empty value gives
            // 10000. No comma split happens here, so "15,30" fails to parse and also gives 10000.
            get
            {
                int result = 10;
                try
                {
                    string value = FeaturePolicy[FeaturePolicyCode.PresenceRefreshProhibitTime];
                    if (!int.TryParse(value, out result)) result = 10;
                }
                catch
                {
                }
                return result * 1000;
            }
        }

        /// <summary>
        /// Enable 읽음 상태 확인 기능
        /// </summary>
        public static bool EnableReadStatusCheck
        {
            // True only for "y" in either case. The try block turns a missing key into false
            // rather than an exception.
            get
            {
                bool result = false;

                try
                {
                    if (FeaturePolicy[FeaturePolicyCode.EnableReadStatusCheck].ToLower() == "y")
                    {
                        result = true;
                    }
                }
                catch
                {
                }

                return result;
            }
        }

        /// <summary>
        /// Contact 그룹 제한 개수
        /// </summary>
        public static int ContactGroupLimitation
        {
            // The key is read without a try block, so this throws KeyNotFoundException after
            // Clear. An empty or non-numeric value gives 50.
            get
            {
                int result = 50;
                if (!int.TryParse(FeaturePolicy[FeaturePolicyCode.ContactGroupLimitation], out result)) result = 50;
                return result;
            }
        }

        /// <summary>
        /// Enable Excel RTF 에 대한 Policy 값
        /// </summary>
        public static bool EnableExcelRTF
        {
            // The same "y" test as the other flags, but with no try block, so a removed key throws
            // to the caller.
            get
            {
                bool result = false;
                if (FeaturePolicy[FeaturePolicyCode.EnableExcelRTF].ToLower() == "y")
                {
                    result = true;
                }
                return result;
            }
        }
        /// <summary>
        /// Enable PIMS 에 대한 Policy 값
        /// </summary>
        public static bool EnablePIMS
        {
            // True only for "y" after lowercasing. Any other value, including an empty one, gives
            // false.
            get
            {
                bool result = false;
                if (FeaturePolicy[FeaturePolicyCode.EnablePIMS].ToLower() == "y")
                {
                    result = true;
                }
                return result;
            }
        }
        /// <summary>
        /// Enable Analytics Log Upload 에 대한 Policy 값
        /// </summary>
        public static bool EnableAnalyticsLogUpload
        {
            // Same "y" rule. An empty value from Initialize means false until a response supplies
            // the policy.
            get
            {
                bool result = false;
                if (FeaturePolicy[FeaturePolicyCode.EnableAnalyticsLogUpload].ToLower() == "y")
                {
                    result = true;
                }
                return result;
            }
        }

        /// <summary>
        /// True only for "y". Save copies this result into AppLog.EnableVChatLogging once per call,
        /// so AppLog does not see later edits to the dictionary until the next Save.
        /// </summary>
        public static bool EnableVchatLogging
        {
            get
            {
                bool result = false;
                if (FeaturePolicy[FeaturePolicyCode.EnableVchatLogging].ToLower() == "y")
                {
                    result = true;
                }
                return result;
            }
        }

        public static bool EnableReservationSending
        {
            // Same "y" rule. This flag and MaximumReservationMessageCount below are read
            // separately, so a count still parses when the flag is off.
            get
            {
                bool result = false;
                if (FeaturePolicy[FeaturePolicyCode.EnableReservationSending].ToLower() == "y")
                {
                    result = true;
                }
                return result;
            }
        }

        /// <summary>
        /// Falls back to 50 for an empty or non-numeric value. Without the reassignment, the failed
        /// TryParse would leave 0.
        /// </summary>
        public static int MaximumReservationMessageCount { get { int result = 50; if (!int.TryParse(FeaturePolicy[FeaturePolicyCode.MaximumReservationMessageCount], out result)) { result = 50; } return result; } }

        public static bool EnableChangeImToConf
        {
            // True only for "y" in either case. There is no try block, so this throws if the key
            // was removed by Clear.
            get
            {
                bool result = false;
                if (FeaturePolicy[FeaturePolicyCode.EnableChangeImToConf].ToLower() == "y")
                {
                    result = true;
                }
                return result;
            }
        }
        public static bool UseCompressedMessage
        {
            // Same "y" rule as the other flags. An empty value gives false.
            get
            {
                bool result = false;
                if (FeaturePolicy[FeaturePolicyCode.UseCompressedMessage].ToLower() == "y")
                {
                    result = true;
                }
                return result;
            }
        }

        /// <summary>
        /// 1차 재시도 범위(TPS). 단위: 초
        /// </summary>
        public static int FirstRetryIntervalRangeforPC
        {
            // Returned in the stored unit with no scaling, unlike the presence intervals. An empty
            // or non-numeric value gives 120.
            get
            {
                int result = 120;
                try
                {
                    string value = FeaturePolicy[FeaturePolicyCode.FirstRetryIntervalRangeforPC];
                    bool success = int.TryParse(value, out result);
                    if (!success) result = 120;
                }
                catch
                {
                }
                return result;
            }
        }

        /// <summary>
        /// 단말 기본 설정 정보가 변경되었은 경우, 서버로 전송하는 Interval. 단위: milli
        /// </summary>
        public static int ActiveDeviceSettingInterval
        {
            // Returned as parsed with no scaling. An empty or non-numeric value gives 2000, and
            // the try block also covers a missing key.
            get
            {
                int result = 2000;
                try
                {
                    string value = FeaturePolicy[FeaturePolicyCode.ActiveDeviceSettingInterval];
                    if (!int.TryParse(value, out result)) result = 2000;
                }
                catch
                {
                }
                return result;
            }
        }

        /// <summary>
        /// 첨부 파일 Forward 사용여부
        /// </summary>
        public static bool EnableForwardAttachment
        {
            // True only when the lowercased text is "n" or "false". "y", empty text and any other
            // value give false.
            get
            {
                string value = FeaturePolicy[FeaturePolicyCode.EnableForwardAttachment].ToLower();
                return value == "n" || value == "false";
            }
        }
        /// <summary>
        /// 첨부 파일 Upload(전송) 사용여부
        /// </summary>
        public static bool EnableUploadAttachment
        {
            // Uses the same "n" or "false" rule as EnableForwardAttachment, so "y" and empty text
            // give false here too.
            get
            {
                string value = FeaturePolicy[FeaturePolicyCode.EnableUploadAttachment].ToLower();
                return value == "n" || value == "false";
            }
        }

        /// <summary>
        ///  Maximum Attachment Size (Mega UNIT)
        /// </summary>
        public static int MaximumAttachmentSize
        {
            // An empty or non-numeric value gives 30. An exception from the lookup is logged
            // through AppLog.Error, and the starting 30 is returned.
            get
            {
                int result = 30;
                try
                {
                    string value = FeaturePolicy[FeaturePolicyCode.MaximumAttachmentSize];
                    bool success = int.TryParse(value, out result);
                    if (!success) result = 30;
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                return result;
            }
        }

        /// <summary>
        /// 첨부 파일 사용 허용 컨텐츠 문자열 리스트
        /// </summary>
        public static string SupportedAttachmentTypesforPC
        {
            // Lowercased with the invariant culture and returned as one string. Callers do any
            // splitting themselves.
            get
            {
                return FeaturePolicy[FeaturePolicyCode.SupportedAttachmentTypesforPC].ToLowerInvariant();
            }
        }

        /// <summary>
        /// Vchat에서 음성챗 사용가능 여부
        /// </summary>
        public static bool EnableVchatAudio
        {
            // EnableVChatForPC is read as a set of letter flags, and an 'a' anywhere enables
            // audio, so "aws" and "wa" both count. The video and screen-share checks below depend
            // on this one.
            get
            {
                string value = FeaturePolicy[FeaturePolicyCode.EnableVChatForPC].ToLower();
                return value.Contains('a');
            }
        }
        /// <summary>
        /// Vchat에서 영상챗 사용가능 여부
        /// </summary>
        public static bool EnableVchatVideo
        {
            // Video needs both 'a' and 'w': "aw" gives true, while "w" alone gives false because
            // the audio check fails first.
            get
            {
                if (!EnableVchatAudio)
                {
                    return false;
                }
                string value = FeaturePolicy[FeaturePolicyCode.EnableVChatForPC].ToLower();
                return value.Contains('w');
            }
        }

        /// <summary>
        /// Vchat에서 화면공유 사용가능 여부
        /// </summary>
        public static bool EnableVchatShareScreen
        {
            // Screen sharing likewise needs 'a' plus 's': "as" gives true and "s" gives false.
            get
            {
                if (!EnableVchatAudio)
                {
                    return false;
                }
                string value = FeaturePolicy[FeaturePolicyCode.EnableVChatForPC].ToLower();
                return value.Contains('s');
            }
        }

        /// <summary>
        ///  Maximum VChat Member Count
        /// </summary>
        public static int MaximumVChatMemberCount
        {
            // An empty or non-numeric value gives 25. A lookup exception is logged and leaves the
            // starting 25.
            get
            {
                int result = 25;
                try
                {
                    string value = FeaturePolicy[FeaturePolicyCode.MaximumVChatMemberCount];
                    bool success = int.TryParse(value, out result);
                    if (!success) result = 25;
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                return result;
            }
        }

        /// <summary>
        /// Vchat Invite Attendee 사용 유무
        /// </summary>
        public static bool EnableInviteAC
        {
            // Needs EnableVChatACVC to be "y" and VChatCreateAuth to contain 'a'. HasACAuth checks
            // the same letter without the ACVC gate, so the two can differ.
            get
            {
                if (!EnableVChatACVC)
                {
                    return false;
                }
                string value = FeaturePolicy[FeaturePolicyCode.VChatCreateAuth].ToLower();
                return value.Contains('a');
            }
        }

        /// <summary>
        /// Vchat AC Authority
        /// </summary>
        public static bool HasACAuth
        {
            // Tests only for an 'a' in VChatCreateAuth, with no dependence on EnableVChatACVC.
            get
            {
                string value = FeaturePolicy[FeaturePolicyCode.VChatCreateAuth].ToLower();
                return value.Contains('a');
            }
        }

        /// <summary>
        /// Vchat Invite Organizer 사용 유무
        /// </summary>
        public static bool EnableInviteVC
        {
            // Needs the ACVC gate plus a 'v' in VChatCreateAuth. For example, "av" with ACVC "y"
            // enables both invite kinds.
            get
            {
                if (!EnableVChatACVC)
                {
                    return false;
                }
                string value = FeaturePolicy[FeaturePolicyCode.VChatCreateAuth].ToLower();
                return value.Contains('v');
            }
        }

        /// <summary>
        /// Vchat Meeting Membership Authority
        /// </summary>
        public static bool HasMeetingMemberShip
        {
            // An 'm' anywhere in VChatCreateAuth gives true, with no ACVC gate.
            get
            {
                string value = FeaturePolicy[FeaturePolicyCode.VChatCreateAuth].ToLower();
                return value.Contains('m');
            }
        }

        /// <summary>
        /// Vchat Meeting 회원가입 URL
        /// </summary>
        public static string SignUpMeetingUrl
        {
            // Returned unchanged. Save lowercases every value it stores, including this URL, while
            // SavePolicy stores text as given.
            get
            {
                string value = FeaturePolicy[FeaturePolicyCode.VChatSignUpUrl];
                return value;
            }
        }

        /// <summary>
        /// Vchat Meeting 정책확인 URL
        /// </summary>
        public static string MeetingPolicyUrl
        {
            // Seeded with String.Empty but not reset by Initialize, so it keeps its last value
            // across Save calls unless a response carries it.
            get
            {
                string value = FeaturePolicy[FeaturePolicyCode.VChatPolicyUrl];
                return value;
            }
        }

        public static bool EnableVChatACVC
        {
            // True only for "y" in either case. This gates EnableInviteAC and EnableInviteVC.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableVChatACVC].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// VChat 예약 메시지 사용 유무
        /// </summary>
        public static bool EnableVChatReserve
        {
            // True only for "y". There is no try block, so a removed key throws.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableReservationVChat].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Vchat 성능 측정 사용 유무
        /// </summary>
        public static bool EnablePerfSDK
        {
            // Same "y" rule as the other flags.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnablePerfSDK].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }

        public static bool EnableVChatP2PModeDebug
        {
            // True only for "y". This is read separately from EnableVChatP2PMode, which is used by
            // the bitmask below.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableVChatP2PModeDebug].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Vchat P2P 모드가 가능한지 여부.
        /// 0 : P2P 모드 사용 불가
        /// 1 : DIRECT 연결 가능
        /// 2 : SRFLX 연결 가능
        /// 3 : DIRECT와 SRFLX 모두 연결 가능
        /// 4 : RELAY 연결 가능
        /// 5 : DIRECT와 RELAY 모두 연결 가능
        /// 6 : SRFLX와 RELAY 모두 연결 가능
        /// 7 : DIRECT, SRFLX, RELAY 모두 연결 가능
        /// </summary>
        public static int GetVChatP2PConnectionPolicy
        {
            // Each letter sets one bit: 'd' adds 1, 's' adds 2 and 'r' adds 4. So "ds" gives 3 and
            // "dsr" gives 7, matching the table above. Repeated letters count once, and empty text
            // gives 0.
            get
            {
                int result = 0;
                if (FeaturePolicy[FeaturePolicyCode.EnableVChatP2PMode].ToLower().Contains('d')) result += 1;
                if (FeaturePolicy[FeaturePolicyCode.EnableVChatP2PMode].ToLower().Contains('s')) result += 2;
                if (FeaturePolicy[FeaturePolicyCode.EnableVChatP2PMode].ToLower().Contains('r')) result += 4;
                return result;
            }
        }

        /// <summary>
        /// 날씨 배경 사용할 수 있는지 여부(시간 정책 처리 포함) bool값
        /// </summary>
        public static bool EnableSetEventWallpaper
        {
            // Both bounds must parse to nonzero numbers, because a failed TryParse leaves 0, so
            // empty or non-numeric bounds turn the feature off. The range check is inclusive at
            // both ends: with start 100 and end 200, a current value of 150 or 200 gives true and
            // 201 gives false.
            get
            {
                long startTime; long.TryParse(FeaturePolicy[FeaturePolicyCode.EventEffectStartTime], out startTime);
                long endTime; long.TryParse(FeaturePolicy[FeaturePolicyCode.EventEffectEndTime], out endTime);

                if (startTime == 0 || endTime == 0)
                {//시간 값 설정이 안되어 있을 경우
                    return false;
                }

                // The bounds are compared with the seconds value that Timestamp returns for
                // DateTime.Now, so the stored bounds must use that same unit.
                long currentTime = Timestamp.DateTimeToUnixTime(DateTime.Now, Timestamp.TimestampType.Second);

                if (startTime <= currentTime && currentTime <= endTime)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 중요 메시지 함 개수
        /// </summary>
        public static int ImportantMessageCount
        {
            // No default is reassigned. A failed TryParse sets result to 0, so an empty or
            // non-numeric value gives 0. A lookup exception is logged and also returns the
            // starting 0.
            get
            {
                int result = 0;
                try
                {
                    string value = FeaturePolicy[FeaturePolicyCode.ImportantMessageCount];
                    bool success = int.TryParse(value, out result);
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                return result;
            }
        }

        /// <summary>
        /// 중요메시지함 새 메시지 알림 개수. -1이면 알림 X, 0이면 알림 상관없음(기본), 그 외면 해당 개수 넘을 시 알림
        /// </summary>
        public static int ImportantMessageNotiCount
        {
            // A failed parse gives 0, the no-restriction setting described above. "-1" parses
            // normally and turns alerts off.
            get
            {
                int result = 0;
                try
                {
                    string value = FeaturePolicy[FeaturePolicyCode.ImportantMessageNotiCount];
                    bool success = int.TryParse(value, out result);
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                return result;
            }
        }

        public static bool EnableClientLogging
        {
            // Any 'r' in the value enables this, so "r" or "rw" give true, while "y" gives false.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableClientLogging].ToLower().Contains('r'))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Unlike EnableClientLogging, this expects exactly "y" after lowercasing.
        /// </summary>
        public static bool EnableImportantMessage
        {
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableImportantMessage].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Exactly "y" in either case gives true. Any other text, including empty, gives false.
        /// </summary>
        public static bool EnableReplyMessage
        {
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableReplyMessage].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Teams 에 대한 Policy 값
        /// </summary>
        public static bool EnableTeams
        {
            // Uses the letter rule rather than "y": a value containing 'r' enables Teams.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableTeams].ToLower().Contains('r'))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Vchat AR 에 대한 Policy 값
        /// </summary>
        public static bool EnableVchatARDrawing
        {
            // True when the lowercased value contains 'r'.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableVchatARDrawing].ToLower().Contains('r'))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Vchat STT 에 대한 Policy 값
        /// </summary>
        public static bool EnableVchatSTT
        {
            // Same 'r' rule as the other service toggles above.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableVchatSTT].ToLower().Contains('r'))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Zoom 에 대한 Policy 값
        /// </summary>
        public static bool EnableZoom
        {
            // True when the value contains 'r', so "y" alone does not enable it.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableZoom].ToLower().Contains('r'))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 아웃바운드콜 사용 가능
        /// </summary>
        public static bool CanVoipCall
        {
            // True only for "y" in either case.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.CanVoipCall].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
            // Writes "y" or "n" straight into the shared dictionary. The next Initialize or Save
            // replaces it with empty text or the server value.
            set
            {
                if (value)
                    FeaturePolicy[FeaturePolicyCode.CanVoipCall] = "y";
                else
                    FeaturePolicy[FeaturePolicyCode.CanVoipCall] = "n";
            }
        }

        public static bool EnableUseCompanyMemberList
        {
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableUseCompanyMemberList].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        ///  Maximum VIPContact 
        /// </summary>
        public static int MaximumVipMemberCount
        {
            // This key is neither seeded nor set by Initialize. Unless Save or SavePolicy added
            // it, the lookup throws KeyNotFoundException, which is logged, and 30 is returned. If
            // the key is present but non-numeric, TryParse leaves 0 and 0 is returned.
            get
            {
                int result = 30;
                try
                {
                    string value = FeaturePolicy[FeaturePolicyCode.MaximumVipMemberCount];
                    bool success = int.TryParse(value, out result);
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                return result;
            }
        }

        /// <summary>
        ///  Maximum Keyword 
        /// </summary>
        public static int MaximumKeywordCount
        {
            // Follows the same path as MaximumVipMemberCount: a missing key logs an error and
            // returns 20, while a present but non-numeric value returns 0.
            get
            {
                int result = 20;
                try
                {
                    string value = FeaturePolicy[FeaturePolicyCode.MaximumKeywordCount];
                    bool success = int.TryParse(value, out result);
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
                return result;
            }
        }

        public static bool EnableAllowChatOnLogon
        {
            // True only for "y". There is no try block, so this throws after Clear.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableAllowChatOnLogon].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }

        public static bool EnableCreatePrivateOpenChat
        {
            // Same "y" rule. An empty value means false.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableCreatePrivateOpenChat].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }

        public static bool EnableSendFileOpenChat
        {
            // True only for "y" in either case.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableSendFileOpenChat].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }

        public static bool EnableDDOSDownloadAPI
        {
            // True only for "y". The four download limits below are parsed whether or not this
            // flag is on.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableDDOSDownloadAPI].ToLower().Equals("y"))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Parsed as a long and falls back to 86400000 when empty or non-numeric. The reassignment
        /// is needed because a failed TryParse leaves 0.
        /// </summary>
        public static long ShortHoldTimeDownloadAPI { get { long result = 86400000; if (!long.TryParse(FeaturePolicy[FeaturePolicyCode.ShortHoldTimeDownloadAPI], out result)) { result = 86400000; } return result; } }

        /// <summary>
        /// Falls back to 1000. The three getters here each reassign their default after a failed
        /// TryParse, for the same reason.
        /// </summary>
        public static int ShortIntervalDownladAPI { get { int result = 1000; if (!int.TryParse(FeaturePolicy[FeaturePolicyCode.ShortIntervalDownladAPI], out result)) { result = 1000; } return result; } }

        /// <summary>
        /// An empty or non-numeric value gives 100.
        /// </summary>
        public static int MaxRequestCountDownloadAPI { get { int result = 100; if (!int.TryParse(FeaturePolicy[FeaturePolicyCode.MaxRequestCountDownloadAPI], out result)) { result = 100; } return result; } }

        /// <summary>
        /// An empty or non-numeric value gives 6.
        /// </summary>
        public static int MaxMonitorCountDownloadAPI { get { int result = 6; if (!int.TryParse(FeaturePolicy[FeaturePolicyCode.MaxMonitorCountDownloadAPI], out result)) { result = 6; } return result; } }

        public static bool EnableSelvinixConnect
        {
            // True when the value contains 'r'.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableSelvinixConnect].ToLower().Contains('r'))
                {
                    return true;
                }
                return false;
            }
        }

        /// <remarks>
        /// 결과 -1 Selvinix Authority가 아님. 0 : Boss Authority, 1: Secretary Authority
        /// </remarks>
        public static int MelrizoOpenChatAuthority
        {
            // '0' is checked before '1', so a value holding both digits, such as "01", gives 0. A
            // value with neither digit gives -1.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.MelrizoOpenChatAuthority].ToLower().Contains('0'))
                {
                    return 0;
                }
                else if (FeaturePolicy[FeaturePolicyCode.MelrizoOpenChatAuthority].ToLower().Contains('1'))
                {
                    return 1;
                }
                return -1;
            }
        }

        public static bool ShowOrganizationChart
        {
            // True when the value contains 'r'. An empty value gives false.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.ShowOrganizationChart].ToLower().Contains('r'))
                {
                    return true;
                }
                return false;
            }
        }

        public static bool EnableWatermarkForImageUpload
        {
            // Same 'r' rule as ShowOrganizationChart.
            get
            {
                if (FeaturePolicy[FeaturePolicyCode.EnableWatermarkForImageUpload].ToLower().Contains('r'))
                {
                    return true;
                }
                return false;
            }
        }

        public static string AllowedEdmDomainList
        {
            // Returns the lowercased, comma-separated list text as stored, without splitting.
            get
            {
                string value = FeaturePolicy[FeaturePolicyCode.AllowedEdmDomainList].ToLower();

                return value;
            }
        }

        public static IEnumerable<string> GetAllowedEdmDomainList
        {
            // Splits on commas and drops empty pieces, so "a.com,,b.com" gives two entries. Spaces
            // are kept, so " b.com" stays as it is. An empty value gives an empty list, and the
            // AllowedEdmDomainList getter runs twice per call.
            get
            {
                if (!string.IsNullOrEmpty(AllowedEdmDomainList))
                {
                    return AllowedEdmDomainList.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Removes every key. Afterwards, getters without a try block throw KeyNotFoundException,
        /// while those with one return their defaults, until Initialize, Save or SavePolicy put
        /// keys back.
        /// </summary>
        internal static void Clear()
        {
            FeaturePolicy.Clear();
        }

        /// <summary>
        /// Sets each listed key to empty text, adding it if missing. VChatCreateAuth,
        /// VChatSignUpUrl and VChatPolicyUrl are not listed, so they keep their current value, or
        /// stay absent after Clear. Save calls this first, so policies missing from a new response
        /// read as empty.
        /// </summary>
        internal static void Initialize()
        {
            FeaturePolicy[FeaturePolicyCode.UserLimitation] = "";
            FeaturePolicy[FeaturePolicyCode.BackupMessageDurationForPC] = "";
            FeaturePolicy[FeaturePolicyCode.EnablePushForPC] = "";
            FeaturePolicy[FeaturePolicyCode.MaximumChatMemberCount] = "";
            FeaturePolicy[FeaturePolicyCode.MaximumNoticeMemberCount] = "";
            FeaturePolicy[FeaturePolicyCode.MaximumMessageLength] = "";
            FeaturePolicy[FeaturePolicyCode.EnableExcelRTF] = "";
            FeaturePolicy[FeaturePolicyCode.EnableSquareService] = "";
            FeaturePolicy[FeaturePolicyCode.ServerEchoIntervalforPC] = "";
            FeaturePolicy[FeaturePolicyCode.MaximumAttachmentSize] = "";
            FeaturePolicy[FeaturePolicyCode.EnableAttachmentDownload] = "";
            FeaturePolicy[FeaturePolicyCode.UserDeviceLimitationForMobile] = "";
            FeaturePolicy[FeaturePolicyCode.UserDeviceLimitationForPC] = "";
            FeaturePolicy[FeaturePolicyCode.EnablePresence] = "";
            FeaturePolicy[FeaturePolicyCode.PresenceAutoRefreshInterval] = "";
            FeaturePolicy[FeaturePolicyCode.PresenceRefreshProhibitTime] = "";
            FeaturePolicy[FeaturePolicyCode.EnableReadStatusCheck] = "";
            FeaturePolicy[FeaturePolicyCode.ContactGroupLimitation] = "";
            FeaturePolicy[FeaturePolicyCode.MaintenanceAlertStartTime] = "";
            FeaturePolicy[FeaturePolicyCode.MaintenanceAlertEndTime] = "";
            FeaturePolicy[FeaturePolicyCode.EnablePIMS] = "";
            FeaturePolicy[FeaturePolicyCode.EnableAnalyticsLogUpload] = "";
            FeaturePolicy[FeaturePolicyCode.EnableVchatLogging] = "";
            FeaturePolicy[FeaturePolicyCode.EnableReservationSending] = "";
            FeaturePolicy[FeaturePolicyCode.MaximumReservationMessageCount] = "";
            FeaturePolicy[FeaturePolicyCode.UseCompressedMessage] = "";
            FeaturePolicy[FeaturePolicyCode.FirstRetryIntervalRangeforPC] = "";
            FeaturePolicy[FeaturePolicyCode.ActiveDeviceSettingInterval] = "";
            FeaturePolicy[FeaturePolicyCode.EnableForwardAttachment] = "";
            FeaturePolicy[FeaturePolicyCode.EnableUploadAttachment] = "";
            FeaturePolicy[FeaturePolicyCode.SupportedAttachmentTypesforPC] = "";
            FeaturePolicy[FeaturePolicyCode.EnableStreamingAttachment] = "";
            FeaturePolicy[FeaturePolicyCode.EnableVChatForPC] = "";
            FeaturePolicy[FeaturePolicyCode.EnableReservationVChat] = "";
            FeaturePolicy[FeaturePolicyCode.EnableSetEventWallpaper] = "";
            FeaturePolicy[FeaturePolicyCode.MaximumVChatMemberCount] = "";
            FeaturePolicy[FeaturePolicyCode.EnablePerfSDK] = "";
            FeaturePolicy[FeaturePolicyCode.EnableVChatP2PMode] = "";
            FeaturePolicy[FeaturePolicyCode.EnableVChatP2PModeDebug] = "";
            FeaturePolicy[FeaturePolicyCode.SecureGradeCode] = "";
            FeaturePolicy[FeaturePolicyCode.EncryptkeyforPCClient] = "";
            FeaturePolicy[FeaturePolicyCode.EnableVChatACVC] = "";
            FeaturePolicy[FeaturePolicyCode.EnableChangeImToConf] = "";
            FeaturePolicy[FeaturePolicyCode.ImportantMessageCount] = "";
            FeaturePolicy[FeaturePolicyCode.EnableClientLogging] = "";
            FeaturePolicy[FeaturePolicyCode.EnableImportantMessage] = "";
            FeaturePolicy[FeaturePolicyCode.EnableReplyMessage] = "";
            FeaturePolicy[FeaturePolicyCode.ImportantMessageNotiCount] = "";
            FeaturePolicy[FeaturePolicyCode.EventEffectStartTime] = "";
            FeaturePolicy[FeaturePolicyCode.EventEffectEndTime] = "";
            FeaturePolicy[FeaturePolicyCode.EnableTeams] = "";
            FeaturePolicy[FeaturePolicyCode.EnableVchatARDrawing] = "";
            FeaturePolicy[FeaturePolicyCode.EnableVchatSTT] = "";
            FeaturePolicy[FeaturePolicyCode.EnableZoom] = "";
            FeaturePolicy[FeaturePolicyCode.CanVoipCall] = "";
            FeaturePolicy[FeaturePolicyCode.EnableUseCompanyMemberList] = "";
            FeaturePolicy[FeaturePolicyCode.EnableAllowChatOnLogon] = "";
            FeaturePolicy[FeaturePolicyCode.EnableCreatePrivateOpenChat] = "";
            FeaturePolicy[FeaturePolicyCode.EnableSendFileOpenChat] = "";
            FeaturePolicy[FeaturePolicyCode.EnableDDOSDownloadAPI] = "";
            FeaturePolicy[FeaturePolicyCode.ShortHoldTimeDownloadAPI] = "";
            FeaturePolicy[FeaturePolicyCode.ShortIntervalDownladAPI] = "";
            FeaturePolicy[FeaturePolicyCode.MaxRequestCountDownloadAPI] = "";
            FeaturePolicy[FeaturePolicyCode.MaxMonitorCountDownloadAPI] = "";
            FeaturePolicy[FeaturePolicyCode.EnableSelvinixConnect] = "";
            FeaturePolicy[FeaturePolicyCode.MelrizoOpenChatAuthority] = "";
            FeaturePolicy[FeaturePolicyCode.ShowOrganizationChart] = "";
            FeaturePolicy[FeaturePolicyCode.EnableWatermarkForImageUpload] = "";
            FeaturePolicy[FeaturePolicyCode.AllowedEdmDomainList] = "";

        }

        /// <summary>
        /// Decodes the response into FeaturePolicy and then updates the components that cache
        /// policy values. A null response returns at once and leaves all previous values untouched.
        /// </summary>
        internal override void Save(GetFeaturePolicyResponseEntry resultEntry)
        {
            if (resultEntry == null)
            {
                return;
            }

            // Resets the known keys before decoding, so a policy left out of this response does
            // not keep the previous server value.
            Initialize();

            int encryptVersion = 2;
            bool success = true;

            // Tries the version 2 keys first, then version 1. A pass counts as a success only if
            // every entry decrypts and its code parses. Values stored during a failed pass are not
            // cleared before the next pass.
            for (int i = encryptVersion; i >= 1; i--)
            {
                /// 암호화 버전 확보
                success = true;

                // Built outside the inner try block, so an exception here, such as version 1 with
                // a short device ID, leaves Save entirely.
                byte[] policyEncryptionKey = CodeEncryptionKey(i);

                foreach (GetFeaturePolicyResponseEntry.FeaturePolicyEntry item in resultEntry.Feature)
                {
                    try
                    {
                        string code = SecureFrameworkInterop.DecryptBase64Text(item.Code, policyEncryptionKey);

                        int intCode;
                        try
                        {
                            // A decrypted code that is not an integer is taken as the wrong key
                            // version. The break abandons the rest of the entries for this
                            // version.
                            intCode = int.Parse(code);
                        }
                        catch
                        {
                            success = false;
                            break;
                        }

                        // The value key is built from the decrypted code text and the same
                        // version, so each code decrypts its value with its own key.
                        string policy = SecureFrameworkInterop.DecryptBase64Text(item.Policy, PolicyEncryptionKey(code, i));

                        // The cast stores under any integer, even one with no named enum member,
                        // and the value is lowercased before it is stored.
                        FeaturePolicy[(FeaturePolicyCode)intCode] = policy.ToLower();

                        // Values for MelrizoOpenChatAuthority are not logged here. Others go
                        // through MaskedPolicyValue, so the PC client key prints as "****".
                        if (intCode != (int)FeaturePolicyCode.MelrizoOpenChatAuthority)
                            AppLog.Info("Policy Item [{0}], Policy Value[{1}]", intCode, MaskedPolicyValue((FeaturePolicyCode)intCode, FeaturePolicy[(FeaturePolicyCode)intCode]));
                    }
                    catch (Exception ex)
                    {
                        // A decrypt failure marks the pass as failed but, unlike a parse failure,
                        // moves on to the next entry.
                        AppLog.Debug(ex.ToString());
                        success = false;
                    }
                }

                /// Success
                if (success)
                {
                    // Stops at the first fully successful pass, so version 1 is not tried once
                    // version 2 works.
                    break;
                }
            }

            if (!success)
            {
                // Plain-text fallback: the Code must be a decimal integer string, and entries that
                // are not are skipped without logging. Values left by failed decrypt passes remain
                // unless an entry here overwrites them.
                foreach (GetFeaturePolicyResponseEntry.FeaturePolicyEntry item in resultEntry.Feature)
                {
                    int number = 0;
                    /// Code는 숫자로 변환가능한지 먼저 체크
                    if (int.TryParse(item.Code, out number))
                    {
                        FeaturePolicy[(FeaturePolicyCode)number] = item.Policy.ToLower();
                        // Logs the readable name when PolicyNames has one, otherwise the numeric
                        // code.
                        if (FeaturePolicyNames.PolicyNames.ContainsKey((FeaturePolicyCode)number))
                        {
                            AppLog.Info("Policy Item [{0}], Policy Value[{1}]", FeaturePolicyNames.PolicyNames[(FeaturePolicyCode)number], MaskedPolicyValue((FeaturePolicyCode)number, FeaturePolicy[(FeaturePolicyCode)number]));
                        }
                        else
                        {
                            AppLog.Info("Policy Item [{0}], Policy Value[{1}]", number, MaskedPolicyValue((FeaturePolicyCode)number, FeaturePolicy[(FeaturePolicyCode)number]));
                        }
                    }
                }
            }

            // Pushes derived settings out once per Save. If the echo policy is empty or
            // non-numeric, ServerConnection receives the getter's default of 15.
            ServerConnection.ServerEchoInterval = ServerEchoInverval;
            Utility.Log.AppLog.EnableVChatLogging = EnableVchatLogging;

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("[Feature Policy]");

            // The dump covers the whole dictionary, including keys this response did not carry,
            // which show as empty.
            foreach (KeyValuePair<FeaturePolicyCode, string> feature in FeaturePolicy)
            {
                if (FeaturePolicyNames.PolicyNames.ContainsKey(feature.Key))
                {
                    sb.AppendFormat("\t Feature Policy Name = [{0}], Value = [{1}]", FeaturePolicyNames.PolicyNames[feature.Key], MaskedPolicyValue(feature.Key, feature.Value)).AppendLine();
                }
                else
                {
                    sb.AppendFormat("\t Feature Policy Name = [{0}], Value = [{1}]", (int)feature.Key, MaskedPolicyValue(feature.Key, feature.Value)).AppendLine();
                }
            }

            /// Log 표시
            AppLog.Debug(sb.ToString());
        }

        /// <summary>
        /// Log 출력용 정책 값 (암호화 키는 가림)
        /// </summary>
        private static string MaskedPolicyValue(FeaturePolicyCode policyCode, string value)
        {
            // Only EncryptkeyforPCClient is masked. Every other value, including SecureGradeCode,
            // is logged in full.
            return policyCode == FeaturePolicyCode.EncryptkeyforPCClient ? "****" : value;
        }

        /// <summary>
        /// 정책 저장
        /// </summary>
        /// <param name="policyCode">정책 코드</param>
        /// <param name="value">정책 값</param>
        public static void SavePolicy(FeaturePolicyCode policyCode, string value)
        {
            // Stores the text as given, without lowercasing, and adds the key if it is missing.
            // This is how keys that are never seeded, such as MaximumVipMemberCount, can be given
            // a value.
            FeaturePolicy[policyCode] = value;
        }

        /// <summary>
        /// 정책 Code 암호화 키
        /// </summary>
        internal static byte[] CodeEncryptionKey(int version)
        {
            /// "/" + Unique Device ID
            string key = string.Empty;
            // Version 1 uses the device ID, and every other version number uses the login-ID
            // layout.
            switch (version)
            {
                case 1:
                    // Substring needs "/" plus the device ID to be at least 32 characters, so the
                    // ID must have at least 31, or ArgumentOutOfRangeException is thrown. Longer
                    // IDs are cut to fit.
                    key = ("/" + SystemInfoStore.DeviceUniqueID).Substring(0, 32);
                    break;

                case 2:
                default:
                    {
                        // Setting Length to 32 truncates or pads with '\0'. For example, LoginID
                        // "abc" gives "/abc//WW/v4.0", which is 13 characters followed by 19 null
                        // characters.
                        StringBuilder sb = (new StringBuilder()).Append("/").Append(SystemInfoStore.LoginID).Append("//WW/v4.0");
                        sb.Length = 32;
                        key = sb.ToString();
                    }

                    break;
            }

            // ASCII encoding gives one byte per character and turns non-ASCII characters into '?',
            // so the key is always 32 bytes.
            return Encoding.ASCII.GetBytes(key);
        }

        /// <summary>
        /// 정책 Value 암호화 키
        /// </summary>
        internal static byte[] PolicyEncryptionKey(string code, int version)
        {
            /// 예: 항목코드 + "/" + Unique Device ID
            string key = string.Empty;
            // Same layout as CodeEncryptionKey with the code text placed before the "/". Save
            // passes the decrypted code string, not the parsed int, so each code gets its own key.
            switch (version)
            {
                case 1:
                    // The code and device ID together must reach 32 characters. A longer code
                    // leaves fewer device ID characters in the key.
                    key = (code + "/" + SystemInfoStore.DeviceUniqueID).Substring(0, 32);
                    break;

                case 2:
                default:
                    {
                        // For code "12" and LoginID "abc", this gives "12/abc//WW/v4.0", which is
                        // 15 characters. Setting Length to 32 then pads it with 17 null
                        // characters.
                        StringBuilder sb = (new StringBuilder()).Append(code).Append("/").Append(SystemInfoStore.LoginID).Append("//WW/v4.0");
                        sb.Length = 32;
                        key = sb.ToString();
                    }

                    break;
            }
            // ASCII-encoded, so as with the code key, the result is always 32 bytes.
            return Encoding.ASCII.GetBytes(key);
        }
    }
}

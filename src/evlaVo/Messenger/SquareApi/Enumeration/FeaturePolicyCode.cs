namespace evlaVo.Messenger.SquareApi.Enumeration
{
    /// <summary>
    /// FeaturePolicy コード一覧
    /// </summary>
    public enum FeaturePolicyCode
    {
        /// <summary>
        /// ユーザ数制限
        /// </summary>
        UserLimitation = 1,

        /// <summary>
        /// 携帯電話ユーザの端末保持数
        /// </summary>
        UserDeviceLimitationForMobile = 2,

        /// <summary>
        /// PC ユーザの端末保持数
        /// </summary>
        UserDeviceLimitationForPC = 3,

        /// <summary>
        /// グループ作成制限数
        /// </summary>
        ContactGroupLimitation = 4,

        /// <summary>
        /// パスワード有効期限
        /// </summary>
        MaximumPasswordAge = 5,

        /// <summary>
        /// サポート Square クライアントバージョン
        /// </summary>
        SupportedClient = 6,

        /// <summary>
        /// ロックタイムアウト
        /// </summary>
        LockScreenTimeoutPeriod = 7,

        /// <summary>
        /// 組織図
        /// </summary>
        ShowOrganizationChart = 8,

        /// <summary>
        /// Square サービス利用可否
        /// </summary>
        EnableSquareService = 9,

        /// <summary>
        /// プレゼンス設定可否
        /// </summary>
        EnablePresence = 10,

        /// <summary>
        /// プレゼンス自動更新インターバル
        /// </summary>
        PresenceAutoRefreshInterval = 11,

        /// <summary>
        /// プレゼンス再取得禁止時間
        /// </summary>
        PresenceRefreshProhibitTime = 12,

        /// <summary>
        /// メッセージ既読・未読設定可否
        /// </summary>
        EnableReadStatusCheck = 13,

        /// <summary>
        /// サーバ保存日数
        /// </summary>
        BackupMessageDurationForServer = 14,

        /// <summary>
        /// PC クライアント保存日数
        /// </summary>
        BackupMessageDurationForPC = 15,

        /// <summary>
        /// PC クライアントプッシュ文字数指定
        /// </summary>
        EnablePushForPC = 16,

        /// <summary>
        /// 携帯クライアント保存日数
        /// </summary>
        BackupMessageDurationForMobile = 17,

        /// <summary>
        /// PC クライアント EchoIteration Interval[分]
        /// </summary>
        ServerEchoIntervalforPC = 18,

        /// <summary>
        /// No summary is given here. The number 19 is what identifies this policy, so it must not
        /// be renumbered.
        /// </summary>
        EnableSecureChat = 19,

        /// <summary>
        /// メッセージ コピー可否
        /// </summary>
        EnableCopyForward = 20,

        /// <summary>
        /// 招待可能上限数
        /// </summary>
        MaximumChatMemberCount = 21,

        /// <summary>
        /// お知らせ参加可能者数上限
        /// </summary>
        MaximumNoticeMemberCount = 22,

        /// <summary>
        /// 文字列長
        /// </summary>
        MaximumMessageLength = 23,

        /// <summary>
        /// Excel文章装飾可否
        /// </summary>
        EnableExcelRTF = 24,

        /// <summary>
        /// ファイル送信容量
        /// </summary>
        MaximumAttachmentSize = 25,

        /// <summary>
        /// 添付ファイルダウンロード定義可否
        /// </summary>
        EnableAttachmentDownload = 26,

        /// <summary>
        /// メッセージ圧縮可否
        /// </summary>
        UseCompressedMessage = 27,

        /// <summary>
        /// ファイル送信失敗時の第1リトライ間隔
        /// </summary>
        FirstRetryIntervalRangeforPC = 28,

        /// <summary>
        /// PC 定義ファイル変更時IM->Conference更新可否属性
        /// </summary>
        EnableChangeImToConf = 29,

        /// <summary>
        /// 企業間vChat可否属性
        /// </summary>
        EnableVChatACVC = 30,

        /// <summary>
        /// PC で ConferenceCall をしてもいいかどうかを定義
        /// </summary>
        ConferenceCall = 31,

        /// <summary>
        /// Each number here is fixed. Shifting one changes which policy any stored or received
        /// value of that number means.
        /// </summary>
        EnablePIMS = 32,

        /// <summary>
        /// 利用ログ送信
        /// </summary>
        EnableAnalyticsLogUpload = 33,

        /// <summary>
        /// Chat時の送受信メッセージを保存可否属性
        /// </summary>
        EnableVchatLogging = 34,

        /// <summary>
        /// 予約送信も利用するかどうかの属性
        /// </summary>
        EnableReservationSending = 35,

        /// <summary>
        /// 予約可能メッセージ数(Client=永続保存)
        /// </summary>
        MaximumReservationMessageCount = 36,

        /// <summary>
        /// アドオンメニュー(チャットルーム参加者用)利用可否
        /// </summary>
        AddParticipantInAddOnMenu = 37,

        /// <summary>
        /// PC 送信するアプリケーション数
        /// </summary>
        AddApplicationCount = 38,

        /// <summary>
        /// User Integration 属性
        /// </summary>
        EnableUserIntegration = 39,

        /// <summary>
        /// PC クライアントリトライ間隔
        /// </summary>
        RetryIntervalforPC = 40,

        /// <summary>
        /// メンテナンス通知開始時刻
        /// </summary>
        MaintenanceAlertStartTime = 42,

        /// <summary>
        /// メンテナンス通知終了時刻
        /// </summary>
        MaintenanceAlertEndTime = 43,

        /// <summary>
        /// PC クライアントアクティベート構成更新インターバル(分)
        /// </summary>
        ActiveDeviceSettingInterval = 44,

        /// <summary>
        /// メッセージ転送可否属性
        /// </summary>
        EnableForwardAttachment = 45,

        /// <summary>
        /// Value 41 is not used by any member. New members should not take 41 or any other number
        /// already in use without checking the existing users of that number.
        /// </summary>
        EnableUploadAttachment = 46,

        /// <summary>
        /// PC ファイルアップロード対象ファイル拡張子指定
        /// </summary>
        SupportedAttachmentTypesforPC = 47, //PC File Upload Filter

        /// <summary>
        /// ストリーミング添付可否属性
        /// </summary>
        EnableStreamingAttachment = 48,

        /// <summary>
        /// PC版での音声VChat利用できるかを表す属性
        /// </summary>
        EnableVChatForPC = 49,

        /// <summary>
        /// 背景画像イベント効果表示可否属性
        /// </summary>
        EnableSetEventWallpaper = 50,

        /// <summary>
        /// VChatルーム参加者数
        /// </summary>
        MaximumVChatMemberCount = 51,

        /// <summary>
        /// 社外共有時の二段階認証レベル
        /// </summary>
        SecureGradeCode = 52,

        /// <summary>
        /// PCクライアントバージョンチェック暗号化キー
        /// </summary>
        EncryptkeyforPCClient = 53,

        /// <summary>
        /// vChat生成制限
        /// </summary>
        VChatCreateAuth = 54,

        /// <summary>
        /// vChat新規登録URL
        /// </summary>
        VChatSignUpUrl = 55,

        /// <summary>
        /// vChat利用規約URL
        /// </summary>
        VChatPolicyUrl = 56,

        /// <summary>
        /// 重要メッセージ件数
        /// </summary>
        ImportantMessageCount = 57,

        /// <summary>
        /// クライアントログ送信
        /// </summary>
        EnableClientLogging = 58,

        /// <summary>
        /// It is declared after EnableClientLogging, but its value 59 fits the numeric order. The
        /// order of declaration has no effect on the values.
        /// </summary>
        EnableTeams = 59,

        /// <summary>
        /// 重要メッセージ機能利用可否属性
        /// </summary>
        EnableImportantMessage = 60,

        /// <summary>
        /// メッセージ返信機能利用可否属性
        /// </summary>
        EnableReplyMessage = 61,

        /// <summary>
        /// 重要メッセージ通知件数
        /// </summary>
        ImportantMessageNotiCount = 62,

        /// <summary>
        /// イベント効果開始時刻
        /// </summary>
        EventEffectStartTime = 63,

        /// <summary>
        /// イベント効果終了時刻
        /// </summary>
        EventEffectEndTime = 64,

        /// <summary>
        /// vChat画面共有可否属性
        /// </summary>
        EnableVchatARDrawing = 65,

        /// <summary>
        /// vChat録音と音声テキスト変換属性
        /// </summary>
        EnableVchatSTT = 66,

        /// <summary>
        /// ズーム可否属性
        /// </summary>
        EnableZoom = 67,

        /// <summary>
        /// It shares 66 with EnableVchatSTT. A value of 66 is equal to both, and Enum.ToString or
        /// Enum.GetName may return either name for it. Compare by value, not by name.
        /// </summary>
        SKYPE_SECURTY_SETTING = 66,

        /// <summary>
        /// It shares 67 with EnableZoom, so both names stand for the same number. PolicyNames holds
        /// 67 only under EnableZoom.
        /// </summary>
        Stretth_Limit = 67,

        /// <summary>
        /// It is the only member with 68. It has no entry in PolicyNames.
        /// </summary>
        EdgeCollaboration_SkypeUse = 68,
        /// <summary>
        /// It shares 69 with LYNC_SECURTY_SETTING on the next member. A switch statement cannot
        /// have case labels for both, because they are the same constant.
        /// </summary>
        EdgeCollaboration_SkypeSecureGrade = 69,

        /// <summary>
        /// It has the same value 69 as EdgeCollaboration_SkypeSecureGrade, so parsing or formatting
        /// 69 does not tell the two apart.
        /// </summary>
        LYNC_SECURTY_SETTING = 69,

        /// <summary>
        /// Value 70 appears only here. Like the other members in this block, it has no name in
        /// PolicyNames.
        /// </summary>
        LYNC_LIMIT = 70,

        /// <summary>
        /// PC キーボードショートカット利用可否 
        /// </summary>
        PC_ShortCutKey = 71, 

        /// <summary>
        /// Voip利用属性
        /// </summary>
        CanVoipCall = 72,

        /// <summary>
        /// The number 73 sits between CanVoipCall (72) and MaximumVipMemberCount (74). It is listed
        /// in PolicyNames like its neighbours.
        /// </summary>
        EnableUseCompanyMemberList = 73,

        /// <summary>
        /// 組織でのONCALLメンバー上限
        /// </summary>
        MaximumVipMemberCount = 74,

        /// <summary>
        /// 個人ONCALL通知用のキーワード上限
        /// </summary>
        MaximumKeywordCount = 75,

        /// <summary>
        /// ログイン時のONCALLメンバーとのチャットルーム立ち上げ属性
        /// </summary>
        EnableAllowChatOnLogon = 76,

        /// <summary>
        /// ONCALLメンバー追加時のチャット立ち上げ属性
        /// </summary>
        EnableCreatePrivateOpenChat = 77,

        /// <summary>
        /// ONCALLチャットルームへのファイル送信属性
        /// </summary>
        EnableSendFileOpenChat = 78,

        /// <summary>
        /// 上流的Download api是否开启
        /// </summary>
        EnableDDOSDownloadAPI = 79,

        /// <summary>
        /// Members 80 to 83 belong to the download API group that starts at EnableDDOSDownloadAPI,
        /// and each has its own entry in PolicyNames.
        /// </summary>
        ShortHoldTimeDownloadAPI = 80,

        /// <summary>
        /// The spelling "Downlad" is part of the member name. Any rename must be made everywhere it
        /// is used, including the PolicyNames key.
        /// </summary>
        ShortIntervalDownladAPI = 81,

        MaxRequestCountDownloadAPI = 82,

        MaxMonitorCountDownloadAPI = 83,

        /// <summary>
        /// Knox Connect 機能の有効化
        /// </summary>
        EnableKnoxConnect = 84,

        /// <summary>
        /// Brity の Open チャット利用権限を持つ流通 BP のユーザ ID 一覧
        /// </summary>
        BrityOpenChatAuthority = 85,

        /// <summary>
        /// IMG-UPLOAD-WMI
        /// </summary>
        EnableWatermarkForImageUpload = 86,

        /// <summary>
        /// This is the highest value in use. Adding a member after it needs a comma here first.
        /// </summary>
        AllowedEdmDomainList = 87

    }
}

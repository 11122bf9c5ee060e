/*
 * Holds the messenger's user settings as one data-contract object, with each property published
 * under a DataMember name equal to its own name. The constructor gives most properties a default,
 * some read at construction time from resources or from the font helper for the current language
 * code. Gen_MO_IsOpenAtLogin and View_SO_Style are left at their type defaults. Most properties
 * have a paired ShouldSerialize method that returns true only when the current value differs from
 * that default, so a serializer that honours this naming pattern writes only changed settings.
 * Noti_UO_EnableVipNotification, Noti_UO_EnableKeywordNotification and the two string lists have
 * no such method. Each default in the constructor must match the baseline in its paired method.
 */
namespace evlaVo.Messenger.SquareApi.Config
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.Utility.Helper.Font;
    using evlaVo.Messenger.Utility.Resource;

    /// <summary>
    /// Suppresses the code-analysis naming rule given in the arguments, with message id View.
    /// Attributes attach to the next declaration, so this one lands on the class below even though
    /// the doc comment sits between them.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "View")]

    /// <summary>
    /// 設定エントリクラス
    /// </summary>
    [DataContract]
    public class ConfigSettingEntry : BaseJsonEntry
    {
        /// <summary>
        /// ConfigSettingEntry クラスの新しいインスタンスを初期化します。
        /// </summary>
        public ConfigSettingEntry()
        {
            // 常に手前に表示
            this.Hdn_IsAlwaysTopView = false;

            // 自分の位置を表示する
            this.Hdn_IsShowMyLocation = true;

            // 選択された自分の位置
            this.Hdn_SelectedMyLocationIndex = -1;

            // 最後に使用されていた画面
            this.Hdn_LastView = 0;

            // 常用定型文をあらかじめセットする
            this.Hdn_IsSetFirstBaseCommonUseTalk = false;

            // 拒否メッセージをあらかじめセットする
            this.Hdn_IsSetFirstBaseRejectMessage = false;

            // 元文言を転送するをオンにする
            this.Hdn_IsOriginalTextTransfer = true;

            // メンテナンスのアラート表示時間(From)
            this.Hdn_MaintenanceAlertStartTime = 0;

            // メンテナンスのアラート表示時間(To)
            this.Hdn_MaintenanceAlertEndTime = 0;

            // Sendtomemoの書式条件チェックのポップアップを今後表示しない
            this.Hdn_DoNotShowSendToMemoFormatWarning = false;

            // Vchat添付の警告を今後表示しない
            this.Hdn_DoNotShowAlertVChatCreate = new DateTime().ToString();

            // Teams Guideを表示する
            this.Hdn_ShowTeamsGuide = true;

            // 検索とフィルタリングを最上部に表示
            this.Gen_CO_IsTopConversation = false;

            // Floating Buddy を手前に表示
            this.Gen_CO_IsTopFloatingBuddy = false;

            // 絵文字の表示
            this.Gen_CO_IsViewEmoticon = true;

            // 冗長な表示を省略する
            this.Gen_CO_IsCloseCaution = false;

            // IMEログイン時に最後に使用された言語を設定
            this.Gen_CO_IsIMELoginLang = true;

            // ユーザのアクセス情報を表示する
            this.Gen_CO_IsViewUserAccess = true;

            // 新着通知がポップアップ表示するかを設定
            this.Gen_CO_IsShowMeetingPopup = true;

            // 対話窓のEnterキーを送信に使用を設定
            this.Gen_CO_IsUseEnterKey = false;

            // 不在着信を通知する
            this.Gen_CO_IsMissedCallNotify = true;

            // 字幕機能を表示する
            this.Gen_CO_IsShowSubtitle = false;

            // トレイへ格納を設定
            this.Gen_MO_IsTrayMinimize = false;

            // ISOからのログイン時にポップアップ表示する
            this.Gen_ISO_IsPopup = true;

            // 確認までの日数は不設定
            this.Gen_IOP_Period = -1;

            // キャッシュ保持期間を14日に設定する
            this.Gen_CA_CacheInterval = 14;

            // フォント色
            this.View_FO_FontColor = Color.Black.ToArgb();

            // フォント種別
            this.View_FO_FontName = FontUtility.DefaultFontName(AppResource.LangCode);

            // フォントサイズ
            this.View_FO_FontSize = 10.0f;

            // フォントスタイル
            this.View_FO_FontStyle = 0;

            // スキン名
            this.View_SO_Name = Properties.Resources.View_SO_Name_0;

            // イベント演出を表示する
            this.View_SO_IsUseEventEffect = true;

            // 全体の透明度を有効にする
            this.View_OO_IsTotalOpacity = true;

            // 全体の透明度
            this.View_OO_TotalOpacity = 1.00;

            // メインウィンドウの透明度
            this.View_OO_MainOpacity = 1.00;

            // 対話窓の透明度
            this.View_OO_ConversationOpacity = 1.00;

            // FBの透明度
            this.View_OO_FloatingBuddyOpacity = 1.00;

            // 拡張機能の透明度
            this.View_OO_OthersOpacity = 1.00;

            // トレイアイコンの表示
            this.Noti_UO_EnableNotification = 0;

            // ミーティング通知をポップアップ表示するかつ音声再生
            this.Noti_UO_EnableMeetingNotification = true;

            // VIPユーザリストの通知を行う
            this.Noti_UO_EnableVipNotification = true;

            // キーワード通知を行う
            this.Noti_UO_EnableKeywordNotification = true;

            // 新着メッセージ受信時、対話窓が開いていない場合
            this.Noti_FO_IsKeepFlashing = true;

            // 新着アイコンが表示された場合に対話窓を開く
            this.Noti_SO_IsViewConversation = true;

            // Toast House Messageを表示する
            // メンテナンストースト表示
            this.Noti_TO_IsShowToastMessage = true;

            // バルーン通知を表示
            this.Noti_BO_IsBalloonView = true;

            // メンション変換でバルーン通知を行う
            this.Noti_BO_IsNoticeMentionToMe = true;

            // タスクバー通知をOffにする
            this.Noti_BO_IsTaskBarOff = false;

            // PPTプレゼン時に接続状態を全員公開済みにする
            this.Noti_AD_UsePPTPresentation = true;

            // モニタコピー中に非表示にする
            this.Noti_AD_UseMonitorCopy = true;

            // 通知のON/OFFを無効にする
            this.Noti_AD_UseDoNotDisturb = false;

            // 表示モード
            this.Con_UO_IsViewSimple = false;

            // 部署名を表示する
            this.Con_UO_IsShowDepartment = false;
            // Defaults to true, unlike Con_UO_IsShowDepartment above, which defaults to false. Its
            // paired method therefore negates the value and writes it only when it is turned off.
            this.Con_UO_IsShowDepartmentForSEM = true;

            // Global Nameを含む
            this.Con_UO_IsWithGlobalName = true;

            // 連絡先帳簿に従って並び替える
            this.Con_UO_IsSortByDefaultPresence = true;

            // Company Team
            this.Con_UO_IsAllGroup = true;

            // ローカル名とGlobal Name
            this.Con_UO_IsLocalAndGlobalName = true;

            // Local
            this.Con_UO_IsLocalName = false;

            // Global Name
            this.Con_UO_IsGlobalName = false;

            // 自動応答メッセージを使用するか
            this.Msg_AO_IsUseAutomaticResponse = false;

            // リスト表示していない場合
            this.Msg_AO_IsNotHaveListResponse = true;

            // Toastクリックで会話窓を開いていないかどうか
            this.Msg_AO_IsNotSendToastClickResponse = true;

            // 規定の自動応答メッセージを設定
            this.Msg_AO_AutomaticResponse = string.Empty;

            // 常用定型文をEnterキーで入力
            this.Msg_CU_IsTalkSubmit = true;

            // 常用定型文リスト
            this.Msg_CU_CommonUseTalk = new List<string>();

            // 拒否メッセージ
            this.Msg_RM_RejectMessage = new List<string>();

            // 最新順で並び替え
            this.Msg_CO_IsLatestOrder = true;

            // 開始値 時
            this.Msg_URM_startHour = Properties.Resources.Msg_URM_disableStartHour;

            // 開始値 分
            this.Msg_URM_startMin = Properties.Resources.Msg_URM_disableStartMin;

            // 終了値
            this.Msg_URM_endHour = Properties.Resources.Msg_URM_disableEndHour;

            // 終了値
            this.Msg_URM_endMin = Properties.Resources.Msg_URM_disableEndMin;

            // 予約入力開始値
            this.Msg_URM_EnableReserveMessage = true;

            // 描画機能の利用を可能にする
            this.Msg_DS_EnableDrawExcel = true;

            // 共有時の描画機能利用を可能にする
            this.Msg_DS_EnableDrawExcelForDisplay = false;

            // ログイン退行確認画面に自動退社状態のチェックボックスを表示
            this.Dev_RO_IsAutoDeregister = false;

            // 次回から表示しないチェック状態
            this.Dev_RO_IsNotAskDeregisterAgain = false;

            // NewFeatureマーク予約メッセージ
            this.New_Fea_UsedReservationMessage = false;

            // WEB会議通知確認画面 次回から表示しない 初期値
            this.Web_Conference_IsConfimChkBoxChecked = false;
        }

        //////////////////////////////////////////////////////////////////////
        // 表示に依存しない設定
        //////////////////////////////////////////////////////////////////////
        #region 表示に依存しない設定
        /// <summary>
        /// 常に手前に表示の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_IsAlwaysTopView")]
        public bool Hdn_IsAlwaysTopView { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_IsAlwaysTopView()
        {
            // Default is false, so returning the value itself means true is written and false is
            // skipped. If the constructor default changes, this baseline has to change with it, or
            // a default value would be written or a changed one dropped.
            return this.Hdn_IsAlwaysTopView;
        }

        /// <summary>
        /// 自分の位置を表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_IsShowMyLocation")]
        public bool Hdn_IsShowMyLocation { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_IsShowMyLocation()
        {
            // Default is true, so the method negates. A user who turns the option off gets false
            // here, the method returns true, and the value is written. Left on, nothing is
            // written.
            return !this.Hdn_IsShowMyLocation;
        }

        /// <summary>
        /// 選択された自分の位置の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_SelectedMyLocationIndex")]
        public int Hdn_SelectedMyLocationIndex { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_SelectedMyLocationIndex()
        {
            // -1 is the "nothing selected" baseline set in the constructor. Index 0 is a real
            // selection and is written. For example, 2 is written, while -1 is skipped.
            return this.Hdn_SelectedMyLocationIndex != -1;
        }

        /// <summary>
        /// 最後に使用されていた画面の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_LastView")]
        public int Hdn_LastView { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_LastView()
        {
            // Baseline is 0. Any other int, negative ones included, makes this return true. A
            // stored 3, for example, is written.
            return this.Hdn_LastView != 0;
        }

        /// <summary>
        /// 常用定型文をあらかじめセットするの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_IsSetFirstBaseCommonUseTalk")]
        public bool Hdn_IsSetFirstBaseCommonUseTalk { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_IsSetFirstBaseCommonUseTalk()
        {
            // Default false: the value is returned as is, so only a true value is written.
            return this.Hdn_IsSetFirstBaseCommonUseTalk;
        }

        /// <summary>
        /// 拒否メッセージをあらかじめセットするの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_IsSetFirstBaseRejectMessage")]
        public bool Hdn_IsSetFirstBaseRejectMessage { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_IsSetFirstBaseRejectMessage()
        {
            // Same scheme as the flag above. False is the constructor value, and only true is
            // written.
            return this.Hdn_IsSetFirstBaseRejectMessage;
        }

        /// <summary>
        /// 元文言を転送する状態の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_IsOriginalTextTransfer")]
        public bool Hdn_IsOriginalTextTransfer { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_IsOriginalTextTransfer()
        {
            // Default is true, so only an explicit false (transfer turned off) makes this return
            // true and gets written.
            return !this.Hdn_IsOriginalTextTransfer;
        }

        /// <summary>
        /// メンテナンスのアラート表示時間(From)の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_MaintenanceAlertStartTime")]
        public long Hdn_MaintenanceAlertStartTime { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_MaintenanceAlertStartTime()
        {
            // Baseline is 0 as a long. Any nonzero value is written. The start and end values are
            // checked separately.
            return this.Hdn_MaintenanceAlertStartTime != 0;
        }

        /// <summary>
        /// メンテナンスのアラート表示時間(To)の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_MaintenanceAlertEndTime")]
        public long Hdn_MaintenanceAlertEndTime { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_MaintenanceAlertEndTime()
        {
            // Checked on its own and not against the start time, so the end can be written while
            // the start is skipped, or the other way round.
            return this.Hdn_MaintenanceAlertEndTime != 0;
        }

        /// <summary>
        /// Sendtomemoの書式条件チェックのポップアップを今後表示しないの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_DoNotShowSendToMemoFormatWarning")]
        public bool Hdn_DoNotShowSendToMemoFormatWarning { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_DoNotShowSendToMemoFormatWarning()
        {
            // Default false: the method writes the flag only once the user has chosen not to see
            // the popup again.
            return this.Hdn_DoNotShowSendToMemoFormatWarning;
        }

        /// <summary>
        /// Vchat添付の警告を今後表示しないの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_DoNotShowAlertVChatCreate")]
        public string Hdn_DoNotShowAlertVChatCreate { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_DoNotShowAlertVChatCreate()
        {
            // The baseline is the text of a default DateTime, produced by ToString at call time
            // with the current culture, just as the constructor produced it. String != compares by
            // value. A null value differs from that text, so it returns true.
            return (this.Hdn_DoNotShowAlertVChatCreate != new DateTime().ToString());
        }

        /// <summary>
        /// Teams Guideを表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Hdn_ShowTeamsGuide")]
        public bool Hdn_ShowTeamsGuide { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeHdn_ShowTeamsGuide()
        {
            // Default is true, so the value is negated. Hiding the guide (false) is the only case
            // that is written.
            return !this.Hdn_ShowTeamsGuide;
        }

        #endregion

        //////////////////////////////////////////////////////////////////////
        // 全般
        //////////////////////////////////////////////////////////////////////
        #region 全般
        /// <summary>
        /// 検索とフィルタリングを最上部に表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CO_IsTopConversation")]
        public bool Gen_CO_IsTopConversation { get; set; }
        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsTopConversation()
        {
            // Default false. The method returns the flag directly, writing it only when true.
            return this.Gen_CO_IsTopConversation;
        }

        /// <summary>
        /// Floating Buddy を手前に表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CO_IsTopFloatingBuddy")]
        public bool Gen_CO_IsTopFloatingBuddy { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsTopFloatingBuddy()
        {
            // Default false: a true value differs from the constructor and is written. False is
            // skipped.
            return this.Gen_CO_IsTopFloatingBuddy;
        }

        /// <summary>
        /// 絵文字の表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CO_IsViewEmoticon")]
        public bool Gen_CO_IsViewEmoticon { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsViewEmoticon()
        {
            // Default true. Turning the option off gives false, the method returns true, and the
            // value is written.
            return !this.Gen_CO_IsViewEmoticon;
        }

        /// <summary>
        /// 冗長表示を省略するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CO_IsCloseCaution")]
        public bool Gen_CO_IsCloseCaution { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsCloseCaution()
        {
            // Default false, returned directly. Only true is written.
            return this.Gen_CO_IsCloseCaution;
        }

        /// <summary>
        /// Gen_CO_IsIMELoginLang の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CO_IsIMELoginLang")]
        public bool Gen_CO_IsIMELoginLang { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsIMELoginLang()
        {
            // Constructor sets true, so the negation writes only false.
            return !this.Gen_CO_IsIMELoginLang;
        }

        /// <summary>
        /// ユーザのアクセス権を表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CO_IsViewUserAccess")]
        public bool Gen_CO_IsViewUserAccess { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsViewUserAccess()
        {
            // Default true. The method negates it, so only false is written.
            return !this.Gen_CO_IsViewUserAccess;
        }

        /// <summary>
        /// Gen_CO_IsShowMeetingPopup  : true = ポップアップ表示 ; false = ポップアップ非表示
        /// </summary>
        [DataMember(Name = "Gen_CO_IsShowMeetingPopup")]
        public bool Gen_CO_IsShowMeetingPopup { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsShowMeetingPopup()
        {
            // Default true (show the popup, as the doc comment's true/false legend says). Only
            // false, the hidden popup, is written.
            return !this.Gen_CO_IsShowMeetingPopup;
        }

        /// <summary>
        /// 対話窓のEnterキーを送信に使用するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CO_IsUseEnterKey")]
        public bool Gen_CO_IsUseEnterKey { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsUseEnterKey()
        {
            // Default false: only turning this on (true) makes it differ and be written.
            return this.Gen_CO_IsUseEnterKey;
        }

        /// <summary>
        /// 不在着信を通知するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CO_IsMissedCallNotify")]
        public bool Gen_CO_IsMissedCallNotify { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsMissedCallNotify()
        {
            // Default true. Negated, so false alone is written.
            return !this.Gen_CO_IsMissedCallNotify;
        }

        /// <summary>
        /// 字幕機能を表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CO_IsShowSubtitle")]
        public bool Gen_CO_IsShowSubtitle { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CO_IsShowSubtitle()
        {
            // Default false, returned as is. True is written.
            return this.Gen_CO_IsShowSubtitle;
        }

        /// <summary>
        /// トレイへ格納するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_MO_IsTrayMinimize")]
        public bool Gen_MO_IsTrayMinimize { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_MO_IsTrayMinimize()
        {
            // Default false. Only true is written.
            return this.Gen_MO_IsTrayMinimize;
        }

        /// <summary>
        /// ログイン時に起動するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_MO_IsOpenAtLogin")]
        public bool Gen_MO_IsOpenAtLogin { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_MO_IsOpenAtLogin()
        {
            // The constructor never assigns this property, so it starts at bool's default false.
            // Returning the value keeps that baseline: only true is written.
            return this.Gen_MO_IsOpenAtLogin;
        }

        /// <summary>
        /// ISOからのログイン時にポップアップ表示の可/否を取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_ISO_IsPopup")]
        public bool Gen_ISO_IsPopup { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_ISO_IsPopup()
        {
            // Default true. The method writes only false.
            return !this.Gen_ISO_IsPopup;
        }

        /// <summary>
        /// 毎回確認するを確認までの日数を設定するの設定アクセサを取得/設定します。
        /// 設定:1
        /// 不設定:-1
        /// </summary>
        [DataMember(Name = "Gen_IOP_Period")]
        public int Gen_IOP_Period { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_IOP_Period()
        {
            // -1 means "not set" per the doc comment and matches the constructor. Any other value
            // is written, including 0. With 1, as the doc lists, the method returns true.
            return this.Gen_IOP_Period != -1;
        }

        /// <summary>
        /// キャッシュ保存年月日設定 の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Gen_CA_CacheInterval")]
        public int Gen_CA_CacheInterval { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeGen_CA_CacheInterval()
        {
            // Baseline 14 matches the constructor. For example, 7 is written and 14 is skipped. No
            // range is enforced here, so 0 or negative values are written too.
            return this.Gen_CA_CacheInterval != 14;
        }

        #endregion

        //////////////////////////////////////////////////////////////////////
        // 表示
        //////////////////////////////////////////////////////////////////////        
        #region 表示

        /// <summary>
        /// フォントスタイルの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "View_FO_FontStyle")]
        public int View_FO_FontStyle { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_FO_FontStyle()
        {
            // Baseline 0 matches the constructor. Any nonzero style value is written.
            return this.View_FO_FontStyle != 0;
        }

        /// <summary>
        /// フォント色
        /// </summary>
        [DataMember(Name = "View_FO_FontColor")]
        public int View_FO_FontColor { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_FO_FontColor()
        {
            // Baseline is Color.Black.ToArgb(), that is opaque black as an int (-16777216). A
            // colour with the same RGB but a different alpha yields a different int and is
            // written.
            return this.View_FO_FontColor != Color.Black.ToArgb();
        }

        /// <summary>
        /// フォント種別
        /// </summary>
        [DataMember(Name = "View_FO_FontName")]
        public string View_FO_FontName { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_FO_FontName()
        {
            // The default name is recomputed on every call from AppResource.LangCode. The value is
            // therefore compared with the default for the language current at that moment, not
            // with the one the constructor saw.
            return this.View_FO_FontName != FontUtility.DefaultFontName(AppResource.LangCode);
        }

        /// <summary>
        /// フォントサイズ
        /// </summary>
        [DataMember(Name = "View_FO_FontSize")]
        public float View_FO_FontSize { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_FO_FontSize()
        {
            // Exact float comparison with 10.0f. For example, 10.5f is written and 10.0f is
            // skipped. A value that only rounds near 10 still counts as changed.
            return this.View_FO_FontSize != 10.0f;
        }

        /// <summary>
        /// スキンスタイル
        /// </summary>
        [DataMember(Name = "View_SO_Style")]
        public int View_SO_Style { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_SO_Style()
        {
            // The constructor does not assign this property, so it starts at int's default 0. That
            // is the baseline here: any nonzero style is written.
            return this.View_SO_Style != 0;
        }

        /// <summary>
        /// スキン名
        /// </summary>
        [DataMember(Name = "View_SO_Name")]
        public string View_SO_Name { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_SO_Name()
        {
            // Compared with the same resource string the constructor used, read again now. String
            // != compares by value, so any other skin name, or null, is written.
            return this.View_SO_Name != Properties.Resources.View_SO_Name_0;
        }

        /// <summary>
        /// イベント演出を表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "View_SO_IsUseEventEffect")]
        public bool View_SO_IsUseEventEffect { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_SO_IsUseEventEffect()
        {
            // Default true. The method negates, so only a disabled effect (false) is written.
            return !this.View_SO_IsUseEventEffect;
        }

        /// <summary>
        /// 全体の透明度を有効にするの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "View_OO_IsTotalOpacity")]
        public bool View_OO_IsTotalOpacity { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_OO_IsTotalOpacity()
        {
            // Default true. Only false is written.
            return !this.View_OO_IsTotalOpacity;
        }

        /// <summary>
        /// 全体の透明度の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "View_OO_TotalOpacity")]
        public double View_OO_TotalOpacity { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_OO_TotalOpacity()
        {
            // Exact double comparison with 1.00, the constructor value. For example, 0.85 is
            // written, while a value that is exactly 1.0 is skipped. No range check is made here.
            return this.View_OO_TotalOpacity != 1.00;
        }

        /// <summary>
        /// メインウィンドウの透明度の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "View_OO_MainOpacity")]
        public double View_OO_MainOpacity { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_OO_MainOpacity()
        {
            // Same rule as the total opacity: any value other than exactly 1.00 is written,
            // whatever the total-opacity flag says.
            return this.View_OO_MainOpacity != 1.00;
        }

        /// <summary>
        /// 対話窓の透明度の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "View_OO_ConversationOpacity")]
        public double View_OO_ConversationOpacity { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_OO_ConversationOpacity()
        {
            // Written whenever it is not exactly 1.00. Each opacity value is checked independently
            // of the others.
            return this.View_OO_ConversationOpacity != 1.00;
        }

        /// <summary>
        /// FBの透明度の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "View_OO_FloatingBuddyOpacity")]
        public double View_OO_FloatingBuddyOpacity { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_OO_FloatingBuddyOpacity()
        {
            // Written whenever it is not exactly 1.00, the constructor default.
            return this.View_OO_FloatingBuddyOpacity != 1.00;
        }

        /// <summary>
        /// 拡張機能の透明度の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "View_OO_OthersOpacity")]
        public double View_OO_OthersOpacity { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeView_OO_OthersOpacity()
        {
            // Written whenever it is not exactly 1.00. For example, 0.5 returns true.
            return this.View_OO_OthersOpacity != 1.00;
        }

        #endregion

        //////////////////////////////////////////////////////////////////////
        // 通知
        //////////////////////////////////////////////////////////////////////        
        #region 通知

        /// <summary>
        /// 通知表示方法
        /// 0: アイコンを光らせる
        /// 1: ポップアップ表示
        /// </summary>
        [DataMember(Name = "Noti_UO_EnableNotification")]
        public int Noti_UO_EnableNotification { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_UO_EnableNotification()
        {
            // Baseline 0 matches the constructor. With 1 from the doc comment's legend the method
            // returns true. Any other int also counts as changed and is written.
            return this.Noti_UO_EnableNotification != 0;
        }

        /// <summary>
        /// ミーティング通知をポップアップ表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_UO_EnableMeetingNotification")]
        public bool Noti_UO_EnableMeetingNotification { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_UO_EnableMeetingNotification()
        {
            // Default true. The method negates it, so only a disabled meeting notification is
            // written. The two notification flags that follow have no paired method and are not
            // filtered this way.
            return !this.Noti_UO_EnableMeetingNotification;
        }

        /// <summary>
        /// VIPユーザリストの通知を行うの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_UO_EnableVipNotification")]
        public bool Noti_UO_EnableVipNotification { get; set; }

        /// <summary>
        /// キーワード通知を行うの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_UO_EnableKeywordNotification")]
        public bool Noti_UO_EnableKeywordNotification { get; set; }

        /// <summary>
        /// 新着メッセージ受信時、対話窓が開いていない場合の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_FO_IsKeepFlashing")]
        public bool Noti_FO_IsKeepFlashing { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_FO_IsKeepFlashing()
        {
            // Default true. Only false is written.
            return !this.Noti_FO_IsKeepFlashing;
        }

        /// <summary>
        /// 新着アイコンが表示された場合に対話窓を開くの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_SO_IsViewConversation")]
        public bool Noti_SO_IsViewConversation { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_SO_IsViewConversation()
        {
            // Default true. Negated, so the value is written only when it is false.
            return !this.Noti_SO_IsViewConversation;
        }

        /// <summary>
        /// Toast House Message を表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_TO_IsShowToastMessage")]
        public bool Noti_TO_IsShowToastMessage { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_TO_IsShowToastMessage()
        {
            // Default true. Only turning the toast off (false) is written.
            return !this.Noti_TO_IsShowToastMessage;
        }

        /// <summary>
        /// バルーン通知を表示するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_BO_IsBalloonView")]
        public bool Noti_BO_IsBalloonView { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_BO_IsBalloonView()
        {
            // Default true. False is the only value that is written.
            return !this.Noti_BO_IsBalloonView;
        }

        /// <summary>
        /// メンション変換でバルーン通知を行うの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_BO_IsNoticeMentionToMe")]
        public bool Noti_BO_IsNoticeMentionToMe { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_BO_IsNoticeMentionToMe()
        {
            // Default true. Negated: only false is written.
            return !this.Noti_BO_IsNoticeMentionToMe;
        }

        /// <summary>
        /// タスクバー通知をオフにするの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_BO_IsTaskBarOff")]
        public bool Noti_BO_IsTaskBarOff { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_BO_IsTaskBarOff()
        {
            // Default false. Returned as is, so true alone is written.
            return this.Noti_BO_IsTaskBarOff;
        }

        /// <summary>
        /// PPTプレゼン時に接続情報を全員公開済みにするの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_AD_UsePPTPresentation")]
        public bool Noti_AD_UsePPTPresentation { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_AD_UsePPTPresentation()
        {
            // Default true. Only false is written.
            return !this.Noti_AD_UsePPTPresentation;
        }

        /// <summary>
        /// モニタコピー中に非表示にするの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_AD_UseMonitorCopy")]
        public bool Noti_AD_UseMonitorCopy { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_AD_UseMonitorCopy()
        {
            // Default true. The negation writes only false.
            return !this.Noti_AD_UseMonitorCopy;
        }

        /// <summary>
        /// 通知のON/OFFを無効にするの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Noti_AD_UseDoNotDisturb")]
        public bool Noti_AD_UseDoNotDisturb { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeNoti_AD_UseDoNotDisturb()
        {
            // Default false, returned directly. The value is written only when true.
            return this.Noti_AD_UseDoNotDisturb;
        }

        #endregion

        //////////////////////////////////////////////////////////////////////
        // コンタクト
        //////////////////////////////////////////////////////////////////////
        #region コンタクト

        /// <summary>
        /// 簡易表示を使用する設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Con_UO_IsViewSimple")]
        public bool Con_UO_IsViewSimple { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeCon_UO_IsViewSimple()
        {
            // Default false. Only the simple view being on (true) is written.
            return this.Con_UO_IsViewSimple;
        }

        /// <summary>
        /// 部署名を表示する設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Con_UO_IsShowDepartment")]
        public bool Con_UO_IsShowDepartment { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeCon_UO_IsShowDepartment()
        {
            // Default false. Returned as is, so true is written. Its SEM counterpart below uses
            // the opposite baseline.
            return this.Con_UO_IsShowDepartment;
        }

        /// <summary>
        /// 部署名をSEMで表示する の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Con_UO_IsShowDepartmentForSEM")]
        public bool Con_UO_IsShowDepartmentForSEM { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeCon_UO_IsShowDepartmentForSEM()
        {
            // Baseline true from the constructor. Negated, so only false is written.
            return !this.Con_UO_IsShowDepartmentForSEM;
        }

        /// <summary>
        /// Global Nameを含むの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Con_UO_IsWithGlobalName")]
        public bool Con_UO_IsWithGlobalName { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeCon_UO_IsWithGlobalName()
        {
            // Default true. Only false is written.
            return !this.Con_UO_IsWithGlobalName;
        }

        /// <summary>
        /// 連絡先帳簿に従って並び替えるの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Con_UO_IsSortByDefaultPresence")]
        public bool Con_UO_IsSortByDefaultPresence { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeCon_UO_IsSortByDefaultPresence()
        {
            // Default true. False alone is written.
            return !this.Con_UO_IsSortByDefaultPresence;
        }

        /// <summary>
        /// Company Teamの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Con_UO_IsAllGroup")]
        public bool Con_UO_IsAllGroup { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeCon_UO_IsAllGroup()
        {
            // Default true. The method writes only false.
            return !this.Con_UO_IsAllGroup;
        }

        #region 廃止
        /// <summary>
        /// ローカル名とGlobal Nameの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Con_UO_IsLocalAndGlobalName")]
        public bool Con_UO_IsLocalAndGlobalName { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeCon_UO_IsLocalAndGlobalName()
        {
            // Defaults among the three name flags are true here and false for the two below. Each
            // is checked on its own, and nothing in this class keeps them mutually exclusive.
            return !this.Con_UO_IsLocalAndGlobalName;
        }

        /// <summary>
        /// ローカル名の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Con_UO_IsLocalName")]
        public bool Con_UO_IsLocalName { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeCon_UO_IsLocalName()
        {
            // Default false. Only true is written.
            return this.Con_UO_IsLocalName;
        }

        /// <summary>
        /// Global Nameの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Con_UO_IsGlobalName")]
        public bool Con_UO_IsGlobalName { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeCon_UO_IsGlobalName()
        {
            // Default false. True alone is written.
            return this.Con_UO_IsGlobalName;
        }

        #endregion

        #endregion

        //////////////////////////////////////////////////////////////////////
        // メッセージ
        //////////////////////////////////////////////////////////////////////        
        #region メッセージ

        /// <summary>
        /// 自動応答メッセージを使用するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_AO_IsUseAutomaticResponse")]
        public bool Msg_AO_IsUseAutomaticResponse { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_AO_IsUseAutomaticResponse()
        {
            // Default false. The flag is written only once automatic responses are turned on.
            return this.Msg_AO_IsUseAutomaticResponse;
        }

        /// <summary>
        /// リスト表示していない場合の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_AO_IsNotHaveListResponse")]
        public bool Msg_AO_IsNotHaveListResponse { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_AO_IsNotHaveListResponse()
        {
            // Default true. Negated, so false is written.
            return !this.Msg_AO_IsNotHaveListResponse;
        }

        /// <summary>
        /// Toastクリックで会話窓を開いていない場合の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_AO_IsNotSendToastClickResponse")]
        public bool Msg_AO_IsNotSendToastClickResponse { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_AO_IsNotSendToastClickResponse()
        {
            // Default true. Only false is written.
            return !this.Msg_AO_IsNotSendToastClickResponse;
        }

        /// <summary>
        /// 規定の自動応答メッセージを設定するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_AO_AutomaticResponse")]
        public string Msg_AO_AutomaticResponse { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_AO_AutomaticResponse()
        {
            // Baseline is string.Empty, as set in the constructor. The comparison is by value, so
            // any text is written. A null value is also unequal to the empty string and returns
            // true.
            return this.Msg_AO_AutomaticResponse != string.Empty;
        }

        /// <summary>
        /// 常用定型文をEnterキーで入力の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_CU_IsTalkSubmit")]
        public bool Msg_CU_IsTalkSubmit { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_CU_IsTalkSubmit()
        {
            // Default true. Only false is written. The two string lists below have no paired
            // method, so under this naming pattern they are written even when empty.
            return !this.Msg_CU_IsTalkSubmit;
        }

        /// <summary>
        /// 常用定型文リストの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_CU_CommonUseTalk")]
        public List<string> Msg_CU_CommonUseTalk { get; set; }

        /// <summary>
        /// 拒否メッセージの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_RM_RejectMessage")]
        public List<string> Msg_RM_RejectMessage { get; set; }

        /// <summary>
        /// 最新順で並び替えの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_CO_IsLatestOrder")]
        public bool Msg_CO_IsLatestOrder { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_CO_IsLatestOrder()
        {
            // Default true. The negation writes only false, that is, a non-latest ordering.
            return !this.Msg_CO_IsLatestOrder;
        }

        /// <summary>
        /// 開始値(時)の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_URM_startHour")]
        public string Msg_URM_startHour { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_URM_startHour()
        {
            // Compared with the same resource string the constructor assigned, read again at call
            // time. Any other text, or null, is written.
            return this.Msg_URM_startHour != Properties.Resources.Msg_URM_disableStartHour;
        }

        /// <summary>
        /// 開始値(分)の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_URM_startMin")]
        public string Msg_URM_startMin { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_URM_startMin()
        {
            // Written when it differs from its resource default. Each of the four time parts is
            // checked separately, so a partial change writes only the parts that changed.
            return this.Msg_URM_startMin != Properties.Resources.Msg_URM_disableStartMin;
        }

        /// <summary>
        /// 終了値(時)の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_URM_endHour")]
        public string Msg_URM_endHour { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_URM_endHour()
        {
            // Compared by value with the end-hour resource string. Anything else, null included,
            // returns true.
            return this.Msg_URM_endHour != Properties.Resources.Msg_URM_disableEndHour;
        }

        /// <summary>
        /// 終了値(分)の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_URM_endMin")]
        public string Msg_URM_endMin { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_URM_endMin()
        {
            // Compared by value with the end-minute resource string, the constructor's default. A
            // differing value is written.
            return this.Msg_URM_endMin != Properties.Resources.Msg_URM_disableEndMin;
        }

        /// <summary>
        /// 予約入力を許可するの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_URM_EnableReserveMessage")]
        public bool Msg_URM_EnableReserveMessage { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_URM_EnableReserveMessage()
        {
            // Default true. Only false is written.
            return !this.Msg_URM_EnableReserveMessage;
        }

        /// <summary>
        /// 描画機能の利用を可能にする の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_DS_EnableDrawExcel")]
        public bool Msg_DS_EnableDrawExcel { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_DS_EnableDrawExcel()
        {
            // Default true. Negated, so the value is written only when it is false.
            return !this.Msg_DS_EnableDrawExcel;
        }

        /// <summary>
        /// 共有時の描画機能利用を可能にする の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Msg_DS_EnableDrawExcelForDisplay")]
        public bool Msg_DS_EnableDrawExcelForDisplay { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeMsg_DS_EnableDrawExcelForDisplay()
        {
            // Default false, unlike the flag above. The value is returned directly, so only true
            // is written.
            return this.Msg_DS_EnableDrawExcelForDisplay;
        }
        #endregion

        /// <summary>
        /// No doc comment. The constructor sets false, and the method below returns the value.
        /// </summary>
        [DataMember(Name = "Dev_RO_IsAutoDeregister")]
        public bool Dev_RO_IsAutoDeregister { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeDev_RO_IsAutoDeregister()
        {
            // Returns true when the value is true, so the constructor value is not written.
            return this.Dev_RO_IsAutoDeregister;
        }

        /// <summary>
        /// 次回から表示しないチェック状態の設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "Dev_RO_IsNotAskDeregisterAgain")]
        public bool Dev_RO_IsNotAskDeregisterAgain { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeDev_RO_IsNotAskDeregisterAgain()
        {
            // Returns true when the value is true, so false, the constructor value, is not
            // written.
            return this.Dev_RO_IsNotAskDeregisterAgain;
        }

        /// <summary>
        /// NewFeatureマーク予約メッセージの設定アクセサを取得/設定します。
        /// </summary>
        [DataMember(Name = "New_Fea_UsedReservationMessage")]
        public bool New_Fea_UsedReservationMessage { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeDev_New_Fea_UsedReservationMessage()
        {
            // Constructor sets false. The method returns the flag itself, so it returns true only
            // when the flag is true.
            return this.New_Fea_UsedReservationMessage;
        }

        /// <summary>
        /// WEB会議通知確認画面 次回から表示しないチェック状態 初期値
        /// </summary>
        [DataMember(Name = "Web_Conference_IsConfimChkBoxChecked")]
        public bool Web_Conference_IsConfimChkBoxChecked { get; set; }

        /// <summary>
        /// シリアライズ要否を判定します。
        /// </summary>
        /// <returns>シリアライズ可否</returns>
        public bool ShouldSerializeWeb_Conference_IsConfimChkBoxChecked()
        {
            // Default false. Returned directly, so the checked state is written only when true.
            return this.Web_Conference_IsConfimChkBoxChecked;
        }
    }
}

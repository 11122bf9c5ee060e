/*
 * Runs the staged sign-in sequence for the SquareApiManager singleton, and holds small context
 * objects that carry arguments for logoff, status-message changes and contact deletion. Logon
 * calls the manager's stages in a fixed order: an optional state probe, the file download, an
 * optional token issue, device and profile setup with keys, a configuration lookup, chat list
 * sync, important messages, then channel authentication with unread-message fetch. After each
 * gated stage it checks for cancellation and then the stage result, and either one ends the run.
 * Each stage stores its end time on the manager, and the next stage logs its duration against that
 * time. Logoff disconnects, may deregister the device, cancels the manager's token source and
 * releases stored data.
 */
namespace evlaVo.Messenger.SquareApi
{
    using evlaVo.Messenger.Common;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Helper;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.SquareApi.Util;
    using evlaVo.Messenger.Utility;
    using evlaVo.Messenger.Utility.Encryption;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;
    using Presence2;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Linq;
    using System.Text;
    using System.Threading;

    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        private sealed partial class LogonContext
        {
            /// <summary>
            /// Returns true only when every gated stage passes. Each exit sets CurrentState and
            /// calls OnLogonDone once before returning, so listeners get exactly one completion per
            /// call.
            /// </summary>
            public bool Logon()
            {
                DateTime now = DateTime.Now;
                // Manager.lastLogonTime is also the start point for the whole-run duration logged
                // on success.
                AppLog.Info("[A0020] SPL Start, Time:" + now.Subtract(Manager.lastLogonTime).TotalSeconds.ToString());
                bool flag = true;
                AuthResultCode splResult = AuthResultCode.SUCCESS;
                string splErrResult = null;
                // The init notification is raised before the first cancellation check, so
                // listeners see it even when the run is cancelled at once.
                OnLogonInit(true);
                // The fault code reported on cancellation differs by checkpoint (GLD, then DB,
                // then contact or message), so the code shows how far the run got before it
                // stopped.
                if (Manager.IsLogonCancelled())
                {
                    CurrentState = ConnectionStage.Idle;
                    OnLogonDone(false, AuthResultCode.FAULT_GLD_UNKNOWN, CommonConstant.HIDEN_KEY);
                    return false;
                }
                string strToken = string.Empty;
                // The state probe runs only when IsEnabled is false. A thrown exception is logged
                // and treated like a false result.
                if (!IsEnabled)
                {
                    try
                    {
                        flag = Manager.ProbeState(null, null, out splResult, out splErrResult);
                    }
                    catch (Exception exception)
                    {
                        flag = false;
                        AppLog.Error(exception.ToString());
                    }
                    if (Manager.IsLogonCancelled())
                    {
                        CurrentState = ConnectionStage.Idle;
                        OnLogonDone(false, AuthResultCode.FAULT_GLD_UNKNOWN, CommonConstant.HIDEN_KEY);
                        return false;
                    }
                    if (!flag)
                    {
                        CurrentState = ConnectionStage.Idle;
                        OnLogonDone(false, splResult, splErrResult);
                        return false;
                    }
                }
                try
                {
                    RaiseLogonInProgress(LogonInProgressState.DBLoadingState);
                    // The return value is stored in pendingLogonTask and is not waited on here.
                    pendingLogonTask = Manager.DownloadFileAsync(SettingValue, Password);
                }
                catch (Exception exception2)
                {
                    flag = false;
                    splResult = AuthResultCode.FAULT_DB_CONNECTFAILURE;
                    // Any exception maps to FAULT_DB_CONNECTFAILURE, except a SQLiteException with
                    // code Corrupt or NotADb, which maps to FAULT_DB_UNKNOWN.
                    SQLiteException exception = exception2 as SQLiteException;
                    if (exception != null)
                    {
                        SQLiteErrorCode resultCode = exception.ResultCode;
                        if ((resultCode == SQLiteErrorCode.Corrupt) || (resultCode == SQLiteErrorCode.NotADb))
                        {
                            splResult = AuthResultCode.FAULT_DB_UNKNOWN;
                        }
                    }
                    AppLog.Error(exception2.ToString());
                }
                finally
                {
                    // This is set in finally so that the next stage's duration log has a start
                    // time even when this stage failed.
                    Manager._dbCheckEndTime = DateTime.Now;
                    AppLog.Info("[A0025] Db Check EndTime, duration = " + Manager._dbCheckEndTime.Subtract(Manager.probeEndTime).TotalSeconds.ToString());
                }
                if (Manager.IsLogonCancelled())
                {
                    CurrentState = ConnectionStage.Idle;
                    OnLogonDone(false, AuthResultCode.FAULT_DB_CONNECTFAILURE, CommonConstant.HIDEN_KEY);
                    return false;
                }
                if (!flag)
                {
                    CurrentState = ConnectionStage.Idle;
                    OnLogonDone(false, splResult, splErrResult);
                    return false;
                }
                RaiseLogonInProgress(LogonInProgressState.GetKeyState);
                // The token step runs only when the DB-token flag is set and the login mode is not
                // PIM_NOX_LOGIN; otherwise the run goes straight to device setup.
                if (ApplicationConfigFlag.SquareLoadTokenFromDB && (ApplicationConfigFlag.LoginMode != LoginMode.PIM_NOX_LOGIN))
                {
                    // On success the returned token is cleared at once and the result is forced to
                    // SUCCESS, so later steps do not see it.
                    if (Manager.IssueToken(out splResult, out strToken))
                    {
                        flag = true;
                        splResult = AuthResultCode.SUCCESS;
                        strToken = string.Empty;
                    }
                    else
                    {
                        flag = false;
                        // A NONE result from IssueToken is turned into FAULT_TOKEN_UNKNOWN, so a
                        // failed run never reports NONE as its reason.
                        if (splResult == AuthResultCode.NONE)
                        {
                            splResult = AuthResultCode.FAULT_TOKEN_UNKNOWN;
                        }
                    }
                    if (Manager.IsLogonCancelled())
                    {
                        CurrentState = ConnectionStage.Idle;
                        OnLogonDone(false, AuthResultCode.FAULT_DB_UNKNOWN, CommonConstant.HIDEN_KEY);
                        return false;
                    }
                    if (!flag)
                    {
                        CurrentState = ConnectionStage.Idle;
                        OnLogonDone(false, splResult, splErrResult);
                        return false;
                    }
                }
                // Records whether device list, registration and self profile all succeeded. This
                // decides whether a later failure is reported as a message fault or a contact
                // fault. For example, RegisterDevice returning false leaves it false and gives
                // FAULT_CONTACT_UNKNOWN, while a failure in GetKeys gives FAULT_MSG_UNKNOWN.
                bool canResendMsg = false;
                try
                {
                    // The && chain stops at the first call that returns false, so splResult and
                    // splErrResult hold that call's outputs.
                    if (Manager.GetDeviceListFromServer(out splResult, out splErrResult)
                        && Manager.RegisterDevice(out splResult, out splErrResult)
                        && Manager.GetSelfProfile(out splResult, out splErrResult))
                    {
                        canResendMsg = true;
                        if (Manager.GetKeys(out splResult, out splErrResult))
                        {
                            flag = true;
                        }
                        else
                        {
                            flag = false;
                            if (splResult == AuthResultCode.NONE)
                            {
                                splResult = AuthResultCode.FAULT_MSG_UNKNOWN;
                                // When the code is upgraded from NONE, null error text becomes an
                                // empty string.
                                splErrResult = (splErrResult == null) ? string.Empty : splErrResult;
                            }
                        }
                    }
                    else
                    {
                        flag = false;
                        if (splResult == AuthResultCode.NONE)
                        {
                            splResult = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                            splErrResult = (splErrResult == null) ? string.Empty : splErrResult;
                        }
                    }
                }
                catch (Exception exception3)
                {
                    flag = false;
                    // An exception uses the same message/contact split. Its Message replaces the
                    // error text.
                    if (canResendMsg)
                    {
                        splResult = AuthResultCode.FAULT_MSG_UNKNOWN;
                    }
                    else
                    {
                        splResult = AuthResultCode.FAULT_CONTACT_UNKNOWN;
                    }
                    string[] textArray1 = new string[] { "SAPI.AutoSplashProcess: GetSelfInfo failed, result = ", splResult.ToString(), ", Detailed Result = ", exception3.ToString() };
                    AppLog.Error(string.Concat(textArray1));
                    splErrResult = exception3.Message;
                }
                finally
                {
                    // This is set in finally so the chat-list duration below always has a start
                    // time.
                    Manager._splGetSelfProfileAndKeyEndTime = DateTime.Now;
                    AppLog.Info("[A0027] SPL Get Self Info and Confidential Key End, duration = " + Manager._splGetSelfProfileAndKeyEndTime.Subtract(Manager._dbCheckEndTime).TotalSeconds.ToString());
                }
                if (Manager.IsLogonCancelled())
                {
                    CurrentState = ConnectionStage.Idle;
                    OnLogonDone(false, canResendMsg ? AuthResultCode.FAULT_MSG_UNKNOWN : AuthResultCode.FAULT_CONTACT_UNKNOWN, CommonConstant.HIDEN_KEY);
                    return false;
                }
                if (!flag)
                {
                    CurrentState = ConnectionStage.Idle;
                    OnLogonDone(false, splResult, splErrResult);
                    return false;
                }
                // Reads the stored server build number from the config file into a buffer of 0x800
                // (2048) characters, with an empty default, then decrypts it. If the text does not
                // parse as a long, result stays 0 and 0 is passed to GetConfigurationSetting.
                StringBuilder lpReturnedString = new StringBuilder(0x800);
                KernalUtil.GetPrivateProfileString(CommonConstant.CONFIG_MAIN, CommonConstant.CONFIG_SERVER_BUILD_NO, string.Empty, lpReturnedString, 0x800, SqliteDatabase.SqliteRunner.ConfigPath);
                string s = EntryCrypto.Decrypt(lpReturnedString.ToString(), Key.EvlaVo);
                long result = 0L;
                if (long.TryParse(s, out result))
                {
                    result = long.Parse(s);
                }
                bool flag3 = Manager.GetConfigurationSetting(result);
                // Appends the current keyword values, as a list of strings, to
                // KeywordNotiChangeHistory.
                KeywordNotiChangeHistory.Add(SquareApiManager.Instance.GetKeywordInfos().Select<SettingValueEntry, string>(delegate(SettingValueEntry k)
                {
                    return k.Value;
                }).ToList<string>());
                try
                {
                    RaiseLogonInProgress(LogonInProgressState.ChatroomSyncState);
                    // The chat list sync is the last stage whose start is reported before channel
                    // auth; its failure ends the run.
                    flag = Manager.GetChatInfoList(false, out splResult, out splErrResult);
                }
                catch (Exception exception4)
                {
                    flag = false;
                    splResult = AuthResultCode.FAULT_MSG_UNKNOWN;
                    splErrResult = exception4.Message;
                    AppLog.Error(exception4.ToString());
                }
                finally
                {
                    Manager._splChatInfoListEndTime = DateTime.Now;
                    AppLog.Info("[A0029] SPL ChatInfoList End, duration = " + Manager._splChatInfoListEndTime.Subtract(Manager._splGetSelfProfileAndKeyEndTime).TotalSeconds.ToString());
                }
                if (Manager.IsLogonCancelled())
                {
                    CurrentState = ConnectionStage.Idle;
                    OnLogonDone(false, AuthResultCode.FAULT_MSG_UNKNOWN, CommonConstant.HIDEN_KEY);
                    return false;
                }
                if (!flag)
                {
                    CurrentState = ConnectionStage.Idle;
                    OnLogonDone(false, splResult, splErrResult);
                    return false;
                }
                try
                {
                    // No cancellation check or flag check follows this call. Its result is logged
                    // on exception, and the value tested next comes from ChannelAuthRequest.
                    flag = Manager.GetImportantMessageInfoList(false, out splResult, out splErrResult);
                }
                catch (Exception exception5)
                {
                    flag = false;
                    splResult = AuthResultCode.FAULT_MSG_UNKNOWN;
                    splErrResult = exception5.Message;
                    AppLog.Error(exception5.ToString());
                }
                try
                {
                    RaiseLogonInProgress(LogonInProgressState.TcpChannelAuthState);
                    flag = Manager.ChannelAuthRequest(false, out splResult, out splErrResult);
                    // Important messages are posted and unread messages fetched only after channel
                    // auth succeeds. An exception from either still counts as a failed stage
                    // through the catch below.
                    if (flag)
                    {
                        Manager.PostImportantMessage();
                        Manager.GetAllUnreadMessage(true);
                    }
                }
                catch (Exception exception6)
                {
                    flag = false;
                    splResult = AuthResultCode.FAULT_MSG_UNKNOWN;
                    splErrResult = exception6.Message;
                    AppLog.Error(exception6.ToString());
                }
                finally
                {
                    Manager._splTcpChannelAAuthAndDLMsgEndTime = DateTime.Now;
                    AppLog.Info("[A0031] SPL TCP Channel Auth and DownLoad Msg End, duration = " + Manager._splTcpChannelAAuthAndDLMsgEndTime.Subtract(Manager._splChatInfoListEndTime).TotalSeconds.ToString());
                }
                if (Manager.IsLogonCancelled())
                {
                    CurrentState = ConnectionStage.Idle;
                    OnLogonDone(false, AuthResultCode.FAULT_MSG_UNKNOWN, CommonConstant.HIDEN_KEY);
                    return false;
                }
                if (!flag)
                {
                    CurrentState = ConnectionStage.Idle;
                    OnLogonDone(false, splResult, splErrResult);
                    return false;
                }
                // Success path: the state becomes Connected before OnLogonDone, so listeners see
                // the connected state when notified.
                CurrentState = ConnectionStage.Connected;
                Manager._splCompletedTime = DateTime.Now;
                AppLog.Info("[A0033] SPL completed, Whole duration = " + Manager._splCompletedTime.Subtract(Manager.lastLogonTime).TotalSeconds.ToString());
                // Reports the result and error text from the last stage call, ChannelAuthRequest.
                OnLogonDone(flag, splResult, splErrResult);
                AppLog.Info("[A0034] SPL process finish. (success)");
                return flag;
            }
        }

        /// <summary>
        /// Carries the manager and the deregister choice to Logoff as a parameterless call.
        /// </summary>
        private sealed class LogoffContext
        {
            public SquareApiManager Manager;
            public bool DeregisterOnLogoff;

            public bool Logoff()
            {
                bool flag = true;
                // Exceptions from the init event, disconnect and deregistration are swallowed, so
                // the cleanup below still runs.
                try
                {
                    RaiseLogoffInit(true);
                    ServerConnection.Disconnect(true);
                    // Deregistration is attempted only when the network is not down and the caller
                    // asked for it.
                    if (!ServerConnection.NetworkDown && DeregisterOnLogoff)
                    {
                        Manager.DeregisterDevice(null);
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    if (flag)
                    {
                        if (Manager.CancellationSource != null)
                        {
                            CancellationToken token = Manager.CancellationSource.Token;
                            // Cancel is called only if cancellation has not already been requested
                            // on the current source. A null source is skipped.
                            if (!Manager.CancellationSource.Token.IsCancellationRequested)
                            {
                                Manager.CancellationSource.Cancel();
                            }
                        }
                        // The state becomes Idle and the done event is raised before the push
                        // unsubscribe and the data release, so listeners are told first.
                        CurrentState = ConnectionStage.Idle;
                        RaiseLogoffDone(true);
                        Manager.UnsubscribePushServer();
                        // For an unbound device the message sync store is emptied and the flag
                        // reset, so the next logoff does not clear it again unless it is set anew.
                        if (Manager.IsUnboundedDevice)
                        {
                            MessageSyncStore.ClearAll();
                            Manager.IsUnboundedDevice = false;
                        }
                        DisposeContactsObject();
                        // The SQLite runner is released last, after the contact objects are
                        // disposed.
                        SqliteDatabase.SqliteRunner.Release();
                    }
                    else
                    {
                        CurrentState = ConnectionStage.Connected;
                        RaiseLogoffDone(false);
                    }
                }
                catch (Exception exception)
                {
                    // A failure anywhere in cleanup is logged and makes Logoff return false. Steps
                    // after the failing one are skipped.
                    flag = false;
                    AppLog.Error(exception.ToString());
                }
                return flag;
            }
        }

        /// <summary>
        /// Carries the manager and the status text, so the update can run later as a parameterless
        /// call.
        /// </summary>
        private sealed class StatusMessageContext
        {
            public SquareApiManager Manager;
            public string StatusMessage;

            public void ApplyStatusMessage()
            {
                Manager.ModifyStatusMessage(StatusMessage);
            }
        }

        private sealed class ContactDeletionContext
        {
            public SquareApiManager Manager;
            public List<IContact> Contacts5;

            /// <summary>
            /// Collects the UserID of each contact and asks the manager to delete them in one call.
            /// Only if that call returns false is a removed event with false raised for every
            /// contact in the list.
            /// </summary>
            public void DeleteContacts()
            {
                List<IContact> contactEntityList = Contacts5;
                // Produces one UserID per input contact, in input order, duplicates included. An
                // empty list yields an empty ID list.
                List<long> list = (from x in contactEntityList select new { 
                    contact = x,
                    entity = x as Contact
                } into z
                select z.contact.UserID).ToList<long>();
                bool flag = Manager.DeleteContact(list);
                if (!flag)
                {
                    foreach (IContact contact in Contacts5)
                    {
                        // A contact that is an IContact but not a Contact is passed as null,
                        // because of the as cast.
                        Manager.RaiseContactRemoved(contact as Contact, false);
                    }
                }
            }
        }

        private sealed partial class ContactFilterContext
        {
            /// <summary>
            /// Carries the manager, the contacts and a group key for filtering.
            /// </summary>
            public SquareApiManager Manager;
            public List<IContact> Contacts7;
            public string GroupKey;
            /// <summary>
            /// Static, so this delegate is shared by every ContactFilterContext instance, not set
            /// per object.
            /// </summary>
            private static Func<Contact, bool> IsValidContact;
            private static Func<Contact, long> ContactIdSelector;
        }
    }
}

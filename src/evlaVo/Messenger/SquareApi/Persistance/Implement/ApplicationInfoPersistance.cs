/*
 * Loads application settings from a SQLite table into ApplicationInfoStore and writes each later
 * property change back to that table. Load reads every row as a name/value pair, decrypts the
 * access and refresh tokens, hands the dictionary to the store, and then subscribes to the store's
 * change event. The handler turns each changed property into a one-column parameterized UPDATE and
 * encrypts token values first. Changes are persisted only after Load has run, because only Load
 * attaches the handler.
 */
namespace evlaVo.Messenger.SquareApi.Persistance.Implement
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;

    using System.Data;
    using System.Data.SQLite;

    using evlaVo.Messenger;
    using evlaVo.Messenger.Utility;
    using evlaVo.Messenger.Utility.Log;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Persistance;
    using evlaVo.Messenger.SquareApi.InfoStore;

    using Presence2;

    #endregion

    public static class ApplicationInfoPersistance
    {
        #region Constants
        /// <summary>
        /// Names of the four token fields, used both as row keys when loading and as column names
        /// in UPDATE statements.
        /// </summary>
        internal const string AccessTokenColumn = "AccessTokenValue";
        internal const string RefreshTokenColumn = "RefreshTokenValue";
        internal const string TokenTypeColumn = "TokenType";
        internal const string TokenExpireTimeColumn = "TokenExpireTime";
        #endregion Constants

        #region Methods

        public static void Load()
        {
            // Detaching first stops the store's own loading from firing write-backs and prevents a
            // second subscription when Load is called again.
            ApplicationInfoStore.TableStaticPropertyChanged -= ApplicationInfoStore_TableStaticPropertyChanged;

            // When stored tokens are not to be reused, the four token columns are set to NULL in
            // the table before reading, so no earlier token reaches the store.
            if (!ApplicationConfigFlag.SquareLoadTokenFromDB)
            {
                string setQuery = string.Format("{0}=NULL,{1}=NULL,{2}=NULL,{3}=NULL", AccessTokenColumn, RefreshTokenColumn, TokenTypeColumn, TokenExpireTimeColumn);
                string cmdText = string.Format("UPDATE {0} SET {1}", ApplicationInfoTableInfo.TableName, setQuery);
                SqliteDatabase.SqliteRunner.ExecuteNonQuery(cmdText);
            }

            Dictionary<string, string> dataDic = new Dictionary<string, string>();
            DataTable dtbl = SqliteDatabase.SqliteRunner.GetTable(string.Format("SELECT * FROM {0}", ApplicationInfoTableInfo.TableName));
            foreach (DataRow dr in dtbl.Rows)
            {
                // Each row adds one entry: its name field becomes the dictionary key and its value
                // field the value.
                string key = DelegateHooks.ToText(dr[PersistanceHelper.FIELD_NAME]);
                string value = DelegateHooks.ToText(dr[PersistanceHelper.FIELD_VALUE]);

                if (ApplicationConfigFlag.SquareLoadTokenFromDB)
                {
                    // In KNOX login mode, token rows are skipped entirely, so those keys are
                    // missing from the dictionary rather than empty.
                    if (ApplicationConfigFlag.LoginMode == LoginMode.KNOX
                        && (key == AccessTokenColumn
                            || key == RefreshTokenColumn
                            || key == TokenTypeColumn
                            || key == TokenExpireTimeColumn))
                    {
                        continue;
                    }
                    else if (key == AccessTokenColumn || key == RefreshTokenColumn)
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            // A token is first decrypted with a key built from the login ID, so ID
                            // "abc" gives "LOGINabcUSER". If that returns null, the stored
                            // password is tried as the key.
                            string decValue = EntryCrypto.Decrypt(value, "LOGIN" + SystemInfoStore.LoginID + "USER");
                            if (decValue == null)
                            {
                                decValue = EntryCrypto.Decrypt(value, SystemInfoStore.Password);
                            }
                            // A token that cannot be decrypted is loaded as an empty string
                            // instead of its encrypted text.
                            if (string.IsNullOrEmpty(decValue))
                            {
                                AppLog.Debug("Token Info[EXSB Mode]({0}={1})->((View Only))({0}={2})", key, value, string.Empty);
                                value = string.Empty;
                            }
                            else
                            {
                                AppLog.Debug("Token Info[EXSB Mode]({0}={1})->([])({0}={2})", key, value, string.Empty);
                                value = decValue;
                            }
                        }
                        else
                        {
                            AppLog.Debug("TokenInfo[EXSB Mode]({0}={1})->(DB value is NULL..Skip)", key, value == null ? "NULL" : "EMPTY");
                            value = string.Empty;
                        }
                    }
                    else
                    {
                        AppLog.Debug("TokenInfo[EXSB Mode]({0}={1})->(DB value is NULL..Skip)", key, value);
                    }
                }

                // Dictionary.Add throws on a duplicate key, so two rows with the same name stop
                // the load before the store is filled.
                dataDic.Add(key, value);
            }

            ApplicationInfoStore.Load(dataDic);
            // Resubscribing only after the store is loaded keeps the values set by the load itself
            // from being written back.
            ApplicationInfoStore.TableStaticPropertyChanged += ApplicationInfoStore_TableStaticPropertyChanged;
        }

        private static void ApplicationInfoStore_TableStaticPropertyChanged(object sender, Persistance.ChangedInterface.TableStaticPropertyChangedEventArgs e)
        {
            // A null argument or a property that cannot be resolved is logged and ignored, and the
            // table is left unchanged.
            if (e == null)
            {
                AppLog.Warn("ApplicationInfoStore_TableStaticPropertyChanged Error");
                return;
            }

            PersistanceInfo info = PersistanceHelper.GetPersistanceInfo(null, e.PropertyInfo);
            if (info == null)
            {
                AppLog.Warn("ApplicationInfoStore_TableStaticPropertyChanged TableName={0} PropertyInfo Error", e.TableName);
                if (e.PropertyInfo != null)
                    AppLog.Warn("==> {0}", e.PropertyInfo.Name);
                return;
            }
            // The new value goes in as a named parameter, such as ":TokenType", rather than being
            // written into the SQL text.
            string stmt = "UPDATE" + " " + ApplicationInfoTableInfo.TableName + " " + "SET" + " " + info.ColumnName + "=:" + info.ColumnName + ";";
            string setQuery = stmt;

            if (info.ColumnName == AccessTokenColumn || info.ColumnName == RefreshTokenColumn)
            {
                // A null token is stored as an empty string without encryption. Other tokens are
                // encrypted with the same login-ID key that Load tries first, and info.Value is
                // replaced by the encrypted text.
                if (info.Value == null)
                {
                    AppLog.Info("Token Info DB Update value is NULL está değer => Don't encrypt => DB setQuery value is EMPTY está değer");
                    info.Value = string.Empty;
                }
                else
                {
                    info.Value = EntryCrypto.Encrypt(info.Value, "LOGIN" + SystemInfoStore.LoginID + "USER");
                    AppLog.Debug("Token Info DB Update({0})->((View Only))({0}={1})([])({0}(Encrypted)={2})", info.ColumnName, string.Empty, info.Value);
                }
            }

            try
            {
                // The value passes through the property's serializer before it is bound to the
                // parameter.
                SqliteDatabase.SqliteRunner.ExecuteNonQuery(
                    setQuery,
                    new SQLiteParameter[] { new SQLiteParameter(":" + info.ColumnName, info.Serializer.Serialize(info.Value)) });
            }
            catch (System.Exception ex)
            {
                // Failures are logged and not rethrown, so the store keeps the new value even when
                // the table was not updated.
                AppLog.Error(ex.ToString());
                AppLog.Error("ApplicationInfoStore_TableStaticPropertyChanged and TableName={0} PropertyInfo Error", e.TableName);
                if (e.PropertyInfo != null)
                    AppLog.Error("==> {0}", e.PropertyInfo.Name);
            }
        }
        #endregion Methods
    }
}

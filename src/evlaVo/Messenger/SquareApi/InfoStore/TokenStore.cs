namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using System.Collections.Generic;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.Persistance;
    using evlaVo.Messenger.SquareApi.Persistance.ChangedInterface;
    using evlaVo.Messenger.SquareApi.Persistance.Implement;
    using evlaVo.Messenger.SquareApi.Util;

    /// <summary>
    /// Holds the token reply of the token requests. Each change is announced through
    /// ApplicationInfoStore, which writes it to the application info table.
    /// </summary>
    public class TokenStore : BaseHttpInfoStore<TokenResponseEntry>
    {
        private static string _accessTokenValue = string.Empty;
        private static string _refreshTokenValue = string.Empty;
        private static string _tokenType = string.Empty;
        private static long _tokenExpireTime;
        // The login the held token was issued for, or whose own database it was loaded from.
        private static string _loginID;

        [PersistanceProperty(ApplicationInfoPersistance.AccessTokenColumn)]
        public static string AccessTokenValue
        {
            get { return _accessTokenValue; }
            set { if (_accessTokenValue != value) { _accessTokenValue = value; Changed("AccessTokenValue"); } }
        }

        [PersistanceProperty(ApplicationInfoPersistance.RefreshTokenColumn)]
        public static string RefreshTokenValue
        {
            get { return _refreshTokenValue; }
            set { if (_refreshTokenValue != value) { _refreshTokenValue = value; Changed("RefreshTokenValue"); } }
        }

        [PersistanceProperty(ApplicationInfoPersistance.TokenTypeColumn)]
        public static string TokenType
        {
            get { return _tokenType; }
            set { if (_tokenType != value) { _tokenType = value; Changed("TokenType"); } }
        }

        /// <summary>
        /// Unix milliseconds at which the access token runs out, from the reply's expires_in.
        /// </summary>
        [PersistanceProperty(ApplicationInfoPersistance.TokenExpireTimeColumn)]
        public static long TokenExpireTime
        {
            get { return _tokenExpireTime; }
            set { if (_tokenExpireTime != value) { _tokenExpireTime = value; Changed("TokenExpireTime"); } }
        }

        /// <summary>
        /// Value of the authorization header: the token type, a space and the access token.
        /// </summary>
        internal static string AccessToken
        {
            get { return string.Format("{0} {1}", TokenType, AccessTokenValue); }
        }

        internal static bool NeedIssueToken
        {
            get { return string.IsNullOrEmpty(AccessTokenValue) || _loginID != SystemInfoStore.LoginID; }
        }

        /// <summary>
        /// A refresh reply without a refresh token keeps the one already held.
        /// </summary>
        internal override void Save(TokenResponseEntry resultEntry)
        {
            if (resultEntry == null)
            {
                return;
            }

            AccessTokenValue = resultEntry.AccessToken ?? string.Empty;
            _loginID = SystemInfoStore.LoginID;
            if (!string.IsNullOrEmpty(resultEntry.RefreshToken))
            {
                RefreshTokenValue = resultEntry.RefreshToken;
            }
            TokenType = resultEntry.TokenType ?? string.Empty;
            TokenExpireTime = Timestamp.LongValue + resultEntry.ExpiresIn * 1000;
        }

        internal static void Clear()
        {
            AccessTokenValue = string.Empty;
            RefreshTokenValue = string.Empty;
            TokenType = string.Empty;
            TokenExpireTime = 0;
        }

        /// <summary>
        /// Reads the values stored in the application info table, keyed by column name.
        /// </summary>
        internal static void Load(Dictionary<string, string> infoDictionary)
        {
            string value;
            if (infoDictionary.TryGetValue(ApplicationInfoPersistance.AccessTokenColumn, out value))
            {
                AccessTokenValue = value ?? string.Empty;
                _loginID = SystemInfoStore.LoginID;
            }
            if (infoDictionary.TryGetValue(ApplicationInfoPersistance.RefreshTokenColumn, out value))
            {
                RefreshTokenValue = value ?? string.Empty;
            }
            if (infoDictionary.TryGetValue(ApplicationInfoPersistance.TokenTypeColumn, out value))
            {
                TokenType = value ?? string.Empty;
            }
            long expireTime;
            if (infoDictionary.TryGetValue(ApplicationInfoPersistance.TokenExpireTimeColumn, out value) && long.TryParse(value, out expireTime))
            {
                TokenExpireTime = expireTime;
            }
        }

        private static void Changed(string propertyName)
        {
            ApplicationInfoStore.OnTableStaticPropertyChanged(new TableStaticPropertyChangedEventArgs()
            {
                TableName = TableMapper.GetTable(typeof(TokenStore)),
                PropertyInfo = typeof(TokenStore).GetProperty(propertyName)
            });
        }
    }
}

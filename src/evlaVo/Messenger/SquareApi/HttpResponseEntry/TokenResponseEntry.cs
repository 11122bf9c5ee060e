/*
 * Holds the token response fields, whose names follow OAuth 2.0. There, expires_in gives the
 * access token's lifetime in seconds; it is stored here as Int64.
 */
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using Newtonsoft.Json;

    [DataContract]
    public class TokenResponseEntry : BaseJsonEntry
    {
        [JsonProperty("access_token")]
        [DataMember(Name = "access_token")]
        public String AccessToken;

        [JsonProperty("expires_in")]
        [DataMember(Name = "expires_in")]
        public Int64 ExpiresIn;

        /// <summary>
        /// RefreshToken stays null when the response omits it.
        /// </summary>
        [JsonProperty("refresh_token")]
        [DataMember(Name = "refresh_token")]
        public String RefreshToken;

        [JsonProperty("token_type")]
        [DataMember(Name = "token_type")]
        public String TokenType;
    }
}

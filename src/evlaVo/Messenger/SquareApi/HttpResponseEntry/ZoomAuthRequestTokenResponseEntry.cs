/*
 * Holds the fields of an OAuth 2.0 token response: the access and refresh tokens, the token type,
 * the lifetime and the scope. Expires_in is kept as a string, so callers must parse it before
 * using it as a number.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
  [DataContract]
  public class ZoomAuthRequestTokenResponseEntry : BaseJsonEntry {
    [DataMember(Name = "access_token")]
    public string Access_token = string.Empty;

    [DataMember(Name = "token_type")]
    public string Token_type = string.Empty;

    [DataMember(Name = "refresh_token")]
    public string Refresh_token = string.Empty;

    [DataMember(Name = "expires_in")]
    public string Expires_in = string.Empty;

    [DataMember(Name = "scope")]
    public string Scope = string.Empty;
  }
}

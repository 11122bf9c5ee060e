// Stand-in server for the messenger's servers, written from the library's callers: the account
// requests of the app proxy (sign-up, token revocation, password change and reset) and the
// chatbot list of the contact sync. Keys and paths come from the same StringResources ids as the
// library's request classes.
namespace SquareServer
{
    using System.Linq;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    internal sealed partial class Services
    {
        partial void RegisterAccounts()
        {
            string ap = HttpFront.AppProxy;
            http.Route(ap, S(17089), SignUp);
            http.Route(ap, S(16995), RevokeToken);
            http.Route(ap, S(16723), ChangePassword);
            http.Route(ap, S(16866), FindPassword);
            http.Route(ap, S(17306), Authorized(Chatbots));
        }

        // RegisterRequest2: a new account under the login id (the part before '@', as for --user)
        // with the code as its password, answered with its first token; a login that exists is
        // refused with the code TokenRequestFaultClassifier knows.
        private Reply SignUp(Call call)
        {
            string email = call.B(16799), password = call.B(17116);
            if (!HasClientCredentials(call) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
            {
                return Reply.Error(400, "invalid_request");
            }
            lock (state.Lock)
            {
                string login = email.Split('@')[0];
                if (state.FindUser(login) != null)
                {
                    return Reply.Error(400, "already_verified_user");
                }
                var user = new User { Id = 1001 + state.Users.Count, Email = email, Login = login, Password = password, Name = login };
                state.Users.Add(user);
                return Reply.Json(TokenReply(state.IssueToken(user, call.B(16978))));
            }
        }

        // TokenRequest: revokes the access token named, or with the refresh type every token that
        // shares the refresh token named.
        private Reply RevokeToken(Call call)
        {
            string token = call.B(17022), type = call.B(17033);
            if (!HasClientCredentials(call) || string.IsNullOrEmpty(token))
            {
                return Reply.Error(400, "invalid_request");
            }
            if (type != S(16951) && type != S(17064))
            {
                return Reply.Error(400, "unsupported_token_type");
            }
            lock (state.Lock)
            {
                state.Tokens.RemoveAll(t => type == S(16951) ? t.Refresh == token : t.Access == token);
            }
            return Reply.Json(null);
        }

        // LoginRequest: the stored login id with its current password and the new one.
        private Reply ChangePassword(Call call)
        {
            string current = call.B(16816), next = call.B(16841);
            if (!HasClientCredentials(call) || string.IsNullOrEmpty(next))
            {
                return Reply.Error(400, "invalid_request");
            }
            lock (state.Lock)
            {
                User user = state.FindUser(call.B(16799) ?? string.Empty);
                if (user == null || current != user.Password)
                {
                    return Reply.Error(400, "invalid_grant");
                }
                user.Password = next;
            }
            return Reply.Json(null);
        }

        // LoginCheckRequest: a password reset for a login id (or address); the stand-in only checks
        // that the account exists (a real server would send the reset mail).
        private Reply FindPassword(Call call)
        {
            if (!HasClientCredentials(call))
            {
                return Reply.Error(400, "invalid_client");
            }
            lock (state.Lock)
            {
                return state.FindUser((call.B(16799) ?? string.Empty).Split('@')[0]) == null ? Reply.Error(400, "invalid_grant") : Reply.Json(null);
            }
        }
    
        // ProfileRequest: the chatbots published on the "bot" board (Services.Boards.cs) as
        // {"botId": USER ID, "isTop": true|false}.
        private Reply Chatbots(Call call, User user)
        {
            return Reply.Json(new ChatbotResponseEntry
            {
                ChatbotList = Board("bot").Where(b => b["botId"] != null).Select(b => new ChatbotResponseEntry.ChatbotEntry
                {
                    UserID = (long)b["botId"],
                    IsTop = (bool?)b["isTop"] ?? false
                }).ToList()
            });
        }
    }
}

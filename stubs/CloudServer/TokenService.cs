// Part of the stand-in for the cloud services: the sign-in (token) service under /OAuth/2/31/.
// It knows the clients and users it is given, issues access/refresh token pairs for the password,
// client-credentials, authorization-code and refresh grants, checks them as Bearer tokens for the
// other services, and issues sign-in tokens. Like the SDK expects, a refused grant is a 200 reply
// whose body carries "error" (and "error_detail").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CloudServer
{
    public class TokenService
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, Client> _clients = new Dictionary<string, Client>();
        private readonly Dictionary<string, User> _users = new Dictionary<string, User>();
        private readonly Dictionary<string, Grant> _grants = new Dictionary<string, Grant>();
        private readonly Dictionary<string, Grant> _refreshes = new Dictionary<string, Grant>();
        private readonly Dictionary<string, Code> _codes = new Dictionary<string, Code>();
        private readonly Dictionary<string, SignIn> _signIns = new Dictionary<string, SignIn>();

        public TokenService()
        {
            TokenLifetimeSeconds = 3600;
        }

        /// <summary>
        /// expires_in of the tokens issued from now on; 0 issues tokens that are expired at once.
        /// </summary>
        public int TokenLifetimeSeconds { get; set; }

        public class Client
        {
            public string Id;
            public string Secret;
            public string[] Scopes;
        }

        public class User
        {
            public string ObsaDexId;
            public string Email;
            public string Password;
            public string DisplayName;
        }

        public class Grant
        {
            public string AccessToken;
            public string RefreshToken;
            public string ClientId;
            public User User;
            public string Scope;
            public DateTime Expires;
        }

        public class SignIn
        {
            public string Token;
            public User User;
            public bool DomainRestricted;
            public string Restriction;
            public DateTime Expiration;
        }

        private class Code
        {
            public string ClientId;
            public User User;
            public string RedirectUri;
        }

        /// <param name="scopes">the scopes the client may ask for; none given allows any</param>
        public void AddClient(string clientId, string clientSecret, params string[] scopes)
        {
            lock (_lock) _clients[clientId] = new Client { Id = clientId, Secret = clientSecret, Scopes = scopes };
        }

        /// <returns>the user's obsadex id</returns>
        public string AddUser(string email, string password, string displayName = null)
        {
            var user = new User { ObsaDexId = NewId(), Email = email, Password = password, DisplayName = displayName ?? email };
            lock (_lock) _users[user.ObsaDexId] = user;
            return user.ObsaDexId;
        }

        public User FindUser(string obsaDexId)
        {
            User user;
            lock (_lock) return obsaDexId != null && _users.TryGetValue(obsaDexId, out user) ? user : null;
        }

        public User FindUserByEmail(string email)
        {
            lock (_lock) return _users.Values.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// What the sign-in page gives the client once the user has signed in there: a one-time code
        /// for the authorization-code grant.
        /// </summary>
        public string IssueAuthorizationCode(string clientId, string obsaDexId, string redirectUri)
        {
            var code = NewId();
            lock (_lock) _codes[code] = new Code { ClientId = clientId, User = FindUser(obsaDexId), RedirectUri = redirectUri };
            return code;
        }

        /// <summary>
        /// An issued token pair, as a caller that already holds one would have it.
        /// </summary>
        public Grant IssueTokens(string clientId, string obsaDexId, string scope = null)
        {
            lock (_lock) return Issue(clientId, FindUser(obsaDexId), scope);
        }

        /// <summary>
        /// The grant of a Bearer token that is known and not expired, else null.
        /// </summary>
        public Grant FindGrant(string accessToken)
        {
            Grant grant;
            lock (_lock)
            {
                return accessToken != null && _grants.TryGetValue(accessToken, out grant) && grant.Expires > DateTime.UtcNow ? grant : null;
            }
        }

        public SignIn FindSignInToken(string token)
        {
            SignIn signIn;
            lock (_lock) return _signIns.TryGetValue(token ?? "", out signIn) ? signIn : null;
        }

        public bool Handle(Exchange x)
        {
            if (x.Method != "POST" || x.Segments.Length != 4 || x.Segments[0] != "OAuth" || x.Segments[1] != "2" || x.Segments[2] != "31")
            {
                return false;
            }
            switch (x.Segments[3])
            {
                case "Token":
                    lock (_lock) x.Reply(200, Token(x));
                    return true;
                case "SignInToken":
                    IssueSignInToken(x);
                    return true;
            }
            return false;
        }

        private object Token(Exchange x)
        {
            Client client;
            if (!_clients.TryGetValue(x.Param("client_id") ?? "", out client))
            {
                return new { error = "invalid_client" };
            }
            var secret = x.Param("client_secret");
            if (string.IsNullOrEmpty(secret) && string.IsNullOrEmpty(client.Secret))
            {
                secret = client.Secret; // an empty secret from a client that has none is no secret
            }
            var scope = x.Param("scope");
            if (scope != null && client.Scopes.Length > 0 && scope.Split(' ').Any(s => s != "" && !client.Scopes.Contains(s)))
            {
                return new { error = "invalid_request", error_detail = "invalid_scope" };
            }
            switch (x.Param("grant_type"))
            {
                case "password":
                    if (secret != null && secret != client.Secret) return new { error = "invalid_client" };
                    var user = FindUserByEmail(x.Param("username"));
                    if (user == null || user.Password != x.Param("password"))
                    {
                        return new { error = "invalid_request", error_detail = "invalid_user_credentials" };
                    }
                    return Reply(Issue(client.Id, user, scope));

                case "client_credentials":
                    var obsaDexId = x.Param("obsadex_id");
                    if (obsaDexId == null)
                    {
                        return secret == client.Secret ? Reply(Issue(client.Id, null, scope)) : new { error = "invalid_client" };
                    }
                    if (secret != Hash(client.Secret + obsaDexId)) return new { error = "invalid_client" };
                    var onBehalfOf = FindUser(obsaDexId);
                    return onBehalfOf == null ? (object)new { error = "invalid_grant" } : Reply(Issue(client.Id, onBehalfOf, scope));

                case "authorization_code":
                    if (secret != client.Secret) return new { error = "invalid_client" };
                    Code code;
                    if (!_codes.TryGetValue(x.Param("code") ?? "", out code) || code.ClientId != client.Id || code.RedirectUri != x.Param("redirect_uri"))
                    {
                        return new { error = "invalid_grant" };
                    }
                    _codes.Remove(x.Param("code"));
                    return Reply(Issue(client.Id, code.User, scope));

                case "refresh_token":
                    if (secret != client.Secret) return new { error = "invalid_client" };
                    Grant old;
                    if (!_refreshes.TryGetValue(x.Param("refresh_token") ?? "", out old) || old.ClientId != client.Id)
                    {
                        return new { error = "invalid_grant" };
                    }
                    _refreshes.Remove(old.RefreshToken);
                    _grants.Remove(old.AccessToken);
                    return Reply(Issue(client.Id, old.User, scope ?? old.Scope));
            }
            return new { error = "unsupported_grant_type" };
        }

        private Grant Issue(string clientId, User user, string scope)
        {
            var grant = new Grant
            {
                AccessToken = NewId(),
                RefreshToken = NewId(),
                ClientId = clientId,
                User = user,
                Scope = scope,
                Expires = DateTime.UtcNow.AddSeconds(TokenLifetimeSeconds)
            };
            _grants[grant.AccessToken] = grant;
            _refreshes[grant.RefreshToken] = grant;
            return grant;
        }

        private object Reply(Grant grant)
        {
            return new
            {
                access_token = grant.AccessToken,
                token_type = "bearer",
                expires_in = TokenLifetimeSeconds,
                refresh_token = grant.RefreshToken,
                scope = grant.Scope,
                obsadex_id = grant.User == null ? null : grant.User.ObsaDexId,
                email_address = grant.User == null ? null : grant.User.Email,
                display_name = grant.User == null ? null : grant.User.DisplayName,
                is_activated = "true"
            };
        }

        private void IssueSignInToken(Exchange x)
        {
            var grant = FindGrant(x.BearerToken);
            if (grant == null || grant.User == null)
            {
                x.Error(403, "A signed-in user's access token is needed.");
                return;
            }
            var signIn = new SignIn
            {
                Token = NewId(),
                User = grant.User,
                DomainRestricted = x.Param("domain_restricted_session") == "true",
                Restriction = x.Param("session_authorization_restriction"),
                Expiration = DateTime.UtcNow.AddMinutes(5)
            };
            lock (_lock) _signIns[signIn.Token] = signIn;
            x.Reply(201, new { token = signIn.Token, expiration = signIn.Expiration.ToString("r") });
        }

        /// <summary>
        /// What the SDK sends in place of a secret: the SHA-512 of the UTF-16 text, as "XX-XX-...".
        /// </summary>
        public static string Hash(string text)
        {
            using (var sha = SHA512.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.Unicode.GetBytes(text)));
            }
        }

        internal static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}

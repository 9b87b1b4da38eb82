// Stand-in for the IFTTT relay server and its sign-in service, which cannot be had here. It
// serves, over plain HTTP on this machine, the endpoints the app's
// providers/IftttProvider/utils/IftttClient.cs and TokenCache.cs call:
//   GET    /signin?redirect_uri=URI           sign-in page: asks for an e-mail address
//   GET    /signin?redirect_uri=URI&email=E   signs E in: redirects to URI?code=CODE
//   GET    /signin?redirect_uri=URI&cancel=1  redirects to URI?error=access_denied
//   POST   /token  grant_type=authorization_code&code=CODE   -> tokens (JSON)
//   POST   /token  grant_type=refresh_token&refresh_token=R  -> new access token (JSON)
//   POST   /ids             (Bearer)  -> {"id": "..."}, a new ID of the signed-in account
//   DELETE /ids/{id}        (Bearer)  -> 204, or 404 when the account has no such ID
//   POST   /triggers/{id}   (Bearer)  -> records that the ID's trigger fired
//   GET    /triggers[?id=ID]          -> the recorded triggers (JSON), in the order they fired;
//                                        this is where IFTTT would collect them
// Tokens and IDs live in memory only. Any e-mail is accepted; there is no password.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace IftttRelay
{
    public class FiredTrigger
    {
        [JsonPropertyName("id")] public string Id { get; set; }
        [JsonPropertyName("email")] public string Email { get; set; }
        [JsonPropertyName("fired_at")] public DateTime FiredAt { get; set; }
    }

    public class RelayServer
    {
        public const string DefaultPrefix = "http://127.0.0.1:5780/";

        private class AccessToken
        {
            public string Email;
            public DateTime ExpiresAt;
        }

        private class Code
        {
            public string Email;
            public string RedirectUri;
        }

        private readonly object _lock = new object();
        private readonly Dictionary<string, Code> _codes = new Dictionary<string, Code>();
        private readonly Dictionary<string, AccessToken> _accessTokens = new Dictionary<string, AccessToken>();
        // Refresh token -> e-mail. A refresh token stays valid; a refresh hands the same one back.
        private readonly Dictionary<string, string> _refreshTokens = new Dictionary<string, string>();
        // ID -> e-mail of the account that owns it.
        private readonly Dictionary<string, string> _ids = new Dictionary<string, string>();
        private readonly List<FiredTrigger> _firedTriggers = new List<FiredTrigger>();

        private readonly HttpListener _listener = new HttpListener();
        private readonly TimeSpan _tokenLifetime;

        /// <summary>
        /// Raised with each trigger as it fires, on a pool thread.
        /// </summary>
        public event Action<FiredTrigger> TriggerFired;

        /// <param name="prefix">Address to listen on, ending in a slash.</param>
        /// <param name="tokenLifetime">How long an access token is valid.</param>
        public RelayServer(string prefix, TimeSpan tokenLifetime)
        {
            _listener.Prefixes.Add(prefix);
            _tokenLifetime = tokenLifetime;
        }

        public IReadOnlyList<FiredTrigger> FiredTriggers
        {
            get
            {
                lock (_lock)
                {
                    return _firedTriggers.ToList();
                }
            }
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private async Task AcceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }

                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var segments = request.Url.AbsolutePath.Trim('/').Split('/', StringSplitOptions.RemoveEmptyEntries);
                var method = request.HttpMethod;

                if (method == "GET" && segments.Length == 1 && segments[0] == "signin")
                {
                    SignIn(request, response);
                }
                else if (method == "POST" && segments.Length == 1 && segments[0] == "token")
                {
                    Token(request, response);
                }
                else if (method == "POST" && segments.Length == 1 && segments[0] == "ids")
                {
                    var email = Authorize(request);
                    if (email == null)
                    {
                        WriteJson(response, 401, new { error = "invalid_token" });
                        return;
                    }

                    var id = NewSecret(9);
                    lock (_lock)
                    {
                        _ids[id] = email;
                    }

                    WriteJson(response, 200, new { id });
                }
                else if (method == "DELETE" && segments.Length == 2 && segments[0] == "ids")
                {
                    var email = Authorize(request);
                    if (email == null)
                    {
                        WriteJson(response, 401, new { error = "invalid_token" });
                        return;
                    }

                    var id = Uri.UnescapeDataString(segments[1]);
                    bool removed;
                    lock (_lock)
                    {
                        removed = _ids.TryGetValue(id, out var owner) && owner == email && _ids.Remove(id);
                    }

                    response.StatusCode = removed ? 204 : 404;
                    response.Close();
                }
                else if (method == "POST" && segments.Length == 2 && segments[0] == "triggers")
                {
                    var email = Authorize(request);
                    if (email == null)
                    {
                        WriteJson(response, 401, new { error = "invalid_token" });
                        return;
                    }

                    var id = Uri.UnescapeDataString(segments[1]);
                    FiredTrigger fired = null;
                    lock (_lock)
                    {
                        if (_ids.TryGetValue(id, out var owner) && owner == email)
                        {
                            fired = new FiredTrigger { Id = id, Email = email, FiredAt = DateTime.UtcNow };
                            _firedTriggers.Add(fired);
                        }
                    }

                    if (fired == null)
                    {
                        WriteJson(response, 404, new { error = "unknown_id" });
                        return;
                    }

                    TriggerFired?.Invoke(fired);
                    WriteJson(response, 200, fired);
                }
                else if (method == "GET" && segments.Length == 1 && segments[0] == "triggers")
                {
                    var id = request.QueryString["id"];
                    WriteJson(response, 200, FiredTriggers.Where(t => id == null || t.Id == id).ToList());
                }
                else
                {
                    WriteJson(response, 404, new { error = "not_found" });
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try
                {
                    WriteJson(response, 500, new { error = e.Message });
                }
                catch (Exception)
                {
                    // The response was already under way.
                }
            }
        }

        private void SignIn(HttpListenerRequest request, HttpListenerResponse response)
        {
            var redirectUri = request.QueryString["redirect_uri"];
            if (redirectUri == null)
            {
                WriteJson(response, 400, new { error = "missing redirect_uri" });
                return;
            }

            var separator = redirectUri.Contains('?') ? "&" : "?";

            if (request.QueryString["cancel"] != null)
            {
                response.Redirect(redirectUri + separator + "error=access_denied");
                response.Close();
                return;
            }

            var email = request.QueryString["email"];
            if (string.IsNullOrWhiteSpace(email))
            {
                var page = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Sign in</title></head><body>"
                           + "<h1>Sign in to the IFTTT relay (stand-in)</h1>"
                           + "<form method=\"get\" action=\"/signin\">"
                           + $"<input type=\"hidden\" name=\"redirect_uri\" value=\"{WebUtility.HtmlEncode(redirectUri)}\">"
                           + "<label>E-mail <input type=\"email\" name=\"email\" required autofocus></label> "
                           + "<button type=\"submit\">Sign in</button> "
                           + "<button type=\"submit\" name=\"cancel\" value=\"1\" formnovalidate>Cancel</button>"
                           + "</form></body></html>";
                Write(response, 200, "text/html; charset=utf-8", page);
                return;
            }

            var code = NewSecret(24);
            lock (_lock)
            {
                _codes[code] = new Code { Email = email.Trim(), RedirectUri = redirectUri };
            }

            response.Redirect(redirectUri + separator + "code=" + Uri.EscapeDataString(code));
            response.Close();
        }

        private void Token(HttpListenerRequest request, HttpListenerResponse response)
        {
            string body;
            using (var reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var form = ParseForm(body);
            form.TryGetValue("grant_type", out var grantType);

            string email = null;
            string refreshToken = null;
            string accessToken = null;
            lock (_lock)
            {
                if (grantType == "authorization_code" && form.TryGetValue("code", out var code)
                                                      && _codes.TryGetValue(code, out var issued))
                {
                    // A code is good for one exchange, and only for the address it was sent to.
                    _codes.Remove(code);
                    if (!form.TryGetValue("redirect_uri", out var redirectUri) || redirectUri == issued.RedirectUri)
                    {
                        email = issued.Email;
                        refreshToken = NewSecret(32);
                        _refreshTokens[refreshToken] = email;
                    }
                }
                else if (grantType == "refresh_token" && form.TryGetValue("refresh_token", out var presented)
                                                      && _refreshTokens.TryGetValue(presented, out var owner))
                {
                    email = owner;
                    refreshToken = presented;
                }

                if (email != null)
                {
                    accessToken = NewSecret(32);
                    _accessTokens[accessToken] = new AccessToken { Email = email, ExpiresAt = DateTime.UtcNow + _tokenLifetime };
                }
            }

            if (accessToken == null)
            {
                WriteJson(response, 400, new { error = "invalid_grant" });
                return;
            }

            WriteJson(response, 200, new Dictionary<string, object>
            {
                { "access_token", accessToken },
                { "refresh_token", refreshToken },
                { "expires_in", (int) _tokenLifetime.TotalSeconds },
                { "email", email }
            });
        }

        /// <summary>
        /// The e-mail of the account whose valid access token the request carries, or null.
        /// </summary>
        private string Authorize(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Bearer "))
            {
                return null;
            }

            var token = header.Substring("Bearer ".Length).Trim();
            lock (_lock)
            {
                if (_accessTokens.TryGetValue(token, out var accessToken) && accessToken.ExpiresAt > DateTime.UtcNow)
                {
                    return accessToken.Email;
                }
            }

            return null;
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=', 2);
                var key = WebUtility.UrlDecode(parts[0]);
                form[key] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
            }

            return form;
        }

        private static string NewSecret(int bytes)
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
        }

        private static void WriteJson(HttpListenerResponse response, int status, object value)
        {
            Write(response, status, "application/json", JsonSerializer.Serialize(value));
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}

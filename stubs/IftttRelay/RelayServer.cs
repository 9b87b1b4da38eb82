// Stand-in for the IFTTT relay server and its sign-in service, which cannot be had here. It
// serves, over plain HTTP on this machine, what the app's
// providers/IftttProvider/utils/IftttClient.cs and TokenCache.cs call:
//   GET    /signin?redirect_uri=URI           sign-in page: asks for an e-mail address
//   GET    /signin?redirect_uri=URI&email=E   signs E in: redirects to URI?code=CODE
//   GET    /signin?redirect_uri=URI&cancel=1  redirects to URI?error=access_denied
//   POST   /token  grant_type=authorization_code&code=CODE   -> tokens (JSON)
//   POST   /token  grant_type=refresh_token&refresh_token=R  -> a new access token (JSON)
//   POST   /ids             (Bearer)  -> {"id": "..."}, a new ID of the signed-in account
//   DELETE /ids/{id}        (Bearer)  -> forgets the account's ID
//   POST   /triggers/{id}   (Bearer)  -> records that the ID's trigger fired
// Tokens and IDs live in memory only. Any e-mail is accepted; there is no password.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace IftttRelay
{
    public class FiredTrigger
    {
        public string Id { get; set; }
        public string Email { get; set; }
    }

    public class RelayServer
    {
        private readonly object _lock = new object();
        // Sign-in code, refresh token or ID -> e-mail of its account.
        private readonly Dictionary<string, string> _codes = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _refreshTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _ids = new Dictionary<string, string>();
        private readonly Dictionary<string, (string Email, DateTime ExpiresAt)> _accessTokens = new Dictionary<string, (string, DateTime)>();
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
                    return _firedTriggers.ToArray();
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
            while (true)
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
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            var route = request.HttpMethod + " " + segments[0];
            var id = segments.Length > 1 ? Uri.UnescapeDataString(segments[1]) : null;
            try
            {
                if (route == "GET signin")
                {
                    SignIn(request, response);
                }
                else if (route == "POST token")
                {
                    Token(request, response);
                }
                else if (Authorize(request) is not { } email)
                {
                    Write(response, 401, null, null);
                }
                else if (route == "POST ids")
                {
                    var newId = Guid.NewGuid().ToString("N");
                    lock (_lock)
                    {
                        _ids[newId] = email;
                    }

                    Write(response, 200, "application/json", JsonSerializer.Serialize(new { id = newId }));
                }
                else if (route == "DELETE ids")
                {
                    bool removed;
                    lock (_lock)
                    {
                        removed = _ids.TryGetValue(id, out var owner) && owner == email && _ids.Remove(id);
                    }

                    Write(response, removed ? 204 : 404, null, null);
                }
                else if (route == "POST triggers")
                {
                    FiredTrigger fired = null;
                    lock (_lock)
                    {
                        if (_ids.TryGetValue(id, out var owner) && owner == email)
                        {
                            fired = new FiredTrigger { Id = id, Email = email };
                            _firedTriggers.Add(fired);
                        }
                    }

                    if (fired != null)
                    {
                        TriggerFired?.Invoke(fired);
                    }

                    Write(response, fired != null ? 204 : 404, null, null);
                }
                else
                {
                    Write(response, 404, null, null);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                response.Abort();
            }
        }

        private void SignIn(HttpListenerRequest request, HttpListenerResponse response)
        {
            var redirectUri = request.QueryString["redirect_uri"];
            var email = request.QueryString["email"];
            if (request.QueryString["cancel"] != null)
            {
                response.Redirect(redirectUri + "?error=access_denied");
            }
            else if (string.IsNullOrWhiteSpace(email))
            {
                Write(response, 200, "text/html; charset=utf-8",
                    "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Sign in</title></head><body>"
                    + "<h1>Sign in to the IFTTT relay (stand-in)</h1>"
                    + "<form method=\"get\" action=\"/signin\">"
                    + $"<input type=\"hidden\" name=\"redirect_uri\" value=\"{WebUtility.HtmlEncode(redirectUri)}\">"
                    + "<label>E-mail <input type=\"email\" name=\"email\" required autofocus></label> "
                    + "<button type=\"submit\">Sign in</button> "
                    + "<button type=\"submit\" name=\"cancel\" value=\"1\" formnovalidate>Cancel</button>"
                    + "</form></body></html>");
                return;
            }
            else
            {
                var code = Guid.NewGuid().ToString("N");
                lock (_lock)
                {
                    _codes[code] = email.Trim();
                }

                response.Redirect(redirectUri + "?code=" + code);
            }

            response.Close();
        }

        private void Token(HttpListenerRequest request, HttpListenerResponse response)
        {
            var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
            var accessToken = Guid.NewGuid().ToString("N");
            string refreshToken;
            string email;
            lock (_lock)
            {
                if (form["grant_type"] == "refresh_token")
                {
                    // A refresh token stays valid; a refresh hands the same one back.
                    refreshToken = form["refresh_token"];
                    _refreshTokens.TryGetValue(refreshToken, out email);
                }
                else
                {
                    // A sign-in code is good for one exchange.
                    refreshToken = Guid.NewGuid().ToString("N");
                    if (_codes.Remove(form["code"], out email))
                    {
                        _refreshTokens[refreshToken] = email;
                    }
                }

                if (email != null)
                {
                    _accessTokens[accessToken] = (email, DateTime.UtcNow + _tokenLifetime);
                }
            }

            if (email == null)
            {
                Write(response, 400, null, null);
                return;
            }

            Write(response, 200, "application/json", JsonSerializer.Serialize(new
            {
                access_token = accessToken,
                refresh_token = refreshToken,
                expires_in = (int) _tokenLifetime.TotalSeconds,
                email
            }));
        }

        /// <summary>
        /// The e-mail of the account whose valid access token the request carries, or null.
        /// </summary>
        private string Authorize(HttpListenerRequest request)
        {
            var token = request.Headers["Authorization"]?.Replace("Bearer ", "");
            lock (_lock)
            {
                return token != null && _accessTokens.TryGetValue(token, out var access) && access.ExpiresAt > DateTime.UtcNow ? access.Email : null;
            }
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            response.StatusCode = status;
            if (text != null)
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                response.ContentType = contentType;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }

            response.Close();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using log4net;
using Newtonsoft.Json;

namespace PelnoNor.WPF.providers.IftttProvider.utils
{
    /// <summary>
    /// Token response of the relay, for both the code exchange and the refresh.
    /// </summary>
    internal class TokenResponseDto
    {
        [JsonProperty("access_token", Required = Required.Always)]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token", Required = Required.Always)]
        public string RefreshToken { get; set; }

        [JsonProperty("expires_in", Required = Required.Always)]
        public int ExpiresIn { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }
    }

    /// <summary>
    /// The tokens as SaveTokens writes them and LoadTokens reads them back.
    /// </summary>
    internal class StoredTokensDto
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("expires_at")]
        public DateTime ExpiresAt { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }
    }

    /// <summary>
    /// Signs in at the relay through the system browser and keeps the access token, the refresh
    /// token and the account's e-mail. The relay sends the browser back to a listener on this
    /// machine with a one-time code, which is exchanged for the tokens.
    /// </summary>
    public class TokenCache
    {
        private static readonly ILog Log = LogManager.GetLogger("IftttTokenCache");

        /// <summary>
        /// How long Login waits for the browser to come back before it gives up.
        /// </summary>
        private static readonly TimeSpan LoginTimeout = TimeSpan.FromMinutes(5);

        /// <summary>
        /// An access token this close to its expiry is refreshed before use.
        /// </summary>
        private static readonly TimeSpan ExpiryMargin = TimeSpan.FromMinutes(1);

        private readonly Uri _baseAddress;

        private string _refreshToken;
        private DateTime _expiresAt;
        private string _email;

        /// <summary>
        /// Opens the relay's sign-in page. The system browser by default; a test can put in its
        /// own, which has to load the page and follow its redirect.
        /// </summary>
        public Action<string> OpenBrowser { get; set; } = url =>
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });

        /// <summary>
        /// The current access token, or null when signed out.
        /// </summary>
        public string AccessToken { get; private set; }

        public TokenCache(Uri baseAddress)
        {
            _baseAddress = baseAddress;
        }

        /// <summary>
        /// Signs in through the browser. False when the browser did not come back with a code in
        /// time or the sign-in was cancelled; an AuthException when the relay refused the code or
        /// could not be reached.
        /// </summary>
        public async Task<bool> Login()
        {
            var redirectUri = $"http://127.0.0.1:{GetFreePort()}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(redirectUri);

            try
            {
                listener.Start();
                OpenBrowser(new Uri(_baseAddress, "signin?redirect_uri=" + Uri.EscapeDataString(redirectUri)).ToString());

                var contextTask = listener.GetContextAsync();
                if (await Task.WhenAny(contextTask, Task.Delay(LoginTimeout)).ConfigureAwait(false) != contextTask)
                {
                    return false;
                }

                var context = await contextTask.ConfigureAwait(false);
                var code = context.Request.QueryString["code"];

                var page = Encoding.UTF8.GetBytes("<html><body>You can close this window and return to NorviNix.</body></html>");
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.ContentLength64 = page.Length;
                await context.Response.OutputStream.WriteAsync(page, 0, page.Length).ConfigureAwait(false);
                context.Response.Close();

                if (code == null)
                {
                    return false;
                }

                var tokens = await RequestTokensAsync(new Dictionary<string, string>
                {
                    { "grant_type", "authorization_code" },
                    { "code", code },
                    { "redirect_uri", redirectUri }
                }).ConfigureAwait(false);

                Store(tokens);
                return true;
            }
            catch (AuthException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Anything else would escape the settings panel's click handler.
                Log.Warn("Sign-in failed", e);
                throw new AuthException("Couldn't sign in: " + e.Message, e);
            }
            finally
            {
                listener.Close();
            }
        }

        /// <summary>
        /// Restores the tokens SaveTokens wrote. Text that cannot be read leaves the cache empty.
        /// </summary>
        public void LoadTokens(string secureToken)
        {
            try
            {
                var json = Encoding.UTF8.GetString(Convert.FromBase64String(secureToken));
                var stored = JsonConvert.DeserializeObject<StoredTokensDto>(json);

                AccessToken = stored.AccessToken;
                _refreshToken = stored.RefreshToken;
                _expiresAt = stored.ExpiresAt;
                _email = stored.Email;
            }
            catch (Exception e)
            {
                Log.Warn("Stored IFTTT tokens could not be read", e);
                ClearToken();
            }
        }

        /// <summary>
        /// The tokens as one string for the action's settings, or null when signed out.
        /// </summary>
        public string SaveTokens()
        {
            if (_refreshToken == null)
            {
                return null;
            }

            var json = JsonConvert.SerializeObject(new StoredTokensDto
            {
                AccessToken = AccessToken,
                RefreshToken = _refreshToken,
                ExpiresAt = _expiresAt,
                Email = _email
            });
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        public string GetEmail()
        {
            return _email;
        }

        /// <summary>
        /// True when the access token is still valid or was refreshed just now; false when signed
        /// out. Blocks while refreshing. An AuthException when the relay refused the refresh token
        /// or could not be reached.
        /// </summary>
        public bool CheckIfValidAndRefreshIfNeeded()
        {
            if (_refreshToken == null)
            {
                return false;
            }

            if (AccessToken != null && DateTime.UtcNow < _expiresAt - ExpiryMargin)
            {
                return true;
            }

            TokenResponseDto tokens;
            try
            {
                // Run on the thread pool so waiting here cannot deadlock a UI thread the
                // continuations would otherwise return to.
                tokens = Task.Run(() => RequestTokensAsync(new Dictionary<string, string>
                {
                    { "grant_type", "refresh_token" },
                    { "refresh_token", _refreshToken }
                })).GetAwaiter().GetResult();
            }
            catch (AuthException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Warn("Token refresh failed", e);
                throw new AuthException("Couldn't reach the IFTTT relay: " + e.Message, e);
            }

            Store(tokens);
            return true;
        }

        public void ClearToken()
        {
            AccessToken = null;
            _refreshToken = null;
            _expiresAt = default;
            _email = null;
        }

        private void Store(TokenResponseDto tokens)
        {
            AccessToken = tokens.AccessToken;
            _refreshToken = tokens.RefreshToken;
            _expiresAt = DateTime.UtcNow.AddSeconds(tokens.ExpiresIn);
            // A refresh response may leave the e-mail out; the one from the sign-in stays then.
            _email = tokens.Email ?? _email;
        }

        /// <summary>
        /// Posts the form to the relay's token endpoint. An AuthException when the relay refuses.
        /// </summary>
        private async Task<TokenResponseDto> RequestTokensAsync(Dictionary<string, string> form)
        {
            using (var httpClient = new HttpClient())
            {
                var response = await httpClient.PostAsync(new Uri(_baseAddress, "token"), new FormUrlEncodedContent(form)).ConfigureAwait(false);
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                if (!response.IsSuccessStatusCode)
                {
                    Log.Warn($"Relay refused the token request: {(int) response.StatusCode} {body}");
                    throw new AuthException("Your IFTTT sign-in is no longer valid, please sign in again");
                }

                return JsonConvert.DeserializeObject<TokenResponseDto>(body);
            }
        }

        /// <summary>
        /// A port nobody listens on now, for the browser to come back to.
        /// </summary>
        private static int GetFreePort()
        {
            var tcpListener = new TcpListener(IPAddress.Loopback, 0);
            tcpListener.Start();
            var port = ((IPEndPoint) tcpListener.LocalEndpoint).Port;
            tcpListener.Stop();
            return port;
        }
    }
}

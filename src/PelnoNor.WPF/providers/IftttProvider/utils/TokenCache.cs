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
    /// The relay's token response (expires_in), kept with its expiry (expires_at) as SaveTokens
    /// writes it.
    /// </summary>
    internal class TokensDto
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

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

        /// <summary>
        /// Null when signed out.
        /// </summary>
        private TokensDto _tokens;

        /// <summary>
        /// Opens the relay's sign-in page. The system browser by default; a test can put in its
        /// own, which has to load the page and follow its redirect.
        /// </summary>
        public Action<string> OpenBrowser { get; set; } = url =>
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });

        /// <summary>
        /// The current access token, or null when signed out.
        /// </summary>
        public string AccessToken => _tokens?.AccessToken;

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

                var page = Encoding.UTF8.GetBytes("You can close this window and return to NorviNix.");
                await context.Response.OutputStream.WriteAsync(page, 0, page.Length).ConfigureAwait(false);
                context.Response.Close();

                if (code == null)
                {
                    return false;
                }

                Store(await RequestTokensAsync(new Dictionary<string, string>
                {
                    { "grant_type", "authorization_code" },
                    { "code", code }
                }).ConfigureAwait(false));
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
                _tokens = JsonConvert.DeserializeObject<TokensDto>(Encoding.UTF8.GetString(Convert.FromBase64String(secureToken)));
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
            return _tokens == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(_tokens)));
        }

        public string GetEmail()
        {
            return _tokens?.Email;
        }

        /// <summary>
        /// True when the access token is still valid or was refreshed just now; false when signed
        /// out. Blocks while refreshing. An AuthException when the relay refused the refresh token
        /// or could not be reached.
        /// </summary>
        public bool CheckIfValidAndRefreshIfNeeded()
        {
            if (_tokens == null)
            {
                return false;
            }

            if (DateTime.UtcNow < _tokens.ExpiresAt - ExpiryMargin)
            {
                return true;
            }

            try
            {
                // Run on the thread pool so waiting here cannot deadlock a UI thread the
                // continuations would otherwise return to.
                Store(Task.Run(() => RequestTokensAsync(new Dictionary<string, string>
                {
                    { "grant_type", "refresh_token" },
                    { "refresh_token", _tokens.RefreshToken }
                })).GetAwaiter().GetResult());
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

            return true;
        }

        public void ClearToken()
        {
            _tokens = null;
        }

        private void Store(TokensDto tokens)
        {
            tokens.ExpiresAt = DateTime.UtcNow.AddSeconds(tokens.ExpiresIn);
            _tokens = tokens;
        }

        /// <summary>
        /// Posts the form to the relay's token endpoint. An AuthException when the relay refuses.
        /// </summary>
        private async Task<TokensDto> RequestTokensAsync(Dictionary<string, string> form)
        {
            using (var httpClient = new HttpClient())
            {
                var response = await httpClient.PostAsync(new Uri(_baseAddress, "token"), new FormUrlEncodedContent(form)).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    Log.Warn($"Relay refused the token request: {(int) response.StatusCode}");
                    throw new AuthException("Your IFTTT sign-in is no longer valid, please sign in again");
                }

                return JsonConvert.DeserializeObject<TokensDto>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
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

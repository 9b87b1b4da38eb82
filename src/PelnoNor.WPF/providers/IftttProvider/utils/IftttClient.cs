using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using log4net;
using Newtonsoft.Json;

namespace PelnoNor.WPF.providers.IftttProvider.utils
{
    /// <summary>
    /// Response of the relay when it creates an ID.
    /// </summary>
    internal class IdDto
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// Talks to the IFTTT relay: the token cache signs in and keeps the tokens, the other calls
    /// create and delete the ID an applet listens to and fire the trigger of that ID. Touches no
    /// WPF type. Each call builds its own HttpClient and disposes it when the call ends.
    /// </summary>
    public class IftttClient
    {
        private static readonly ILog Log = LogManager.GetLogger("IftttClient");

        /// <summary>
        /// Environment variable holding the relay's base address; http://127.0.0.1:5780/ when it
        /// is not set.
        /// </summary>
        public const string RelayAddressVariable = "NORVINIX_IFTTT_RELAY";

        private readonly Uri _baseAddress;

        public TokenCache TokenCache { get; }

        /// <summary>
        /// The owner is the settings panel that creates the client. The client needs nothing from
        /// it; the parameter is typed object so that this class loads no WPF type.
        /// </summary>
        public IftttClient(object owner)
        {
            var address = Environment.GetEnvironmentVariable(RelayAddressVariable);
            if (string.IsNullOrWhiteSpace(address))
            {
                address = "http://127.0.0.1:5780/";
            }

            // A base address without a trailing slash would drop its last segment in relative URIs.
            _baseAddress = new Uri(address.EndsWith("/") ? address : address + "/");
            TokenCache = new TokenCache(_baseAddress);
        }

        /// <summary>
        /// Asks the relay for a new ID for the signed-in account. Null when the relay cannot be
        /// reached or refuses.
        /// </summary>
        public async Task<string> GetId()
        {
            var body = await SendAsync(HttpMethod.Post, "ids").ConfigureAwait(false);
            return body == null ? null : JsonConvert.DeserializeObject<IdDto>(body).Id;
        }

        /// <summary>
        /// Asks the relay to forget the ID. A failure is logged and otherwise ignored.
        /// </summary>
        public async Task DeleteId(string id)
        {
            await SendAsync(HttpMethod.Delete, "ids/" + Uri.EscapeDataString(id)).ConfigureAwait(false);
        }

        /// <summary>
        /// Fires the trigger of the ID, which the applets listening to it react to. True when the
        /// relay accepted it.
        /// </summary>
        public async Task<bool> FireTrigger(string id)
        {
            return await SendAsync(HttpMethod.Post, "triggers/" + Uri.EscapeDataString(id)).ConfigureAwait(false) != null;
        }

        /// <summary>
        /// Sends the request with the access token. The response body, or null when the relay
        /// refused or could not be reached.
        /// </summary>
        private async Task<string> SendAsync(HttpMethod method, string path)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var request = new HttpRequestMessage(method, new Uri(_baseAddress, path));
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", TokenCache.AccessToken);

                    var response = await httpClient.SendAsync(request).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode)
                    {
                        return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }

                    Log.Warn($"Relay refused {method} {path}: {(int) response.StatusCode}");
                }
                catch (Exception e)
                {
                    Log.Warn($"Couldn't reach the relay for {method} {path}", e);
                }

                return null;
            }
        }
    }
}

using System;
using System.Net;
using System.Net.Http;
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
        [JsonProperty("id", Required = Required.Always)]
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
        /// Environment variable holding the relay's base address, e.g. "http://127.0.0.1:5780/".
        /// </summary>
        public const string RelayAddressVariable = "NORVINIX_IFTTT_RELAY";

        public const string DefaultRelayAddress = "http://127.0.0.1:5780/";

        /// <summary>
        /// Base address of the relay, read from <see cref="RelayAddressVariable"/> when the client
        /// is created, or <see cref="DefaultRelayAddress"/> when that is not set.
        /// </summary>
        public Uri BaseAddress { get; }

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
                address = DefaultRelayAddress;
            }

            // A base address without a trailing slash would drop its last segment in relative URIs.
            BaseAddress = new Uri(address.EndsWith("/") ? address : address + "/");
            TokenCache = new TokenCache(BaseAddress);
        }

        /// <summary>
        /// Asks the relay for a new ID for the signed-in account. Null when the relay cannot be
        /// reached or refuses.
        /// </summary>
        public async Task<string> GetId()
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(BaseAddress, "ids"),
                        Headers = { { HttpRequestHeader.Authorization.ToString(), "Bearer " + TokenCache.AccessToken } }
                    };

                    var response = await httpClient.SendAsync(request).ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        Log.Warn($"Relay refused a new ID: {(int) response.StatusCode}");
                        return null;
                    }

                    var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return JsonConvert.DeserializeObject<IdDto>(body).Id;
                }
                catch (Exception e)
                {
                    Log.Warn("Couldn't get an ID from the relay", e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Asks the relay to forget the ID. A failure is logged and otherwise ignored.
        /// </summary>
        public async Task DeleteId(string id)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Delete,
                        RequestUri = new Uri(BaseAddress, "ids/" + Uri.EscapeDataString(id)),
                        Headers = { { HttpRequestHeader.Authorization.ToString(), "Bearer " + TokenCache.AccessToken } }
                    };

                    var response = await httpClient.SendAsync(request).ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        Log.Warn($"Relay refused to delete ID {id}: {(int) response.StatusCode}");
                    }
                }
                catch (Exception e)
                {
                    Log.Warn($"Couldn't delete ID {id} on the relay", e);
                }
            }
        }

        /// <summary>
        /// Fires the trigger of the ID, which the applets listening to it react to. True when the
        /// relay accepted it.
        /// </summary>
        public async Task<bool> FireTrigger(string id)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(BaseAddress, "triggers/" + Uri.EscapeDataString(id)),
                        Headers = { { HttpRequestHeader.Authorization.ToString(), "Bearer " + TokenCache.AccessToken } }
                    };

                    var response = await httpClient.SendAsync(request).ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        Log.Warn($"Relay refused the trigger of ID {id}: {(int) response.StatusCode}");
                        return false;
                    }

                    return true;
                }
                catch (Exception e)
                {
                    Log.Warn($"Couldn't fire the trigger of ID {id}", e);
                    return false;
                }
            }
        }
    }
}

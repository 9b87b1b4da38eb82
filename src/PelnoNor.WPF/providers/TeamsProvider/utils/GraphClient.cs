/*
 * Sends the two Microsoft Graph presence calls, which set or clear the signed-in user's preferred
 * presence, using a bearer token the caller supplies. One shared instance is reached through
 * Instance. Each call builds its own HttpClient, posts JSON and catches every exception. The task
 * therefore completes normally whether or not the request got through, and the response status is
 * never read.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

#pragma warning disable IDE1006



namespace PelnoNor.WPF.providers.TeamsProvider.utils
{
    /// <summary>
    /// Request body for setting preferred presence. Every property must be non-null, or Json.NET
    /// throws while serializing, and SetPresence's catch absorbs that.
    /// </summary>
    internal class SetPresenceDto
    {
        [JsonProperty("availability", Required = Required.Always)]
        public string Availability { get; set; }

        [JsonProperty("activity", Required = Required.Always)]
        public string Activity { get; set; }
        
        [JsonProperty("expirationDuration", Required = Required.Always)]
        public string Expiration { get; set; }
    }
    
    public class GraphClient
    {
        private static readonly Lazy<GraphClient> LazyInstance =
            new Lazy<GraphClient>(() => new GraphClient());

        public static GraphClient Instance => LazyInstance.Value;
        
        /// <summary>
        /// The explicit JsonProperty names on the DTO take precedence over this camel-case
        /// resolver.
        /// </summary>
        private readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        private const string GraphApiBaseUrl = "https://graph.microsoft.com/v1.0/";

        public async Task SetPresence(Presence presence, string token)
        {
            // Disposed at the end of each call, so no connection state is shared between calls.
            using (var httpClient = new HttpClient())
            {
                try
                {
                    // The expiration is an ISO 8601 duration: PT8H makes the preferred presence
                    // lapse after eight hours.
                    var postContent = new StringContent(
                        JsonConvert.SerializeObject(new SetPresenceDto
                        {
                            Availability = presence.Availability,
                            Activity = presence.Activity,
                            Expiration = "PT8H"
                        },_serializerSettings),
                        Encoding.UTF8,
                        "application/json"
                    );

                    // The enum name gives the header name "Authorization". An empty token still
                    // produces the value "Bearer ".
                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri($"{GraphApiBaseUrl}me/presence/setUserPreferredPresence"),
                        Headers = { {HttpRequestHeader.Authorization.ToString(), "Bearer " + token}},
                        Content = postContent
                    };
                    
                    await httpClient.SendAsync(request);

                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        public async Task ClearPresence(string token)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    // The clear call carries no payload: an empty string body is sent with a JSON
                    // content type.
                    var postContent = new StringContent(
                        "",
                        Encoding.UTF8,
                        "application/json"
                    );
                    
                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri($"{GraphApiBaseUrl}me/presence/clearUserPreferredPresence"),
                        Headers = { {HttpRequestHeader.Authorization.ToString(), "Bearer " + token}},
                        Content = postContent
                    };
                    
                    await httpClient.SendAsync(request);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
    }
}

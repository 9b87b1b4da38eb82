using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using IftttRelay;
using PelnoNor.WPF.providers.IftttProvider.utils;
using Xunit;

namespace NorviNix.Tests
{
    /// <summary>
    /// The IFTTT provider's client and token cache against the relay stand-in, run in-process.
    /// The client reads the relay's address from the environment when it is created; the tests of
    /// this class run one after another, so each sets it before creating its client.
    /// </summary>
    public sealed class IftttClientTests : IDisposable
    {
        private const string Email = "me@example.com";

        private readonly HttpClient _browser = new HttpClient();
        private readonly RelayServer _relay;
        private readonly string _address;

        public IftttClientTests()
        {
            _address = $"http://127.0.0.1:{FreePort()}/";
            // Shorter than the cache's one-minute margin, so every check refreshes the token.
            _relay = new RelayServer(_address, TimeSpan.FromSeconds(30));
            _relay.Start();
        }

        public void Dispose()
        {
            _relay.Stop();
            _browser.Dispose();
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private IftttClient CreateClient(string address)
        {
            Environment.SetEnvironmentVariable(IftttClient.RelayAddressVariable, address);
            var client = new IftttClient(null);
            // The browser loads the sign-in page with the e-mail filled in (or cancels) and
            // follows the redirect back to the cache's listener.
            client.TokenCache.OpenBrowser = url => _ = _browser.GetAsync(url + "&email=" + Uri.EscapeDataString(Email));
            return client;
        }

        [Fact]
        public async Task SignInThenCreateFireAndDeleteAnId()
        {
            var client = CreateClient(_address.TrimEnd('/'));

            Assert.True(await client.TokenCache.Login());
            Assert.Equal(Email, client.TokenCache.GetEmail());
            Assert.True(client.TokenCache.CheckIfValidAndRefreshIfNeeded());

            var id = await client.GetId();
            Assert.NotNull(id);
            Assert.True(await client.FireTrigger(id));
            var fired = Assert.Single(_relay.FiredTriggers);
            Assert.Equal((id, Email), (fired.Id, fired.Email));

            await client.DeleteId(id);
            Assert.False(await client.FireTrigger(id));
        }

        /// <summary>
        /// The tokens an action stores in its settings sign a new cache in; a due access token is
        /// refreshed before use.
        /// </summary>
        [Fact]
        public async Task StoredTokensSignInAgainAndRefresh()
        {
            var first = CreateClient(_address);
            Assert.True(await first.TokenCache.Login());
            var stored = first.TokenCache.SaveTokens();

            var second = CreateClient(_address);
            second.TokenCache.LoadTokens(stored);
            var oldToken = second.TokenCache.AccessToken;

            Assert.Equal(Email, second.TokenCache.GetEmail());
            Assert.True(second.TokenCache.CheckIfValidAndRefreshIfNeeded());
            Assert.NotEqual(oldToken, second.TokenCache.AccessToken);
            Assert.Equal(Email, second.TokenCache.GetEmail());
            Assert.NotNull(await second.GetId());
        }

        [Fact]
        public async Task CancelledSignInIsNoSignIn()
        {
            var client = CreateClient(_address);
            client.TokenCache.OpenBrowser = url => _ = _browser.GetAsync(url + "&cancel=1");

            Assert.False(await client.TokenCache.Login());
            Assert.Null(client.TokenCache.SaveTokens());
            Assert.False(client.TokenCache.CheckIfValidAndRefreshIfNeeded());
        }

        /// <summary>
        /// A refresh token the relay no longer knows (its memory is gone) asks for a new sign-in;
        /// stored text that cannot be read leaves the cache signed out.
        /// </summary>
        [Fact]
        public async Task RefusedOrUnreadableTokensSignOut()
        {
            var first = CreateClient(_address);
            Assert.True(await first.TokenCache.Login());
            var stored = first.TokenCache.SaveTokens();

            using var restarted = new TempRelay();
            var second = CreateClient(restarted.Address);
            second.TokenCache.LoadTokens(stored);
            Assert.Throws<AuthException>(() => second.TokenCache.CheckIfValidAndRefreshIfNeeded());

            second.TokenCache.LoadTokens("not stored tokens");
            Assert.Null(second.TokenCache.AccessToken);
            Assert.False(second.TokenCache.CheckIfValidAndRefreshIfNeeded());
        }

        /// <summary>
        /// With the relay gone the calls fail quietly: the action reports it did not run.
        /// </summary>
        [Fact]
        public async Task UnreachableRelayFailsQuietly()
        {
            var client = CreateClient($"http://127.0.0.1:{FreePort()}/");

            Assert.Null(await client.GetId());
            Assert.False(await client.FireTrigger("abc"));
            await client.DeleteId("abc");
        }

        private sealed class TempRelay : IDisposable
        {
            private readonly RelayServer _server;

            public string Address { get; } = $"http://127.0.0.1:{FreePort()}/";

            public TempRelay()
            {
                _server = new RelayServer(Address, TimeSpan.FromSeconds(30));
                _server.Start();
            }

            public void Dispose()
            {
                _server.Stop();
            }
        }
    }
}

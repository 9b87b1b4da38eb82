/*
 * Obtains and holds an access token for the Graph presence scopes through MSAL, with a persistent
 * on-disk token cache so an earlier sign-in can be reused silently. AcquireToken tries a silent
 * request for the first cached account and falls back to interactive sign-in, while
 * AcquireTokenSilentOnly never prompts. On success, both store the account and token, arm a
 * one-shot 30-minute timer and raise LoginStatusChanged. Each timer tick runs a silent refresh,
 * which re-arms the timer only if it succeeds. MSAL client errors and missing scopes lead to
 * DiscardTokens, which clears state, stops the timer and removes the cached accounts.
 */
using System;
using System.Windows;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensions.Msal;

namespace PelnoNor.WPF.providers.TeamsProvider.utils
{
    public class TokenProvider
    {
        private const string AppId = "00000000-0000-0000-0000-000000000000";
        private const string TenantId = "organizations";

        private static readonly Lazy<TokenProvider> LazyInstance =
            new Lazy<TokenProvider>(() => new TokenProvider());

        public static TokenProvider Instance => LazyInstance.Value;

        /// <summary>
        /// Folder under the local application data directory that holds the MSAL cache file; the
        /// constructor creates it if it is absent.
        /// </summary>
        private static readonly string ApplicationDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                @"Ralvinix\NorviNix");

        /// <summary>
        /// Both scopes must appear in a token result, compared with case-sensitive string equality,
        /// or the result is rejected and tokens are discarded.
        /// </summary>
        private readonly string[] _requiredScopes = {"user.read", "presence.readwrite"};
        private readonly System.Threading.Timer _refreshTimer;

        private readonly IPublicClientApplication _publicClientApplication;

        public IAccount Account { get; private set; }
        private string _authToken;


        public TokenProvider()
        {
            // The timer starts disarmed: an infinite due time and period mean the callback never
            // runs until StartTimer sets a due time.
            _refreshTimer = new System.Threading.Timer((state) => RefreshTimerTick());
            _refreshTimer.Change(System.Threading.Timeout.InfiniteTimeSpan, System.Threading.Timeout.InfiniteTimeSpan);

            if (!Directory.Exists(ApplicationDataPath))
            {
                Directory.CreateDirectory(ApplicationDataPath);
            }

            // The tenant value limits sign-in to work or school accounts, and the third
            // WithAuthority argument turns on authority validation.
            _publicClientApplication = PublicClientApplicationBuilder
                .Create(AppId)
                .WithRedirectUri("https://login.microsoftonline.com/common/oauth2/nativeclient")
                .WithAuthority(AzureCloudInstance.AzurePublic, TenantId, true)
                .Build();
            
            var storageProperties =
                new StorageCreationPropertiesBuilder("MsalCache", ApplicationDataPath)
                    .Build();
            
            // Blocks on the async helper with .Result, so constructing the singleton waits for
            // cache setup. Registering the cache lets accounts and tokens survive restarts, which
            // is what lets the silent paths find an account.
            var cacheHelper = MsalCacheHelper.CreateAsync(storageProperties).Result;
            cacheHelper.RegisterCache(_publicClientApplication.UserTokenCache);
        }

        public event EventHandler LoginStatusChanged;

        /// <summary>
        /// forcedRefresh defaults to true, so the silent attempt skips any cached access token and
        /// requests a new one.
        /// </summary>
        public async Task AcquireToken(bool forcedRefresh = true)
        {
            AuthenticationResult authResult = null;

            var allAccounts =await _publicClientApplication.GetAccountsAsync();
            var accounts = allAccounts.ToList();
            var hasAccount = accounts.Any();

            try
            {
                // Dispatcher.Invoke with an async lambda returns the lambda's Task, and awaiting
                // it waits for the whole sign-in on the UI thread, where interactive login runs.
                // Exceptions thrown inside the lambda surface here.
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    if (hasAccount)
                    {
                        try
                        {
                            authResult = await _publicClientApplication
                                .AcquireTokenSilent(_requiredScopes, accounts.First())
                                .WithForceRefresh(forcedRefresh)
                                .ExecuteAsync();
                        }
                        catch (MsalUiRequiredException)
                        {
                            // Silent sign-in requires user interaction here, so the same scopes
                            // are requested through the interactive prompt.
                            authResult = await _publicClientApplication.AcquireTokenInteractive(_requiredScopes)
                                .ExecuteAsync();
                        }
                    }
                    else
                    {
                        authResult = await _publicClientApplication.AcquireTokenInteractive(_requiredScopes)
                            .ExecuteAsync();
                    }
                });
            }
            catch (MsalClientException)
            {
                // A client error, such as the user cancelling the interactive prompt, removes all
                // cached accounts instead of leaving partial state.
                await DiscardTokens();
                return;
            }


            if (authResult == null)
            {
                return;
            }

            if (_requiredScopes.Any(scope => !authResult.Scopes.Contains(scope)))
            {
                await DiscardTokens();
                return;
            }

            Account = authResult.Account;
            _authToken = authResult.AccessToken;
            // This starts the 30-minute refresh chain; each successful silent refresh calls it
            // again.
            StartTimer();

            LoginStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Used by the refresh timer. It never shows a prompt, and it returns without raising
        /// LoginStatusChanged when no account is cached.
        /// </summary>
        public async Task AcquireTokenSilentOnly(bool forceRefresh = true)
        {
            AuthenticationResult authResult = null;

            var allAccounts = await _publicClientApplication.GetAccountsAsync();
            var accounts = allAccounts.ToList();
            if (!accounts.Any())
                return;

            try
            {
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    try
                    {
                        authResult = await _publicClientApplication
                            .AcquireTokenSilent(_requiredScopes, accounts.First())
                            .WithForceRefresh(forceRefresh)
                            .ExecuteAsync();
                    }
                    catch (MsalUiRequiredException)
                    {
                        // The session is dropped instead of prompting; authResult stays null, so
                        // the method returns at the null check below.
                        await DiscardTokens();
                    }
                });
            }
            catch (MsalClientException)
            {
                await DiscardTokens();
            }

            if (authResult == null)
            {
                return;
            }

            if (_requiredScopes.Any(scope => !authResult.Scopes.Contains(scope)))
            {
                await DiscardTokens();
                return;
            }

            Account = authResult.Account;
            _authToken = authResult.AccessToken;
            StartTimer();
            
            LoginStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Local state is cleared and the timer stopped before the awaits, so GetAuthorizationToken
        /// returns an empty string at once, even while cached accounts are still being removed.
        /// </summary>
        public async Task DiscardTokens()
        {
            Account = null;
            _authToken = null;
            StopTimer();
            
            var allAccounts = await _publicClientApplication.GetAccountsAsync();
            var accounts = allAccounts.ToList();
            foreach (var account in accounts)
            {
                await _publicClientApplication.RemoveAsync(account);
            }
            
            LoginStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns an empty string rather than null when signed out, so callers send "Bearer " with
        /// no token.
        /// </summary>
        public string GetAuthorizationToken()
        {
            return _authToken??"";
        }

        private void StartTimer()
        {
            // One-shot: the timer is due in 30 minutes with no period, so only a successful
            // refresh re-arms it.
            _refreshTimer.Change(TimeSpan.FromMinutes(30), System.Threading.Timeout.InfiniteTimeSpan);
        }

        private void StopTimer()
        {
            _refreshTimer.Change(System.Threading.Timeout.InfiniteTimeSpan, System.Threading.Timeout.InfiniteTimeSpan);
        }

        private void RefreshTimerTick()
        {
            StopTimer();
            // Runs on a thread-pool thread and hands the UI work to the dispatcher inside
            // AcquireTokenSilentOnly. The returned task is discarded, so its exceptions are not
            // observed here.
            var _ = AcquireTokenSilentOnly();
        }
    }
}

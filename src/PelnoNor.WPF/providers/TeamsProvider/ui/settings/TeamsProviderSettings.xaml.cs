/*
 * Settings panel that shows and changes the Teams sign-in state through the shared TokenProvider
 * instance. On construction it tries a silent token acquisition in the background, and the Login
 * and Logout buttons acquire or discard tokens. Each path sets LoginLoading true while it works,
 * then publishes Error, Email and LoggedIn, and clears LoginLoading last, all through
 * PropertyChanged for the XAML bindings.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using PelnoNor.WPF.providers.TeamsProvider.utils;
using TokenProvider = PelnoNor.WPF.providers.TeamsProvider.utils.TokenProvider;

namespace PelnoNor.WPF.providers.TeamsProvider.ui.settings;

public partial class TeamsProviderSettings : UserControl, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    private bool _loginLoading;

    public bool LoginLoading
    {
        get => _loginLoading;
        set
        {
            _loginLoading = value;
            OnPropertyChanged(nameof(LoginLoading));
        }
    }

    private bool _loggedIn;

    public bool LoggedIn
    {
        get => _loggedIn;
        set
        {
            _loggedIn = value;
            OnPropertyChanged(nameof(LoggedIn));
        }
    }

    private string? _error;

    public string? Error
    {
        get => _error;
        set
        {
            _error = value;
            // HasError is derived here so it never disagrees with Error: setting null clears both,
            // and any message sets it true.
            HasError = _error != null;
            OnPropertyChanged(nameof(Error));
            OnPropertyChanged(nameof(HasError));
        }
    }

    public bool HasError { get; private set; }

    private string? _email;

    public string? Email
    {
        get => _email;
        set
        {
            _email = value;
            OnPropertyChanged(nameof(Email));
        }
    }

    private readonly TokenProvider _tokenProvider = TokenProvider.Instance;

    public TeamsProviderSettings()
    {
        InitializeComponent();
        Task.Run(InitializeLogin);
    }

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private async Task InitializeLogin()
    {
        LoginLoading = true;
        // Starts optimistic; either an exception or a missing account below turns it false.
        var loggedIn = true;

        try
        {
            await _tokenProvider.AcquireTokenSilentOnly(true);
        }
        catch (Exception e)
        {
            Error = e.Message;
            // A failed silent acquisition also discards the tokens, so the panel then shows the
            // logged-out state.
            await _tokenProvider.DiscardTokens();
            loggedIn = false;
        }

        if (_tokenProvider.Account == null)
        {
            loggedIn = false;
        }

        // Email is null whenever no account exists, matching LoggedIn being false.
        Email = _tokenProvider.Account?.Username;
        LoggedIn = loggedIn;

        LoginLoading = false;
    }

    private async void LoginClick(object sender, RoutedEventArgs e)
    {
        LoginLoading = true;
        // Clears the previous attempt's message before retrying, which also resets HasError.
        Error = null;
        var loggedIn = true;

        try
        {
            await _tokenProvider.AcquireToken(true);
        }
        catch (Exception ex)
        {
            Error = ex.Message;
            await _tokenProvider.DiscardTokens();
            loggedIn = false;
        }

        if (_tokenProvider.Account == null)
        {
            loggedIn = false;
        }

        Email = _tokenProvider.Account?.Username;
        LoggedIn = loggedIn;

        LoginLoading = false;
    }

    private async void LogoutClick(object sender, RoutedEventArgs e)
    {
        LoginLoading = true;
        Error = null;

        // Unlike login, logout has no catch, and Email and LoggedIn are reset without consulting
        // the token provider.
        await _tokenProvider.DiscardTokens();
        Email = null;
        LoggedIn = false;

        LoginLoading = false;
    }
}

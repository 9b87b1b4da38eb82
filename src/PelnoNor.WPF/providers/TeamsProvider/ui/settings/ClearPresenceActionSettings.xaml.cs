/*
 * Settings panel for clearing Teams presence, which has no options of its own: Save and Restore do
 * nothing, and nothing is serialized here. It only mirrors whether the shared TokenProvider has an
 * account, subscribing to its login event in the constructor and unsubscribing in Dispose.
 */
using System;
using System.ComponentModel;
using PelnoNor.WPF.providers.TeamsProvider.utils;

namespace PelnoNor.WPF.providers.TeamsProvider.ui.settings
{
    /// <summary>
    ///     Interaction logic for ClearPresenceActionSettings.xaml
    /// </summary>
    public partial class ClearPresenceActionSettings : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Singleton whose event holds this panel until Dispose removes the handler.
        /// </summary>
        private readonly TokenProvider _tokenProvider = TokenProvider.Instance;

        public bool LoggedIn { get; set; }

        public ClearPresenceActionSettings()
        {                        
            // Initial value only. LoggedIn raises no notification itself, so later changes come
            // through the login handler, which raises it.
            LoggedIn = _tokenProvider.Account != null;
            
            _tokenProvider.LoginStatusChanged += TokenProviderOnLoginStatusChanged;
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Empty, so this panel offers the same Save and Restore calls as the change-presence
        /// panel.
        /// </summary>
        public void Save()
        {               
        }

        public void Restore()
        {
        }

        private void TokenProviderOnLoginStatusChanged(object sender, EventArgs e)
        {
            LoggedIn = _tokenProvider.Account != null;
            OnPropertyChanged("LoggedIn");
        }

        /// <summary>
        /// Called when the action is disposed, so the shared TokenProvider no longer holds this
        /// panel.
        /// </summary>
        public void Dispose()
        {
            _tokenProvider.LoginStatusChanged -= TokenProviderOnLoginStatusChanged;
        }
    }
}

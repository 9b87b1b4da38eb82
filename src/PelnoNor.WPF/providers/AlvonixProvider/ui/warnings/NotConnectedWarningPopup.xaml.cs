using System.Windows;
using System.Windows.Controls.Primitives;
using PelnoNor.WPF.providers.AlvonixProvider.localization;

namespace PelnoNor.WPF.providers.AlvonixProvider.ui.warnings {
    public partial class NotConnectedWarningPopup : Popup {
        public NotConnectedWarningPopup() {
            InitializeComponent();
        }

        /// <summary>
        /// Closing only hides the popup; nothing else is reset.
        /// </summary>
        private void OnCloseClick(object sender, RoutedEventArgs e) {
            IsOpen = false;
        }
    }
}

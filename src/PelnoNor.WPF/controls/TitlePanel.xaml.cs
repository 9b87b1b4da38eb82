using System.Collections.Generic;
using System.Windows;
using PelnoNor.Localization;

namespace PelnoNor.WPF.controls
{
    /// <summary>
    /// A page with a title bar: the title, a back button to the previous page and the page
    /// content below. Disposing the panel disposes its content.
    /// </summary>
    public partial class TitlePanel : DisposableUserControl
    {
        /// <summary>
        /// The title; with format arguments, the title is the format filled with their texts.
        /// </summary>
        public LocalizableString Title { get; }

        public DisposableUserControl PanelContent { get; }

        public TitlePanel(LocalizableString title, DisposableUserControl content, bool showBackButton = true, List<LocalizableString> titleFormatArgs = null)
        {
            Title = titleFormatArgs == null ? title : new LocalizableString(title, titleFormatArgs);
            PanelContent = content;
            InitializeComponent();
            BackButton.Visibility = showBackButton ? Visibility.Visible : Visibility.Collapsed;
        }

        public TitlePanel(LocalizableString title, List<LocalizableString> titleFormatArgs, DisposableUserControl content, bool showBackButton = true)
            : this(title, content, showBackButton, titleFormatArgs)
        {
        }

        private void OnBackClick(object sender, RoutedEventArgs e)
        {
            PageManager.Instance.SetPreviousPage();
        }

        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                PanelContent?.Dispose();
            }

            Disposed = true;
        }
    }
}

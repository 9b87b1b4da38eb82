using System.Collections.ObjectModel;
using System.Windows;
using PelnoNor.Devices;
using PelnoNor.WPF.controls;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// The start page: a welcome, a hint while no device is connected, and a way to the help page.
    /// </summary>
    public partial class DefaultPage : DisposableUserControl
    {
        public ObservableCollection<IDevice> ConnectedDevices => DeviceManager.Instance.ConnectedDevices;

        public DefaultPage()
        {
            InitializeComponent();
        }

        private void OnLearnMoreClick(object sender, RoutedEventArgs e)
        {
            PageManager.Instance.SetPage(PageManager.Instance.HelpPageTitlePanel);
        }
    }
}

using System.Windows.Controls;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.ui.icons
{
    /// <summary>
    /// Interaction logic for AlvonixMuteButtonEntireIcon.xaml
    /// </summary>
    public partial class AlvonixMuteButtonEntireIcon : UserControl
    {
        public AlvonixMuteButtonEntireIcon()
        {
            InitializeComponent();
        }
    }
}

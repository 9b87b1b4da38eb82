using PelnoNor.Devices.UI;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.ui.icons
{
    /// <summary>
    /// Interaction logic for AlvonixMuteButtonIcon.xaml
    /// </summary>
    public partial class AlvonixMuteButtonIcon : DeviceIcon
    {
        public AlvonixMuteButtonIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new instance because a WPF element can have only one visual parent.
        /// </summary>
        public override DeviceIcon Copy()
        {
            return new AlvonixMuteButtonIcon();
        }
    }
}

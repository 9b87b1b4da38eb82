using PelnoNor.Devices.UI;

namespace PelnoNor.WPF.devices.NorviNix.ui.icons
{
    /// <summary>
    /// Interaction logic for NorviNixIcon.xaml
    /// </summary>
    public partial class NorviNixIcon : DeviceIcon
    {
        public NorviNixIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new instance because a WPF element can have only one visual parent.
        /// </summary>
        public override DeviceIcon Copy()
        {
            return new NorviNixIcon();
        }
    }
}

/*
 * A WPF provider icon for this provider whose Copy override builds a new icon from its XAML, so no
 * two owners share a control.
 */
using PelnoNor.Providers.UI;

namespace PelnoNor.WPF.providers.AlvonixProvider.ui.icons
{
    /// <summary>
    /// Interaction logic for AlvonixProviderIcon.xaml
    /// </summary>
    public partial class AlvonixProviderIcon : ProviderIcon
    {
        public AlvonixProviderIcon()
        {
            InitializeComponent();
        }

        public override ProviderIcon Copy()
        {
            return new AlvonixProviderIcon();
        }
    }
}

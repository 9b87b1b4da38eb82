using System.Windows.Controls;
using PelnoNor.Providers.UI;

namespace PelnoNor.WPF.providers.SpotifyProvider.ui.icons
{
    /// <summary>
    /// Interaction logic for SpotifyProviderIcon.xaml
    /// </summary>
    public partial class SpotifyProviderIcon
    {
        public SpotifyProviderIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new instance, because a WPF element can have only one parent.
        /// </summary>
        public override ProviderIcon Copy()
        {
            return new SpotifyProviderIcon();
        }
    }
}

using PelnoNor.Providers.UI;

namespace PelnoNor.WPF.providers.YoutubeProvider.ui.icons
{
    /// <summary>
    /// Interaction logic for YoutubeProviderIcon.xaml
    /// </summary>
    public partial class YoutubeProviderIcon : ProviderIcon
    {
        public YoutubeProviderIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a fresh icon, since one WPF element can have only one parent.
        /// </summary>
        public override ProviderIcon Copy()
        {
            return new YoutubeProviderIcon();
        }
    }
}

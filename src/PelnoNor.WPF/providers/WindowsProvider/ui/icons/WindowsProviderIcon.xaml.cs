using PelnoNor.Providers.UI;

namespace PelnoNor.WPF.providers.WindowsProvider.ui.icons
{
    /// <summary>
    /// Interaction logic for WindowsProviderIcon.xaml
    /// </summary>
    public partial class WindowsProviderIcon : ProviderIcon
    {
        public WindowsProviderIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new instance, because a WPF element can have only one parent.
        /// </summary>
        public override ProviderIcon Copy()
        {
            return new WindowsProviderIcon();
        }
    }
}

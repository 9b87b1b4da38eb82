/*
 * Supplies the IFTTT provider's icon, loading its XAML markup when constructed.
 */
using System.Windows.Controls;

using PelnoNor.Providers.UI;

namespace PelnoNor.WPF.providers.IftttProvider.ui.icons
{
    /// <summary>
    /// Interaction logic for IftttProviderIcon.xaml
    /// </summary>
    public partial class IftttProviderIcon : ProviderIcon
    {
        public IftttProviderIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copy returns a new, separate icon instead of this instance.
        /// </summary>
        public override ProviderIcon Copy()
        {
            return new IftttProviderIcon();
        }
    }
}

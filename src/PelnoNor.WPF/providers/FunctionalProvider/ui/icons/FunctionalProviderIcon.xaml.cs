/*
 * Supplies the provider's icon control, and Copy builds a fresh instance instead of handing back
 * this one.
 */
using PelnoNor.Providers.UI;

namespace PelnoNor.WPF.providers.FunctionalProvider.ui.icons
{
	public partial class FunctionalProviderIcon : ProviderIcon
	{
		public FunctionalProviderIcon()
		{
			InitializeComponent();
		}
		
		public override ProviderIcon Copy()
		{
			return new FunctionalProviderIcon();
		}
	}
}

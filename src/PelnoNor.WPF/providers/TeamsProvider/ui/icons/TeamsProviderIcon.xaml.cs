/*
 * Icon control for the Teams provider; Copy builds a new instance instead of returning this one.
 */
using PelnoNor.Providers.UI;

namespace PelnoNor.WPF.providers.TeamsProvider.ui.icons;

public partial class TeamsProviderIcon : ProviderIcon
{
    public TeamsProviderIcon()
    {
        InitializeComponent();
    }

    public override ProviderIcon Copy()
    {
        return new TeamsProviderIcon();
    }
}

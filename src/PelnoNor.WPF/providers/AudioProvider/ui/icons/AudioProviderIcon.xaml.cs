/*
 * A XAML-backed icon for the audio provider; Copy builds a new, separately initialized instance on
 * each call instead of returning this one.
 */
using System.Windows;
using System.Windows.Controls;
using PelnoNor.Providers.UI;

namespace PelnoNor.WPF.providers.AudioProvider.ui.icons;

/// <summary>
///     Interaction logic for AudioProviderIcon.xaml
/// </summary>
public partial class AudioProviderIcon : ProviderIcon
{
    public AudioProviderIcon()
    {
        InitializeComponent();
    }

    public override ProviderIcon Copy()
    {
        return new AudioProviderIcon();
    }
}

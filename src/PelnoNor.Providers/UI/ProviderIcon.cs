using System.Windows.Controls;

namespace PelnoNor.Providers.UI
{
    /// <summary>
    /// The picture of a provider. A WPF element has only one parent, so every place that shows the
    /// icon takes its own Copy.
    /// </summary>
    public abstract class ProviderIcon : UserControl
    {
        public abstract ProviderIcon Copy();
    }
}

/*
 * Pairs a provider with an icon control to show beside it, both fixed at construction and
 * read-only afterwards.
 */
using System.Windows.Controls;
using PelnoNor.Providers;

namespace PelnoNor.WPF.pages
{
    public class ActionProviderWithIcon
    {
        public IProvider Provider { get; }
        public UserControl Icon { get; }

        public ActionProviderWithIcon(IProvider provider, UserControl icon)
        {
            Provider = provider;
            Icon = icon;
        }
    }
}

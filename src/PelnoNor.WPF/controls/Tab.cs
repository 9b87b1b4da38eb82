using System.Windows;
using System.Windows.Controls;
using PelnoNor.Localization;

namespace PelnoNor.WPF.controls
{
    /// <summary>
    /// One sidebar tab: its icons (found by resource key), its name and the panel it opens.
    /// </summary>
    public class Tab
    {
        public Viewbox Icon { get; }
        public Viewbox BoldIcon { get; }
        public LocalizableString Name { get; }
        public TitlePanel Page { get; }

        public Tab(string iconKey, string boldIconKey, LocalizableString name, TitlePanel page)
        {
            Icon = (Viewbox) Application.Current.FindResource(iconKey);
            BoldIcon = (Viewbox) Application.Current.FindResource(boldIconKey);
            Name = name;
            Page = page;
        }
    }
}

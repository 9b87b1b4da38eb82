using System.Windows;

namespace PelnoNor.WPF.properties
{
    /// <summary>
    /// Keys of the shared look (properties/DesignResources.xaml, merged into App.xaml).
    /// </summary>
    public static class DesignResources
    {
        public static ComponentResourceKey LightColorBrushKey { get; } = new ComponentResourceKey(typeof(DesignResources), nameof(LightColorBrushKey));

        public static ComponentResourceKey MediumColorBrushKey { get; } = new ComponentResourceKey(typeof(DesignResources), nameof(MediumColorBrushKey));

        public static ComponentResourceKey ControlTextBrushKey { get; } = new ComponentResourceKey(typeof(DesignResources), nameof(ControlTextBrushKey));

        public static ComponentResourceKey ProviderNameFontSizeKey { get; } = new ComponentResourceKey(typeof(DesignResources), nameof(ProviderNameFontSizeKey));

        public static ComponentResourceKey ScrollViewerStyle { get; } = new ComponentResourceKey(typeof(DesignResources), nameof(ScrollViewerStyle));
    }
}

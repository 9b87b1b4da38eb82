using System.Windows;

namespace PelnoNor.Localization
{
    /// <summary>
    /// Holds the attached ResxName property the pages set on their root element. It only stores
    /// the name; nothing reads it to resolve text.
    /// </summary>
    public static class LocalizationManager
    {
        public static readonly DependencyProperty ResxNameProperty = DependencyProperty.RegisterAttached(
            "ResxName", typeof(string), typeof(LocalizationManager), new PropertyMetadata(null));

        public static string GetResxName(DependencyObject element)
        {
            return (string) element.GetValue(ResxNameProperty);
        }

        public static void SetResxName(DependencyObject element, string value)
        {
            element.SetValue(ResxNameProperty, value);
        }
    }
}

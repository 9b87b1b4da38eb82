// Stand-in for the XAML side of WPFLocalizeExtension (the package is not served here):
// {lex:Loc Assembly:Dictionary:Key} shows the key's text and follows LocalizeDictionary.Instance.Culture.
// It is its own class, in a namespace of its own (so XAML's "Loc" finds no LocExtension beside it),
// so that LocExtension, which LocalizableString builds, loads without WPF.
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Markup")]

namespace WPFLocalizeExtension.Markup
{
    public class Loc : MarkupExtension, IValueConverter
    {
        private readonly LocExtension _locExtension;

        public Loc(string key)
        {
            _locExtension = new LocExtension(key);
        }

        /// <summary>
        /// A one-way binding to the culture whose value is the key's text, read again on every
        /// culture change.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var binding = new Binding(nameof(LocalizeDictionary.Culture))
            {
                Source = LocalizeDictionary.Instance,
                Mode = BindingMode.OneWay,
                Converter = this
            };
            return binding.ProvideValue(serviceProvider);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _locExtension.GetLocalizedValue();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

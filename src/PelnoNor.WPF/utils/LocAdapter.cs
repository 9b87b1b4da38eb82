using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace PelnoNor.Utils
{
    /// <summary>
    /// Binds to the text of a LocalizableString: {utils:LocAdapter Binding=Provider.Name} is a
    /// binding to "Provider.Name.Text", so the shown text follows language changes.
    /// </summary>
    public class LocAdapter : MarkupExtension
    {
        /// <summary>
        /// The path, from the data context, of the LocalizableString.
        /// </summary>
        public string Binding { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding(Binding + ".Text").ProvideValue(serviceProvider);
        }
    }
}

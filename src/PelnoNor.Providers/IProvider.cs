using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;

namespace PelnoNor.Providers
{
    /// <summary>
    /// A source of actions, such as audio or media keys. Raises PropertyChanged("Enabled") when
    /// Enabled changes.
    /// </summary>
    public interface IProvider : INotifyPropertyChanged
    {
        bool CanDisable { get; }

        /// <summary>
        /// Only an enabled provider is offered when adding an action.
        /// </summary>
        bool Enabled { get; set; }

        string UniqueString { get; }

        LocalizableString Name { get; }

        LocalizableString Description { get; }

        LocalizableString ShortDescription { get; }

        IEnumerable<IActionFactory> ActionFactories { get; }

        /// <summary>
        /// The provider's settings view, or null when it has none.
        /// </summary>
        UserControl Settings { get; }

        /// <summary>
        /// Null when the provider has no icon.
        /// </summary>
        ProviderIcon Icon { get; }

        string GetSettings();

        bool LoadSettings(string settings);
    }
}

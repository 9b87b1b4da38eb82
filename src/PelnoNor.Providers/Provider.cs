using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;

namespace PelnoNor.Providers
{
    public abstract class Provider : IProvider
    {
        private bool _enabled;

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract bool CanDisable { get; }

        /// <summary>
        /// Starts false. A provider that cannot be disabled always reads as enabled.
        /// </summary>
        public bool Enabled
        {
            get => _enabled || !CanDisable;
            set
            {
                if (_enabled == value)
                {
                    return;
                }

                _enabled = value;
                OnPropertyChanged(nameof(Enabled));
            }
        }

        public abstract string UniqueString { get; }

        public abstract LocalizableString Name { get; }

        public abstract LocalizableString Description { get; }

        public abstract LocalizableString ShortDescription { get; }

        public abstract IEnumerable<IActionFactory> ActionFactories { get; }

        public abstract UserControl Settings { get; }

        public abstract ProviderIcon Icon { get; }

        public abstract string GetSettings();

        public abstract bool LoadSettings(string settings);

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

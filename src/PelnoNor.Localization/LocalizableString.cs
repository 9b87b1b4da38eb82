using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.Localization
{
    /// <summary>
    /// A text that is either looked up through a LocExtension key, a plain string, or a format
    /// whose "{0}", "{1}" ... are filled with the texts of other LocalizableStrings. Text is worked
    /// out on every read, so it always follows LocalizeDictionary.Instance.Culture; a culture
    /// change raises PropertyChanged("Text"). No WPF type is touched here.
    /// </summary>
    public class LocalizableString : INotifyPropertyChanged
    {
        /// <summary>
        /// Strings whose text depends on the culture, held weakly so the long-lived dictionary
        /// does not keep every string alive.
        /// </summary>
        private static readonly List<WeakReference<LocalizableString>> CultureDependentStrings = new List<WeakReference<LocalizableString>>();

        private readonly LocExtension _locExtension;
        private readonly string _plainText;
        private readonly LocalizableString _format;
        private readonly List<LocalizableString> _formatArgs;

        public event PropertyChangedEventHandler PropertyChanged;

        static LocalizableString()
        {
            LocalizeDictionary.Instance.PropertyChanged += OnLocalizeDictionaryPropertyChanged;
        }

        /// <summary>
        /// Text is the value of the extension's key in the current culture.
        /// </summary>
        public LocalizableString(LocExtension locExtension)
        {
            _locExtension = locExtension;
            RegisterCultureDependent(this);
        }

        /// <summary>
        /// Text is the string itself, in every culture.
        /// </summary>
        public LocalizableString(string text)
        {
            _plainText = text;
        }

        /// <summary>
        /// Text is the format's text with each "{n}" replaced by the text of args[n], for example
        /// "{0} - {1}" with two names.
        /// </summary>
        public LocalizableString(LocalizableString format, List<LocalizableString> args)
        {
            _format = format;
            _formatArgs = args;
            RegisterCultureDependent(this);
        }

        public string Text
        {
            get
            {
                if (_locExtension != null)
                {
                    return _locExtension.GetLocalizedValue();
                }

                if (_format != null)
                {
                    return string.Format(_format.Text, _formatArgs.Select(a => (object) a?.Text).ToArray());
                }

                return _plainText;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static void RegisterCultureDependent(LocalizableString localizableString)
        {
            lock (CultureDependentStrings)
            {
                CultureDependentStrings.Add(new WeakReference<LocalizableString>(localizableString));
            }
        }

        private static void OnLocalizeDictionaryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(LocalizeDictionary.Culture))
            {
                return;
            }

            // Collected strings are dropped here; the live ones are notified outside the lock.
            var alive = new List<LocalizableString>();
            lock (CultureDependentStrings)
            {
                CultureDependentStrings.RemoveAll(r => !r.TryGetTarget(out _));
                foreach (var reference in CultureDependentStrings)
                {
                    if (reference.TryGetTarget(out var target))
                    {
                        alive.Add(target);
                    }
                }
            }

            foreach (var localizableString in alive)
            {
                localizableString.OnPropertyChanged(nameof(Text));
            }
        }
    }
}

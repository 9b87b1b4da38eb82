// Stand-in for WPFLocalizeExtension's LocalizeDictionary (the package is not served here).
// Only the members the app calls: the current Culture, SetCurrentThreadCulture and a
// PropertyChanged event raised when the culture changes.
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary : INotifyPropertyChanged
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        /// <summary>
        /// When true, setting Culture also sets the current thread's culture and UI culture.
        /// </summary>
        public bool SetCurrentThreadCulture { get; set; }

        public CultureInfo Culture
        {
            get => _culture;
            set
            {
                _culture = value ?? CultureInfo.InvariantCulture;
                if (SetCurrentThreadCulture)
                {
                    Thread.CurrentThread.CurrentCulture = _culture;
                    Thread.CurrentThread.CurrentUICulture = _culture;
                }

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Culture)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

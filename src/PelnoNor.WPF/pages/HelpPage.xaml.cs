/*
 * Shows a localized help text given as RTF, along with the executing assembly's version. When the
 * localized string reports a property change, the RTF is parsed again into a new FlowDocument.
 * Bindings are told through PropertyChanged that RtfDocument was replaced.
 */
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using PelnoNor.Localization;
using PelnoNor.WPF.controls;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// Interaction logic for HelpPage.xaml
    /// </summary>
    public partial class HelpPage : DisposableUserControl, INotifyPropertyChanged, IComponentConnector
    {
        public FlowDocument RtfDocument { get; private set; }
        /// <summary>
        /// Read once from the executing assembly's version when the page is created.
        /// </summary>
        public string Version { get; set; } = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Localized RTF source. Its PropertyChanged event triggers a rebuild of the document.
        /// </summary>
        private readonly LocalizableString _helpText = new LocalizableString(new LocExtension("NorviNix:localization.HelpLoc:HelpRichText"));

        public HelpPage()
        {
            _helpText.PropertyChanged += OnRtfChanged;
            // Built before InitializeComponent so RtfDocument already exists when bindings first
            // read it.
            UpdateRtf();

            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnRtfChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateRtf();
        }

        /// <summary>
        /// Encodes the text as UTF-8 bytes, loads them as RTF into an empty FlowDocument through a
        /// TextRange covering its whole content, then swaps in the new document.
        /// </summary>
        private void UpdateRtf()
        {
            var rtfText = _helpText.Text;

            var newFlowDoc = new FlowDocument();
            var documentContent = new TextRange(newFlowDoc.ContentStart, newFlowDoc.ContentEnd);
            var bytes = Encoding.UTF8.GetBytes(rtfText);
            using (var rtfStream = new MemoryStream(bytes))
            {
                //Do not use `documentContent.Text`, because it reformats the string hard
                documentContent.Load(rtfStream, DataFormats.Rtf);
                // A fresh document replaces the old one instead of being edited in place, so the
                // notification below is needed for the binding to pick it up.
                RtfDocument = newFlowDoc;
                OnPropertyChanged(nameof(RtfDocument));
            }
        }


    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using PelnoNor.Localization;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.WindowsProvider.ui.settings
{
    /// <summary>
    /// Interaction logic for KeyPressActionSettings.xaml
    /// </summary>
    public partial class KeyPressActionSettings : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Keys that count as modifiers when a combination is typed in; any other key is the main
        /// key.
        /// </summary>
        private static readonly Key[] RecordedModifierKeys =
        {
            Key.LeftCtrl, Key.RightCtrl, Key.LeftShift, Key.RightShift, Key.LeftAlt, Key.RightAlt, Key.LWin, Key.RWin
        };

        /// <summary>
        /// Saved* values are the committed combination and the others are pending edits; Save
        /// commits them and Restore discards them. All are Win32 virtual-key codes.
        /// </summary>
        public List<int> SavedModifierVirtualKeyCodes { get; private set; } = new List<int>();

        public int? SavedKeyVirtualKeyCode { get; private set; }

        /// <summary>
        /// Replaced, never changed in place, so the saved list can share it after Save.
        /// </summary>
        public List<int> ModifierVirtualKeyCodes { get; private set; } = new List<int>();

        public int? KeyVirtualKeyCode { get; private set; }

        /// <summary>
        /// The pending combination as text, for example "LeftCtrl, C".
        /// </summary>
        public string ShownKeys => GetShownKeys(ModifierVirtualKeyCodes, KeyVirtualKeyCode);

        public List<PredefinedShortcut> PredefinedShortcuts { get; } = new List<PredefinedShortcut>
        {
            Predefined(new[] { Key.LeftCtrl }, Key.C, "Copy"),
            Predefined(new[] { Key.LeftCtrl }, Key.X, "Cut"),
            Predefined(new[] { Key.LeftCtrl }, Key.V, "Paste"),
            Predefined(new[] { Key.LeftCtrl }, Key.Z, "Undo"),
            Predefined(new[] { Key.LeftCtrl }, Key.Y, "Redo"),
            Predefined(new[] { Key.LeftCtrl }, Key.A, "SelectAll"),
            Predefined(new[] { Key.LeftAlt }, Key.Tab, "AltTab"),
            Predefined(new[] { Key.LeftAlt }, Key.F4, "CloseApplication"),
            Predefined(new[] { Key.LWin }, Key.Left, "SnapLeft"),
            Predefined(new[] { Key.LWin }, Key.Right, "SnapRight")
        };

        /// <summary>
        /// Index of the predefined shortcut equal to the pending combination, or -1.
        /// </summary>
        public int SelectedPredefinedIndex { get; private set; } = -1;

        public event PropertyChangedEventHandler PropertyChanged;

        public KeyPressActionSettings()
        {
            InitializeComponent();
        }

        private static PredefinedShortcut Predefined(Key[] modifierKeys, Key key, string name)
        {
            return new PredefinedShortcut(
                modifierKeys.Select(KeyInterop.VirtualKeyFromKey).ToList(),
                KeyInterop.VirtualKeyFromKey(key),
                new LocalizableString(new LocExtension("NorviNix:providers.WindowsProvider.localization.WindowsProviderLoc:KeyPressAction.Predefined." + name)));
        }

        /// <summary>
        /// Key names joined as PredefinedShortcut.ShownKeys joins them: modifiers first, then the
        /// main key if there is one.
        /// </summary>
        public static string GetShownKeys(IEnumerable<int> modifierVirtualKeyCodes, int? keyVirtualKeyCode)
        {
            var keys = modifierVirtualKeyCodes.Select(code => KeyInterop.KeyFromVirtualKey(code).ToString()).ToList();
            if (keyVirtualKeyCode != null)
                keys.Add(KeyInterop.KeyFromVirtualKey((int) keyVirtualKeyCode).ToString());

            return string.Join(", ", keys);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Only committed values are written.
        /// </summary>
        public string SerializeSettings()
        {
            var data = new SerializableKeyPressActionSettings
            {
                ModifierKeys = SavedModifierVirtualKeyCodes,
                Key = SavedKeyVirtualKeyCode
            };
            var serializer = new XmlSerializer(data.GetType());
            using var stringWriter = new Utf8StringWriter();
            using var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { Indent = false, Encoding = Encoding.UTF8 });
            serializer.Serialize(writer, data);
            return stringWriter.ToString();
        }

        public bool DeserializeSettings(string settings)
        {
            var serializer = new XmlSerializer(typeof(SerializableKeyPressActionSettings));
            using var stringReader = new StringReader(settings);
            using var reader = XmlReader.Create(stringReader);
            SerializableKeyPressActionSettings data;

            try
            {
                // Reads to the end first so malformed XML throws into the catch below.
                while (reader.Read())
                {
                }

                using var stringReader2 = new StringReader(settings);
                using var reader2 = XmlReader.Create(stringReader2);

                if (!serializer.CanDeserialize(reader2))
                {
                    return false;
                }

                data = (SerializableKeyPressActionSettings) serializer.Deserialize(reader2);
            }
            catch (Exception)
            {
                // Any failure leaves both the saved and the pending values unchanged.
                return false;
            }

            // The serializer gives an empty list when no ModifierKeys element is stored.
            SavedModifierVirtualKeyCodes = data.ModifierKeys;
            OnPropertyChanged(nameof(SavedModifierVirtualKeyCodes));
            SavedKeyVirtualKeyCode = data.Key;
            OnPropertyChanged(nameof(SavedKeyVirtualKeyCode));
            // A successful load overwrites any pending edits.
            Restore();
            return true;
        }

        public void Save()
        {
            SavedModifierVirtualKeyCodes = ModifierVirtualKeyCodes;
            SavedKeyVirtualKeyCode = KeyVirtualKeyCode;
            OnPropertyChanged(nameof(SavedModifierVirtualKeyCodes));
            OnPropertyChanged(nameof(SavedKeyVirtualKeyCode));
        }

        public void Restore()
        {
            ModifierVirtualKeyCodes = SavedModifierVirtualKeyCodes;
            KeyVirtualKeyCode = SavedKeyVirtualKeyCode;
            OnPendingKeysChanged();
        }

        private void OnPendingKeysChanged()
        {
            SelectedPredefinedIndex = PredefinedShortcuts.FindIndex(shortcut =>
                shortcut.Key == KeyVirtualKeyCode && shortcut.ModifierKeys.SequenceEqual(ModifierVirtualKeyCodes));
            OnPropertyChanged(nameof(ModifierVirtualKeyCodes));
            OnPropertyChanged(nameof(KeyVirtualKeyCode));
            OnPropertyChanged(nameof(ShownKeys));
            OnPropertyChanged(nameof(SelectedPredefinedIndex));
        }

        private void OnPredefinedSelectionChange(object sender, SelectionChangedEventArgs e)
        {
            // An empty AddedItems means the selection was cleared because the combination matches
            // no shortcut; the combination is kept.
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            if (e.AddedItems[0] is not PredefinedShortcut shortcut)
            {
                return;
            }

            ModifierVirtualKeyCodes = new List<int>(shortcut.ModifierKeys);
            KeyVirtualKeyCode = shortcut.Key;
            OnPendingKeysChanged();
        }

        /// <summary>
        /// Records the combination being typed: the modifiers held down and the key just pressed.
        /// A modifier pressed alone gives a combination of modifiers only.
        /// </summary>
        private void OnKeyCombinationKeyDown(object sender, KeyEventArgs e)
        {
            // Keys pressed with Alt arrive as Key.System, with the real key in SystemKey.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            // Handled, so Tab, Alt or Alt+F4 are recorded instead of acting on the window.
            e.Handled = true;

            ModifierVirtualKeyCodes = RecordedModifierKeys.Where(Keyboard.IsKeyDown).Select(KeyInterop.VirtualKeyFromKey).ToList();
            KeyVirtualKeyCode = RecordedModifierKeys.Contains(key) ? null : KeyInterop.VirtualKeyFromKey(key);
            OnPendingKeysChanged();
        }
    }
}

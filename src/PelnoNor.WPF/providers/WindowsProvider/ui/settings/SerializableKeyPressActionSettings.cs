using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Xml.Serialization;
using PelnoNor.Localization;

namespace PelnoNor.WPF.providers.WindowsProvider.ui.settings
{
    /// <summary>
    /// The root name "SettingsObject" is part of the stored XML, so renaming it stops earlier saved
    /// settings from reading back.
    /// </summary>
    [XmlRoot("SettingsObject")]
    public class SerializableKeyPressActionSettings
    {
        /// <summary>
        /// Keys are stored as integers, not Key values.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public List<int> ModifierKeys { get; set; }

        public int? Key { get; set; }
    }

    /// <summary>
    /// A String writer that writes everything as UTF-8
    /// </summary>
    internal class Utf8StringWriter : StringWriter
    {
        /// <summary>
        /// StringWriter reports UTF-16 by default; this makes the XML declaration say UTF-8.
        /// </summary>
        public override Encoding Encoding => Encoding.UTF8;
    }
    
    /// <summary>
    /// Pre-defined shortcuts.
    /// </summary>
    public class PredefinedShortcut
    {
        /// <summary>
        /// Keys that are down at the moment this shortcut is detected
        /// </summary>
        public List<int> ModifierKeys { get; }
        /// <summary>
        /// Key that this shortcut is triggered ONLY for. So if you want to trigger only on
        /// CTRL + ALT + DELETE, then ModifierKeys would be: [Key.LeftCtrl, Key.LeftAlt] and this one is Key.Delete.
        ///
        /// Just a single one is allowed per object, use more instances if you have multiple keys
        /// </summary>
        public int Key { get; }
        /// <summary>
        /// Description of what this does.
        /// </summary>
        public LocalizableString Description { get; }
        /// <summary>
        /// Shown keys for this node. Like, this shortcut represents CTRL + Z, then this one holds that string
        /// </summary>
        public string ShownKeys { get; }
        
        /// <summary>
        /// Default constructor 
        /// </summary>
        /// <param name="modifierKeys">Keys that are down at the moment this shortcut is detected</param>
        /// <param name="key">Key that this shortcut is triggered ONLY for</param>
        /// <param name="description">Description of what this does</param>
        public PredefinedShortcut(List<int> modifierKeys, int key, LocalizableString description)
        {
            // The list is stored by reference, so later changes by the caller show up in
            // ModifierKeys but not in ShownKeys.
            ModifierKeys = modifierKeys;
            Key = key;
            Description = description;
            // The stored ints are Win32 virtual-key codes, converted to WPF Key values only for
            // display.
            var modifiers = modifierKeys.Select(KeyInterop.KeyFromVirtualKey).ToList();
            
            // Convert from key array into string
            var dispKeys = string.Join(", ", modifiers) + (string.Join(", ", modifiers).Length == 0 ? KeyInterop.KeyFromVirtualKey(key).ToString() : ", " + KeyInterop.KeyFromVirtualKey(key));

            // With no modifiers this is just the key name, for example "Z"; with modifiers it is
            // "LeftCtrl, Z".
            ShownKeys = dispKeys;
        }
    }
}

using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.WindowsProvider.ui.settings
{
    /// <summary>
    /// The root name "SettingsObject" is part of the stored XML, as for the other actions.
    /// </summary>
    [XmlRoot("SettingsObject")]
    public class SerializableCommandPromptCommandActionSettings
    {
        [XmlElement(IsNullable = false)]
        public string Command { get; set; } = "";
    }
}

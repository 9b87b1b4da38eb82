/*
 * XML shape for a presence-change action's saved settings, with a SettingsObject root element.
 */
using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.TeamsProvider.ui.settings
{
    [XmlRoot("SettingsObject")]
    public class SerializableChangePresenceActionSettings
    {
        [XmlElement(IsNullable = false)] public string Availability { get; set; }
    }
}

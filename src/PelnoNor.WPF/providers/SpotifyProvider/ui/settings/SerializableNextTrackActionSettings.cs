using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.SpotifyProvider.ui.settings
{
    [XmlRoot("SettingsObject")]
    public class SerializableNextTrackActionSettings
    {
        /// <summary>
        /// The flag is always written, and stored XML uses the root name SettingsObject.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public bool DesktopApp { get; set; }
    }
}

using System.Xml.Serialization;

namespace PelnoNor.WPF.devices.NorviNix.ui.settings
{
    /// <summary>
    /// The serializable settings for the NorviNix device class. The buzzer and vibration types are
    /// kept by the device itself and read back with the sector settings request, so they are not
    /// stored here.
    /// </summary>
    [XmlRoot("SettingsObject")]
    public class SerializableNorviNixSettings
    {
        /// <summary>
        /// The defaults below apply when the XML element is absent.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public int SingleTapTerm { get; set; } = 500;

        [XmlElement(IsNullable = false)]
        public int DoubleTapTerm { get; set; } = 300;
    }
}

/*
 * Holds the mute button settings for XmlSerializer under a root element named SettingsObject.
 * XmlSerializer runs the constructor first, so an element missing from the input keeps its
 * initializer default.
 */
using System.Xml.Serialization;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.ui.settings
{
    /// <summary>
    /// The serializable settings for the mute button device class.
    /// </summary>
    [XmlRoot("SettingsObject")]
    public class SerializableAlvonixMuteButtonSettings
    {
        [XmlElement(IsNullable = false)]
        public int SingleTapTerm { get; set;} = 500;

        [XmlElement(IsNullable = false)]
        public int DoubleTapTerm { get; set;} = 300;
        
        /// <summary>
        /// Colours are kept as hex strings, such as "#FFFFFF" when released and "#00FF00" when
        /// pressed by default.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string ReleasedColor { get; set;} = "#FFFFFF";
        
        [XmlElement(IsNullable = false)]
        public string PressedColor { get; set;} = "#00FF00";
    }
}

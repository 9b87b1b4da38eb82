/*
 * Defines the XML shape of an action's settings under root "SettingsObject", defaulting to affect
 * all devices with an empty device id. Utf8StringWriter reports UTF-8, so an XML declaration
 * written through it names UTF-8 rather than StringWriter's default UTF-16.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.AudioProvider.ui.settings
{
    [XmlRoot("SettingsObject")]
    public class SerializableMuteActionSettings
    {
        [XmlElement(IsNullable = false)] public bool AffectAll { get; set; } = true;
        [XmlElement(IsNullable = false)]
        public string SelectedDeviceId { get; set; } = "";
    }

    class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }
}

using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.AlvonixProvider.ui.settings {
    /// <summary>
    /// The root name is part of the saved format; renaming it stops existing saved settings from
    /// loading.
    /// </summary>
    [XmlRoot("SettingsObject")]
    public class SerializableAlvonixColorActionSettings {
        [XmlElement(IsNullable = false)]
        public string Color { get; set; }
    }
    
    /// <summary>
    /// Reports UTF-8 so serialized XML declares UTF-8 instead of the UTF-16 a plain StringWriter
    /// reports.
    /// </summary>
    internal class Utf8StringWriter : StringWriter {
        public override Encoding Encoding => Encoding.UTF8;
    }
}

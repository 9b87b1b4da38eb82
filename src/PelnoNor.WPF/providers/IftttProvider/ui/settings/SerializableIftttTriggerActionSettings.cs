using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.IftttProvider.ui.settings
{
    /// <summary>
    /// Stored settings of a trigger action, read and written as XML under the root element name
    /// SettingsObject. A null value is left out and reads back as null, which counts as signed
    /// out.
    /// </summary>
    [XmlRoot("SettingsObject")]
    public class SerializableIftttTriggerActionSettings
    {
        /// <summary>
        /// The tokens as TokenCache.SaveTokens wrote them.
        /// </summary>
        [XmlElement(IsNullable = false)] public string SecureToken { get; set; }

        [XmlElement(IsNullable = false)] public string IftttId { get; set; }
    }

    /// <summary>
    /// Reports UTF-8 so serialized XML declares UTF-8 instead of the UTF-16 a plain StringWriter
    /// reports.
    /// </summary>
    internal class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }
}

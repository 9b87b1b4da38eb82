using System.IO;
using System.Text;

namespace PelnoNor.WPF.devices.utils
{
    /// <summary>
    /// Makes the XML declaration report UTF-8 rather than the UTF-16 a plain StringWriter reports.
    /// </summary>
    internal class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }
}

/*
 * StringWriter reporting UTF-8, so consumers reading Encoding, such as XML writers, declare UTF-8.
 */
using System.IO;
using System.Text;

namespace PelnoNor.WPF.providers.TeamsProvider.utils
{
    internal class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding { get { return Encoding.UTF8; } }
    }
}

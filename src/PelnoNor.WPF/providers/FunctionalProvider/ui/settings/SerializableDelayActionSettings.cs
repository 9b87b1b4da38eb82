using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.FunctionalProvider.ui.settings
{
	/// <summary>
	/// The root name "SettingsObject" is part of the stored XML, as for the other actions.
	/// </summary>
	[XmlRoot("SettingsObject")]
	public class SerializableDelayActionSettings
	{
		[XmlElement(IsNullable = false)]
		public int Milliseconds { get; set; } = 100;
	}
}

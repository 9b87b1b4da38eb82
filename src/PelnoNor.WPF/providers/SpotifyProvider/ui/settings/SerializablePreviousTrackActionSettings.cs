using System;
using System.Xml.Serialization;

namespace PelnoNor.WPF.providers.SpotifyProvider.ui.settings {
  /// <summary>
  /// XML record for a saved PreviousTrackAction setting, whose root element is named
  /// SettingsObject.
  /// </summary>
  [XmlRoot("SettingsObject")]
  public class SerializablePreviousTrackActionSettings {
    [XmlElement(IsNullable = false)]
    public Boolean DesktopApp { get; set; }
  }
}

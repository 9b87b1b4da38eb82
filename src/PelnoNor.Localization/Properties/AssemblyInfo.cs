using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:PelnoNor.Localization", "PelnoNor.Localization")]

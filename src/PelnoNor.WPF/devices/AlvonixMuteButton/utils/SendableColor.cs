/*
 * Bundles two strings, DisplayHex and SendHex, with a localizable name. All three are set once in
 * the constructor and have no setters.
 */
using PelnoNor.Localization;

namespace PelnoNor.WPF.devices.AlvonixMuteButton.utils
{
    public class SendableColor
    {
        public string DisplayHex { get; }
        public string SendHex { get; }
        public LocalizableString Name { get; }

        public SendableColor(string displayHex, string sendHex, LocalizableString name)
        {
            DisplayHex = displayHex;
            SendHex = sendHex;
            Name = name;
        }
    }
}

using PelnoNor.Localization;

namespace PelnoNor.WPF.providers.AlvonixProvider.utils {
    /// <summary>
    /// A colour with separate values for on-screen display and for sending to the light.
    /// </summary>
    public class SendableColor {
        public string DisplayHex { get; }

        public string SendHex { get; }

        public LocalizableString Name { get; }

        public SendableColor(string displayHex, string sendHex, LocalizableString name) {
            DisplayHex = displayHex;
            SendHex    = sendHex;
            Name       = name;
        }
    }
}

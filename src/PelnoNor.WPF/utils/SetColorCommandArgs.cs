using System.Windows.Media;

namespace PelnoNor.WPF.utils
{
    /// <summary>
    /// The arguments of every device's "SetColorCommand". Every colour a device is sent passes
    /// here, so this is where the brightness setting scales it.
    /// </summary>
    public class SetColorCommandArgs
    {
        /// <summary>
        /// The colour to send, already scaled by the brightness setting.
        /// </summary>
        public Color Color { get; }

        /// <summary>
        /// The LED to set; 255 sets every LED.
        /// </summary>
        public byte Target { get; }

        public SetColorCommandArgs(Color color, byte target)
        {
            var brightness = ConfigManager.Instance.ConfigModel.GlobalDeviceSettings.Brightness;
            Color = Color.FromRgb(Scale(color.R, brightness), Scale(color.G, brightness), Scale(color.B, brightness));
            Target = target;
        }

        /// <summary>
        /// For example 200 at brightness 50 gives 100.
        /// </summary>
        private static byte Scale(byte value, int brightness)
        {
            return (byte) (value * brightness / 100);
        }
    }
}

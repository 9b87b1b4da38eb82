using System.Runtime.InteropServices;
using PelnoNor.WPF.utils;

namespace PelnoNor.WPF.providers.SpotifyProvider.utils
{
    /// <summary>
    /// Sends synthesized key presses through SendInput.
    /// </summary>
    public static class KeyHandler
    {
        public static void SendKey(int key)
        {
            // A press followed by a release, so the key is not left held down.
            var inputs = new NativeMethods.Input[]
            {
                NativeMethods.BuildKeyboardInput((ushort) key, NativeMethods.KeyboardFlags.None),
                NativeMethods.BuildKeyboardInput((ushort) key, NativeMethods.KeyboardFlags.KeyUp),
            };

            NativeMethods.SendInput(2, inputs, Marshal.SizeOf(typeof(NativeMethods.Input)));
        }

        /// <summary>
        /// The modifier is pressed first and released last so it wraps the key, as with a real
        /// chord.
        /// </summary>
        public static void SendKey(int key, int modifier)
        {
            var inputs = new NativeMethods.Input[]
            {
                NativeMethods.BuildKeyboardInput((ushort)modifier, NativeMethods.KeyboardFlags.None),
                NativeMethods.BuildKeyboardInput((ushort)key, NativeMethods.KeyboardFlags.None),
                NativeMethods.BuildKeyboardInput((ushort)key, NativeMethods.KeyboardFlags.KeyUp),
                NativeMethods.BuildKeyboardInput((ushort)modifier, NativeMethods.KeyboardFlags.KeyUp),
            };

            // The count must match the array length: 4 here, 2 in the single-key overload.
            NativeMethods.SendInput(4, inputs, Marshal.SizeOf(typeof(NativeMethods.Input)));
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace PelnoNor.WPF.utils
{
    /// <summary>
    /// user32's SendInput with the structures it takes, for synthesized key presses.
    /// </summary>
    internal static class NativeMethods
    {
        private const uint InputKeyboard = 1;

        [Flags]
        public enum KeyboardFlags : uint
        {
            None = 0x0000,
            KeyUp = 0x0002
        }

        /// <summary>
        /// cbSize must be Marshal.SizeOf(typeof(Input)); the union holds the mouse structure, the
        /// largest, so the size matches the native INPUT.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint SendInput(uint nInputs, Input[] pInputs, int cbSize);

        [StructLayout(LayoutKind.Sequential)]
        public struct Input
        {
            public uint Type;
            public InputUnion Union;
        }

        [StructLayout(LayoutKind.Explicit)]
        public struct InputUnion
        {
            [FieldOffset(0)] public MouseInput Mouse;
            [FieldOffset(0)] public KeyboardInput Keyboard;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MouseInput
        {
            public int Dx;
            public int Dy;
            public uint MouseData;
            public uint Flags;
            public uint Time;
            public IntPtr ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct KeyboardInput
        {
            public ushort VirtualKey;
            public ushort ScanCode;
            public KeyboardFlags Flags;
            public uint Time;
            public IntPtr ExtraInfo;
        }

        /// <summary>
        /// One key event for a virtual-key code: a press with None, a release with KeyUp.
        /// </summary>
        public static Input BuildKeyboardInput(ushort virtualKey, KeyboardFlags flags)
        {
            return new Input
            {
                Type = InputKeyboard,
                Union = new InputUnion
                {
                    Keyboard = new KeyboardInput
                    {
                        VirtualKey = virtualKey,
                        Flags = flags
                    }
                }
            };
        }
    }
}

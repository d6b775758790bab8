/*
 * Watches the keyboard anywhere on the desktop with a Windows low-level keyboard hook and raises
 * each key press as a Windows Forms KeyEventArgs. SetKeyboardHook installs the hook, KeyboardHookProc
 * turns key-down messages into OnKeyDownEvent and passes every message on, and UnKeyboardHook
 * removes it, through the user32 imports of MouseWin32Api. The modifier keys held are followed
 * from the hooked messages themselves.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace InputDialogs
{
    /// <summary>
    /// KeyboardHook Module
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public class KeyboardHook
    {
        /// <summary>
        /// The Windows id of the low-level keyboard hook and the key messages it receives.
        /// </summary>
        public const int WH_KEYBOARD_LL = 13;
        public const int WM_KEYDOWN = 256;
        public const int WM_KEYUP = 257;
        public const int WM_SYSKEYDOWN = 260;
        public const int WM_SYSKEYUP = 261;

        //键盘钩子要挂载的消息
        public event KeyEventHandler OnKeyDownEvent;
        /// <summary>
        /// Stays 0 until SetKeyboardHook succeeds.
        /// </summary>
        public int hKeyboardHook = 0;

        /// <summary>
        /// Kept in a field so the delegate handed to Windows stays reachable while the hook is
        /// installed.
        /// </summary>
        public MouseWin32Api.DelMouseHookProc KeyboardHookDelegate;

        /// <summary>
        /// The modifier keys held down, from the Shift, Control and Alt messages seen so far.
        /// </summary>
        private Keys modifiers = Keys.None;

        public void SetKeyboardHook()
        {
            KeyboardHookDelegate = new MouseWin32Api.DelMouseHookProc(KeyboardHookProc);
            IntPtr hInstance = MouseWin32Api.GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName);
            hKeyboardHook = MouseWin32Api.SetWindowsHookEx(WH_KEYBOARD_LL, KeyboardHookDelegate, hInstance, 0);
        }

        public void UnKeyboardHook()
        {
            MouseWin32Api.UnhookWindowsHookEx(hKeyboardHook);
        }

        public int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                // The first field of the hooked data is the key's virtual-key code.
                Keys key = (Keys)Marshal.ReadInt32(lParam);
                bool down = wParam == WM_KEYDOWN || wParam == WM_SYSKEYDOWN;
                Keys modifier = ModifierOf(key);
                if (modifier != Keys.None)
                    modifiers = down ? modifiers | modifier : modifiers & ~modifier;
                if (down && OnKeyDownEvent != null)
                    OnKeyDownEvent(this, new KeyEventArgs(key | modifiers));
            }
            return MouseWin32Api.CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);
        }

        private static Keys ModifierOf(Keys key)
        {
            switch (key)
            {
                case Keys.ShiftKey: case Keys.LShiftKey: case Keys.RShiftKey: return Keys.Shift;
                case Keys.ControlKey: case Keys.LControlKey: case Keys.RControlKey: return Keys.Control;
                case Keys.Menu: case Keys.LMenu: case Keys.RMenu: return Keys.Alt;
                default: return Keys.None;
            }
        }

        static KeyboardHook()
        {
            LicenseManager.Validate(typeof(KeyboardHook));
        }
    }
}

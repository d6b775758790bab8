/*
 * The hook procedures that user32 calls for the global low-level hooks: nCode, the message in
 * wParam, and a pointer to the hook's data in lParam. Each returns CallNextHookEx's result.
 */
using System;

namespace InputDialogs
{
    /// <summary>
    /// Hook procedure of MouseActivityHook.
    /// </summary>
    public delegate int HookProc(int nCode, int wParam, IntPtr lParam);

    public partial class MouseWin32Api
    {
        /// <summary>
        /// Hook procedure of MouseHook and KeyboardHook.
        /// </summary>
        public delegate int DelMouseHookProc(int nCode, int wParam, IntPtr lParam);
    }
}

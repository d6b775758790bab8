/*
 * Detects left-button double-clicks anywhere on the desktop with a Windows low-level mouse hook
 * and raises them as an event. MouseWin32Api holds the message constants, the marshalled hook data
 * and the user32 and kernel32 imports. MouseHook installs the hook with SetMouseHook, filters each
 * message in MouseHookProc and removes it with UnMouseHook. The click timing is kept in static
 * fields, so all instances share one count.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.Runtime;

namespace InputDialogs
{
    /// <summary>
    ///  MOUSE Module
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public partial class MouseWin32Api
    {
        /// <summary>
        /// These are the Windows id of the low-level mouse hook and the message codes for mouse
        /// move, left-button down and right-button down.
        /// </summary>
        public const int WH_MOUSE_LL = 14;
        public const int WM_MOUSEMOVE = 512;
        public const int WM_LBUTTONDOWN = 513;
        public const int WM_RBUTTONDOWN = 516;

        /// <summary>
        /// Sequential layout lets Marshal.PtrToStructure fill the fields in the order they are
        /// declared.
        /// </summary>
        [StructLayout(LayoutKind.Sequential), LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
        public class PointStruct
        {
            public int x;
            public int y;

            static PointStruct()
            {
                LicenseManager.Validate(typeof(PointStruct));
            }
        }

        [StructLayout(LayoutKind.Sequential), LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
        public class MouseHookStruct
        {
            /// <summary>
            /// MouseHookProc reads only pt, the cursor position in screen coordinates.
            /// </summary>
            public PointStruct pt;
            public int hwnd;
            public int wHitTestCode;
            public int dwExtraInfo;

            static MouseHookStruct()
            {
                LicenseManager.Validate(typeof(MouseHookStruct));
            }
        }

        /// <summary>
        /// The delegate passed as lpfn must stay referenced while the hook is installed, which
        /// MouseHook does by holding it in MouseHookDelegate; a return of 0 means installation
        /// failed.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetWindowsHookEx(int idHook, DelMouseHookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UnhookWindowsHookEx(int idHook);

        /// <summary>
        /// The hook procedure returns this result so that other hooks and the target windows still
        /// receive every message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "CallNextHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]

        public static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);
        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]

        public static extern IntPtr GetModuleHandle(string lpModuleName);

        /// <summary>
        /// Returns the system double-click interval in milliseconds; it is read on every left
        /// click, so a change in system settings takes effect immediately.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetDoubleClickTime")]
        public static extern int GetDoubleClickTime();

        static MouseWin32Api()
        {
            LicenseManager.Validate(typeof(MouseWin32Api));
        }
    }

    /// <summary>
    /// MouseHook Module
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public class MouseHook
    {
        //鼠标勾子要挂载的消息
        public event MouseEventHandler OnMouseDbClick_DoSomething;//自定义鼠标受应方法
        /// <summary>
        /// These are static, so every MouseHook instance shares the last click time and the count.
        /// </summary>
        public static DateTime PreClickTime;
        public static int ClickCount;
        /// <summary>
        /// Stays 0 until SetMouseHook succeeds, and UnMouseHook passes whatever value is stored
        /// here.
        /// </summary>
        public int hMouseHook = 0; //Declare the hook handle as an int.

        public MouseWin32Api.DelMouseHookProc MouseHookDelegate;

        public MouseHook()
        {

        }


        public void SetMouseHook()
        {
            // The delegate is kept in a field before installation so it cannot be collected while
            // Windows still calls it.
            MouseHookDelegate = new MouseWin32Api.DelMouseHookProc(MouseHookProc);
            Process objCurrentProcess = Process.GetCurrentProcess();
            ProcessModule objCurrentModule = objCurrentProcess.MainModule;
            IntPtr hInstance = MouseWin32Api.GetModuleHandle(objCurrentModule.ModuleName);
            // Thread id 0 makes the hook global; low-level hooks run on the installing thread, so
            // that thread needs a running message loop.
            hMouseHook = MouseWin32Api.SetWindowsHookEx(MouseWin32Api.WH_MOUSE_LL, MouseHookDelegate, hInstance, 0);
        }

        public void UnMouseHook()
        {
            MouseWin32Api.UnhookWindowsHookEx(hMouseHook);
        }

        public int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // Negative nCode values, or having no subscriber, skip all processing and the message
            // is only forwarded.
            if (nCode >= 0 && OnMouseDbClick_DoSomething != null)
            {
                MouseWin32Api.MouseHookStruct info = (MouseWin32Api.MouseHookStruct)(Marshal.PtrToStructure(lParam, typeof(MouseWin32Api.MouseHookStruct)));
                //------------------------------------判断鼠标双击操作---------------------------------------
                MouseButtons buttons = MouseButtons.None;
                // A mouse move resets the count, so the pointer must not move between two clicks;
                // a right-button down touches neither the count nor the stored time.
                switch (wParam)
                {
                    case MouseWin32Api.WM_LBUTTONDOWN:  //左键按下消息
                        buttons = MouseButtons.Left;
                        break;
                    case MouseWin32Api.WM_RBUTTONDOWN:  //右键按下消息
                        buttons = MouseButtons.Right;
                        break;
                    case MouseWin32Api.WM_MOUSEMOVE:  //鼠标移动消息
                        ClickCount = 0;
                        break;
                }
                if (buttons == MouseButtons.Left)
                {
                    // With a 500 ms interval, a left click after a long gap sets the count to 1,
                    // one 300 ms later raises it to 2 and fires the event, and one 400 ms after
                    // that starts again at 1.
                    TimeSpan clickspan = DateTime.Now - PreClickTime;

                    PreClickTime = System.DateTime.Now;
                    if (clickspan.TotalMilliseconds <= MouseWin32Api.GetDoubleClickTime())//系统当前双击针对任何按键有效 左键或者右键！！！！！
                        ClickCount++;
                    else
                        ClickCount = 1;
                    if (ClickCount == 2)
                    {
                        // The count is cleared before the handler runs, so the next quick click
                        // starts a new pair instead of making a third.
                        MouseEventArgs e = new MouseEventArgs(buttons, ClickCount, info.pt.x, info.pt.y, 0);
                        ClickCount = 0;
                        OnMouseDbClick_DoSomething(this, e);
                    }
                }
                //----------------------------------------------------------------------------------------
            }
            // Messages are always forwarded, even after a double-click is raised, so the click
            // still reaches the window under the cursor.
            return MouseWin32Api.CallNextHookEx(hMouseHook, nCode, wParam, lParam);
        }

        static MouseHook()
        {
            // Like every class here, it validates the license before its first use, and a failure
            // makes the type unusable.
            LicenseManager.Validate(typeof(MouseHook));
        }
    }
}

/*
 * Installs a global low-level mouse hook through user32 and turns each hooked message into a
 * Windows Forms MouseEventArgs raised on the OnMouseActivity event. The hook handle lives in the
 * static m_hHook, so all instances share one hook: Start installs it only while m_hHook is zero,
 * Stop unhooks and resets it, and the constructor and finalizer call these two. MouseHookCallback
 * acts only while this process owns the foreground window. It maps button messages to a button and
 * click count, reads the cursor point from the struct at lParam, and always forwards to
 * CallNextHookEx. The AddMouseHook command creates one instance, kept in m_MouseHook, and subscribes
 * Mh_OnMouseActivity, which writes to the active document's editor while a drawing is open.
 */
using App.Security;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Runtime;
using Licensing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Application = GrxCAD.ApplicationServices.Application;

namespace InputDialogs
{
    /// <summary>
    /// 公共类文件
    /// </summary>
	[LicenseProvider(typeof(ActivationLicenseProvider))]
    public partial class MouseActivityHook
    {
        /// <summary>
        /// Hook type that Start passes to SetWindowsHookEx.
        /// </summary>
        public const int WH_MOUSE_LL = 14;

        /// <summary>
        /// Message identifiers compared with wParam in MouseHookCallback. Only the left and right
        /// button down, up and double-click values are mapped, so move, wheel and middle-button
        /// messages reach subscribers with MouseButtons.None and zero clicks.
        /// </summary>
        private const int WM_MOUSEMOVE = 512;

        private const int WM_LBUTTONDOWN = 513;

        private const int WM_LBUTTONUP = 514;

        private const int WM_LBUTTONDBLCLK = 515;

        private const int WM_RBUTTONDOWN = 516;

        private const int WM_RBUTTONUP = 517;

        private const int WM_RBUTTONDBLCLK = 518;

        private const int WM_MBUTTONDOWN = 519;

        private const int WM_MBUTTONUP = 520;

        private const int WM_MBUTTONDBLCLK = 521;

        private const int WM_MOUSEWHEEL = 522;

        private const int WM_SYSKEYDOWN = 0x0104; // 按下键盘keyboard和alt不放。
        private const int WM_SYSKEYUP = 0x0105;   // 松开了键盘keyboard和alt。。。

        /// <summary>
        /// 全局钩子句柄。
        /// 用作判断是否已设置钩子的标志以及UnhookWindowsHookEx的参数。
        /// </summary>
        private static int m_hHook = 0;

        /// <summary>
        /// Kept as an instance field so the delegate handed to native code stays reachable as long
        /// as the instance does; held only in a local, it could be collected while user32 still
        /// calls it.
        /// </summary>
        private HookProc m_HookCallback;//指示客户端回调函数

        /// <summary>
        /// Backing delegate for OnMouseActivity; MouseHookCallback tests it for null and invokes it
        /// directly.
        /// </summary>
        private event MouseEventHandler MouseActivity;

        /// <summary>
        /// Custom accessors add or remove handlers with a compare-and-swap loop, so handlers
        /// subscribed from different threads at once are not lost.
        /// </summary>
        public event MouseEventHandler OnMouseActivity
        {
            add
            {
                MouseEventHandler mouseEventHandler = this.MouseActivity;
                MouseEventHandler mouseEventHandler2;
                // Retries when another thread replaced MouseActivity between the read and
                // CompareExchange; the loop ends once the value seen is the one that was swapped
                // out.
                do
                {
                    mouseEventHandler2 = mouseEventHandler;
                    MouseEventHandler value2 = (MouseEventHandler)Delegate.Combine(mouseEventHandler2, value);
                    mouseEventHandler = Interlocked.CompareExchange(ref this.MouseActivity, value2, mouseEventHandler2);
                }
                while (mouseEventHandler != mouseEventHandler2);
            }
            remove
            {
                MouseEventHandler mouseEventHandler = this.MouseActivity;
                MouseEventHandler mouseEventHandler2;
                do
                {
                    mouseEventHandler2 = mouseEventHandler;
                    MouseEventHandler value2 = (MouseEventHandler)Delegate.Remove(mouseEventHandler2, value);
                    mouseEventHandler = Interlocked.CompareExchange(ref this.MouseActivity, value2, mouseEventHandler2);
                }
                while (mouseEventHandler != mouseEventHandler2);
            }
        }

        /// <summary>
        /// 安装钩子
        /// </summary>
        /// <param name="idHook">钩子类型</param>
        /// <param name="lpfn">回调函数</param>
        /// <param name="hInstance">应用程序实例</param>
        /// <param name="threadId">线程ID</param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern int SetWindowsHookEx(
			int idHook,
			HookProc lpfn,
			IntPtr hInstance,
			int threadId);

        /// <summary>
        /// 卸载钩子
        /// </summary>
        /// <param name="idHook"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(int idHook);

        /// <summary>
        /// 调用下一个钩子
        /// </summary>
        /// <param name="idHook"></param>
        /// <param name="nCode"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);

        /// <summary>
        /// LicenseManager.Validate runs before the type is first used, so the
        /// ActivationLicenseProvider named in the attribute decides whether the class works at all;
        /// a failure surfaces as a type-initialization exception.
        /// </summary>
        static MouseActivityHook()
        {
            LicenseManager.Validate(typeof(MouseActivityHook));
        }

        /// <summary>
        /// Compares the id of the process owning the foreground window with this process's id.
        /// Returns false when no window is in the foreground, for example while focus is changing.
        /// </summary>
        public bool ApplicationIsActivated()
        {
            IntPtr foregroundWindow = GetForegroundWindow();
            if (foregroundWindow == IntPtr.Zero)
            {
                return false;
            }
            int id = Process.GetCurrentProcess().Id;
            GetWindowThreadProcessId(foregroundWindow, out int num);
            return num == id;
        }

        /// <summary>
        /// Constructing an instance already installs the hook, so a later Start on it does nothing
        /// while m_hHook is non-zero.
        /// </summary>
        public MouseActivityHook()
        {
            this.Start();
        }

        /// <summary>
        /// Because m_hHook is static, finalizing any instance removes the one shared hook.
        /// </summary>
        ~MouseActivityHook()
        {
            this.Stop();
        }

        /// <summary>
        /// Installs only when no hook is held, passing the module handle of this assembly's first
        /// module and thread id 0, so the hook is not tied to one thread.
        /// </summary>
        public void Start()
        {
            if (MouseActivityHook.m_hHook == 0)
            {
                this.m_HookCallback = new HookProc(this.MouseHookCallback);
                MouseActivityHook.m_hHook = MouseActivityHook.SetWindowsHookEx(WH_MOUSE_LL, this.m_HookCallback, Marshal.GetHINSTANCE(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0]), 0);
            }
        }

        /// <summary>
        /// Resets m_hHook to zero after unhooking, so a later Start can install again.
        /// </summary>
        public void Stop()
        {
            if (MouseActivityHook.m_hHook != 0)
            {
                MouseActivityHook.UnhookWindowsHookEx(MouseActivityHook.m_hHook);
                MouseActivityHook.m_hHook = 0;
            }
        }

        /// <summary>
        /// Called by user32 for each low-level mouse event. An event is raised only when this
        /// process is in the foreground, nCode is non-negative and a handler exists; for example,
        /// WM_RBUTTONDOWN gives MouseButtons.Right with one click at the hooked screen point. In
        /// every case the message is passed on through CallNextHookEx, so other hooks and the
        /// target window still receive it.
        /// </summary>
        private int MouseHookCallback(int nCode, int wParam, IntPtr lParam)
        {
            Debug.WriteLine(ResourceDecryptor.DecryptString(164));
            DocumentCollection documentManager = Application.DocumentManager;
            Editor editor = documentManager.MdiActiveDocument?.Editor;
            editor?.WriteMessage(ResourceDecryptor.DecryptString(168));
            if (this.ApplicationIsActivated() && nCode >= 0 && this.MouseActivity != null)
            {
                System.Windows.Forms.MouseButtons buttons = MouseButtons.None;
                int clicks = 0;
                Debug.WriteLine(ResourceDecryptor.DecryptString(172));
                switch (wParam)
                {
                    case WM_LBUTTONDOWN:
                        buttons = MouseButtons.Left;
                        clicks = 1;
                        break;
                    case WM_LBUTTONUP:
                        buttons = MouseButtons.Left;
                        clicks = 1;
                        break;
                    case WM_LBUTTONDBLCLK:
                        buttons = MouseButtons.Left;
                        clicks = 2;
                        break;
                    case WM_RBUTTONDOWN:
                        buttons = MouseButtons.Right;
                        clicks = 1;
                        break;
                    case WM_RBUTTONUP:
                        buttons = MouseButtons.Right;
                        clicks = 1;
                        break;
                    case WM_RBUTTONDBLCLK:
                        buttons = MouseButtons.Right;
                        clicks = 2;
                        break;
                }
                // Only the point at the start of the native struct is used, and the wheel delta in
                // MouseEventArgs is always 0.
                MouseHookStruct mouseHookStruct = (MouseHookStruct)Marshal.PtrToStructure(lParam, typeof(MouseHookStruct));
                MouseEventArgs e = new MouseEventArgs(buttons, clicks, mouseHookStruct.pt.x, mouseHookStruct.pt.y, 0);
                this.MouseActivity(this, e);
            }

            return MouseActivityHook.CallNextHookEx(MouseActivityHook.m_hHook, nCode, wParam, lParam);
        }

        /// <summary>
        /// The instance AddMouseHook made. Held here, it is not finalized, which would remove the
        /// shared hook, and a later run subscribes to it instead of to an instance that is never
        /// hooked.
        /// </summary>
        private static MouseActivityHook m_MouseHook;

        /// <summary>
        /// The constructor has already started the hook, so the Start call below has no effect
        /// unless m_hHook is zero again. Subscribing and the editor message happen only while this
        /// process is in the foreground.
        /// </summary>
        [CommandMethod("AddMouseHook")]

        public static void AddMouseHook()
        {
            MouseActivityHook mouseHook = m_MouseHook ?? (m_MouseHook = new MouseActivityHook());
            Document mdiActiveDocument = Application.DocumentManager.MdiActiveDocument;
            Editor editor = mdiActiveDocument.Editor;
            if (mouseHook.ApplicationIsActivated())
            {
                mouseHook.Start();
                mouseHook.OnMouseActivity += new MouseEventHandler(Mh_OnMouseActivity);
                editor.WriteMessage(ResourceDecryptor.DecryptString(176));
            }
        }
        /// <summary>
        /// Writes one editor message for every hooked event and a second one only for left-button
        /// events; with no drawing open it writes none.
        /// </summary>
        static void Mh_OnMouseActivity(object sender, MouseEventArgs e)
        {
            Debug.WriteLine(ResourceDecryptor.DecryptString(180));
            Editor editor = Application.DocumentManager.MdiActiveDocument?.Editor;
            editor?.WriteMessage(ResourceDecryptor.DecryptString(184));
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                editor?.WriteMessage(ResourceDecryptor.DecryptString(188));
            }
        }

        /// <summary>
        /// Sequential layout keeps x before y, matching the order of the two ints
        /// Marshal.PtrToStructure copies.
        /// </summary>
        [StructLayout(LayoutKind.Sequential), LicenseProvider(typeof(ActivationLicenseProvider))]
        public class POINT
        {
            public int x;

            public int y;

            static POINT()
            {
                LicenseManager.Validate(typeof(POINT));
            }
        }

        /// <summary>
        /// Field order mirrors the native struct read from lParam, point first; MouseHookCallback
        /// reads only pt.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        [LicenseProvider(typeof(ActivationLicenseProvider))]
        public class MouseHookStruct
        {
            public POINT pt;

            public int hWnd;

            public int wHitTestCode;

            public int dwExtraInfo;

            static MouseHookStruct()
            {
                LicenseManager.Validate(typeof(MouseHookStruct));
            }
        }
    }
}

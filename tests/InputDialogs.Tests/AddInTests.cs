using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;
using Xunit;
using Application = GrxCAD.ApplicationServices.Application;

namespace InputDialogs.Tests
{
    /// <summary>
    /// The add-in started in this process the way the host starts it, with hook messages delivered
    /// through the Windows stand-in.
    /// </summary>
    public class AddInTests
    {
        [DllImport("libwin32stub.so")]
        private static extern int StubDeliverHook(int idHook, int wParam, IntPtr lParam);

        [DllImport("libwin32stub.so")]
        private static extern int StubHookCount(int idHook);

        private static readonly Lazy<bool> started = new Lazy<bool>(() =>
        {
            new CADApplication().Initialize();
            return true;
        });

        public AddInTests()
        {
            Assert.True(started.Value);
        }

        private static void Deliver(int idHook, int message, int first, int second = 0)
        {
            IntPtr data = Marshal.AllocHGlobal(32);
            Marshal.WriteInt32(data, first);
            Marshal.WriteInt32(data, 4, second);
            StubDeliverHook(idHook, message, data);
            Marshal.FreeHGlobal(data);
        }

        private static string Output(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void StartInstallsOneHookOfEachKindAndKeepsTheUnregisteredDefaults()
        {
            Assert.Equal(1, StubHookCount(KeyboardHook.WH_KEYBOARD_LL));
            Assert.Equal(1, StubHookCount(MouseWin32Api.WH_MOUSE_LL));
            Assert.Equal(MY.ActivationStatus.Denied, LicenseAccess.LicenseFacade.GetLicenseType());
            Assert.Equal("[120]", Comm.Register_Name);
            Assert.Equal("[124]", Comm.Register_ExpirationDate);
        }

        [Fact]
        public void EscReachesTheKeyboardHookAloneAndShiftEscWithShift()
        {
            var keys = new List<Keys>();
            KeyEventHandler record = (sender, e) => keys.Add(e.KeyData);
            Comm.Keyboardhook.OnKeyDownEvent += record;
            Deliver(KeyboardHook.WH_KEYBOARD_LL, KeyboardHook.WM_KEYDOWN, (int)Keys.Escape);
            Deliver(KeyboardHook.WH_KEYBOARD_LL, KeyboardHook.WM_KEYUP, (int)Keys.Escape);
            Deliver(KeyboardHook.WH_KEYBOARD_LL, KeyboardHook.WM_KEYDOWN, (int)Keys.LShiftKey);
            Deliver(KeyboardHook.WH_KEYBOARD_LL, KeyboardHook.WM_KEYDOWN, (int)Keys.Escape);
            Deliver(KeyboardHook.WH_KEYBOARD_LL, KeyboardHook.WM_KEYUP, (int)Keys.LShiftKey);
            Comm.Keyboardhook.OnKeyDownEvent -= record;
            Assert.Equal(new[] { Keys.Escape, Keys.LShiftKey | Keys.Shift, Keys.Escape | Keys.Shift }, keys.ToArray());
        }

        [Fact]
        public void TwoQuickLeftClicksMakeOneDoubleClickAndAMoveBetweenThemNone()
        {
            var clicks = new List<int>();
            MouseEventHandler record = (sender, e) => clicks.Add(e.Clicks);
            Comm.Mousehook.OnMouseDbClick_DoSomething += record;
            Deliver(MouseWin32Api.WH_MOUSE_LL, MouseWin32Api.WM_MOUSEMOVE, 1, 1);
            Deliver(MouseWin32Api.WH_MOUSE_LL, MouseWin32Api.WM_LBUTTONDOWN, 1, 1);
            Deliver(MouseWin32Api.WH_MOUSE_LL, MouseWin32Api.WM_MOUSEMOVE, 9, 9);
            Deliver(MouseWin32Api.WH_MOUSE_LL, MouseWin32Api.WM_LBUTTONDOWN, 9, 9);
            Assert.Empty(clicks);
            Deliver(MouseWin32Api.WH_MOUSE_LL, MouseWin32Api.WM_LBUTTONDOWN, 9, 9);
            Comm.Mousehook.OnMouseDbClick_DoSomething -= record;
            Assert.Equal(new[] { 2 }, clicks.ToArray());
        }

        [Fact]
        public void DeleteAllSectionEmptiesTheSettingsFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
            var config = new ConfigFile(file);
            config.WriteStrValue("A", "x", "1");
            config.WriteIntValue("B", "y", 2);
            config.DeleteAllSection();
            Assert.Equal("none", config.ReadStrValue("A", "x", "none"));
            Assert.Equal(0, config.ReadIntValue("B", "y", 0));
            File.Delete(file);
        }

        [Fact]
        public void BoundDoubleClickAndObjectEventsWriteTheirMessages()
        {
            Assert.Contains("[136]", Output(CADCommand.BindBeginDoubleClick_DoSomething));
            Assert.Contains("[268]", Output(() => Application.RaiseBeginDoubleClick(new Point3d(1, 2, 0))));
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Assert.Contains("[140]", Output(CADCommand.BindOpenedForModify_DoSomething));
            string modified = Output(() =>
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    trans.GetObject(db.LayerTableId, OpenMode.ForWrite);
                    trans.Commit();
                }
            });
            Assert.Contains("[260]", modified);
            Assert.Contains("[264]", Output(db.RaiseWblockNotice));
        }
    }
}

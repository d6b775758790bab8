/*
 * Connects the add-in to the host and defines its commands. BindShuRuFa subscribes EventHandlerFun
 * handlers to document lock, activation, command end, cancel, failure and quit, so the input
 * language follows the drawing commands. Other Bind methods install the global keyboard and mouse
 * hooks, the double-click event and the database object events. WenZi_Tc switches to Chinese,
 * takes text from a dialog through Comm, places it at a picked point and switches back to English.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using App.Security;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using Application = GrxCAD.ApplicationServices.Application;

namespace InputDialogs
{
    /// <summary>
    /// CAD CommandMethod方法类
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class CADCommand
    {
        /// <summary>
        /// 1.绑定数据库------检测到编辑命令时 切换输入法    随CAD加载
        /// </summary>
        public static void BindShuRuFa()
        {
            //绑定 当锁定文件 =》切换输入法
            /*
             * The DocumentCollection类 表示活动应用程序中存在的文档的集合
             * DocumentLock 打开图形锁定
             * DocumentLockModeChanged 图形锁定改变
             * 
             */
            DocumentCollection dm = Application.DocumentManager;
            // The command events below are attached only to the document active at this call; the
            // lock-mode and activation handlers go on the document manager and cover every
            // drawing.
            Document doc = dm.MdiActiveDocument;
            Editor ed = dm.MdiActiveDocument.Editor;
            dm.DocumentLockModeChanged += new DocumentLockModeChangedEventHandler(EventHandlerFun.dm_DocumentLockModeChanged_ChangeInputLanguage);


            dm.DocumentActivated += new DocumentCollectionEventHandler(EventHandlerFun.dm_DocumentCollection_SetEnglishLanguage);

            doc.CommandEnded += new CommandEventHandler(EventHandlerFun.doc_CommandEvent_SetEnglishLanguage);
            doc.CommandCancelled += new CommandEventHandler(EventHandlerFun.doc_CommandEvent_SetEnglishLanguage);
            doc.CommandFailed += new CommandEventHandler(EventHandlerFun.doc_CommandEvent_SetEnglishLanguage);

            // Attached to the application itself, so it runs once when the host begins to close.
            Application.BeginQuit += new EventHandler(EventHandlerFun.GcadApp_BeginQuit_Clean);

        }


        /// <summary>
        /// 键盘钩子 绑定ESC按键 切换输入法至英文
        /// </summary>
        public static void BindKeyboardHook_Esc_SetEnglishLanguage_Event()
        {
            Comm.Keyboardhook = new KeyboardHook();
            // The hook must be installed before the key handler is attached; keeping it in Comm
            // keeps it reachable while it is installed.
            Comm.Keyboardhook.SetKeyboardHook();//必须要先设置钩子 =》钩子挂载KeyboardHook_Esc_SetEnglishLanguage
            Comm.Keyboardhook.OnKeyDownEvent += new KeyEventHandler(EventHandlerFun.KeyboardHook_Esc_SetEnglishLanguage);
        }

        /// <summary>
        /// 鼠标钩子 绑定双击 触发
        /// </summary>
        public static void BindMouseHook_DbClick_DoSomething()
        {
            Comm.Mousehook = new MouseHook();
            // Until a handler is attached, MouseHookProc does nothing except pass each message on.
            Comm.Mousehook.SetMouseHook();//必须要先设置钩子=》钩子挂载MouseHook_DbClick_DoSomething
            Comm.Mousehook.OnMouseDbClick_DoSomething += new MouseEventHandler(EventHandlerFun.MouseHook_DbClick_DoSomething);
        }

        public static void UnBindMouseHook_DbClick_TZWZ()
        {
            // If nothing was ever bound, a fresh MouseHook with handle 0 is created so the calls
            // below have an object, and the failed unhook result is ignored.
            if (Comm.Mousehook == null)
                Comm.Mousehook = new MouseHook();
            Comm.Mousehook.UnMouseHook();
            // A new delegate still removes the earlier one, because delegates to the same static
            // method compare equal.
            Comm.Mousehook.OnMouseDbClick_DoSomething -= new MouseEventHandler(EventHandlerFun.MouseHook_DbClick_DoSomething);
        }

        /// <summary>
        /// 绑定 双击CAD进入编辑事件
        /// </summary>
        public static void BindBeginDoubleClick_DoSomething()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            // This is an application-wide event, so it fires for double-clicks in any open
            // drawing.
            Application.BeginDoubleClick += new BeginDoubleClickEventHandler(EventHandlerFun.GcadApp_BeginDoubleClick_DoSomething);
            ed.WriteMessage(ResourceDecryptor.DecryptString(136));
        }

        /// <summary>
        /// 绑定图形上的块打开时显示动态数据提取窗口
        /// </summary>
        public static void BindOpenedForModify_DoSomething()
        {
            //获取当前打开的文档和数据库
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;

            //入口函数激活事件处理程序
            db.ObjectOpenedForModify += new ObjectEventHandler(EventHandlerFun.object_OpenedForModify);
            // ObjectModified shares the handler used for ObjectOpenedForModify, so that handler
            // runs both when an object is opened for write and after it changes.
            db.ObjectModified += new ObjectEventHandler(EventHandlerFun.object_OpenedForModify);
            db.WblockNotice += new WblockNoticeEventHandler(EventHandlerFun.object_WblockNotice);

            ed.WriteMessage(ResourceDecryptor.DecryptString(140));
        }


        [CommandMethod("MH_Tc")]
        public static void MH_Tc()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            ed.WriteMessage(ResourceDecryptor.DecryptString(144));
        }

        [CommandMethod("SheZhi_Tc")]
        public static void SheZhiShuRuFa()
        {
            ShuRuFaSheZhi form = new ShuRuFaSheZhi();
            form.StartPosition = FormStartPosition.CenterScreen;
            // ShowDialog blocks the command until the settings form closes.
            form.ShowDialog();
        }


        [CommandMethod("WenZi_Tc")]
        public static void WenZi_Tc()
        {
            {

                // Chinese input is switched on before the dialog so typing in it uses Chinese, and
                // SetEnglishLanguage at the end restores English.
                EditorHelpers.SetChineseLanguage();
                Document doc = Application.DocumentManager.MdiActiveDocument;
                Editor ed = doc.Editor;
                Database db = doc.Database;
                // The transaction spans the dialog and the point pick; AddDBText opens and commits
                // its own nested transactions inside this one.
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    MultiLineInputForm form = new MultiLineInputForm();
                    form.StartPosition = FormStartPosition.CenterScreen;

                    form.Text = ResourceDecryptor.DecryptString(148);
                    // The text-edit dialog sets the same flag, so it is cleared before this one.
                    Comm.wzkWenZi_State = false;
                    form.ShowDialog();

                    // The placed text is read from Comm.wzkWenZi_InPutText, not from the form, and
                    // only when the flag is true after the dialog closes.
                    if (Comm.wzkWenZi_State)
                    {
                        PromptPointOptions ppo = new PromptPointOptions(ResourceDecryptor.DecryptString(152));
                        PromptPointResult ppr = doc.Editor.GetPoint(ppo);
                        // On cancel the method returns at once: the using block disposes the
                        // transaction uncommitted, and the reset, message and language switch
                        // below are skipped.
                        if (ppr.Status == PromptStatus.Cancel) return;
                        Point3d selpnt = ppr.Value;
                        ObjectId textId = ObjectId.Null;
                        // The text is 300.0 high, bottom-left justified, with zero oblique and
                        // rotation, the Standard style and a width factor of 0.7, on a layer whose
                        // name is decrypted.
                        textId = db.AddDBText(Comm.wzkWenZi_InPutText, ResourceDecryptor.DecryptString(156), 300.0, AttachmentPoint.BottomLeft, 0.0, 0.0, selpnt, eTextStyleName.Standard.ToString(), 0.7);
                    }
                    trans.Commit();
                }
                // Because the flag is cleared here, the next run places text only if its own
                // dialog sets it again.
                Comm.wzkWenZi_State = false;//标志位置零
                ed.WriteMessage(ResourceDecryptor.DecryptString(160));
                EditorHelpers.SetEnglishLanguage();
            }
        }

        static CADCommand()
        {
            LicenseManager.Validate(typeof(CADCommand));
        }

    }
}

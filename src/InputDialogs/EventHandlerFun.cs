/*
 * Static handlers that are attached to document, command, selection, object, application and hook
 * events. The main handler runs when a document's lock mode changes as a command starts. It first
 * sets Comm.ShuRuFa_NotUsed from the registration date and the current time. It then either
 * replaces the built-in editing of single-line text and dimension text with the add-in's input
 * forms, or looks the command name up in Comm's lists to choose Chinese or English input. Most
 * other handlers switch back to English or write editor messages, and one removes the hooks when
 * the application begins to quit.
 */
using App.Security;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Runtime;
using Licensing;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Application = GrxCAD.ApplicationServices.Application;

namespace InputDialogs
{
    /// <summary>
    /// 程序事件
    /// </summary>
    [LicenseProvider(typeof(ActivationLicenseProvider))]
    public static class EventHandlerFun
    {
        /// <summary>
        /// License validation runs before any handler can be used; a failure makes the type
        /// unusable.
        /// </summary>
        static EventHandlerFun()
        {
            LicenseManager.Validate(typeof(EventHandlerFun));
        }

        /// <summary>
        /// （1）cad.2015启动指令后，指令触发前后；
        /// （2）修改输入法状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void dm_DocumentLockModeChanged_ChangeInputLanguage(object sender, DocumentLockModeChangedEventArgs e)
        {
            // dTime is today's date formatted with a ResourceDecryptor format and converted to an
            // integer, then compared numerically with Comm.Register_ExpirationDate. dNowTime is
            // compared with 9 and 18 below.
            int dTime = ExtString.ToInt32(DateTime.Now.ToString(ResourceDecryptor.DecryptString(192)));
            int dExpDate = ExtString.ToInt32(Comm.Register_ExpirationDate);
            int dNowTime = ExtString.ToInt32(System.DateTime.Now.ToString(ResourceDecryptor.DecryptString(196)));
            // Before the expiry value, ShuRuFa_NotUsed is always 0. From then on it is 1 only when
            // dNowTime is below 9 or above 18; for example, 20 gives 1 and 10 gives 0.
            if (dTime < dExpDate)
            {
                Comm.ShuRuFa_NotUsed = 0;
            }
            else
            {
                if (dNowTime < 9 || dNowTime > 18)
                {
                    Comm.ShuRuFa_NotUsed = 1;
                }
                else
                {
                    Comm.ShuRuFa_NotUsed = 0;
                }
            }

            // The upper-cased global command name picks the branch. Each comparison value comes
            // from ResourceDecryptor, and only the first matching branch runs.
            string gcName = e.GlobalCommandName.ToUpper();
            if (gcName == ResourceDecryptor.DecryptString(200)) //文字编辑指令
            {
                var doc = Application.DocumentManager.MdiActiveDocument;
                var db = doc.Database;
                var docEditor = doc.Editor;
                EditorHelpers.SetChineseLanguage();
                PromptSelectionResult rst = docEditor.SelectImplied();
                SelectionSet Selset = rst.Value;
                // The form replaces the command only when something is pre-selected and
                // Comm.ShuRuFa_SystemInputBox is 0; otherwise the command runs unchanged. Only the
                // first selected object is edited.
                if (rst.Status == PromptStatus.OK)
                {
                    if (Comm.ShuRuFa_SystemInputBox == 0)
                    {
                        ObjectId entId = rst.Value.GetObjectIds()[0];
                        using (var Acctrans = db.TransactionManager.StartTransaction())
                        {
                            // Veto stops the command that caused the lock change, so the built-in
                            // editor does not also open. Only DBText is vetoed: any other
                            // selection, or one that can't be opened for write (on a locked layer),
                            // is left to the built-in command and committed without change.
                            Entity acEnt = null;
                            try
                            {
                                acEnt = Acctrans.GetObject(entId, OpenMode.ForWrite) as Entity;
                            }
                            catch (GrxCAD.Runtime.Exception ex)
                            { }
                            EditorHelpers.SetChineseLanguage();
                            if (acEnt is DBText d)
                            {
                                e.Veto();
                                // The text travels through Comm.wzkWenZi_InPutText: it is seeded
                                // with the current string, edited in the modal MultiLineInputForm,
                                // and written back after ShowDialog returns.
                                Comm.wzkWenZi_InPutText = d.TextString;
                                MultiLineInputForm f = new MultiLineInputForm();
                                f.StartPosition = FormStartPosition.CenterScreen;
                                f.ShowDialog();
                                f.Dispose();
                                d.TextString = Comm.wzkWenZi_InPutText;
                                EditorHelpers.SetEnglishLanguage();
                            }
                            Acctrans.Commit();
                        }
                        // Clearing the implied selection leaves nothing pre-selected for the next
                        // command.
                        Selset = null;
                        docEditor.SetImpliedSelection(Selset);
                    }
                }
            }
            else if (gcName == ResourceDecryptor.DecryptString(204)) //标注编辑指令
            {
                var doc = Application.DocumentManager.MdiActiveDocument;
                var db = doc.Database;
                var docEditor = doc.Editor;
                EditorHelpers.SetChineseLanguage();
                PromptSelectionResult rst = docEditor.SelectImplied();
                SelectionSet Selset = rst.Value;
                if (rst.Status == PromptStatus.OK)
                {
                    if (Comm.ShuRuFa_SystemInputBox == 0)
                    {
                        ObjectId entId = rst.Value.GetObjectIds()[0];
                        using (var Acctrans = db.TransactionManager.StartTransaction())
                        {
                            Entity acEnt = null;
                            try
                            {
                                acEnt = Acctrans.GetObject(entId, OpenMode.ForWrite) as Entity;
                            }
                            catch (GrxCAD.Runtime.Exception ex)
                            { }
                            EditorHelpers.SetChineseLanguage();
                            if (acEnt is Dimension d)
                            {
                                e.Veto();
                                // wzkOldText is the measurement formatted with a ResourceDecryptor
                                // format; it seeds the form when the dimension has no override
                                // text.
                                string wzkOldText = d.Measurement.ToString(ResourceDecryptor.DecryptString(208));
                                string dimensionText = d.DimensionText;
                                // Non-empty DimensionText is an existing override; in that case
                                // the form is shown with SetTextRedColor applied.
                                if (dimensionText != "")
                                {
                                    Comm.wzkBiaoZhu_InPutText = dimensionText;
                                    SingleLineInputForm f = new SingleLineInputForm();
                                    f.SetTextRedColor();
                                    f.StartPosition = FormStartPosition.CenterScreen;
                                    f.ShowDialog();
                                    f.Dispose();
                                }
                                else
                                {
                                    Comm.wzkBiaoZhu_InPutText = wzkOldText;
                                    SingleLineInputForm f = new SingleLineInputForm();
                                    f.StartPosition = FormStartPosition.CenterScreen;
                                    f.ShowDialog();
                                    f.Dispose();
                                }
                                // Only a non-empty result that differs from the measured text
                                // becomes the override. Anything else clears DimensionText, so the
                                // dimension shows its measurement again. For example, if
                                // wzkOldText is "1200", input "1200" clears the override and input
                                // "1250" stores "1250".
                                if (Comm.wzkBiaoZhu_InPutText != "" && Comm.wzkBiaoZhu_InPutText != wzkOldText)
                                {
                                    d.DimensionText = Comm.wzkBiaoZhu_InPutText;
                                }
                                else
                                {
                                    d.DimensionText = "";
                                }
                                EditorHelpers.SetEnglishLanguage();
                            }
                            Acctrans.Commit();
                        }
                        Selset = null;
                        docEditor.SetImpliedSelection(Selset);
                    }
                }
            }
            else if (gcName == ResourceDecryptor.DecryptString(212) || gcName == ResourceDecryptor.DecryptString(216))
            {
                EditorHelpers.SetChineseLanguage();
            }
            else if (gcName == ResourceDecryptor.DecryptString(220) || gcName == ResourceDecryptor.DecryptString(224) || gcName == ResourceDecryptor.DecryptString(228))
            {
                EditorHelpers.SetChineseLanguage();
            }
            else
            {
                string newStr = "";
                // Names containing the ResourceDecryptor marker are split at ')' and ':', and the
                // second piece is looked up; for example, "X)Y" gives "X" and "Y", so "Y" is used.
                if (e.GlobalCommandName.ToUpper().Trim().Contains(ResourceDecryptor.DecryptString(232)))
                {
                    string[] ss = e.GlobalCommandName.ToUpper().Trim().Split(new char[] { ')', ':' });
                    newStr = ss[1].Trim().ToUpper();
                }
                else
                {
                    newStr = e.GlobalCommandName.ToUpper().Trim();
                }
                // Chinese wins when a name is in both kinds of list, because toChinese is tested
                // first. A name in none of the three lists leaves the input language as it is.
                bool toChinese = (Comm.ShuRuFa_AdditionalCommand2CN.Contains(newStr) || Comm.ShuRuFa_DefaultCommand2CN.Contains(newStr));
                bool toEnglish = Comm.ShuRuFa_DefaultCommand2EN.Contains(newStr);
                if (toChinese)
                {
                    // Here any exception is swallowed, whereas the English branch below catches
                    // only GrxCAD.Runtime.Exception.
                    try
                    {
                        EditorHelpers.SetChineseLanguage();
                    }
                    catch (System.Exception ex)
                    { }
                }
                else if (toEnglish)
                {
                    try
                    {
                        EditorHelpers.SetEnglishLanguage();
                    }
                    catch (GrxCAD.Runtime.Exception ex)
                    { }
                }
                // Only commands reaching this last branch are echoed. When
                // Comm.ShuRuFa_CommandShow is non-zero, every command except one excluded by name
                // is written to the editor between two ResourceDecryptor strings.
                if (Comm.ShuRuFa_CommandShow != 0 && e.GlobalCommandName != ResourceDecryptor.DecryptString(236))
                {
                    try
                    {
                        var doc = Application.DocumentManager.MdiActiveDocument;
                        var db = doc.Database;
                        var docEditor = doc.Editor;
                        docEditor.WriteMessage(ResourceDecryptor.DecryptString(240) + e.GlobalCommandName + ResourceDecryptor.DecryptString(244));
                    }
                    catch (GrxCAD.Runtime.Exception ex)
                    { }
                }
            }
        }

        /// <summary>
        /// （1）Autocad启动，任意文档打开时，修改输入法状态；
        /// （2）文档创建前，任意文档打开前，修改输入法状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void dm_DocumentCollection_SetEnglishLanguage(object sender, DocumentCollectionEventArgs e)
        {
            // GrxCAD.Runtime.Exception failures are swallowed so the handler does not abort the
            // document operation; other exception types still propagate.
            try
            {
                EditorHelpers.SetEnglishLanguage();
            }
            catch (GrxCAD.Runtime.Exception ex)
            { }
        }

        /// <summary>
        /// 指令一开始运行修改输入法状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void doc_CommandEvent_SetEnglishLanguage(object sender, CommandEventArgs e)
        {
            try
            {
                EditorHelpers.SetEnglishLanguage();
            }
            catch (GrxCAD.Runtime.Exception ex)
            { }
        }

        /// <summary>
        /// 对选中文档要素进行处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void doc_ImpliedSelectionChanged_DoSomething(object sender, EventArgs e)
        {
            // Writes the number of pre-selected objects each time the selection changes. Nothing
            // is written when the prompt status is not OK.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            PromptSelectionResult Rt = ed.SelectImplied();
            if (Rt.Status == PromptStatus.OK)
            {
                ObjectId[] ids = Rt.Value.GetObjectIds();
                string m = ResourceDecryptor.DecryptString(252) + ids.Length.ToString() + ResourceDecryptor.DecryptString(256);
                ed.WriteMessage(m);
            }
        }

        /// <summary>
        /// Writes a fixed message to the active document's editor each time an object is opened for
        /// modify.
        /// </summary>
        public static void object_OpenedForModify(object sender, ObjectEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            ed.WriteMessage(ResourceDecryptor.DecryptString(260));
        }

        public static void object_WblockNotice(object sender, WblockNoticeEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            ed.WriteMessage(ResourceDecryptor.DecryptString(264));
        }

        /// <summary>
        /// Removes the mouse and keyboard hooks held in Comm when the application begins to quit.
        /// Only GrxCAD.Runtime.Exception is caught, so other failures still surface.
        /// </summary>
        public static void GcadApp_BeginQuit_Clean(object sender, EventArgs e)
        {
            try
            {
                Comm.Mousehook.UnMouseHook();
                Comm.Keyboardhook.UnKeyboardHook();
            }
            catch (GrxCAD.Runtime.Exception ex)
            { }
        }

        public static void GcadApp_BeginDoubleClick_DoSomething(object sender, BeginDoubleClickEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            ed.WriteMessage(ResourceDecryptor.DecryptString(268));
        }

        public static void GcadDoc_BeginDoubleClick_DoSomething(object sender)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            ed.WriteMessage(ResourceDecryptor.DecryptString(272));
        }

        /// <summary>
        /// 按下esc修改输入法状态
        /// </summary>
        public static void KeyboardHook_Esc_SetEnglishLanguage(object sender, KeyEventArgs e)
        {
            // Only an unmodified Escape matches, because KeyData includes modifier flags; for
            // example, Shift+Escape is not equal to Keys.Escape.
            if (e.KeyData == System.Windows.Forms.Keys.Escape)
            {
                try
                {
                    Document doc = Application.DocumentManager.MdiActiveDocument;
                    Database db = doc?.Database;
                    Editor ed = doc?.Editor;
                    EditorHelpers.SetEnglishLanguage();
                }
                catch (GrxCAD.Runtime.Exception ex)
                { }
            }
        }

        /// <summary>
        /// Switches to Chinese input when exactly one object is pre-selected and its upper-cased
        /// runtime type name equals one of two ResourceDecryptor strings; with no drawing open it
        /// does nothing. The object is only read, and the transaction is committed unchanged.
        /// </summary>
        public static void MouseHook_DbClick_DoSomething(object sender, MouseEventArgs e)
        {
            try
            {
                Document doc = Application.DocumentManager.MdiActiveDocument;
                if (doc == null) return;
                Database db = doc.Database;
                Editor ed = doc.Editor;
                PromptSelectionResult rst = ed.SelectImplied();
                SelectionSet Selset = rst.Value;
                if (rst.Status == PromptStatus.OK)
                {
                    int count = rst.Value.GetObjectIds().Count();
                    if (count == 1)
                    {
                        ObjectId entId = rst.Value.GetObjectIds()[0];
                        using (var Acctrans = db.TransactionManager.StartTransaction())
                        {
                            Entity acEnt = Acctrans.GetObject(entId, OpenMode.ForRead) as Entity;
                            if (acEnt.GetType().Name.ToUpper() == ResourceDecryptor.DecryptString(276) || acEnt.GetType().Name.ToUpper() == ResourceDecryptor.DecryptString(280))
                            {
                                EditorHelpers.SetChineseLanguage();
                            }
                            Acctrans.Commit();
                        }
                    }
                }
            }
            catch (GrxCAD.Runtime.Exception ex)
            { }
        }

        /// <summary>
        /// Switches back to English input when an object is modified, ignoring
        /// GrxCAD.Runtime.Exception failures.
        /// </summary>
        public static void TZ_Modify_Do(object sender, ObjectEventArgs e)
        {
            try
            {
                EditorHelpers.SetEnglishLanguage();
            }
            catch (GrxCAD.Runtime.Exception ex)
            { }
        }
    }
}

/*
 * Holds the add-in's shared state as static fields that other classes read and overwrite directly.
 * These fields cover paths and version, the text passed between the input dialogs and the text
 * command, the input-language indices and command lists, the registration details and the two
 * global hooks. The static constructor validates the license first and then fills in defaults, so
 * the first read of any field triggers that validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using App.Security;
using GrxCAD.Runtime;

namespace InputDialogs
{
    /// <summary>
    /// 公共类
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class Comm
    {
        public static string ConfigFile;
        public static string ProgramPath;
        public static string ZDSRFCUIFile;
        public static string Version;
        public static int OSMODE;
        public static double DrawScale;
        public static string WenZi_Text;
        public static string wzkBiaoZhu_InPutText;
        public static string wzkWenZi_InPutText;
        /// <summary>
        /// WenZi_Tc places text only when this is true after its dialog closes, and it sets it back
        /// to false afterwards.
        /// </summary>
        public static bool wzkWenZi_State;
        //环境变量
        public static int ShuRuFa_ChineseIndex;
        /// <summary>
        /// The Chinese and English indices point into InputLanguage.InstalledInputLanguages; an
        /// index out of range makes EditorHelpers fall back to index 0.
        /// </summary>
        public static int ShuRuFa_EnglishIndex;
        /// <summary>
        /// Any nonzero value turns off all input-language switching in EditorHelpers; zero leaves
        /// it on.
        /// </summary>
        public static int ShuRuFa_NotUsed;
        public static int ShuRuFa_SystemInputBox;
        public static List<string> ShuRuFa_DefaultCommand2EN;
        public static List<string> ShuRuFa_DefaultCommand2CN;
        public static List<string> ShuRuFa_AdditionalCommand2CN;
        public static int ShuRuFa_CommandShow;
        /// <summary>
        /// These start with decrypted defaults and are overwritten by GetLicenseInfo when the
        /// license is activated.
        /// </summary>
        public static string Register_Name;
        public static string Register_ExpirationDate;
        public static string Register_Tel;

        //通用钩子
        public static KeyboardHook Keyboardhook;
        /// <summary>
        /// Keeping the hook objects here keeps them, and the delegates they hand to Windows,
        /// reachable while the hooks are installed.
        /// </summary>
        public static MouseHook Mousehook;

        //公共类构造函数里面初始化
        static Comm()
        {
            LicenseManager.Validate(typeof(Comm));

            ConfigFile = ResourceDecryptor.DecryptString(104);
            ProgramPath = ResourceDecryptor.DecryptString(108);
            ZDSRFCUIFile = ResourceDecryptor.DecryptString(112);
            Version = ResourceDecryptor.DecryptString(116);
            DrawScale = 100.0;

            WenZi_Text = "nofmrDFqiErqdlffF!!H~Jpfqs!H~~gdibmPDVD:A";
            wzkBiaoZhu_InPutText = "nofmrt3gmnu!H~pq!H~fvci!H~WDrBfePEqhQOFebuGbht%)HxHxXYHR";
            wzkWenZi_InPutText = "!agbtrBstneTnt";
            wzkWenZi_State = false;

            // With every index at zero, both languages map to the first installed input language
            // and switching stays enabled until other values are stored.
            ShuRuFa_ChineseIndex = 0;
            ShuRuFa_EnglishIndex = 0;
            ShuRuFa_NotUsed = 0;
            ShuRuFa_SystemInputBox = 0;
            ShuRuFa_DefaultCommand2EN = new List<string>();
            ShuRuFa_DefaultCommand2CN = new List<string>();
            ShuRuFa_AdditionalCommand2CN = new List<string>();
            ShuRuFa_CommandShow = 0;

            Register_Name = ResourceDecryptor.DecryptString(120);
            Register_ExpirationDate = ResourceDecryptor.DecryptString(124);
            Register_Tel = ResourceDecryptor.DecryptString(128);
        }
    }
}

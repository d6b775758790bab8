/*
 * The class the CAD host creates when it loads the add-in. Initialize reads the saved input-language
 * settings into Comm, reads the registration details of the licence, and binds the handlers that
 * are loaded with the CAD: the input-language switching on document and command events, the Esc
 * keyboard hook and the double-click mouse hook.
 */
using System.ComponentModel;
using GrxCAD.Runtime;

namespace InputDialogs
{
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public class CADApplication : IExtensionApplication
    {
        public void Initialize()
        {
            ShuRuFaSheZhi.LoadSettings();
            InteLock.GetLicenseInfo();
            CADCommand.BindShuRuFa();
            CADCommand.BindKeyboardHook_Esc_SetEnglishLanguage_Event();
            CADCommand.BindMouseHook_DbClick_DoSomething();
        }

        public void Terminate()
        {
        }

        static CADApplication()
        {
            LicenseManager.Validate(typeof(CADApplication));
        }
    }
}

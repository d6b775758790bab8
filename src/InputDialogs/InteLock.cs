/*
 * Collects machine identifiers and license details for the add-in's licensing. GetHardID builds
 * one text block from eight machine codes, each made with a different set of flags and surrounded
 * by fixed decrypted text. It writes the block to a file under Comm.ProgramPath and then starts a
 * process on that path. GetLicenseInfo copies three named license values into Comm's Register_
 * fields, and CheckExpirationDate shows validity and expiry. All three read the license through
 * Mb.ApplicationEvents.GetLicense().
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using App.Security;
using GrxCAD.Runtime;

namespace InputDialogs
{
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class InteLock
    {
        [CommandMethod("GetHardID_TC")]
        public static void GetHardID()
        {
            {//获取机器码
                // The StreamWriter overwrites any earlier file of that name in Comm.ProgramPath,
                // so Comm's static constructor must already have set that path.
                StreamWriter data = new StreamWriter(Path.Combine(Comm.ProgramPath, ResourceDecryptor.DecryptString(0)));
                string result = ResourceDecryptor.DecryptString(4);

                // Each of these eight lines calls GetMachineCode with a different pattern of six
                // flags and wraps the result between its own decrypted prefix and the shared
                // suffix at index 12; only the flags and prefix index differ between entries.
                string cpu = ResourceDecryptor.DecryptString(8) + Licensing.ActivationLicenseProvider.kj(true, true, false, true, true, false, true) + ResourceDecryptor.DecryptString(12);
                string disk = ResourceDecryptor.DecryptString(16) + Licensing.ActivationLicenseProvider.kj(false, true, false, true, true, false, true) + ResourceDecryptor.DecryptString(12);
                string nSM = ResourceDecryptor.DecryptString(20) + Licensing.ActivationLicenseProvider.kj(true, false, false, true, true, false, true) + ResourceDecryptor.DecryptString(12);
                string n_Bd_MAC = ResourceDecryptor.DecryptString(24) + Licensing.ActivationLicenseProvider.kj(true, true, false, false, true, false, true) + ResourceDecryptor.DecryptString(12);
                string n_Bd_Total = ResourceDecryptor.DecryptString(28) + Licensing.ActivationLicenseProvider.kj(true, true, false, true, false, false, true) + ResourceDecryptor.DecryptString(12);
                string nSMM = ResourceDecryptor.DecryptString(32) + Licensing.ActivationLicenseProvider.kj(true, false, false, true, false, false, true) + ResourceDecryptor.DecryptString(12);
                string c_N = ResourceDecryptor.DecryptString(36) + Licensing.ActivationLicenseProvider.kj(true, false, false, false, true, false, true) + ResourceDecryptor.DecryptString(12);
                string oSV = ResourceDecryptor.DecryptString(40) + Licensing.ActivationLicenseProvider.kj(true, false, false, false, false, false, true) + ResourceDecryptor.DecryptString(12);
                // The order here fixes the order of entries in the written text, cpu first and oSV
                // last, followed by eight more fixed decrypted pieces.
                result += cpu + disk + nSM + n_Bd_MAC + n_Bd_Total + nSMM + c_N + oSV;
                result += ResourceDecryptor.DecryptString(44);
                result += ResourceDecryptor.DecryptString(48);
                result += ResourceDecryptor.DecryptString(52);
                result += ResourceDecryptor.DecryptString(56);
                result += ResourceDecryptor.DecryptString(60);
                result += ResourceDecryptor.DecryptString(64);
                result += ResourceDecryptor.DecryptString(68);
                result += ResourceDecryptor.DecryptString(72);
                // Close flushes the buffered text to disk, and it must come before Process.Start
                // so the started process finds the complete file.
                data.Write(result);
                data.Close();
                // The argument is ProgramPath joined to a decrypted suffix by plain concatenation,
                // not Path.Combine, so the suffix must supply its own separator.
                Process.Start(ResourceDecryptor.DecryptString(76), Comm.ProgramPath + ResourceDecryptor.DecryptString(80));
            }
        }

        public static void GetLicenseInfo()
        {
            {
                // Only an Activated license is read; otherwise the Register_ fields keep the
                // defaults from Comm's static constructor.
                if (Mb.ApplicationEvents.GetLicense().GetEffectiveLicenseType() == MY.ActivationStatus.Activated)
                {
                    for (int i = 0; i < Mb.ApplicationEvents.GetLicense().GetProperties().Count; i++)
                    {
                        string key = Mb.ApplicationEvents.GetLicense().GetProperties().GetKey(i).ToString();
                        string value = Mb.ApplicationEvents.GetLicense().GetProperties().GetByIndex(i).ToString();
                        // Each key is upper-cased before it is compared with the decrypted names,
                        // unknown keys are skipped, and a key that repeats leaves the later value
                        // in place.
                        if (key.ToUpper() == ResourceDecryptor.DecryptString(84))
                            Comm.Register_Name = value;
                        else if (key.ToUpper() == ResourceDecryptor.DecryptString(88))
                            Comm.Register_ExpirationDate = value;
                        else if (key.ToUpper() == ResourceDecryptor.DecryptString(92))
                            Comm.Register_Tel = value;
                    }
                }
            }

        }

        public static void CheckExpirationDate()
        {
            bool isVaild = Mb.ApplicationEvents.GetLicense().GetIsValid();
            DateTime expiration = Mb.ApplicationEvents.GetLicense().ExpirationDate;
            // Each value gets its own modal box, so the second appears only after the first is
            // closed; the date uses DateTime.ToString and so follows the current culture's format.
            MessageBox.Show(ResourceDecryptor.DecryptString(96) + isVaild.ToString());
            MessageBox.Show(ResourceDecryptor.DecryptString(100) + expiration.ToString());
        }

        static InteLock()
        {
            // Runs before the first use of any InteLock member; if validation throws, the type
            // initializer fails and every later access raises TypeInitializationException.
            LicenseManager.Validate(typeof(InteLock));
        }
    }
}

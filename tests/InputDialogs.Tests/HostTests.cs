using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Licensing;
using Xunit;

namespace InputDialogs.Tests
{
    /// <summary>
    /// Runs the CAD host stand-in with the add-in, as the README's start command does, in a
    /// working folder of its own.
    /// </summary>
    public class HostTests
    {
        private readonly string workDir = Path.Combine(Path.GetTempPath(), "cadhost-" + Guid.NewGuid().ToString("N"));

        // The add-in's "\" paths lead into folders, as on Windows, unless a test turns this off.
        private bool mapPaths = true;

        public HostTests()
        {
            Directory.CreateDirectory(Path.Combine(workDir, Comm.ProgramPath));
        }

        private string Run(params string[] lines)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CadHost.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                WorkingDirectory = workDir,
            };
            if (mapPaths) info.EnvironmentVariables["MONO_IOMAP"] = "all";
            else info.EnvironmentVariables.Remove("MONO_IOMAP");
            // Notepad, which the dialogs start on F1, is the stand-in in stubs/notepad.
            info.EnvironmentVariables["PATH"] = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/notepad")) + ":" + Environment.GetEnvironmentVariable("PATH");
            using (Process host = Process.Start(info))
            {
                using (var input = new StreamWriter(host.StandardInput.BaseStream, new UTF8Encoding(false)))
                {
                    input.Write(string.Join("\n", lines) + "\n");
                }
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void StartsTheAddInWithItsHooksAndQuitRemovesThem()
        {
            string output = Run("hooks", "MH_Tc", "quit");
            Assert.Contains("hooks: keyboard 1, mouse 1", output);
            Assert.Contains("[144]", output);
            Assert.EndsWith("hooks: keyboard 0, mouse 0", output.TrimEnd());
        }

        [Fact]
        public void WenZiPlacesTextThatTheTextEditCommandEditsAndEscPlacesNothingAndF1ShowsItsHelpAndOtherSelectionsAreLeftToTheHost()
        {
            // Mono's File.Exists does not map "\" as MONO_IOMAP does for FileStream; unmapped, the
            // help file that the dimension dialog wrote is found again, as on Windows.
            mapPaths = false;
            string output = Run("WenZi_Tc", "文字{Enter}", "1,2", "select 10", "[200]", "{Back}{Back}edited{Enter}", "dim 0,0 3,4", "select 11", "[204]", "{F1}", "{Escape}",
                "WenZi_Tc", "{F1}", "{Escape}", "select 11", "[200]", "select 10", "[204]", "lock [156]", "select 10", "[200]", "list", "quit");
            string help = output.Substring(output.LastIndexOf("操作文字_描诏符.txt ==="));
            Assert.StartsWith("操作文字_描诏符.txt ===\n中医符号描述: //\n分时描述: //\n", help);
            Assert.DoesNotContain("三阴三阳十二正经", help);
            Assert.Equal(2, Regex.Matches(output, "vetoed").Count);
            Assert.DoesNotContain("error", output);
            string[] texts = output.Split('\n').Where(line => line.Contains(" DBText ")).ToArray();
            Assert.Equal(new[] { "10 DBText layer=[156] text=\"edited\" position=(1,2,0) style=Standard height=300 widthFactor=0.7" }, texts.Select(line => line.Trim()));
        }

        [Fact]
        // The measured value 50 is formatted with the hidden format "[208]", so it reads "[2508]".
        public void DimensionEditSetsANewValueAndTheMeasuredValueOrAnEmptyFieldClearsItAndF1ShowsItsHelp()
        {
            string output = Run("dim 0,0 30,40", "select 9", "[204]", "{Back}{Back}77{Enter}", "list", "select 9", "[204]", "{Back}{Back}[2508]{Enter}", "list",
                "select 9", "[204]", "{Back}{Back}12{Enter}", "select 9", "[204]", "{F1}", "{Back}{Back}{Enter}", "list", "quit");
            MatchCollection dims = Regex.Matches(output, "measurement=50 dimensionText=\"(.*)\"");
            Assert.Equal(new[] { "77", "", "" }, dims.Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("操作文字_描诏符.txt ===\n十二脉经筋: //\n十二脉别: //\n标杆: //\n奇经八脉: //\n三阴三阳十二正经: //\n", output);
        }

        [Fact]
        public void AddMouseHookRunsEachRunsCallbackOnAClickWithoutMessageBoxesAndHooksPassWithNoDrawingOpen()
        {
            string output = Run("AddMouseHook", "click 5,5", "AddMouseHook", "gc", "click 5,5", "close", "click 5,5", "click 5,5", "key Escape", "quit");
            Assert.Contains("[176]", output);
            Assert.DoesNotContain("[MessageBox]", output);
            // Each handler writes it for the button's down and up: one handler, then two.
            Assert.Equal(6, Regex.Matches(output, @"\[188\]").Count);
            Assert.DoesNotContain("error", output);
        }

        [Fact]
        public void GetHardIdWritesEightMachineCodesAndTheHostGoesOnWhenTheProgramDoesNotStart()
        {
            string output = Run("GetHardID_TC", "MH_Tc", "quit");
            string text = File.ReadAllText(Path.Combine(workDir, Comm.ProgramPath, "[0]"));
            string[] codes = Regex.Matches(text, @"\[\d+\]([^\[]*)\[12\]").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[]
            {
                ActivationLicenseProvider.kj(true, true, false, true, true, false, true),
                ActivationLicenseProvider.kj(false, true, false, true, true, false, true),
                ActivationLicenseProvider.kj(true, false, false, true, true, false, true),
                ActivationLicenseProvider.kj(true, true, false, false, true, false, true),
                ActivationLicenseProvider.kj(true, true, false, true, false, false, true),
                ActivationLicenseProvider.kj(true, false, false, true, false, false, true),
                ActivationLicenseProvider.kj(true, false, false, false, true, false, true),
                ActivationLicenseProvider.kj(true, false, false, false, false, false, true),
            }, codes);
            Assert.Contains("Win32Exception", output);
            Assert.Contains("[144]", output);
        }

        [Fact]
        public void SettingsSavedWithOkAreUsedAtOnceAndAfterARestart()
        {
            string output = Run("SheZhi_Tc", "{Tab}", "{Tab}", "{Tab}", "{Tab}", "{Space}{Tab}", "line{Enter}copy{Tab}", "{Tab}", "TEXT{Tab}", "{Enter}", "LINE", "TEXT", "quit");
            Assert.Contains("[240]LINE[244]", output);
            Assert.Contains("[240]TEXT[244]", output);
            string ini = File.ReadAllText(Path.Combine(workDir, Comm.ConfigFile));
            Assert.Contains("ShuRuFa_CommandShow=1", ini);
            Assert.Contains("ShuRuFa_DefaultCommand2EN=LINE,COPY", ini);
            Assert.Contains("ShuRuFa_DefaultCommand2CN=\n", ini.Replace("\r", ""));
            Assert.Contains("ShuRuFa_AdditionalCommand2CN=TEXT", ini);
            Assert.Contains("[240]COPY[244]", Run("COPY", "quit"));
        }

        [Fact]
        public void CancelledSettingsChangeNothing()
        {
            string output = Run("SheZhi_Tc", "{Tab}", "{Tab}", "{Tab}", "{Tab}", "{Space}", "{Escape}", "COPY", "quit");
            Assert.DoesNotContain("[240]", output);
            Assert.False(File.Exists(Path.Combine(workDir, Comm.ConfigFile)));
        }
    }
}

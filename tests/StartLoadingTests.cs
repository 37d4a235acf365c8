/*
 * Runs StartLoading.exe against a private copy of the installed layout and checks which programs
 * run and which files remain. UptFile holds executables compiled with chosen file versions. Each
 * compiled program marks its run with a "<name>.ran" file in Tmp, and InfoBoxOpen shows that
 * InfoBox started. The version comparisons of LX_Ver are also checked directly.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using StartLoading;
using Xunit;

namespace Tests
{
    public class StartLoadingTests : ProgramTest
    {
        // A copy of the installed layout: bin/ with the stand-ins and about.xml (1.2.0) above it,
        // and a HOME whose AppData setting stubs/shell-folders.sh wrote.
        readonly string root = NewDir(), uptFile;
        readonly List<string> output = new List<string>();

        public StartLoadingTests()
        {
            uptFile = Directory.CreateDirectory(root + "/appdata/Lanxun/Talratro/UptFile").FullName;
            Directory.CreateDirectory(root + "/bin");
            foreach (string file in Directory.GetFiles(Bin))
                File.Copy(file, root + "/bin/" + Path.GetFileName(file));
            File.Copy(Root + "/about.xml", root + "/about.xml");
            ProcessStartInfo info = new ProcessStartInfo("bash", Root + "/stubs/shell-folders.sh appdata") { UseShellExecute = false, WorkingDirectory = root };
            info.EnvironmentVariables["HOME"] = root + "/home";
            // Waiting here ensures the AppData setting exists before any test starts StartLoading.
            Process.Start(info).WaitForExit();
        }

        void StartLoading()
        {
            // HOME points at the home folder the script wrote, so StartLoading reads this test's
            // AppData setting.
            Process p = Mono(root + "/bin/StartLoading.exe", "", root, output, root + "/home");
            Assert.True(Until(() => p.HasExited));
        }

        [Fact]
        public void NoNewerFile_OldFilesGo_LogoAndInfoBoxStart()
        {
            // Neither 1.1.0 nor 1.2.0 is newer than the 1.2.0 in about.xml, so both executables
            // are expected to be deleted while notes.txt stays.
            VersionedExe(uptFile + "/setup.exe", "1.1.0");
            VersionedExe(uptFile + "/update.exe", "1.2.0");
            File.WriteAllText(uptFile + "/notes.txt", "");
            StartLoading();
            Assert.True(Until(() => Printed(output, "lxlogo started") && InfoBoxOpen()));
            Assert.Equal(new[] { uptFile + "/notes.txt" }, Directory.GetFiles(uptFile));
        }

        [Fact]
        public void NewerSetup_WinsOverNewerUpdate_AndStartsAlone()
        {
            // Both files are newer than 1.2.0. Only setup runs, update.exe stays in place, and
            // neither InfoBox nor the logo starts.
            VersionedExe(uptFile + "/setup.exe", "1.3.0");
            VersionedExe(uptFile + "/update.exe", "2.0.0");
            StartLoading();
            Assert.True(Until(() => File.Exists(Tmp + "/setup.ran")));
            Assert.True(Printed(output, "开始安装版本1.3.0") && File.Exists(uptFile + "/update.exe"));
            Assert.False(File.Exists(Tmp + "/update.ran") || InfoBoxOpen() || Printed(output, "lxlogo started"));
        }

        [Fact]
        public void NewerUpdate_IsWaitedFor_BeforeInfoBoxStarts()
        {
            VersionedExe(uptFile + "/update.exe", "1.2.1");
            StartLoading();
            Assert.True(Until(InfoBoxOpen));
            Assert.True(Printed(output, "开始安装版本1.2.1") && File.Exists(Tmp + "/update.ran"));
            // update.ran appears only after update's 1 s sleep, so an InfoBox.wnd written no
            // earlier proves InfoBox started after the update finished.
            Assert.True(File.GetLastWriteTimeUtc(Tmp + "/InfoBox.wnd") >= File.GetLastWriteTimeUtc(Tmp + "/update.ran"));
            Assert.False(Printed(output, "lxlogo started"));
        }

        [Fact]
        public void LX_Ver_OrdersByMajorThenMinorThenBuild()
        {
            // Each newer version differs from 1.2.3 in just one of its three parts.
            LX_Ver ver = LX_Ver.Parse("1.2.3");
            foreach (string newer in new[] { "2.0.0", "1.3.0", "1.2.4" })
                Assert.True(LX_Ver.Parse(newer).IsNewThan(ver) && ver.IsOldThan(LX_Ver.Parse(newer)) && !ver.IsNewThan(LX_Ver.Parse(newer)));
            Assert.True(ver.IsEqual(new LX_Ver(1, 2, 3)) && !ver.IsNewThan(ver) && !ver.IsOldThan(ver));
        }
    }
}

/*
 * Runs WaitRun.exe on a folder holding InfoBox.exe (file version 1.2.0) and an UptFile folder,
 * passing it a running process id and a version. With a matching version, WaitRun waits for the
 * process to end and then starts InfoBox. With a different version, it shows a message box and
 * deletes update.exe while keeping notes.txt.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class WaitRunTests : ProgramTest
    {
        // The installed folder: InfoBox.exe (file version 1.2.0) and UptFile/.
        readonly string dir = NewDir();
        readonly List<string> output = new List<string>();

        public WaitRunTests()
        {
            File.Copy(Bin + "/InfoBox.exe", dir + "/InfoBox.exe");
            Directory.CreateDirectory(dir + "/UptFile");
            File.WriteAllText(dir + "/UptFile/update.exe", "");
            File.WriteAllText(dir + "/UptFile/notes.txt", "");
        }

        // WaitRun for a process of 2 s that the test waits for itself (else its zombie stays alive).
        Process WaitRun(string version)
        {
            using (Process update = Process.Start("sleep", "2"))
            {
                // The sleep process's id is passed while it still runs, so WaitRun has a live
                // process to wait on.
                Process p = Mono(Bin + "/WaitRun.exe", "1 " + update.Id + " " + version, dir, output);
                update.WaitForExit();
                return p;
            }
        }

        [Fact]
        public void ProcessEnds_VersionMatches_InfoBoxStarts()
        {
            Process p = WaitRun("1.2.0");
            Assert.True(Until(() => p.HasExited && InfoBoxOpen()));
            // A process lasting 2 s yields the wait lines for 0 and 1 seconds.
            Assert.True(Printed(output, "等待揽讯安装结束0秒...") && Printed(output, "等待揽讯安装结束1秒..."));
            // With a matching version, update.exe and notes.txt both remain.
            Assert.Equal(2, Directory.GetFiles(dir + "/UptFile").Length);
        }

        [Fact]
        public void VersionDiffers_WarnsThenDeletesUpdateExes()
        {
            Process p = WaitRun("1.3.0");
            Assert.True(AnswerMessageBox());
            Assert.True(Until(() => p.HasExited));
            Assert.Equal(new[] { dir + "/UptFile/notes.txt" }, Directory.GetFiles(dir + "/UptFile"));
            Assert.False(InfoBoxOpen());
        }
    }
}

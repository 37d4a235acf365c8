using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.CSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Starts the built programs as the README does, each test with a TMPDIR of its own; when the
    // test ends, every process that has that TMPDIR is ended by its id.
    public abstract class ProgramTest : IDisposable
    {
        public static readonly string Root = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../..");
        public static readonly string Bin = Root + "/bin";
        protected readonly string Tmp = NewDir();
        readonly List<Process> started = new List<Process>();

        // Hex digits only: no "setup", "update" or "exe" in the paths that StartLoading looks at.
        protected static string NewDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t" + Guid.NewGuid().ToString("N"))).FullName;
        }

        // `mono exe args` in dir, with MONO_IOMAP=all; output gets what it and its children print.
        protected Process Mono(string exe, string args, string dir, List<string> output, string home = null)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["TMPDIR"] = Tmp;
            if (home != null)
                info.EnvironmentVariables["HOME"] = home;
            Process p = Process.Start(info);
            started.Add(p);
            p.OutputDataReceived += (s, e) => { lock (output) output.Add(e.Data); };
            p.BeginOutputReadLine();
            return p;
        }

        protected static bool Printed(List<string> output, string line)
        {
            lock (output)
                return output.Contains(line);
        }

        protected bool InfoBoxOpen()
        {
            return File.Exists(Tmp + "/InfoBox.wnd");
        }

        // Waits up to 30 s.
        protected static bool Until(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        // Clicks the OK button of the message box on the display; false when none shows in 30 s.
        protected static bool AnswerMessageBox()
        {
            using (Process p = Process.Start("timeout", "30 xdotool search --sync --onlyvisible --name ^OK$ mousemove --window %1 5 5 click 1"))
            {
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }

        // A program with this file version that waits 1 s, then leaves "<name>.ran" in its TMPDIR.
        protected static void VersionedExe(string path, string version)
        {
            string source = "[assembly: System.Reflection.AssemblyFileVersion(\"" + version + "\")] class P { static void Main() {" +
                " System.Threading.Thread.Sleep(1000); System.IO.File.Create(System.IO.Path.GetTempPath() + \"/" +
                Path.GetFileNameWithoutExtension(path) + ".ran\"); } }";
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = path }, source);
            Assert.False(results.Errors.HasErrors);
        }

        public void Dispose()
        {
            foreach (string proc in Directory.GetDirectories("/proc").Where(d => char.IsDigit(Path.GetFileName(d)[0])))
            {
                try
                {
                    if (File.ReadAllText(proc + "/environ").Split('\0').Contains("TMPDIR=" + Tmp))
                        Process.GetProcessById(int.Parse(Path.GetFileName(proc))).Kill();
                }
                catch (Exception)
                {
                }
            }
            foreach (Process p in started)
            {
                p.WaitForExit();
                p.Dispose();
            }
        }
    }
}

/*
 * Polls until the process whose id is args[1] exits, checking every args[0] seconds, then compares
 * ./InfoBox.exe's version with args[2]: it starts the program on a match, otherwise warns and
 * deletes the .exe files in ./UptFile.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using StartLoading;

namespace WaitRun
{
	class Program
	{
		/// <summary>
		/// Compared with TotalSeconds, so the wait gives up after 3000 seconds and returns without
		/// any version check.
		/// </summary>
		const int outtime = 3000;

		static void Main(string[] args)
		{
			int interval = int.Parse(args[0]) * 1000;
			int pidToWait = int.Parse(args[1]);
			LX_Ver updVer = LX_Ver.Parse(args[2]);
			DateTime st = DateTime.Now;
			try
			{
				while (true)
				{
					// Throws ArgumentException once no process has this id, which is how the loop
					// exits into the version check.
					Process.GetProcessById(pidToWait).Dispose();
					var timeSpan = DateTime.Now - st;
					if (timeSpan.TotalSeconds > outtime)
					{
						return;
					}
					Console.WriteLine("等待揽讯安装结束{0}秒...", (int)timeSpan.TotalSeconds);
					Thread.Sleep(interval);
				}
			}
			catch (ArgumentException)
			{
				var afterVer = LX_Ver.TransFVtoLV(FileVersionInfo.GetVersionInfo("./InfoBox.exe"));
				if (afterVer.IsEqual(updVer))
				{
					Process.Start("./InfoBox.exe");
				}
				else
				{
					MessageBox.Show("更新异常，Infobox 版本号并没有改变!");
					// Errors while listing or deleting files are ignored.
					try
					{
						var allFiles = Directory.GetFiles("./UptFile");
						foreach (var item in allFiles)
						{
							if (item.Contains(".exe"))
							{
								File.Delete(item);
							}
						}
					}
					catch
					{
					}
				}
			}
		}
	}
}

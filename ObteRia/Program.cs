/*
 * Hands one URL, the sole command-line argument, to InfoBox: it decodes the URL, drops its first
 * 11 characters, then either sends it to an InfoBox window that answers or starts InfoBox.exe with
 * it as the argument.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Web;
using XQComLibrary.XQProcess;

namespace ObteRia
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                MessageBox.Show("参数不对!");
                return;

            }
            string url = HttpUtility.UrlDecode(args[0]);
            // The 11 characters are counted after decoding, so an encoded prefix counts by its
            // decoded length.
            url = url.Remove(0, 11);
            if (WinMessageUtil.FindWindow32(null, "InfoBox") > 0)
            {
                try
                {
                    WinMessageUtil.SendMessage(null, "InfoBox", url);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("添加URL定制出现错误!" + ex.ToString());
                }
            }
            else
            {
                Directory.SetCurrentDirectory(Application.StartupPath);

                Process.Start(Application.StartupPath + "\\InfoBox.exe", url);
            }
        }
    }
}

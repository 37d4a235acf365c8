/*
 * Starts the program from its own folder, builds the per-user update folder from the registry
 * AppData path, and reads the current version from ../about.xml. SoftSetupManager checks for
 * updates against that version, and lxlogo.exe and InfoBox.exe start only when CheckSetup reports
 * NoUpdate.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace StartLoading
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {

            Console.WriteLine(Application.StartupPath);
            // From here on, relative paths, including the ../about.xml given below, start from the
            // program folder.
            Directory.SetCurrentDirectory(Application.StartupPath);
            RegistryKey shellfolders = Registry.CurrentUser.OpenSubKey(@"software\microsoft\windows\currentversion\explorer\shell folders");
            string userextpath = shellfolders.GetValue("AppData").ToString() + @"\Lanxun\Talratro";
            // Update files are looked for in the UptFile folder under the per-user AppData path.
            string updfiledir = userextpath + @"\UptFile";


            //创建当前文件的版本信息
            AboutDocument about = new AboutDocument("../about.xml");
            LX_Ver ver = about.Version;


            //配置安装管理器，并执行检查安装功能
            SoftSetupManager uptmanager = new SoftSetupManager(updfiledir, 
                Application.StartupPath + @"\InfoBox.exe");
            Console.WriteLine("infobox.exe path: "+ Application.StartupPath + @"\InfoBox.exe");
            //如果没有新版本安装或更新，则启动主程序
            if (uptmanager.CheckSetup(ver) == CheckSetupRst.NoUpdate)
            {
                Process.Start(Application.StartupPath + @"\lxlogo.exe"); //启动logo
                Process.Start(Application.StartupPath + @"\InfoBox.exe"); //启动信息盒子
            }


        }
    }
}

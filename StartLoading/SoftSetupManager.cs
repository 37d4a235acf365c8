/*
 * Decides at startup whether a newer installer or updater waiting in a directory should be
 * launched. CheckSetup first deletes setup and update executables whose product version is not
 * above the running version. It then looks for a remaining setup file and, failing that, an update
 * file, and launches the first one whose file version is newer. A setup launch returns
 * immediately, while an update launch blocks until the updater exits and then starts the named
 * executable. Every lookup scans the directory and matches substrings of the path.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace StartLoading
{
    /// <summary>
    /// Outcome of CheckSetup: which launcher ran, or that neither did.
    /// </summary>
    public enum CheckSetupRst
    {
        NeedSetup,
        NeedUpdate,
        NoUpdate
    }
    public class SoftSetupManager
    {
        private string _UptFileDir;
        private string _ExeFileName;

        public SoftSetupManager(string uptFileDir, string exeFileName)
        {
            _ExeFileName = exeFileName;
            _UptFileDir = uptFileDir;
        }

        /// <summary>
        /// A setup file takes priority: if a newer one exists, the update file is never examined.
        /// Any exception is printed and reported as NoUpdate, so callers cannot tell a failure from
        /// having nothing to do. That covers the directory scan, version reading and a failed
        /// launch.
        /// </summary>
        public CheckSetupRst CheckSetup(LX_Ver curSoftVer)
        {
            try
            {
                //清空老版本的安装文件和升级文件
                ClearOldVer(curSoftVer);

                //检查是否有新版本需要安装
                string setupfile = GetCurSetupFileName();
                if (setupfile != "")
                {
                    LX_Ver setupver = LX_Ver.TransFVtoLV(FileVersionInfo.GetVersionInfo(setupfile));
                    //有新安装文件
                    if (setupver.IsNewThan(curSoftVer))
                    {
                        Console.WriteLine("开始安装版本"+setupver.ToString());
                        // StartSetup repeats the directory search instead of taking setupfile.
                        StartSetup();
                        return CheckSetupRst.NeedSetup;
                    }
                }

                //检查是否有新版本需要更新
                string updatefile = GetCurUpdateFileName();
                if (updatefile != "")
                {
                    LX_Ver updatever = LX_Ver.TransFVtoLV(FileVersionInfo.GetVersionInfo(updatefile));
                    //有新升级文件
                    if (updatever.IsNewThan(curSoftVer))
                    {
                        Console.WriteLine("开始安装版本" + updatever.ToString());
                        StartUpdate();
                        return CheckSetupRst.NeedUpdate;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return CheckSetupRst.NoUpdate;
        }

        /// <summary>
        /// 清空版本号小于等于传入版本号的文件
        /// </summary>
        /// <param name="oldver"></param>
        private void ClearOldVer(LX_Ver oldver)
        {
            //删除小于等于当前版本的setup文件
            DeleteOldSetupFile(oldver);

            //删除小于等于当前版本的update文件
            DeleteOldUpdateFile(oldver);
        }

        /// <summary>
        /// The version here is read from the product-version parts, while CheckSetup compares
        /// file-version parts. A file is deleted when its version is equal to or older than
        /// target_ver. For example, product 1.2.3 against 1.2.3 is deleted, and 1.2.4 is kept.
        /// </summary>
        private void DeleteOldSetupFile(LX_Ver target_ver)
        {
            string[] files = Directory.GetFiles(_UptFileDir);
            foreach (string filename in files)
            {
                if (filename.Contains("setup") && filename.Contains("exe"))
                {
                    FileVersionInfo fileverinfo = FileVersionInfo.GetVersionInfo(filename);
                    LX_Ver curver = new LX_Ver(fileverinfo.ProductMajorPart,
                        fileverinfo.ProductMinorPart,
                        fileverinfo.ProductBuildPart);
                    //不大于目标版本，则进行删除操作
                    if (curver.IsEqual(target_ver) ||curver.IsOldThan(target_ver))
                        File.Delete(filename);
                }
            }
        }

        /// <summary>
        /// Same rule as DeleteOldSetupFile, applied to paths containing "update" and "exe".
        /// </summary>
        private void DeleteOldUpdateFile(LX_Ver target_ver)
        {
            string[] files = Directory.GetFiles(_UptFileDir);
            foreach (string filename in files)
            {
                if (filename.Contains("update") && filename.Contains("exe"))
                {
                    FileVersionInfo fileverinfo = FileVersionInfo.GetVersionInfo(filename);
                    LX_Ver curver = new LX_Ver(fileverinfo.ProductMajorPart,
                        fileverinfo.ProductMinorPart,
                        fileverinfo.ProductBuildPart);
                    //不大于目标版本，则进行删除操作
                    if (curver.IsEqual(target_ver) ||curver.IsOldThan(target_ver))
                        File.Delete(filename);
                }
            }
        }

        /// <summary>
        /// 开始安装
        /// </summary>
        public void StartSetup()
        {
            string setupfile = GetCurSetupFileName();
            if (setupfile == "")
                throw new Exception("异常，安装失败，没有找到安装文件！");

            Process.Start(setupfile);
        }

        /// <summary>
        /// 开始更新
        /// </summary>
        public void StartUpdate()
        {
            string updatefile = GetCurUpdateFileName();
            if (updatefile == "")
                throw new Exception("异常，更新失败，没有更新文件！");

            // Waiting keeps this process blocked until the updater process has exited, so
            // _ExeFileName is started only after that.
            Process p = Process.Start(updatefile); //启动自动更新进程
            p.WaitForExit();

            Console.WriteLine("进程调用完毕");
            Process.Start(_ExeFileName);
        }

        /// <summary>
        /// Returns the first path from Directory.GetFiles that contains both "setup" and "exe", or
        /// an empty string when none matches. With several matches, the result depends on the order
        /// GetFiles returns them.
        /// </summary>
        private string GetCurSetupFileName()
        {
            string[] setupfiles = Directory.GetFiles(_UptFileDir);
            foreach (string file in setupfiles)
            {
                if (file.Contains("setup") && file.Contains("exe"))
                    return file;
            }

            return "";
        }

        private string GetCurUpdateFileName()
        {
            string[] updatefiles = Directory.GetFiles(_UptFileDir);
            foreach (string file in updatefiles)
            {
                if (file.Contains("update") && file.Contains("exe"))
                    return file;
            }

            return "";

        }
    }
}

/*
 * Uninstall actions that run before the package's files are removed. BeforeUninstall first removes
 * the en-us language pack with lpksetup and waits for it. It then deletes two fixed WinSxS folders
 * under the system drive, skipping any that are missing. AfterUninstall does nothing, and the
 * static WriteLog helper appends timestamped lines to a per-day file inside a per-month folder on
 * C:.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Linq;

using System.IO;
using Microsoft.Win32.TaskScheduler;
using FileOperation;

namespace Customization
{
    [RunInstaller(true)]
    public class GaldelioUninstaller : Installer
    {
        private System.ComponentModel.IContainer components;

        public GaldelioUninstaller()
        {
            InitializeComponent();
            BeforeUninstall += new InstallEventHandler(GaldelioUninstaller_BeforeUninstall);
            AfterUninstall += new InstallEventHandler(GaldelioUninstaller_AfterUninstall);
        }

        private void GaldelioUninstaller_BeforeUninstall(object sender, InstallEventArgs e)
        {

            // The language pack is removed first, and lpksetup is waited on before the folders are
            // deleted.
            UninstallLanguage();

            ResetEULA();

        }

        /// <summary>
        /// Same log layout as the installer: C:\&lt;yyyyMM&gt;\rizhi&lt;dd&gt;.log, with the folder
        /// created on demand and new lines appended.
        /// </summary>
        static void WriteLog(string strLog)
        {
            string logFilePath = @"C:\" + DateTime.Now.ToString(@"yyyyMM");
            string logFileName = "rizhi" + DateTime.Now.ToString(@"dd") + ".log";

            logFileName = logFilePath + "\\" + logFileName;

            if (!Directory.Exists(logFilePath))
            {
                //创建文件夹
                Directory.CreateDirectory(logFilePath);
            }

            FileStream fs;
            if (File.Exists(logFileName))
            {
                fs = new FileStream(logFileName, FileMode.Append, FileAccess.Write);
            }
            else
            {
                fs = new FileStream(logFileName, FileMode.Create, FileAccess.Write);
            }

            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + "   ---   " + strLog);
            sw.Close();
            fs.Close();
        }

        private void UninstallLanguage()
        {
            Process process1 = new Process();
            process1.StartInfo.UseShellExecute = true;
            // Sysnative gives a 32-bit process the 64-bit lpksetup. /u removes the en-us pack, and
            // /s runs without UI.
            process1.StartInfo.FileName = "C:\\Windows\\Sysnative\\lpksetup.exe";
            process1.StartInfo.Arguments = "/u en-us /s";
            process1.Start();
            process1.WaitForExit();
        }

        private void ResetEULA()
        {
            string eula1 = @"\Windows\WinSxS\x86_microsoft-windows-l..terpriseg.resources_31bf3856ad364e35_10.0.17763.1_en-us_28334aa3cacb34b8";
            string eula2 = @"\Windows\WinSxS\amd64_microsoft-windows-l..terpriseg.resources_31bf3856ad364e35_10.0.17763.1_en-us_8451e6278328a5ee";
            
            // Gives "C:"-style text with no trailing separator, so the folder constants start with
            // a backslash.
            string systemDrive = System.Environment.ExpandEnvironmentVariables("%SystemDrive%");

            string fileName = systemDrive + eula1;
            this.DeleteDirectory(fileName);

            fileName = systemDrive + eula2;
            DeleteDirectory(fileName);
        }

        /// <summary>
        /// A missing folder is skipped quietly, so uninstall continues on machines where these
        /// folders are absent.
        /// </summary>
        private void DeleteDirectory(string directory)
        {
            if (Directory.Exists(directory))
            {
                FileOperation.FileOperation myfo = new FileOperation.FileOperation();
                myfo.RemoveDirectory(directory);
            }
        }

        private void GaldelioUninstaller_AfterUninstall(object sender, InstallEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}

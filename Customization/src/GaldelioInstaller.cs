/*
 * Custom install actions that configure a Windows machine from the folder passed as the targetdir
 * parameter. AfterInstall reads targetdir and starts the activation client through PowerShell. The
 * other private helpers apply package content: registry and file changes driven by CSV rows,
 * certificate imports, an LGPO run, scheduled tasks, a language pack install, and a rebuild of
 * C:\Recovery\OEM from a mounted WIM image. The fields curLoc, UpdateContentPackageName and
 * doneFile carry the current package location between helpers. Paths are built by plain
 * concatenation of curLoc, a package name and a subfolder, so curLoc is expected to end in a
 * backslash.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Microsoft.Win32.TaskScheduler;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Management.Automation;

using LogOperation;
using FileOperation;
using RegOperation;
using CertOperation;
using CSV;
using Generals;
using Customization.RulesCheck;
using System.Text.RegularExpressions;

using System.IO.Compression;
using System.IO;

namespace Customization
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling, such as InstallUtil or a setup project's custom
    /// actions, find and instantiate this class.
    /// </summary>
    [RunInstaller(true)]
    public class GaldelioInstaller : Installer
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Turns off WOW64 file system redirection for the calling thread, so a 32-bit process
        /// reaches the real System32 instead of SysWOW64. The previous state is written into ptr
        /// and must be passed to Wow64RevertWow64FsRedirection on the same thread.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]

        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);


        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]

        public static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);

        [DllImport("SysRestore.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool CreateRestorePoint(string name);

        [DllImport("SysRestore.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool CompleteRestorePoint();

        /// <summary>
        /// Native helper that takes a program and its argument string. It returns nothing, so
        /// callers get no exit code or error back from it.
        /// </summary>
        [DllImport("RunCommand.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern void RunCommand
            ([MarshalAs(UnmanagedType.LPTStr)] string cmd,
            [MarshalAs(UnmanagedType.LPTStr)] string args);


        /// <summary>
        /// Mounts the given image index of a .wim file onto an existing folder. It returns false on
        /// failure, and SetLastError lets the caller read the Win32 error code afterwards.
        /// </summary>
        [DllImport("Wimgapi.dll", EntryPoint = "WIMMountImage", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern bool WimMountImage([MarshalAs(UnmanagedType.LPWStr)] string MountPath, [MarshalAs(UnmanagedType.LPWStr)]
                                                  string WimFileName, uint ImageIndex, [MarshalAs(UnmanagedType.LPWStr)] string TemporaryPath);


        /// <summary>
        /// With Commit set to false, unmounting discards any changes made in the mount folder and
        /// leaves the .wim file unchanged.
        /// </summary>
        [DllImport("Wimgapi.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern bool WIMUnmountImage([MarshalAs(UnmanagedType.LPWStr)] string MountPath, [MarshalAs(UnmanagedType.LPWStr)]
                                                 string WimFileName, uint ImageIndex, bool Commit);


        /// <summary>
        /// Holds targetdir, normally with a trailing backslash. TorritixTestPath2 overwrites it
        /// without the backslash, and later helpers see whichever form was set last.
        /// </summary>
        private string curLoc = "";
        private string UpdateContentPackageName = "";
        private string doneFile = "";

        /// <summary>
        /// Only the event wiring happens here; the install work runs in AfterInstall, once the
        /// package files are on disk.
        /// </summary>
        public GaldelioInstaller()
        {
            InitializeComponent();
            BeforeInstall += new InstallEventHandler(GaldelioInstaller_BeforeInstall);
            AfterInstall += new InstallEventHandler(GaldelioInstaller_AfterInstall);

        }

        private void GaldelioInstaller_BeforeInstall(object sender, InstallEventArgs e)
        {

        }

        private void GaldelioInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
           
            // Context.Parameters returns null for a missing key, so a missing targetdir makes
            // ToString throw a NullReferenceException and fails the install action.
            curLoc = Context.Parameters["targetdir"].ToString();

            // An empty package name makes the client path targetdir +
            // "\PelmeVoup-3.1.0.3.exe". With the trailing backslash this gives a doubled
            // separator, which Windows tolerates.
            ActivationTest(curLoc, ""); //Activation Client installation
        }

        /// <summary>
        /// Appends one timestamped line to C:\&lt;yyyyMM&gt;\rizhi&lt;dd&gt;.log, creating the
        /// month folder when it is missing. One file is used per day and one folder per month.
        /// </summary>
        static void WriteLog(string strLog)
        {
            FileOperation.FileOperation myFileOpe = new FileOperation.FileOperation();
            // The folder name is six digits, four for the year and two for the month, directly
            // under the C: root.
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

            myFileOpe.RemoveFile(logFilePath, logFileName);
        }


        /// <summary>
        /// Installs the en-us language pack silently from the package's Others folder and blocks
        /// until lpksetup exits. Sysnative lets a 32-bit process reach the 64-bit System32 copy of
        /// lpksetup.
        /// </summary>
        private void SetLanguage(string curLoc, string UpdateContentPackageName)
        {
            Process process1 = new Process();
            process1.StartInfo.UseShellExecute = true;
            process1.StartInfo.FileName = "C:\\Windows\\Sysnative\\lpksetup.exe";
            // The path is quoted, so a curLoc containing spaces stays one /p argument.
            process1.StartInfo.Arguments = "/i en-us /s /p \"" + curLoc + UpdateContentPackageName + "\\Others\" ";
            process1.Start();
            process1.WaitForExit();
        }

        /// <summary>
        /// Calling EndInvoke right after BeginInvoke blocks until the script finishes, so the call
        /// is effectively synchronous. Terminating errors from the script surface as exceptions
        /// from EndInvoke.
        /// </summary>
        private void RunPowershellCommand(string cmdlet)
        {
            using (PowerShell ps = PowerShell.Create())
            {
                ps.AddScript(cmdlet);
                IAsyncResult resultLangSet = ps.BeginInvoke();
                ps.EndInvoke(resultLangSet);
            }
        }

        /// <summary>
        /// Keeps diskpart.txt, which Reset needs, in Panther\GALDELIO before deleting
        /// C:\Recovery\OEM. TorritixTestPath2 later copies it back from Windows.old.
        /// </summary>
        private void TorritixTestPath1()
        {
            LOG log = new LOG();
            FileOperation.FileOperation MoveOperation = new FileOperation.FileOperation();
            // save diskpart.txt, needed for Reset
            if (File.Exists("C:\\Recovery\\OEM\\diskpart.txt"))
            {
                MoveOperation.CopyFile("C:\\Recovery\\OEM", "diskpart.txt", @"C:\Windows\Panther\GALDELIO");
                log.WriteLog("diskpart.txt is saved.");
            }

            // The removal helper gives no result here, so success is judged by checking the folder
            // again afterwards.
            MoveOperation.RemoveDirectory(@"C:\Recovery\OEM");

            if (!Directory.Exists("C:\\Recovery\\OEM"))
                log.WriteLog("C:\\Recovery\\OEM is removed. ");
            else
                log.WriteLog("Directory is not removed.");

        }

        /// <summary>
        /// Rebuilds C:\Recovery\OEM from image 1 of &lt;targetdir&gt;OEM.wim. It mounts the image,
        /// clears the old folder, copies the image across with xcopy, unmounts it, then restores
        /// diskpart.txt.
        /// </summary>
        private void TorritixTestPath2()
        {
            LOG log = new LOG();

            curLoc = Context.Parameters["targetdir"].ToString();
            // Drops the trailing backslash so that "C:\Pkg\" becomes "C:\Pkg", giving
            // C:\Pkg\OEM.wim and the mount folder C:\Pkg\OEM. This assumes targetdir ends in a
            // separator, and an empty value throws.
            curLoc = curLoc.Substring(0, curLoc.Length - 1);
            UpdateContentPackageName = "OEM";
            string wimFile = curLoc + "\\" + UpdateContentPackageName + ".wim";
            string tmpPath = curLoc + "\\" + UpdateContentPackageName;

            // The log labels do not match the variables: the "extractFile" line prints the .wim
            // path and the "doneFile" line prints the mount folder.
            log.WriteLog("curLoc is {0}", curLoc);
            log.WriteLog("extractFile is {0}", wimFile);
            log.WriteLog("doneFile is {0}", tmpPath);

            // WIMMountImage needs an existing, empty folder, so any earlier mount folder is
            // deleted and created again.
            if (Directory.Exists(tmpPath))
            {
                Directory.Delete(tmpPath, true);
            }
            Directory.CreateDirectory(tmpPath);

            // A failed mount ends the rebuild before the old folder is cleared.
            if (!MountWim(wimFile, tmpPath))
            {
                return;
            }

            // Path1 runs only when C:\Recovery\OEM exists. It saves diskpart.txt and then deletes
            // the folder, so xcopy fills a fresh folder.
            if (Directory.Exists("C:\\Recovery\\OEM"))
            {
                TorritixTestPath1();
            }


            // The trailing backslash tells xcopy that the target is a folder, so it does not
            // prompt whether the target is a file or a directory.
            XCopy(tmpPath, @"C:\Recovery\" + UpdateContentPackageName + "\\");

            // The mount is released after the copy. Because the unmount does not commit, OEM.wim
            // itself stays untouched.
            UnmountWim(wimFile, tmpPath);

            // restore diskpart.txt
            if (File.Exists("C:\\Windows.old\\Windows\\Panther\\GALDELIO\\diskpart.txt"))
            {
                FileOperation.FileOperation MoveOperation = new FileOperation.FileOperation();
                MoveOperation.CopyFile(@"C:\Windows.old\Windows\Panther\GALDELIO", "diskpart.txt", @"C:\Recovery\OEM");
                log.WriteLog("diskpart is restored to OEM folder.");
            }

        }


        /// <summary>
        /// Mounts image index 1 with no temporary path. The error code is read immediately after
        /// the call, before any other API call can overwrite it.
        /// </summary>
        private bool MountWim(string wimPath, string dst)
        {
            LOG log = new LOG();
            bool mount = WimMountImage(dst, wimPath, 1, null);
            if (!mount)
            {
                int err = Marshal.GetLastWin32Error();
                log.WriteLog("mount wim failed. err: " + err);
            }
            return mount;
        }


        private void UnmountWim(string wimPath, string dst)
        {
            WIMUnmountImage(dst, wimPath, 1, false);
        }

        /// <summary>
        /// Copies a whole tree. /E includes empty subfolders, /H includes hidden and system files,
        /// /K keeps attributes, and /O and /X carry ownership, ACLs and audit settings.
        /// </summary>
        private void XCopy(string src, string dst)
        {
            String inputSource = "xcopy.exe";
            // For src "C:\Pkg\OEM" and dst "C:\Recovery\OEM\", the argument string is "C:\Pkg\OEM"
            // "C:\Recovery\OEM\" followed by the flags.
            String inputArgs = "\"" + src + "\"" + " " + "\"" + dst + "\"" + "  /O /X /E /H /K";

            LOG logger = new LOG();
            logger.WriteLog(inputSource + " " + inputArgs);

            RunCommand(inputSource, inputArgs);
        }


        /// <summary>
        /// Applies registry changes listed in a CSV found under curLoc. Each data row names a root,
        /// subkey, property, value, type and an operation, where "+" sets a value and "-" deletes a
        /// key or a value.
        /// </summary>
        private void RegTest(string curLoc, string UpdateContentPackageName)
        {
            LOG myLog = new LOG();
            FileOperation.FileOperation myFileOpe = new FileOperation.FileOperation();


            // The pattern matches any name with text before "Registry.csv" and optional text after
            // it, for example a file ending in "Registry.csv.en".
            string CsvFilePath = myFileOpe.MatchFile(curLoc, @".+Registry\.csv.*");
            myLog.WriteLog("reg csv loc is {0}", CsvFilePath);
            bool hasHeadLine = true;
            bool firstFlag = true;
            CsvOperation csv = null;

            // A ".csv.en" file is Base64-decoded into memory before parsing, and a plain ".csv" is
            // read from disk. Any other ending leaves csv null, and the loop below then throws.
            if (Regex.IsMatch(CsvFilePath, @"\.csv\.en$"))
            {
                BaseDecode myBase = new BaseDecode(CsvFilePath);
                myBase.Base64Decode();

                csv = new CsvOperation(new MemoryStream(myBase.GetOutContent()), hasHeadLine, ',');
            }
            else if (Regex.IsMatch(CsvFilePath, @"\.csv$"))
            {
                csv = new CsvOperation(CsvFilePath, hasHeadLine, ',');
            }



            String Root = "";
            String subKey = "";
            String property = "";
            String value = "";
            String type = "";
            String operation = "";

            RegOperation.RegOperation myRegOpe = new RegOperation.RegOperation();

            while (csv.HasNext())
            {
                CsvRow row = new CsvRow();
                int ret = csv.GetNextLine(row);
                if (ret == 1)
                {
                    //ret == 1: with valid infomation;
                    //ret == 0: comments or empty line

                    //only two cases to skip: 
                    //1: the first line is CSV head lint  , or 
                    //2: Points to an empty line or continue to the end
                    if (hasHeadLine & firstFlag)
                    {
                        firstFlag = false;
                        continue;
                    }

                    RegCsvOper csvRow = new RegCsvOper(row);

                    Root = csvRow.getRoot();
                    subKey = csvRow.getsubKey();
                    property = csvRow.getProperty();
                    value = csvRow.getValue();
                    type = csvRow.getType();
                    operation = csvRow.getOperation();

                    myLog.WriteLog("Registry CSV file line number is {0}", csv.GetCurLineNum());
                    myLog.WriteLog("  ++Root is {0}, Subkey is {1}, Property is {2}, Value is {3}, Operation is {4}, Type is {5}",
                        Root, subKey, property, value, operation, type);

                    if (operation == "+")
                    {
                        // "@" in the property column stands for the key's default value, which is
                        // written under an empty value name.
                        if (property == "@")
                        {
                            property = "";
                        }
                        myRegOpe.SetRegProperty(Root, subKey, property, value, type);
                    }
                    else if (operation == "-")
                    {
                        if (type == "KEY")
                        {
                            myRegOpe.RemoveRegKey(Root, subKey);
                        }
                        else if (type == "VALUE")
                        {
                            myRegOpe.RemoveRegValue(Root, subKey, property);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies file copies, deletions and replacements listed in a CSV. Source files come from
        /// the package's Files folder, and targets are the same relative paths on the system drive.
        /// </summary>
        private void FileTest(string curLoc, string UpdateContentPackageName)
        {
            LOG myLog = new LOG();
            FileOperation.FileOperation myFileOpe = new FileOperation.FileOperation();

            //1, get the csv file
            string CsvFilePath = myFileOpe.MatchFile(curLoc, @".+File\.csv.*");
            myLog.WriteLog("FileTest: csv loc is {0}", CsvFilePath);

            //2, prepare csv operation
            bool hasHeadLine = true;
            bool firstFlag = true;
            CsvOperation csv = null;

            IntPtr oldRedirection = IntPtr.Zero;
            // Redirection is turned off before any CSV work, so that System32 paths in the rows
            // reach the real folder from a 32-bit process.
            bool rv = Wow64DisableWow64FsRedirection(ref oldRedirection);
            if (!rv)
            {
                WriteLog("FileTest:faild to change to system32");
                // If redirection cannot be turned off, no row is applied at all.
                return;
            }

            try
            {
                if (Regex.IsMatch(CsvFilePath, @"\.csv\.en$"))
                {
                    BaseDecode myBase = new BaseDecode(CsvFilePath);
                    myBase.Base64Decode();

                    csv = new CsvOperation(new MemoryStream(myBase.GetOutContent()), hasHeadLine, ',');
                }
                else if (Regex.IsMatch(CsvFilePath, @"\.csv$"))
                {
                    csv = new CsvOperation(CsvFilePath, hasHeadLine, ',');
                }

                String fileName = "";
                String filePath = "";
                String fileSrcLoc = "";
                String fileDstLoc = "";
                String operation = "";

                // Expands to the drive letter with a colon and no trailing backslash, for example
                // "C:".
                String systemDrive = System.Environment.ExpandEnvironmentVariables("%SystemDrive%");

                //3, start file handling of CSV ref to the next line
                while (csv.HasNext())
                {
                    CsvRow row = new CsvRow();
                    int ret = csv.GetNextLine(row);
                    if (ret == 1)
                    {
                        if (hasHeadLine & firstFlag)
                        {
                            firstFlag = false;
                            continue;
                        }

                        //obtain each element of this line
                        FileCsvOper csvRow = new FileCsvOper(row);

                        filePath = csvRow.getPath();

                        // The path column must start with a backslash. For curLoc "C:\Pkg\",
                        // package "Content" and path "\Windows\Fonts", the source is
                        // "C:\Pkg\Content\Files\Windows\Fonts" and the target is
                        // "C:\Windows\Fonts".
                        fileSrcLoc = curLoc + UpdateContentPackageName + @"\Files" + filePath;
                        fileDstLoc = systemDrive + filePath;
                        fileName = csvRow.getFileName();
                        operation = csvRow.getOperation();

                        myLog.WriteLog("File CSV file line number is {0}", csv.GetCurLineNum());
                        myLog.WriteLog("  ++Filename is {0}, src location is {1}, dst location is {2}, Operation is {3}",
                            fileName, fileSrcLoc, fileDstLoc, operation);

                        //handle the file opreation: Add / Delete
                        if (operation == "+")
                        {
                            myFileOpe.CopyFile(fileSrcLoc, fileName, fileDstLoc);
                        }
                        else if (operation == "-")
                        {
                            myFileOpe.RemoveFile(fileDstLoc, fileName);
                        }
                        else if (operation == "*")
                        {
                            myFileOpe.ReplaceFile(fileSrcLoc, fileName, fileDstLoc);
                        }
                    }
                }
            }
            finally
            {
                // Restores redirection for this thread, also when the loop throws.
                Wow64RevertWow64FsRedirection(oldRedirection);
            }
        }

        /// <summary>
        /// Registers a task that runs UserConfig.exe at every user logon, with the highest run
        /// level for the Users group, and stops it after one minute.
        /// </summary>
        private void TaskTest()
        {
            // Task test
            TaskDefinition td = TaskService.Instance.NewTask();

            // User Privilege
            td.Principal.GroupId = @"Builtin\Users";
            td.Principal.RunLevel = TaskRunLevel.Highest;

            // some task settings
            td.Settings.DisallowStartIfOnBatteries = false;
            td.Settings.StopIfGoingOnBatteries = false;
            td.Settings.Compatibility = TaskCompatibility.V2_2;
            td.Settings.ExecutionTimeLimit = System.TimeSpan.FromMinutes(1);

            // add user customization action to the task
            ExecAction exec1 = new ExecAction(@"C:\Users\Public\GSKU_HKCU\UserConfig.exe", null, null);
            td.Actions.Add(exec1);

            //set trigger when user log on
            LogonTrigger logontrigger = new LogonTrigger();
            td.Triggers.Add(logontrigger);

            // register the task to admin's
            TaskService.Instance.RootFolder.RegisterTaskDefinition("GSKU User Settings", td);

        }

        /// <summary>
        /// Imports one certificate with the store name "mid" and four with "root", all into the
        /// machine scope. The paths are relative to curLoc, which must end in a backslash.
        /// </summary>
        private void CertTest(string curLoc)
        {
            String mid = @"Files_V0-G.1012.000\Certs\CMITdev6.cer";
            String root1 = @"Files_V0-G.1012.000\Certs\GALDELIORoot.cer";

            
            String root2 = @"Files_V0-G.1012.000\Certs\DigiCert Assured ID Root CA.cer";
            String root3 = @"Files_V0-G.1012.000\Certs\DigiCert Global Root CA.cer";
            String root4 = @"Files_V0-G.1012.000\Certs\DigiCert High Assurance EV Root CA.cer";

            CertOperation.CertOperation certOpe = new CertOperation.CertOperation();
            certOpe.ImportCert(curLoc + mid, "mid", "Machine");
            certOpe.ImportCert(curLoc + root1, "root", "Machine");
            certOpe.ImportCert(curLoc + root2, "root", "Machine");
            certOpe.ImportCert(curLoc + root3, "root", "Machine");
            certOpe.ImportCert(curLoc + root4, "root", "Machine");

        }

        private void LgpoTest(string curLoc, string UpdateContentPackageName)
        {
            LOG myLog = new LOG();
            myLog.WriteLog("Start LGPO operation\n");
            // LGPO /t applies a text policy file. The file path is quoted, so spaces in curLoc
            // keep it one argument.
            string lgpoLoc = curLoc + UpdateContentPackageName + "\\GroupPolicy\\LGPO.exe";
            
            string optionT = " /t";
            string LGPO_TXT = "\\GroupPolicy\\LGPO_1014.txt";
            string txtLoc = curLoc + UpdateContentPackageName + LGPO_TXT;

            myLog.WriteLog("lgpo executables' location: {0}, arguments: {1}"
                , lgpoLoc, optionT + " \"" + txtLoc + "\"");

            // RunCommand returns no status, so whether the policy was applied is not checked here.
            RunCommand(lgpoLoc, optionT + " \"" + txtLoc + "\"");

        }

        private void ActivationTest(string curLoc, string UpdateContentPackageName)
        {
            LOG myLog = new LOG();
            myLog.WriteLog("Start Activation Client installation\n");

            string actClientLoc = curLoc + UpdateContentPackageName + "\\PelmeVoup-3.1.0.3.exe";

            myLog.WriteLog("active client is {0}", actClientLoc);
            string arguments = "/verysilent  /norestart";

            // The path is wrapped in single quotes and run with the call operator. Doubling each
            // quote keeps it literal, so "C:\It's\a.exe" becomes 'C:\It''s\a.exe'.
            RunPowershellCommand("& '" + actClientLoc.Replace("'", "''") + "' " + arguments);

        }

        private void RemoveTempInstalledDirectory(string curLoc)
        {
            if (Directory.Exists(curLoc))
            {
                FileOperation.FileOperation myOperation = new FileOperation.FileOperation();
                myOperation.RemoveDirectory(curLoc);
            }
        }

        /// <summary>
        /// Overwrites WCM.adml and MDM.adml in the en-US PolicyDefinitions folder with copies from
        /// srcPath. Nothing happens when srcPath is missing.
        /// </summary>
        private void ReplaceADML(string srcPath)
        {
            if(Directory.Exists(srcPath))
            {
                string wcmAdml = "WCM.adml";
                string mdmAdml = "MDM.adml";
                LOG myLog = new LOG();
                FileOperation.FileOperation myOperation = new FileOperation.FileOperation();
                myLog.WriteLog("repleace adml {0} and {1}", wcmAdml, mdmAdml);
                string defFolder = System.Environment.ExpandEnvironmentVariables("%SystemDrive%") + "\\Windows\\PolicyDefinitions\\en-US";
                myOperation.ReplaceFile(srcPath, wcmAdml, defFolder);
                myOperation.ReplaceFile(srcPath, mdmAdml, defFolder);
            }
        }

        
        /// <summary>
        /// Writes an HKLM RunOnce value that points at the package's cleaner executable. Windows
        /// runs it at the next logon and removes the value.
        /// </summary>
        private void CleanerOnce(string curLoc, string UpdateContentPackageName)
        {
            RegOperation.RegOperation myRegOpe = new RegOperation.RegOperation();
            LOG log = new LOG();
            string Root = "hklm";
            string subKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce";
            string property = "Cleaner";
            string type = "REG_SZ";
            string value = curLoc + UpdateContentPackageName + "\\Executables\\RemoveCKB2018061101.exe";
            log.WriteLog("cleaner locaion is {0}", value);
            myRegOpe.SetRegProperty(Root, subKey, property, value, type);
        }

        /// <summary>
        /// Schedules RemoveInstalledFiles.exe from the default profile's Temp folder, with curLoc
        /// as its argument, to run once 60 seconds after registration.
        /// </summary>
        private void  TaskRemoveTempInstalledDirectory(string curLoc, string UpdateCPkgName)
        {
            string tempFolder = System.Environment.ExpandEnvironmentVariables("%SystemDrive%") + @"\Users\Default\AppData\Local\Temp\";
            // Task test to remove temp folder
            TaskDefinition td = TaskService.Instance.NewTask();

            // User Privilege
            td.Principal.GroupId = @"Builtin\Users";
            td.Principal.RunLevel = TaskRunLevel.Highest;

            // some task settings
            td.Settings.DisallowStartIfOnBatteries = false;
            td.Settings.StopIfGoingOnBatteries = false;
            td.Settings.Compatibility = TaskCompatibility.V2_2;
            td.Settings.ExecutionTimeLimit = System.TimeSpan.FromMinutes(1);

            // add user customization action to the task
            //"Script$ is setup for compiled exe file: install package -> installer -> Custom action data -> Script"
            //The action item is compiled as "RemoveInstalledFiles.exe"
            ExecAction exec1 = new ExecAction(tempFolder + @"RemoveInstalledFiles.exe", null, null);
            // The quotes keep a curLoc that contains spaces as a single argument.
            string arguments = "\"" + curLoc + "\"";

            exec1.Arguments = arguments;  //provide folder path as the parameter

            td.Actions.Add(exec1);

            // The start time is taken when this line runs, so the task fires about a minute after
            // registration.
            Trigger trigger = new TimeTrigger(System.DateTime.Now.AddSeconds(60));
            td.Triggers.Add(trigger);

            // register the task to admin's
            TaskService.Instance.RootFolder.RegisterTaskDefinition("Remove TempInstalled Files", td);

        }


        /// <summary>
        /// format and args are combined with string.Format, so literal braces in format must be
        /// doubled. "&amp;exit" closes cmd after the batch. An exception is logged, not thrown.
        /// </summary>
        public void RunBatchFile(string path, string format, params object[] args)
        {
            try
            {
                Process p = new Process();
                LOG myLog = new LOG();
                myLog.WriteLog("inside RunBatchFile");
                p.StartInfo.FileName = "cmd.exe";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // Both outputs are drained as they come, so a batch that writes a lot never blocks.
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                // For path "C:\a b\x.bat", format "{0} /q" and args "in", the command line sent to
                // cmd is "C:\a b\x.bat" in /q &exit.
                string argString = string.Format(format, args);
                argString = string.Format("\"{0}\" {1} {2}", path, argString, "&exit");
                // WaitForExit returns only after cmd reads "exit".
                p.StandardInput.WriteLine(argString);
                p.StandardInput.AutoFlush = true;
                p.WaitForExit();
                myLog.WriteLog("excution command line is: {0}", argString);
            }
            catch (Exception ex)
            {
                new LOG().WriteLog("RunBatchFile failed: {0}", ex.Message);
            }

        
        }


        /// <summary>
        /// Reads the whole script file and runs its text as one script, blocking until it
        /// completes. Its output objects are discarded.
        /// </summary>
        private void RunPowershell(string psf, string param = null)
        {
            string script = File.ReadAllText(psf);

            using (PowerShell PowerShellInstance = PowerShell.Create())
            {
                PowerShellInstance.AddScript(script);
                Collection<PSObject> PSOutput = PowerShellInstance.Invoke();
                foreach (PSObject p in PSOutput)
                {
                }
            }
        }

        /// <summary>
        /// Depends on curLoc being set by an earlier step; while it is still empty, the path
        /// becomes \EnableRestorePoint.ps1 on the current drive.
        /// </summary>
        private void EnableRestorePoint()
        {
            string filepath = curLoc + @"\EnableRestorePoint.ps1";
            RunPowershell(filepath);
        }


        /// <summary>
        /// Runs every rule parsed from the XML file, grouped by rule type. Each result is printed
        /// to the console and not combined or returned.
        /// </summary>
        private void TestRuleCheckRun(string XmlRuleFile)
        {
            ParseRule pr = new ParseRule(XmlRuleFile);
            foreach ( RegKeyExists it in pr.GetRegKeyExistsList() )
            {
                RuleRegKeyExistsCheck rulecheck = new RuleRegKeyExistsCheck(it.key, it.subkey, it.exist);
                rulecheck.RunCheck();
                bool ret = rulecheck.GetCheckResult();
                Console.WriteLine(@"result is {0}", ret);
            }

            foreach (RegValueExists it in pr.GetRegValueExistsList())
            {
                RuleRegValueExistsCheck RuleVC = new RuleRegValueExistsCheck(it.key, it.subkey, it.value, it.type, it.exist);
                RuleVC.RunCheck();
                bool ret = RuleVC.GetCheckResult();
                Console.WriteLine(@"result is {0}", ret);

            }

            foreach (FileExists it in pr.GetFileExistsList())
            {
                RuleFileExistsCheck rulecheck = new RuleFileExistsCheck(it.path, it.exist);
                rulecheck.RunCheck();
                bool ret = rulecheck.GetCheckResult();
                Console.WriteLine(@"result is {0}", ret);
            }

            foreach (WmiQuery it in pr.GetWmiQueryList())
            {
                RuleWmiQueryCheck rulecheck = new RuleWmiQueryCheck(it.wnamespace, it.wqlquery, it.expect);
                rulecheck.RunCheck();
                bool ret = rulecheck.GetCheckResult();
                Console.WriteLine(@"result is {0}", ret);
            }
        }

        /// <summary>
        /// Sets the shared package fields from targetdir and extracts
        /// &lt;targetdir&gt;&lt;name&gt;.zip into targetdir. For "C:\Pkg\" and "Content", the zip
        /// is "C:\Pkg\Content.zip" and doneFile is "C:\Pkg\Content".
        /// </summary>
        private void SetContentNameAndExtractFile(string UpdateCPkgName)
        {
            LOG log = new LOG();
            curLoc = Context.Parameters["targetdir"].ToString();
            UpdateContentPackageName = UpdateCPkgName;
            string extractFile = curLoc + UpdateContentPackageName + ".zip";
            doneFile = curLoc + UpdateContentPackageName;

            log.WriteLog("curLoc is {0}", curLoc);
            log.WriteLog("extractFile is {0}", extractFile);
            log.WriteLog("doneFile is {0}", doneFile);

            // ExtractToDirectory throws when a file it would write already exists. Deleting
            // doneFile clears the way only if the zip's entries sit under a top-level folder named
            // like the package.
            if (Directory.Exists(doneFile))
            {
                Directory.Delete(doneFile, true);
            }
            ZipFile.ExtractToDirectory(extractFile, curLoc);
        }

        /// <summary>
        /// Disposes the component container created in InitializeComponent, then lets the base
        /// Installer release its own resources.
        /// </summary>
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

/*
 * Wraps a native library's exported file routines (copy, delete, take ownership, delete directory,
 * pattern search) in instance methods that add logging and managed steps around them. Each method
 * builds full paths by joining a directory and a name with a backslash, then calls the native
 * exports in a fixed order. For deletion and replacement, ownership is taken and attributes are
 * reset before the native delete is called. ReplaceFile stages the new file under a name_new name,
 * so the old file is removed only after the copy reports success. No state is kept between calls,
 * and each method creates its own logger.
 */
using System;
using System.Text;
using System.IO;
using LogOperation;

namespace FileOperation
{
    public class FileOperation
    {
        /// <summary>
        /// Every import targets the same native library with stdcall and Unicode, so LPTStr strings
        /// are passed as UTF-16 pointers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("FileOperationWithPriviledge.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern int DeleteFileWithPrivilege([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
          string filename);
        [System.Runtime.InteropServices.DllImport("FileOperationWithPriviledge.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern int CopyFileWithPrivilege(
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
          string srcPath,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
          string dstPath,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
          string fileName);
        [System.Runtime.InteropServices.DllImport("FileOperationWithPriviledge.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool DeleteDirectoryWithPrivilege(
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]  string directory);
        /// <summary>
        /// The caller allocates buf and the native side writes its result into it, so buf's
        /// capacity bounds what can come back (see MatchFile).
        /// </summary>
        [System.Runtime.InteropServices.DllImport("FileOperationWithPriviledge.dll", EntryPoint = "FindSpecifiedFileUnderDirectory", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool FindSpecifiedFileUnderDirectory(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
            string directory,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
            string regexp,
            [System.Runtime.InteropServices.Out]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
            StringBuilder buf);
        [System.Runtime.InteropServices.DllImport("FileOperationWithPriviledge.dll", EntryPoint = "TakeFileOwnership", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool TakeFileOwnership([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
          string dstPath);
        /// <summary>
        /// Uses the same argument order as CopyFileWithPrivilege: source directory, destination
        /// directory, then the bare file name. ReplaceFile treats a zero result as failure.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("FileOperationWithPriviledge.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern int copyFileWithoutPrivilege(
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
          string srcPath,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
          string dstPath,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
          string fileName);
        /// <summary>
        /// The managed parameter order (src, name, dst) differs from the native one (src, dst,
        /// name). The native result is only logged, and callers get 0 in every case.
        /// </summary>
        public int CopyFile(string srcPath, string fileName, string dstPath)
        {
            LOG logger = new LOG();
            logger.WriteLog("dst location is {0}", dstPath);
            logger.WriteLog("src location is {0}", srcPath);
            int retVal = CopyFileWithPrivilege(srcPath, dstPath, fileName);
            logger.WriteLog("inside try, the return value is {0}", retVal);
            return 0;
        }
        /// <summary>
        /// Recursively mirrors FileFolder under FolderTo. Files go into FolderTo plus FileFolder's
        /// last path segment, and each subfolder recurses with that new folder as its target, so
        /// each call rebuilds the tree one level deeper. Per-file native results are ignored and 0
        /// is returned.
        /// </summary>
        public int CopyFileFolder(String FileFolder, String FolderTo)
        {
            //Copy current folder contain files
            String FolderName = FileFolder.Substring(FileFolder.LastIndexOf("\\") + 1, FileFolder.Length - FileFolder.LastIndexOf("\\") - 1);
            // Example: FileFolder C:\a\b and FolderTo D:\x give FolderName b, and D:\x\b is
            // created if it is absent.
            if (!Directory.Exists(FolderTo + "\\" + FolderName))
                Directory.CreateDirectory(FolderTo + "\\" + FolderName);
            //Get all files
            string[] files = Directory.GetFiles(FileFolder);
            for (int i = 0; i < files.Length; i++)
            {
                //Separate file informantion and path
                String FileOnlyName = files[i].Substring(files[i].LastIndexOf("\\") + 1, files[i].Length - files[i].LastIndexOf("\\") - 1);
                // The native copy takes the directory and the name separately, so each full path
                // is split back into both parts.
                String FilePath = Path.GetDirectoryName(files[i]);
                LOG logger = new LOG();
                logger.WriteLog("Copy " + FilePath + " to " + FolderTo + "\\" + FolderName + " N: " + FileOnlyName);
                CopyFileWithPrivilege(FilePath, FolderTo + "\\" + FolderName, FileOnlyName);
            }

            //Determin current folder is containing folders
            DirectoryInfo folder = new DirectoryInfo(FileFolder);
            DirectoryInfo[] subfolders;
            subfolders = folder.GetDirectories();
            for (int n = 0; n < subfolders.Length; n++)
            {
                String SubPath = FileFolder + "\\" + subfolders[n].ToString();
                CopyFileFolder(SubPath, FolderTo + "\\" + FolderName);
            }
            return 0;
        }

        /// <summary>
        /// Does nothing when the file is absent and returns 0 either way; the native delete's
        /// result is only logged.
        /// </summary>
        public int RemoveFile(string Path, string filename)
        {
            LOG logger = new LOG();
            logger.WriteLog("Path is {0}", Path);
            logger.WriteLog("file is {0}", filename);
            String FilePath = Path + "\\" + filename;
            if (File.Exists(FilePath))
            {
                // Ownership and a Normal attribute, which clears read-only, are both set before
                // the native delete is attempted.
                TakeFileOwnership(FilePath);
                File.SetAttributes(FilePath, FileAttributes.Normal);
                int retVal = DeleteFileWithPrivilege(FilePath);
                logger.WriteLog("File exists, remove it, return value is {0}", retVal);
            }
            return 0;
        }
        /// <summary>
        /// Installs srcPath\fileName at dstPath\fileName. Returns -1 only when the staged copy
        /// fails, and 0 otherwise.
        /// </summary>
        public int ReplaceFile(string srcPath, string fileName, string dstPath)
        {
            LOG logger = new LOG();
            logger.WriteLog("file is {0}", fileName);
            String FilePath = dstPath + "\\" + fileName;
            String TempFilePath = srcPath + "\\" + fileName;
            String strExtension = Path.GetExtension(FilePath);
            if (File.Exists(FilePath))
            {
                var suffix = "_new";
                // Example: app.dll becomes app_new.dll. The source is renamed, not copied, so
                // srcPath no longer holds app.dll afterwards.
                string tempFileName = Path.GetFileNameWithoutExtension(TempFilePath) + suffix + strExtension;
                String TempMovedFilePath = srcPath + "\\" + tempFileName;
                // A name_new copy left by an earlier replace would make File.Move throw.
                File.Delete(TempMovedFilePath);
                File.Move(TempFilePath, TempMovedFilePath);
                int retVal = copyFileWithoutPrivilege(srcPath, dstPath, tempFileName);
                logger.WriteLog("File exists, copy it, return value is {0}", retVal);
                // Without the copy the old file must stay, so a failed copy ends the replace here.
                if (retVal == 0)
                    return -1;
                String TempDstFilePath = dstPath + "\\" + tempFileName;
                TakeFileOwnership(FilePath);
                // The old attributes are read after ownership is taken and reapplied to the
                // replacing file at the end, so flags such as read-only carry over.
                FileAttributes oldAttribute = File.GetAttributes(FilePath);
                logger.WriteLog("File named {0} oldAttribute is {1}", FilePath, oldAttribute);
                File.SetAttributes(FilePath, FileAttributes.Normal);
                int retVal2 = DeleteFileWithPrivilege(FilePath);
                logger.WriteLog("File exists, remove it, return value is {0}", retVal2);
                // If the old file is still present after the delete, this Move throws because its
                // target exists, which leaves app_new.dll in dstPath.
                File.Move(TempDstFilePath, FilePath);
                logger.WriteLog("File named {0} attribute is {1}", FilePath, oldAttribute);
                File.SetAttributes(FilePath, oldAttribute);
            }
            else
            {
                // With no existing target, the file is copied under its own name, and the result
                // of this copy is not checked.
                int retVal = copyFileWithoutPrivilege(srcPath, dstPath, fileName);
                logger.WriteLog("File exists, copy it, return value is {0}", retVal);
                // Ownership is taken on the newly copied destination file.
                TakeFileOwnership(FilePath);
            }
            return 0;
        }
        /// <summary>
        /// The native boolean result is only logged, not returned.
        /// </summary>
        public void RemoveDirectory(string directory)
        {
            LOG logger = new LOG();
            bool ret = DeleteDirectoryWithPrivilege(directory);
            logger.WriteLog("Delete Direcotry {0} is {1}", directory, ret ? "true" : "false");
        }
        
        public string MatchFile(string directory, string regexp)
        {
            // Progress goes to the console here rather than to the log used elsewhere.
            Console.WriteLine("directory is {0}, reg is {1}", directory, regexp);
            // The native search receives a buffer with capacity 255. Its contents are returned
            // whether or not the call reports success.
            StringBuilder result = new StringBuilder(255);
            bool success = FindSpecifiedFileUnderDirectory(directory, regexp, result);
            Console.WriteLine("return is {0}, string is:{1} ", success, result);
            return result.ToString();
        }
    }
}

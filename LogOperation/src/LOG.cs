using System;
using System.IO;

namespace LogOperation
{
    /// <summary>
    /// The shared daily log of the setup parts: one timestamped line per call, appended to
    /// C:\yyyyMM\rizhiDD.log, in the same folder, name and line format as the WriteLog methods of
    /// CleanVirtualPage and the installers.
    /// </summary>
    public class LOG
    {
        public void WriteLog(string format, params object[] args)
        {
            string folderName = @"C:\" + DateTime.Now.ToString("yyyyMM");
            string name = folderName + @"\rizhi" + DateTime.Now.ToString("dd") + ".log";

            if (!Directory.Exists(folderName))
            {
                Directory.CreateDirectory(folderName);
            }

            using (StreamWriter logWriter = new StreamWriter(name, true))
            {
                logWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + "   ---   " + string.Format(format, args));
            }
        }
    }
}

using System;
using System.Diagnostics;

namespace Galdelio.Activation.Client
{
    /// <summary>
    /// Controls Windows services through sc.exe, Windows' service control tool, run as a process.
    /// </summary>
    public static class ServiceControl
    {
        /// <summary>
        /// Runs "sc.exe stop name" and then "sc.exe start name", waiting for each. A service that
        /// is not running makes the stop fail, and the start is still run.
        /// </summary>
        public static void RestartService(string name)
        {
            try
            {
                RunSc("stop " + name);
                RunSc("start " + name);
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("重启服务" + name + "失败：\r\n" + ex.Message, EventLogEntryType.Error);
            }
        }

        private static void RunSc(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("sc.exe", arguments);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
            }
        }
    }
}

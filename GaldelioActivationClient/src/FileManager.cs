using System;
using System.Diagnostics;
using System.IO;

namespace Galdelio.Activation.Client
{
    /// <summary>
    /// The marker file that the licence service reads when it starts.
    /// </summary>
    public static class FileManager
    {
        /// <summary>
        /// One fixed path under the common application data folder (C:\ProgramData on Windows).
        /// </summary>
        private static readonly string MarkerFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Galdelio", "Marker.dat");

        /// <summary>
        /// Writes the bytes over any earlier marker file. Returns false on failure.
        /// </summary>
        public static bool WriteMarkerFile(byte[] data)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(MarkerFilePath));
                File.WriteAllBytes(MarkerFilePath, data);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("写入激活授权文件失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return false;
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.Management;
using Microsoft.Win32;

namespace Galdelio.Activation.Client
{
    /// <summary>
    /// The system's activation state from Windows' licensing (WMI), and the OS version from the
    /// registry.
    /// </summary>
    public static class ActiveStatus
    {
        /// <summary>
        /// True only when a Windows licence with a product key installed reports LicenseStatus 1
        /// (licensed). Any failure, including a host without WMI, gives false.
        /// </summary>
        public static bool IsSystemActived()
        {
            try
            {
                // 55c92734-... is the licensing application id of Windows itself.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT LicenseStatus FROM SoftwareLicensingProduct WHERE ApplicationID = '55c92734-d682-4d71-983e-d6ec3f16059f' AND PartialProductKey IS NOT NULL"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        if (Convert.ToUInt32(obj["LicenseStatus"]) == 1)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取系统激活状态失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns {major, minor, build}; null when a value is missing or cannot be read.
        /// </summary>
        public static uint[] GetOsVersion()
        {
            try
            {
                // The two numbers are DWORDs and the build is text, as Windows stores them. A
                // missing value makes the cast or the parse throw.
                uint major = (uint)(int)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "CurrentMajorVersionNumber", null);
                uint minor = (uint)(int)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "CurrentMinorVersionNumber", null);
                uint build = uint.Parse((string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "CurrentBuildNumber", null));
                return new uint[] { major, minor, build };
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取操作系统版本失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return null;
            }
        }
    }
}

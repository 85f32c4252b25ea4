using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Galdelio.Activation.Client
{
    /// <summary>
    /// Keeps activation data in UEFI firmware variables, one variable per EntryType under the
    /// vendor GUID of NativeMethods, so that it survives a reinstall. A variable holds the 32-byte
    /// SHA-256 of the data followed by the data, the layout of the unsigned device marker in the
    /// registry. Where the firmware or the kernel32 calls are not there, every method gives false.
    /// </summary>
    public static class ClipUefi
    {
        public enum EntryType
        {
            Marker,
            SN_PK
        }

        /// <summary>
        /// Data read from a variable. IsValid is false when the data no longer matches its hash.
        /// </summary>
        public class Entry
        {
            public bool IsValid;
            public byte[] Data;
        }

        // EFI_VARIABLE_NON_VOLATILE | EFI_VARIABLE_BOOTSERVICE_ACCESS | EFI_VARIABLE_RUNTIME_ACCESS
        private const uint Attributes = 7;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetFirmwareType(out uint FirmwareType);

        private static string VariableName(EntryType type)
        {
            return "Galdelio" + type.ToString();
        }

        /// <summary>
        /// True when Windows booted from UEFI firmware (FirmwareTypeUefi).
        /// </summary>
        public static bool IsUefiValid()
        {
            try
            {
                uint type;
                return GetFirmwareType(out type) && type == 2;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取UEFI固件类型失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return false;
            }
        }

        public static bool IsMarkerFileInUEFI()
        {
            Entry entry;
            return TryLoad(EntryType.Marker, out entry) && entry.IsValid;
        }

        public static bool TryLoad(EntryType type, out Entry entry)
        {
            entry = null;
            try
            {
                if (!NativeMethods.EnableSystemEnvironmentPrivilege())
                    return false;
                byte[] buffer = new byte[32 * 1024];
                uint attributes;
                uint size = NativeMethods.GetFirmwareEnvironmentVariableExW(VariableName(type), NativeMethods.GaldelioGuid, buffer, (uint)buffer.Length, out attributes);
                if (size == 0)
                    return false;
                byte[] hash = buffer.Take(32).ToArray();
                byte[] data = buffer.Skip(32).Take((int)size - 32).ToArray();
                entry = new Entry();
                entry.Data = data;
                using (SHA256 sha = SHA256.Create())
                {
                    entry.IsValid = GaldelioRegistry.CompareArray(sha.ComputeHash(data), hash);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("从UEFI读取" + VariableName(type) + "失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return false;
            }
        }

        public static bool TrySave(EntryType type, byte[] data)
        {
            try
            {
                if (!NativeMethods.EnableSystemEnvironmentPrivilege())
                    return false;
                using (SHA256 sha = SHA256.Create())
                {
                    byte[] value = sha.ComputeHash(data).Concat(data).ToArray();
                    return NativeMethods.SetFirmwareEnvironmentVariableExW(VariableName(type), NativeMethods.GaldelioGuid, value, (uint)value.Length, Attributes);
                }
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("向UEFI写入" + VariableName(type) + "失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// A variable written with no data is deleted.
        /// </summary>
        public static bool TryDelete(EntryType type)
        {
            try
            {
                if (!NativeMethods.EnableSystemEnvironmentPrivilege())
                    return false;
                return NativeMethods.SetFirmwareEnvironmentVariableExW(VariableName(type), NativeMethods.GaldelioGuid, null, 0, Attributes);
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("从UEFI删除" + VariableName(type) + "失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return false;
            }
        }
    }
}

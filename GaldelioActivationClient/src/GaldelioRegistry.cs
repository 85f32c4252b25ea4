/*
 * Persists and reads the client's activation state in the registry: a hash-checked device marker,
 * serial number and product key, activation mode, server addresses, per-channel identifiers and
 * dates. Most accessors wrap one or two Registry.GetValue/SetValue calls in a try/catch that logs
 * the failure to the event log. The failure then becomes a neutral result: null, false, 0, a 1970
 * date, or the HResult cast to uint. Many of them rethrow only when the exception's HResult equals
 * the specific value compared in that method. The device marker is the only binary value:
 * SaveUnsignedDeviceMarker prefixes it with its SHA-256 hash, and GetUnsignedDeviceMarker and
 * UnsignedDeviceMarkerExist both split it and recheck that hash through CompareArray. The class
 * holds no fields, so the registry is the only shared store, and readers see whatever the last
 * writer left there.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Galdelio.Activation.Client
{
    /// <summary>
    /// Every accessor reads or writes values under HKLM\SOFTWARE\GALDELIO\Active, except the version
    /// lookup. Writing to HKLM needs administrative rights; a denied write is caught and reported
    /// like any other failure.
    /// </summary>
    public static class GaldelioRegistry
    {
        /// <summary>
        /// Returns true only when both arrays have the same length and every byte matches, so two
        /// empty arrays compare equal. A null argument throws, and the marker readers' catch blocks
        /// handle that.
        /// </summary>
        public static bool CompareArray(byte[] bt1, byte[] bt2)
        {
            int iLen1 = bt1.Length;
            int iLen2 = bt2.Length;
            // Checking lengths first means a stored hash shorter than 32 bytes fails here instead
            // of indexing past its end.
            if (iLen1 != iLen2)
                return false;
            for (int i = 0; i < iLen1; i++)
            {
                if (bt1[i] != bt2[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gets a flag string from NativeMethods.GetGaldelioSystemFlag and hashes its
        /// Encoding.Default bytes with MD5. Returns true only when the lowercase hex digest equals
        /// the fixed value below. A failed native call returns false without hashing.
        /// </summary>
        public static bool IsDORSALIOSystem()
        {
            try
            {
                if (!NativeMethods.GetGaldelioSystemFlag(out string str))
                    return false;
                var md5 = new MD5CryptoServiceProvider();
                // BitConverter.ToString gives "AB-CD-..." form, so removing the dashes and
                // lowercasing yields plain lowercase hex for an exact comparison. Encoding.Default
                // is platform dependent, so non-ASCII flags may hash differently across runtimes.
                if (BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(str)))
                    .Replace("-", "").ToLower() != "4ce466348b31337b34e0f3c8e2e2b5b2")
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取CMGE标签失败：\r\n" + ex.Message, EventLogEntryType.Error);
                // Only an exception with this HResult propagates. Any other failure, including one
                // thrown by the native call, is logged and reported as false.
                if (ex.HResult == -2146233040)
                    throw ex;
                return false;
            }
        }

        /// <summary>
        /// Stores time as a string value. With check set, the time is first moved forward to at
        /// least 15 minutes after the current UTC time.
        /// </summary>
        public static void SetLastActiveTime(string time, bool check = false)
        {
            try
            {
                if (check)
                {
                    DateTime dateTime = DateTime.Parse(time);
                    // Example: a time parsed as 10 minutes after UtcNow gives 10 ≤ 14, so it is
                    // replaced by UtcNow + 15 minutes. A time 20 minutes ahead is kept as passed,
                    // and past times give a negative difference and are replaced. Subtraction
                    // ignores DateTime.Kind, so the parsed value is effectively treated as UTC.
                    if ((dateTime - DateTime.UtcNow).TotalMinutes <= 14.0)
                    {
                        dateTime = DateTime.UtcNow.AddMinutes(15.0);
                        // ToString uses the current culture, so this text parses back correctly
                        // only under a compatible culture. With check false, the caller's string
                        // is written as given, without parsing.
                        time = dateTime.ToString();
                    }
                }

                // A parse failure (when check is true) and a write failure both land in the catch
                // below. The method returns nothing and never rethrows, so callers cannot tell the
                // write failed except through the event log.
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "LastActiveTime", time, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("设置最后激活时间失败：\r\n" + ex.Message, EventLogEntryType.Error);
            }
        }

        public static string GetLastActiveTime()
        {
            try
            {
                // An absent value returns the null default. A non-string value makes the cast
                // throw, which is logged and also yields null.
                return (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "LastActiveTime", null);
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取最后激活时间失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return null;
            }
        }

        /// <summary>
        /// The stored layout is a 32-byte SHA-256 of the marker followed by the marker itself; for
        /// example, a 10-byte marker is stored as 42 bytes. Returns true after the write and false
        /// on a handled failure.
        /// </summary>
        public static bool SaveUnsignedDeviceMarker(byte[] marker)
        {
            try
            {
                using (SHA256 sha = SHA256.Create())
                {
                    // A null marker makes ComputeHash throw before anything is written.
                    byte[] hash = sha.ComputeHash(marker);
                    byte[] numArray = new byte[hash.Length + marker.Length];
                    hash.CopyTo(numArray, 0);
                    marker.CopyTo(numArray, hash.Length);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "UnsignedDeviceMarker", numArray, RegistryValueKind.Binary);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("保存离线激活标记失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return false;
            }
        }

        /// <summary>
        /// Clears the marker by writing a zero-length binary value rather than deleting it.
        /// GetUnsignedDeviceMarker and UnsignedDeviceMarkerExist treat length 0 as no marker.
        /// </summary>
        public static bool RemoveUnsignedDeviceMarker()
        {
            try
            {
                byte[] data = new byte[0];
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "UnsignedDeviceMarker", data, RegistryValueKind.Binary);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("删除离线激活标记失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return false;
            }
        }

        /// <summary>
        /// Returns the marker bytes only when the stored value is non-empty and its leading 32
        /// bytes match a fresh SHA-256 of the rest; otherwise it returns null. Unlike most
        /// accessors, this one logs nothing on failure.
        /// </summary>
        public static byte[] GetUnsignedDeviceMarker()
        {
            try
            {
                // If the key is missing, GetValue returns null and the Length check below throws.
                // The catch turns that into null unless the HResult matches, and a non-binary
                // value's failed cast is handled the same way.
                byte[] buffer = (byte[])Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "UnsignedDeviceMarker", null);
                if (buffer.Length == 0)
                    return null;
                // Take and Skip do not throw on short input. A 20-byte value gives a 20-byte
                // "hash" and an empty remainder, whose 32-byte digest fails CompareArray's length
                // check, so null is returned.
                byte[] hash = buffer.Take(32).ToArray();
                byte[] array = buffer.Skip(32).ToArray();
                using (SHA256 sha = SHA256.Create())
                {
                    byte[] hash2 = sha.ComputeHash(array);
                    if (!CompareArray(hash2, hash))
                        return null;
                }
                return array;
            }
            catch (Exception ex)
            {
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        /// <summary>
        /// Performs the same split-and-verify as GetUnsignedDeviceMarker but reports only whether a
        /// valid marker is present. An empty, altered or unreadable value gives false, and nothing
        /// is logged.
        /// </summary>
        public static bool UnsignedDeviceMarkerExist()
        {
            try
            {
                byte[] buffer = (byte[])Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "UnsignedDeviceMarker", null);
                if (buffer.Length == 0)
                    return false;
                byte[] hash = buffer.Take(32).ToArray();
                byte[] array = buffer.Skip(32).ToArray();
                using (SHA256 sha = SHA256.Create())
                {
                    byte[] hash2 = sha.ComputeHash(array);
                    if (CompareArray(hash2, hash))
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                if (ex.HResult == -2146233040)
                    throw ex;
                return false;
            }
        }

        /// <summary>
        /// Writes the serial number, then the product key, as two separate values. If the second
        /// write fails, the first stays written. Failures show up only in the event log or as a
        /// rethrown exception.
        /// </summary>
        public static void SaveUserSnPK(string sn, string pk)
        {
            try
            {
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "GaldelioSN", sn, RegistryValueKind.String);
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "GaldelioPK", pk, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("保存用户输入的序列号和产品密钥失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
            }
        }

        /// <summary>
        /// Returns true only when both values are non-empty. On every other path both out
        /// parameters are set to null, so callers never get one without the other.
        /// </summary>
        public static bool GetUserSnPK(out string sn, out string pk)
        {
            try
            {
                sn = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "GaldelioSN", "");
                // When the key itself is missing, GetValue returns null and sn.Length throws into
                // the catch. When only the value name is absent, the "" default reaches this check
                // and returns false.
                if (sn.Length == 0)
                {
                    sn = pk = null;
                    return false;
                }
                pk = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "GaldelioPK", "");
                // IsNullOrEmpty covers a null pk as well as an empty one, so the pk value cannot
                // throw here the way sn can.
                if (string.IsNullOrEmpty(pk))
                {
                    sn = pk = null;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                if (ex.HResult == -2146233040)
                    throw ex;
                sn = pk = null;
                return false;
            }
        }

        /// <summary>
        /// A DWORD comes back boxed as int, so it must be unboxed to int before the uint
        /// conversion, which reinterprets the bits in the default unchecked context. For example, a
        /// stored -1 reads as 4294967295. An absent value gives the 0 default. A missing key gives
        /// null, the unbox throws, and the method logs and returns 0.
        /// </summary>
        public static uint GetActiveMode()
        {
            try
            {
                return (uint)(int)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "ActiveMode", 0);
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取激活模式失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return 0;
            }
        }

        /// <summary>
        /// Returns 0 on success and the exception's HResult cast to uint on failure, so callers
        /// test for nonzero. This setter never rethrows.
        /// </summary>
        public static uint SetActiveMode(uint mode)
        {
            try
            {
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "ActiveMode", mode, RegistryValueKind.DWord);
                return 0;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("设置激活模式失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return (uint)ex.HResult;
            }
        }

        /// <summary>
        /// Empty and absent values both map to null, so a server set to "" looks the same as an
        /// unset one.
        /// </summary>
        public static string GetActivationServer()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "ActivationServer", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取在线激活服务器地址失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        public static string GetIntranetActivationServer()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "IntranetActivationServer", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取内部激活服务器地址失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        /// <summary>
        /// Returns 0 on success or the failing HResult as uint. A null addr makes SetValue throw,
        /// and that is reported the same way unless the HResult matches.
        /// </summary>
        public static uint SetIntranetActivationServer(string addr)
        {
            try
            {
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "IntranetActivationServer", addr, RegistryValueKind.String);
                return 0;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("设置内部激活服务器地址失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return (uint)ex.HResult;
            }
        }

        /// <summary>
        /// Uses the same empty-or-absent-to-null mapping as the server getters, so callers check
        /// for null rather than "".
        /// </summary>
        public static string GetKeyholderId()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "KeyholderId", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取KeyholderId失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        /// <summary>
        /// Pairs with GetKeyholderId. It returns 0 on success or the HResult as uint, and rethrows
        /// only for the compared value.
        /// </summary>
        public static uint SetKeyholderId(string id)
        {
            try
            {
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "KeyholderId", id, RegistryValueKind.String);
                return 0;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("设置KeyholderId失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return (uint)ex.HResult;
            }
        }

        /// <summary>
        /// Returns 1970-01-01 (Kind Unspecified) for an empty or unset value and for handled
        /// failures, so that date doubles as the not-set result.
        /// </summary>
        public static DateTime GetMarkerExpirationDate()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "MarkerExpirationDate", "");
                if (str.Length == 0)
                    return new DateTime(1970, 1, 1);
                // Parse uses the current culture and must accept the text that
                // SetMarkerExpirationDate wrote with ToString. Unparseable text throws into the
                // catch below.
                return DateTime.Parse(str);
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取ExpirationDate失败：\r\n" + ex.Message, EventLogEntryType.Error);
                // Only the HResult compared here is rethrown. Every other exception is logged and
                // answered with the 1970 date.
                if (ex.HResult == -2146233038)
                    throw ex;
                return new DateTime(1970, 1, 1);
            }
        }

        /// <summary>
        /// Stores the date with ToString() in the current culture's format, so
        /// GetMarkerExpirationDate reads it back only under a compatible culture. Returns 0 or the
        /// HResult as uint.
        /// </summary>
        public static uint SetMarkerExpirationDate(DateTime ExpirationDate)
        {
            try
            {
                // The value is written as a string, not a binary or numeric date, so any reader
                // must parse it.
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "MarkerExpirationDate", ExpirationDate.ToString(), RegistryValueKind.String);
                return 0;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("设置过期时间失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233039)
                    throw ex;
                return (uint)ex.HResult;
            }
        }

        /// <summary>
        /// Online, intranet and offline each have their own Guid, SkuId and EditionPkpn values.
        /// Among these, only the intranet SkuId has a setter in this class.
        /// </summary>
        public static string GetOnlineActivationGuid()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "OnlineGuid", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取在线激活全局唯一标识符失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        public static string GetIntranetActivationGuid()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "IntranetGuid", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取内部激活全局唯一标识符失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        public static string GetOfflineActivationGuid()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "OfflineGuid", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取离线激活全局唯一标识符失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        public static string GetOnlineActivationSkuId()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "OnlineSkuId", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取在线激活Keyholder版本失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        public static string GetIntranetActivationSkuId()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "IntranetSkuId", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取内网激活Keyholder版本失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        /// <summary>
        /// The parameter is named edition, but it is written to the IntranetSkuId value that
        /// GetIntranetActivationSkuId reads.
        /// </summary>
        public static uint SetIntranetActivationSkuId(string edition)
        {
            try
            {
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "IntranetSkuId", edition, RegistryValueKind.String);
                return 0;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("设置内部激活Keyholder版本失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return (uint)ex.HResult;
            }
        }

        public static string GetOfflineActivationSkuId()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "OfflineSkuId", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取离线激活Keyholder版本失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        /// <summary>
        /// The EditionPkpn getters follow the same pattern: raw string or null, with no parsing or
        /// format check.
        /// </summary>
        public static string GetOnlineEditionPkpn()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "OnlineEditionPkpn", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取在线激活产品版本标识失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        public static string GetIntranetEditionPkpn()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "IntranetEditionPkpn", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取内网激活产品版本标识失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        public static string GetOfflineEditionPkpn()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "OfflineEditionPkpn", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取离线激活产品版本标识失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        /// <summary>
        /// Reads the value named ExpirationDates, which is separate from MarkerExpirationDate, and
        /// returns it as raw text without parsing, unlike GetMarkerExpirationDate.
        /// </summary>
        public static string GetExpirationDate()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "ExpirationDates", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取激活过期时间失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        /// <summary>
        /// Returns the stored address exactly as written, without checking that it is a well-formed
        /// URL; empty or absent gives null.
        /// </summary>
        public static string GetAndroidAppDownloadUrl()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "AndroidAppAddress", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取CMGE激活助手安卓版下载地址失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        /// <summary>
        /// Same handling as the Android address, applied to the IosAppAddress value.
        /// </summary>
        public static string GetIosAppDownloadUrl()
        {
            try
            {
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\GALDELIO\\Active", "IosAppAddress", "");
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取CMGE激活助手IOS版下载地址失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }

        public static string GetDorsalioVersion()
        {
            try
            {
                // Reads from the Windows CurrentVersion key rather than the GALDELIO key, so this
                // value is outside what the setters in this class write.
                string str = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "EditionSubVersion", "");
                // An empty or absent EditionSubVersion gives null, and a missing key ends in the
                // catch.
                if (str.Length == 0)
                    return null;
                return str;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("获取CMGE版本失败：\r\n" + ex.Message, EventLogEntryType.Error);
                if (ex.HResult == -2146233040)
                    throw ex;
                return null;
            }
        }
    }
}

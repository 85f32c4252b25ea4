/*
 * Performs registry edits mostly through a native library's privileged routines, which take the
 * root key, subkey path and item as strings. These cover writing string and DWORD values, deleting
 * a value and deleting a key tree. CreateRegItem instead walks a backslash-separated path with
 * managed RegistryKey objects, opening segments that exist and creating missing ones, one
 * recursive call per segment. The nested RegistryInterop class enables the restore and backup
 * privileges on the process token, then mounts or unmounts a hive file under a fixed name below
 * HKEY_USERS. Its static flag, shared by Load and Unload, keeps that privilege step from repeating
 * once it has succeeded.
 */
using LogOperation;
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;

namespace RegOperation
{
    public class RegOperation
    {
        /// <summary>
        /// Every native entry point takes the root key as text rather than a handle;
        /// CharSet.Unicode makes each LPTStr argument a UTF-16 string.
        /// </summary>
        [DllImport("RegOperationWithPriviledge.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DeleteKeyWithPriviledge([MarshalAs(UnmanagedType.LPTStr)] string hkey, [MarshalAs(UnmanagedType.LPTStr)] string subkey, [MarshalAs(UnmanagedType.LPTStr)] string item); 
        [DllImport("RegOperationWithPriviledge.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DeleteKeyTreeWithPriviledge([MarshalAs(UnmanagedType.LPTStr)] string hkey, [MarshalAs(UnmanagedType.LPTStr)] string subkeypar, [MarshalAs(UnmanagedType.LPTStr)] string key);
        [DllImport("RegOperationWithPriviledge.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int EnablePrivilege([MarshalAs(UnmanagedType.LPTStr)] String lpszPrivilegeName, int bEnable);
        [DllImport("RegOperationWithPriviledge.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UpdateIntegerValueWithPriviledge([MarshalAs(UnmanagedType.LPTStr)] string hkey, [MarshalAs(UnmanagedType.LPTStr)] string subkey, [MarshalAs(UnmanagedType.LPTStr)] string item, UInt32 value); 
        [DllImport("RegOperationWithPriviledge.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UpdateStringValueWithPriviledge([MarshalAs(UnmanagedType.LPTStr)] string hkey, [MarshalAs(UnmanagedType.LPTStr)] string subkey, [MarshalAs(UnmanagedType.LPTStr)] string item, [MarshalAs(UnmanagedType.LPTStr)] string value, int size); 
        [DllImport("RegOperationWithPriviledge.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void LoadHive();

        /// <summary>
        /// Logger used by CreateRegItem; RemoveRegKey writes through its own local instance
        /// instead.
        /// </summary>
        LOG log = new LOG();

        /// <summary>
        /// Dispatches on the exact, case-sensitive type text; any type other than REG_SZ or
        /// REG_DWORD writes nothing.
        /// </summary>
        public void SetRegProperty(String Root, String Subkey, String property, string value, String type)
        {
            if (type == "REG_SZ")
            {
                // The size passed is value's character count, so a null value throws here before
                // the native call.
                UpdateStringValueWithPriviledge(Root, Subkey, property, value, value.Length);
                return;
            }
            if (type == "REG_DWORD")
            {
                UInt32 val;
                // The value must be decimal and fit in 32 bits; other text writes nothing.
                if (!UInt32.TryParse(value, out val))
                    return;
                // For example "42" writes 42, while "0x2A" or "-1" fail parsing and return above.
                bool ret = UpdateIntegerValueWithPriviledge(Root, Subkey, property, val);
                // The native result is printed to the console only; the caller gets no indication
                // of failure.
                Console.WriteLine("return value is {0}", ret);
            }

            return;
        }

        /// <summary>
        /// True when an entry is toCheck itself, compared as comp says.
        /// </summary>
        public bool Contain(string[] source, string toCheck, StringComparison comp)
        {
            // Linear scan: an empty array gives false and a null array throws.
            for (int i = 0; i < source.Length; i++)
            {
                if (string.Equals(source[i], toCheck, comp))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Recursion example: with Subkey "Software\Minetia", the first call opens or creates
        /// Software under rk, then calls itself with "Minetia" on that child key.
        /// </summary>
        public void CreateRegItem(RegistryKey rk, String Subkey)
        {
            // Split always returns at least one element, so the length check below always passes.
            String[] Subkey_names = Subkey.Split('\\');

            int Subkey_name_length = Subkey_names.Length;

            // If the Path is Software\\Minetia, it consists ["Software", "Minetia"], the stop condition is to reach the end of ["Software", "Minetia"]
            if (Subkey_name_length > 0)
            {
                // Case-insensitive match, matching how the registry compares key names.
                if (Contain(rk.GetSubKeyNames(), Subkey_names[0], StringComparison.OrdinalIgnoreCase))
                {
                    // Last segment already exists, so there is nothing to create.
                    if (Subkey_name_length == 1)
                    {
                        log.WriteLog("registry key is {0}\\{1}", rk.ToString(), Subkey_names[0]);
                        return;
                    }
                    //if Subkey_name_length = 1, namely Subkey = Software\\Minetia, and there is already a subkey in the HKLM\\Software Path, just return
                    rk = rk.OpenSubKey(Subkey_names[0], RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
                    // OpenSubKey cannot hit a missing key here, because the check above found the
                    // name among rk's children.
                    log.WriteLog("registry key is {0}", rk.ToString());
                    log.WriteLog("\n\n");
                    // Drops the first segment and its backslash: "Software\Minetia" gives
                    // Substring(9) = "Minetia".
                    String temp = Subkey.Substring(Subkey_names[0].Length + 1);
                    CreateRegItem(rk, temp);

                }
                else
                {
                    // CreateSubKey opens the key if it already exists.
                    rk = rk.CreateSubKey(Subkey_names[0], RegistryKeyPermissionCheck.ReadWriteSubTree);
                    // Recursion stops when this was the final segment.
                    if (Subkey_name_length > 1)
                    {
                        String temp = Subkey.Substring(Subkey_names[0].Length + 1);
                        CreateRegItem(rk, temp);
                    }
                }
            }
           // At this point rk refers to the child opened or created in this frame, not the key the
           // caller passed in.
           rk.Close();

        }

         /// <summary>
         /// Splits the path into parent and leaf and deletes the leaf's whole tree. For example,
         /// "Software\Minetia\Cache" (22 chars, leaf 5) becomes parent Substring(0, 22-5-1=16) =
         /// "Software\Minetia" and leaf "Cache".
         /// </summary>
         public void RemoveRegKey(string Root, String Subkey)
        {
            String subToRemove = "";
            String[] Subkey_names = Subkey.Split('\\');

            int length = Subkey_names.GetLength(0);

            int wholeLength = Subkey.Length;
            int removeLength = Subkey_names[length - 1].Length;

            // A single segment has no parent, so the tree is deleted directly under Root. A
            // trailing backslash yields an empty leaf.
            if (length > 1)
            {
                Subkey = Subkey.Substring(0, wholeLength - removeLength - 1);
            } else
            {
                Subkey = "";
            }

            subToRemove = Subkey_names[length - 1];

            LOG log = new LOG();
            log.WriteLog("  ++Inside RemoveRegKey: root is {0}, subkey is {1}, toRemove is {2}", Root, Subkey, subToRemove);
            // The native result is discarded.
            DeleteKeyTreeWithPriviledge(Root, Subkey, subToRemove);
            return;
        }


        /// <summary>
        /// Passes Value as the native item argument under Root\Subkey; the result is discarded.
        /// </summary>
        public void RemoveRegValue(string Root, String Subkey, string Value)
        {
            DeleteKeyWithPriviledge(Root, Subkey, Value);
            return;
        }

        /// <summary>
        /// Declarations for adjusting the process token and loading a registry hive file directly
        /// through advapi32.
        /// </summary>
        public class RegistryInterop
        {
            public const int TOKEN_ADJUST_PRIVILEGES = 0x0020;
            public const int TOKEN_QUERY = 0x0008;
            public const int SE_PRIVILEGE_ENABLED = 0x00000002;
            public const string SE_RESTORE_NAME = "SeRestorePrivilege";
            public const string SE_BACKUP_NAME = "SeBackupPrivilege";
            /// <summary>
            /// The predefined HKEY_USERS handle value, passed as a plain uint to RegLoadKey and
            /// RegUnLoadKey.
            /// </summary>
            public const uint HKEY_USERS = 0x80000003;
            /// <summary>
            /// Load and Unload both use this name, so Unload removes whatever Load mounted.
            /// </summary>
            public const string HIVE_SUBKEY = "Test";

            /// <summary>
            /// Holds exactly one privilege entry inline, so PrivilegeCount must stay 1 to match the
            /// layout.
            /// </summary>
            public struct TOKEN_PRIVILEGES
            {
                public int PrivilegeCount;
                public RegistryInterop.LUID Luid;
                public int Attributes;
            }

            public struct LUID
            {
                public int LowPart;
                public int HighPart;
            }

            [System.Runtime.InteropServices.DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern int OpenProcessToken(IntPtr ProcessHandle, int DesiredAccess, ref IntPtr tokenhandle);
            [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern IntPtr GetCurrentProcess();
            [System.Runtime.InteropServices.DllImport("kernel32.dll")]
            public static extern int CloseHandle(IntPtr handle);
            [System.Runtime.InteropServices.DllImport("advapi32.dll", CharSet =System.Runtime.InteropServices.CharSet.Auto)]
            public static extern int LookupPrivilegeValue(string lpsystemname, string lpname, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] ref RegistryInterop.LUID lpLuid);
            [System.Runtime.InteropServices.DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern int AdjustTokenPrivileges(IntPtr tokenhandle, int disableprivs,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
                ref RegistryInterop.TOKEN_PRIVILEGES Newstate,
                int bufferlength, int PreivousState, int Returnlength);
            [System.Runtime.InteropServices.DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
            public static extern int RegLoadKey(uint hKey, string lpSubKey, string lpFile);
            [System.Runtime.InteropServices.DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
            public static extern int RegUnLoadKey(uint hKey, string lpSubKey);

            private static bool gotPrivileges;

            /// <summary>
            /// RegLoadKey and RegUnLoadKey need the restore and backup privileges enabled on the
            /// caller's token; this enables both.
            /// </summary>
            private static void GetPrivileges()
            {
                // Get a token for this process.
                IntPtr tokenhandle = IntPtr.Zero;
                RegistryInterop.TOKEN_PRIVILEGES structure1 = new RegistryInterop.TOKEN_PRIVILEGES();
                RegistryInterop.TOKEN_PRIVILEGES structure2 = new RegistryInterop.TOKEN_PRIVILEGES();
                RegistryInterop.LUID lpLuid1 = new RegistryInterop.LUID();
                RegistryInterop.LUID lpLuid2 = new RegistryInterop.LUID();
                // A null system name looks the privilege up on the local machine.
                LookupPrivilegeValue(null, SE_RESTORE_NAME, ref lpLuid1);
                structure1.PrivilegeCount = 1;
                // The looked-up privilege is switched on rather than removed.
                structure1.Attributes = SE_PRIVILEGE_ENABLED;
                structure1.Luid = lpLuid1;
                LookupPrivilegeValue(null, SE_BACKUP_NAME, ref lpLuid2);
                structure2.PrivilegeCount = 1;
                structure2.Attributes = SE_PRIVILEGE_ENABLED;
                structure2.Luid = lpLuid2;
                // The access needed to change the token's privileges.
                OpenProcessToken(GetCurrentProcess(), TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref tokenhandle);
                // Zero for the previous-state arguments means the old settings are not returned; a
                // nonzero result means the call itself succeeded.
                int ret1 = AdjustTokenPrivileges(tokenhandle, 0, ref structure1, 1024, 0, 0);
                int ret2 = AdjustTokenPrivileges(tokenhandle, 0, ref structure2, 1024, 0, 0);
                // The enabled privileges stay on the process token after this handle is closed.
                CloseHandle(tokenhandle);

                // The flag is set only when both adjustments succeeded, so a failure is retried
                // by the next Load or Unload.
                gotPrivileges = ret1 != 0 && ret2 != 0;
            }

            /// <summary>
            /// Mounts the hive file under HKEY_USERS\Test and returns the subkey name, so callers
            /// can open HKEY_USERS plus that name to reach the loaded data; null when it fails.
            /// </summary>
            public static string Load(string file)
            {
                // Privileges are requested lazily, the first time a hive is mounted.
                if (!gotPrivileges)
                    GetPrivileges();

                // A failed mount gives null instead of the name.
                if (RegistryInterop.RegLoadKey(RegistryInterop.HKEY_USERS, RegistryInterop.HIVE_SUBKEY, file) != 0)
                    return null;

                // Returns the fixed subkey name rather than a RegistryKey, leaving the opening of
                // the mounted data to the caller.
                return RegistryInterop.HIVE_SUBKEY;
            }

            /// <summary>
            /// Uses the same lazy privilege step as Load, because unloading needs the same
            /// privileges.
            /// </summary>
            public static void Unload()
            {
                if (!gotPrivileges)
                    GetPrivileges();

                // The result is discarded, so a failed unload, such as when nothing is mounted,
                // goes unnoticed.
                RegistryInterop.RegUnLoadKey(RegistryInterop.HKEY_USERS, RegistryInterop.HIVE_SUBKEY);
            }

        }
    }
}

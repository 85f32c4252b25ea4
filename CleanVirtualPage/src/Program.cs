/*
 * Reads the Windows edition string from the local-machine registry, extracts a major, branch,
 * minor and build version from it, and writes ClearPageFileAtShutdown as DWORD 0 under Memory
 * Management only when that version equals one of three fixed ones. GSKUVersion holds the four
 * parts as strings and compares them numerically, reading the build as a two-digit month, day and
 * year. Each VerifyVersion call rereads the registry. WriteLog appends timestamped lines to a
 * per-day file inside a per-month folder on drive C. IsV0H and Is0428 are separate checks that log
 * their outcome.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Text.RegularExpressions;


namespace CleanVirtualPage
{
    public class GSKUVersion
    {
        public String MajorVersion = "";
        public String Branch = "";
        public String MinorVersion = "";
        public String BuildNumber = "";


        public GSKUVersion(String mj, String br, String mn, String bn)
        {
            MajorVersion = mj;
            Branch = br;
            MinorVersion = mn;
            BuildNumber = bn;
        }

        public override string ToString()
        {
            // With parts "0", "H", "1020", "000" this gives "GSKUv0-H.1020.000"; an empty Branch
            // drops the hyphen as well.
            String re = "GSKUv";
            re += MajorVersion;
            if (Branch != "")
            {
                re += "-" + Branch;
            }

            re += "." + MinorVersion + "." + BuildNumber;

            return re;
        }


        /// <summary>
        /// Branch is not compared, so V0-G.1020.000 and V0-H.1020.000 count as the same. A null v2
        /// makes CompareMajor return 1, so the result is false. A null v1 throws.
        /// </summary>
        public static bool IsSame(GSKUVersion v1, GSKUVersion v2)
        {
            if (v1.CompareMajor(v2) == 0 &&
                v1.CompareMinor(v2) == 0 &&
                v1.CompareBuildNumber(v2) == 0)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// A null argument sorts below this instance. Int32.Parse throws on non-digits or on digit
        /// runs too large for an int.
        /// </summary>
        public int CompareMajor(GSKUVersion v)
        {
            if (v == null)
            {
                return 1;
            }

            if (Int32.Parse(MajorVersion) > Int32.Parse(v.MajorVersion))
            {
                return 1;
            }
            else if (Int32.Parse(MajorVersion) == Int32.Parse(v.MajorVersion))
            {
                return 0;

            }
            else
            {
                return -1;
            }
        }

        public int CompareMinor(GSKUVersion v)
        {
            if (v == null)
            {
                return 1;
            }

            if (Int32.Parse(MinorVersion) > Int32.Parse(v.MinorVersion))
            {
                return 1;
            }
            else if (Int32.Parse(MinorVersion) == Int32.Parse(v.MinorVersion))
            {
                return 0;

            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Two build strings that both fail the six-digit pattern both map to DateTime.MinValue and
        /// compare equal. For example, "000" against "000" gives 0.
        /// </summary>
        public int CompareBuildNumber(GSKUVersion v)
        {
            if (v == null)
            {
                return 1;
            }

            DateTime d1 = this.TransferBuildNumber();
            DateTime d2 = v.TransferBuildNumber();

            return DateTime.Compare(d1, d2);

        }


        public DateTime TransferBuildNumber()
        {
            if (BuildNumber == null)
            {
                return DateTime.MinValue;
            }
            // The match must be exactly six digits, read as MMDDYY. "000" fails this and yields
            // MinValue.
            Regex rg = new Regex(@"^([0-9]{2})([0-9]{2})([0-9]{2})$");

            if (rg.Match(BuildNumber).Success)
            {
                int month = Int32.Parse(BuildNumber.Substring(0, 2));
                int day = Int32.Parse(BuildNumber.Substring(2, 2));
                int year = Int32.Parse(BuildNumber.Substring(4, 2)) + 2000;

                // Six digits that form no real date, such as month 13, make this constructor throw
                // rather than return MinValue.
                return new DateTime(year, month, day);
            }
            else
            {
                return DateTime.MinValue;
            }
        }

    }

    public class CleanVirtualPage
    {


        private static Boolean VerifyVersion(GSKUVersion v)
        {
            // A registry string that ParseGSKUVersion can't read yields null, and IsSame then
            // returns false.
            GSKUVersion gSKUVersion = ParseGSKUVersion(GetGSKUVersion());

            if (GSKUVersion.IsSame(v, gSKUVersion))
            {
                return true;
            }

            return false;
        }

        private static String GetGSKUVersion()
        {
            RegistryKey baseKey;
            // Choosing the 64-bit view on a 64-bit OS reads the native hive even from a 32-bit
            // process, instead of the redirected one.
            if (Environment.Is64BitOperatingSystem)
            {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }

            // OpenSubKey returns null when the key is absent, and the GetValue call then
            // throws. A missing value yields an empty string.
            RegistryKey subKey = baseKey.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion");
            object value = subKey.GetValue("EditionSubstring");
            subKey.Close();
            baseKey.Close();

            if (value != null)
            {
                return value.ToString();
            }

            return "";
        }

        /// <summary>
        /// Mirrors GetGSKUVersion but reads the OEMInformation Model value. It throws in the same
        /// way if that key is absent.
        /// </summary>
        private static String Get0428Version()
        {
            RegistryKey baseKey;
            if (Environment.Is64BitOperatingSystem)
            {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }

            RegistryKey subKey = baseKey.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\OEMInformation");
            object value = subKey.GetValue("Model");
            subKey.Close();
            baseKey.Close();

            if (value != null)
            {
                return value.ToString();
            }

            return "";
        }



        public static void WriteLog(String strLog)
        {

            // Folder and file names come from the clock, so each month gets its own folder and
            // each day its own file.
            string folderName = @"C:\" + DateTime.Now.ToString("yyyyMM");

            String name = @"rizhi" + DateTime.Now.ToString("dd") + ".log";

            name = folderName + @"\" + name;


            if (!Directory.Exists(folderName))
            {
                Directory.CreateDirectory(folderName);
            }

            FileStream fs;

            if (File.Exists(name))
            {

                // An existing file is appended to, so repeated calls on the same day accumulate
                // lines.
                fs = new FileStream(name, FileMode.Append, FileAccess.Write);
            }
            else
            {
                fs = new FileStream(name, FileMode.Create, FileAccess.Write);
            }

            StreamWriter logWriter = new StreamWriter(fs);
            logWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + "   ---   " + strLog);
            // Closing the writer flushes the line to disk.
            logWriter.Close();

            fs.Close();



        }

        private static GSKUVersion ParseGSKUVersion(String vstr)
        {
            // Every pattern uses a lookbehind on the fixed label followed by "(V". The match
            // therefore starts right after it, and each of the four parts is searched on its own.
            Regex pattern0 = new Regex(@"(?<=神州网信政府版\(V)[0-9]+");
            // The branch must be one letter after the major digits and an optional hyphen. Because
            // of this, a string with no branch letter fails here and the whole parse returns null.
            Regex pattern1 = new Regex(@"(?<=神州网信政府版\(V[0-9]+(\-)?)[a-zA-Z]");
            Regex pattern2 = new Regex(@"(?<=神州网信政府版\(V[0-9]+(\-[a-zA-Z])?\.)[0-9]+");
            Regex pattern3 = new Regex(@"(?<=神州网信政府版\(V[0-9]+(\-[a-zA-Z])?\.[0-9]+\.)[0-9]+");

            Match mt0 = pattern0.Match(vstr);
            Match mt1 = pattern1.Match(vstr);
            Match mt2 = pattern2.Match(vstr);
            Match mt3 = pattern3.Match(vstr);

            // Tracing the label followed by "(V0-H.1020.000" gives "0", "H", "1020" and "000".
            if (mt0.Success && mt1.Success && mt2.Success && mt3.Success)
            {
                return new GSKUVersion(mt0.Value, mt1.Value, mt2.Value, mt3.Value);
            }

            return null;


        }


        public static Boolean IsV0H()
        {
            GSKUVersion gSKUVersion = new GSKUVersion("0", "H", "1020", "000");

            if (!VerifyVersion(gSKUVersion))
            {
                // The log names the expected version, not the one read from the registry.
                WriteLog(gSKUVersion.ToString() + " not V0H");
                return false;
            }
            else
            {
                WriteLog("is  V0H");
                return true;
            }
        }

        public static Boolean Is0428()
        {
            String res = Get0428Version();

            String retemp = "Windows10 中国政府专用版 V0";

            WriteLog(res + " 0428  " + retemp);
            // The comparison is exact and case-sensitive, and an absent Model value gives "",
            // which never matches.
            return String.Equals(res, retemp);

        }



        static void Main(string[] args)
        {
            GSKUVersion gSKUVersion1012 = new GSKUVersion("0", "G", "1012", "000");
            GSKUVersion gSKUVersion1014 = new GSKUVersion("0", "G", "1014", "000");
            GSKUVersion gSKUVersion1020 = new GSKUVersion("0", "H", "1020", "000");

            // The write goes ahead if any one of the three versions matches, so the process ends
            // early only when all three fail.
            if (!VerifyVersion(gSKUVersion1012) && !VerifyVersion(gSKUVersion1014) && !VerifyVersion(gSKUVersion1020))
            {
                Console.WriteLine("当前版本不匹配，此工具仅支持V0-G.1012.000、V0-G.1014.000和V0-H.1020.000版本！");
                return;
            }

            // The value is written under HKLM, which needs write access to that key. If the write
            // is refused, Registry.SetValue throws before the completion message prints.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Session Manager\Memory Management", "ClearPageFileAtShutdown", 0, RegistryValueKind.DWord);
            Console.WriteLine("设置完成！");
            return;
        }
    }
}

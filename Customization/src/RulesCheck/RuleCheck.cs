/*
 * Defines rule checks that each compare an observed system condition with an expected boolean:
 * whether a file exists, whether a registry subkey or value name exists, or whether a WMI query
 * returns rows. A caller constructs a concrete check, calls RunCheck, then reads GetCheckResult
 * and GetCheckResultMsg. The result defaults to true and the message to empty until RunCheck sets
 * them. The registry checks call a native library that fills a 5000-character buffer, which the
 * shared ParseResultStr splits into names. The structs at the end hold each check's inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Management.Infrastructure;

namespace Customization.RulesCheck
{
    public abstract class RuleCheck
    {
        /// <summary>
        /// Implementations report through SetCheckResult, so reading the result before RunCheck
        /// returns the default true.
        /// </summary>
        public abstract void RunCheck();
        public bool GetCheckResult()
        {
            return this.CheckRet;
        }
        public string GetCheckResultMsg()
        {
            return this.CheckMsg;
        }
        public void SetCheckResult(bool set)
        {
            this.CheckRet = set;
        }
        public void SetCheckResultMsg(String msg)
        {
            this.CheckMsg = msg;
        }
      
        /// <summary>
        /// Appends to astr without clearing it, splitting on single commas and treating a doubled
        /// comma as a literal comma inside an item. For example, "a,,b,c" yields "a,b" and "c".
        /// Empty input adds nothing, a trailing single comma adds no empty item ("a," yields "a"),
        /// and a leading comma adds an empty item.
        /// </summary>
        protected static void ParseResultStr(String str, List<String> astr) {
            int pos = 0;
            char readChar() {
                char c = str[pos];
                pos++;
                return c;
            };
            int size = str.Length;
            while(pos < size) {
                String s = "";
                char c = '\0';
                // Reads up to and including the next comma, or to the end; c keeps the last
                // character read.
                while(pos < size && (c = readChar()) != ',') {
                    s += c.ToString();
                }
                // The character after the comma is not another comma, or the input has ended, so
                // the item is complete.
                if (pos == size || str[pos] != ',') {
                    astr.Add(s);
                    continue;
                }
                // Each further comma pairs with the one just read as an escaped literal comma; the
                // pair is consumed and reading runs on to the next comma.
                while(c == ',' && pos < size && str[pos] == ',') {
                    s += ",";
                    c = readChar();
                    while(pos < size && (c = readChar()) != ',') {
                        s += c.ToString();
                    }
                }
                // The item ends at a separator comma; otherwise c is not a comma because the input
                // ran out, and the last item is added below.
                if (c == ',' && (pos == size || str[pos] != ',')) {
                    astr.Add(s);
                }
                else {
                    if (pos < size) {
                        continue;
                    }
                    else {
                        astr.Add(s);
                        break;
                    }
                }
            } 
        }
        /// <summary>
        /// These defaults mean a check counts as passed until RunCheck records otherwise.
        /// </summary>
        private bool CheckRet = true;
        private String CheckMsg = "";
    }


    public class RuleFileExistsCheck : RuleCheck 
	{
        /// <summary>
        /// Because this is a struct field, the constructor can assign its members directly without
        /// creating an instance.
        /// </summary>
        private FileExists fileExists;
        public RuleFileExistsCheck(string p, bool exp) 
		{
            this.fileExists.path = p;
            this.fileExists.exist = exp;
		}

        public override void RunCheck() 
        {
            // Passes when actual presence matches the expectation, so exp false requires the file
            // to be absent; File.Exists returns false rather than throwing for invalid or
            // inaccessible paths.
            Boolean result = (File.Exists(this.fileExists.path) == this.fileExists.exist);
            this.SetCheckResult(result);
        }
	}

    public class RuleRegKeyExistsCheck : RuleCheck
    {
        private RegKeyExists regKeyExists;
        
        [DllImport("RegOperationWithPriviledge.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall) , ]
        public static extern int QuerySubkey([MarshalAs(UnmanagedType.LPTStr)] String hkey, [MarshalAs(UnmanagedType.LPTStr)] String subkey, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder keys, int size);

        public RuleRegKeyExistsCheck(String key, String subkey, bool exp)
        {
            this.regKeyExists.key = key;
            this.regKeyExists.subkey = subkey;
            this.regKeyExists.exist = exp;
        }

        public override void RunCheck()
        {
            // Splits the subkey into a parent path and a final name, so "A\\B\\C" gives exKey
            // "A\\B" and KeyName "C". A subkey without a backslash makes lastSlash -1, and
            // Substring then throws.
            int lastSlash = this.regKeyExists.subkey.LastIndexOf("\\");
            string exKey = this.regKeyExists.subkey.Substring(0, lastSlash);
            string KeyName = this.regKeyExists.subkey.Substring(lastSlash + 1);

            // The same 5000 is passed as size so the native call knows the buffer's capacity.
            StringBuilder strings5K = new StringBuilder(5000);
            int buflen = 5000;
            QuerySubkey(this.regKeyExists.key, exKey, strings5K, buflen);
            List<String> subkeys = new List<string>();
            ParseResultStr(strings5K.ToString(), subkeys);
            Boolean found = false;
            foreach (String astr in subkeys)
            {
                // The comparison is exact and case-sensitive; continue does not end the loop, but
                // once found is true it stays true.
                if (astr == KeyName)
                {
                    found = true;
                    continue;
                }
            }
            this.SetCheckResult((found == this.regKeyExists.exist));
        }
    }

    public class RuleRegValueExistsCheck : RuleCheck
    {
        private RegValueExists regValueExists;

        [DllImport("RegOperationWithPriviledge.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall) ]
        public static extern int QueryValue([MarshalAs(UnmanagedType.LPTStr)] String hkey, [MarshalAs(UnmanagedType.LPTStr)] String subkey, 
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder value, int size);

        public RuleRegValueExistsCheck(String key, String subkey, String value, String type, bool exist)
        {
            this.regValueExists.key = key;
            this.regValueExists.subkey = subkey;
            this.regValueExists.value = value;
            this.regValueExists.type = type;
            this.regValueExists.exist = exist;
        }

        public override void RunCheck()
        {
           StringBuilder strings5K = new StringBuilder(5000);
            int buflen = 5000;
            // The returned value names are matched against the expected name in the same way that
            // RuleRegKeyExistsCheck matches subkeys.
            QueryValue(this.regValueExists.key, this.regValueExists.subkey, strings5K, buflen);
            List<String> values = new List<string>();
            ParseResultStr(strings5K.ToString(), values);
            Boolean found = false;
            foreach (String astr in values)
            {
                if (astr == this.regValueExists.value)
                {
                    found = true;
                    continue;
                }
            }
            this.SetCheckResult((found == this.regValueExists.exist));
        }
    }

    public class RuleWmiQueryCheck : RuleCheck
    {
        private WmiQuery wmiQuery;

        public RuleWmiQueryCheck(String wnamespace, String wqlquery, bool exp)
        {
            this.wmiQuery.wnamespace = wnamespace;
            this.wmiQuery.wqlquery = wqlquery;
            this.wmiQuery.expect = exp;
        }

        public override void RunCheck()
        {

            int count;
            // A null computer name connects the session to the local machine. Count() enumerates
            // the results inside the using block, before the session is disposed.
            using (CimSession session = CimSession.Create(null))
            {
                IEnumerable<CimInstance> result = session.QueryInstances(this.wmiQuery.wnamespace, "WQL", this.wmiQuery.wqlquery);
                count = result.Count();
            }
            // Passes when "returned any rows" equals expect. This check alone writes a message,
            // and only when it fails.
            this.SetCheckResult((count > 0) == this.wmiQuery.expect);
            if (!this.GetCheckResult())
            {
                this.SetCheckResultMsg(this.wmiQuery.wqlquery + " does not meet the requirement!");
            }
        }
    }



    /// <summary>
    /// Path to test and whether the file is expected to exist.
    /// </summary>
    public struct FileExists
    {
        public string path;
        public bool exist;
    }

    /// <summary>
    /// Root key name, backslash-separated subkey path whose last segment is sought, and expected
    /// presence.
    /// </summary>
    public struct RegKeyExists
    {
        public string key;
        public String subkey;
        public bool exist;
    }

    /// <summary>
    /// Root key, subkey to list, value name to look for, and expected presence.
    /// </summary>
    public struct RegValueExists
    {
        public string key;
        public String subkey;
        public string value;
        public string type;
        public bool exist;
    }


    /// <summary>
    /// WMI namespace, WQL query text, and whether rows are expected.
    /// </summary>
    public struct WmiQuery
    {
        public String wnamespace;
        public String wqlquery;
        public bool expect;
    }
}

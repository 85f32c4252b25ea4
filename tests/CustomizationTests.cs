/*
 * Drives the Customization installer and its rule checks from outside. Installers run through
 * InstallHost.Program with /key=value options and an assembly path, and external programs are
 * replaced by shell scripts or by tools from the stubs folder beside the output directory.
 * Recorder scripts write their arguments to a file, so each test reads back exactly what the
 * installer passed. The rule tests build their inputs in Dir or in the registry and compare each
 * rule's outcome with whether its condition holds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Customization;
using Customization.RulesCheck;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class CustomizationTests : Sandbox
    {
        /// <summary>
        /// Out is the folder holding Customization.dll; Stubs is the stubs folder one level above
        /// it, resolved to a full path.
        /// </summary>
        static readonly string Out = Path.GetDirectoryName(typeof(GaldelioInstaller).Assembly.Location);
        static readonly string Stubs = Path.GetFullPath(Path.Combine(Out, "..", "stubs"));

        static string Folder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Dir, name)).FullName;
        }

        /// <summary>Writes an executable shell script that runs first, then records its arguments in file.</summary>
        static string Recorder(string path, string file, string first = "")
        {
            // $* joins the arguments with single spaces and echo adds a newline, which is the
            // shape every expected record has.
            File.WriteAllText(path, "#!/bin/sh\n" + first + "echo \"$*\" > '" + file + "'\n");
            Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        static string Host(params string[] args)
        {
            return RunMain(Type.GetType("InstallHost.Program, InstallHost"), args);
        }

        [Fact]
        public void InstallRunsTheActivationClientSetupSilently()
        {
            string pkg = Folder("pkg");
            string args = Path.Combine(Dir, "setup-args");
            Recorder(Path.Combine(pkg, "PelmeVoup-3.1.0.3.exe"), args);
            // InstallHost prints the installer's type name and "AfterInstall" when it raises that
            // event, so this line shows the install ran to its end. The recorded arguments show
            // the setup was launched with the silent, no-restart switches.
            Assert.Contains("GaldelioInstaller: AfterInstall", Host("/targetdir=" + pkg + "/", Out + "/Customization.dll"));
            Assert.Equal("/verysilent /norestart\n", File.ReadAllText(args));
        }

        [Fact]
        public void UninstallRemovesTheLanguagePackAndBothEulaFolders()
        {
            Directory.CreateDirectory("/Windows/Sysnative");
            File.Copy(Path.Combine(Stubs, "lpksetup.exe"), "/Windows/Sysnative/lpksetup.exe", true);
            string drive = Folder("drive");
            string[] eulas = {
                @"\Windows\WinSxS\x86_microsoft-windows-l..terpriseg.resources_31bf3856ad364e35_10.0.17763.1_en-us_28334aa3cacb34b8",
                @"\Windows\WinSxS\amd64_microsoft-windows-l..terpriseg.resources_31bf3856ad364e35_10.0.17763.1_en-us_8451e6278328a5ee" };
            foreach (string eula in eulas)
                Directory.CreateDirectory(Path.Combine(drive, eula, "sub"));
            // SystemDrive points at the test folder, so the EULA folders are looked for there
            // rather than on the real system drive.
            Environment.SetEnvironmentVariable("SystemDrive", drive + "/");
            Host("/u", Out + "/Customization.dll");
            Assert.Equal("/u en-us /s\n", File.ReadAllText(Path.Combine(Dir, "lpksetup.log")));
            // An empty drive folder means both EULA folders were removed, together with their sub
            // folders.
            Assert.Empty(Directory.GetFileSystemEntries(drive));
        }

        [Fact]
        public void RunBatchFileRunsTheScriptWithItsFormattedArguments()
        {
            // Putting the stubs folder first on PATH makes its tools win over system ones during
            // the batch run.
            Environment.SetEnvironmentVariable("PATH", Stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            string args = Path.Combine(Dir, "batch-args");
            // A megabyte of output first, which the installer must not block on.
            string batch = Recorder(Path.Combine(Folder("batch"), "run.bat"), args, "head -c 1000000 /dev/zero\n");
            // The 60-second wait turns a blocked read of the script's output into a failed test
            // instead of a hang. The format "-n {0} /q{1}" with "pkg" and 2 gives "-n pkg /q2".
            Assert.True(Task.Run(() => new GaldelioInstaller().RunBatchFile(batch, "-n {0} /q{1}", "pkg", 2)).Wait(60000));
            Assert.Equal("-n pkg /q2\n", File.ReadAllText(args));
        }

        [Fact]
        public void ParseRuleReadsAndItemsAsTrueAndNotItemsAsFalse()
        {
            string items = "<bar:FileExists Path='{0}f'/><bar:WmiQuery Namespace='root' WqlQuery='{0}q'/>"
                + "<bar:RegKeyExists Key='HKLM' Subkey='{0}k'/><bar:RegValueExists Key='HKLM' Subkey='s' Value='{0}v' Type='REG_SZ'/>";
            string xml = Path.Combine(Dir, "rules.xml");
            // The same four rule elements appear three times, tagged and-, not- and top-: directly
            // under And, under a Not inside And, and under a Not outside And.
            File.WriteAllText(xml, "<sdp:Rules xmlns:sdp='s' xmlns:lar='l' xmlns:bar='b'><sdp:IsInstallable><lar:And>"
                + string.Format(items, "and-") + "<lar:Not>" + string.Format(items, "not-") + "</lar:Not></lar:And>"
                + "<lar:Not>" + string.Format(items, "top-") + "</lar:Not></sdp:IsInstallable></sdp:Rules>");
            ParseRule rules = new ParseRule(xml);
            // Only the first two copies are read, those under And as True and those under its
            // inner Not as False; the top- copy under the outer Not appears in no list.
            Assert.Equal(new[] { "and-f:True", "not-f:False" }, rules.GetFileExistsList().ConvertAll(r => r.path + ":" + r.exist));
            Assert.Equal(new[] { "and-q:True", "not-q:False" }, rules.GetWmiQueryList().ConvertAll(r => r.wqlquery + ":" + r.expect));
            Assert.Equal(new[] { "and-k:True", "not-k:False" }, rules.GetRegKeyExistsList().ConvertAll(r => r.subkey + ":" + r.exist));
            Assert.Equal(new[] { "and-v:REG_SZ:True", "not-v:REG_SZ:False" },
                rules.GetRegValueExistsList().ConvertAll(r => r.value + ":" + r.type + ":" + r.exist));
        }

        static bool Check(RuleCheck check)
        {
            check.RunCheck();
            return check.GetCheckResult();
        }

        [Fact]
        public void FileRulePassesWhenPresenceMatches()
        {
            string file = Path.Combine(Dir, "present");
            File.WriteAllText(file, "");
            Assert.True(Check(new RuleFileExistsCheck(file, true)));
            Assert.False(Check(new RuleFileExistsCheck(file, false)));
            Assert.True(Check(new RuleFileExistsCheck(file + "-absent", false)));
        }

        [Fact]
        public void RegistryRulesFindKeysAndValuesWithCommasInTheirNames()
        {
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rules\Many\plain").Close();
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rules\Many\a,b").Close();
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rules\One\x,y").SetValue("v,1", "z");
            // The helper's list then ends in a doubled comma.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rules\End").SetValue("e,", "z");
            Assert.True(Check(new RuleRegKeyExistsCheck("HKLM", @"SOFTWARE\Rules\Many\a,b", true)));
            Assert.True(Check(new RuleRegKeyExistsCheck("HKLM", @"SOFTWARE\Rules\Many\plain", true)));
            Assert.True(Check(new RuleRegKeyExistsCheck("HKLM", @"SOFTWARE\Rules\One\x,y", true)));
            // The key x is refused even though x,y exists, so names are matched whole, not by
            // prefix.
            Assert.False(Check(new RuleRegKeyExistsCheck("HKLM", @"SOFTWARE\Rules\One\x", true)));
            Assert.True(Check(new RuleRegValueExistsCheck("HKEY_LOCAL_MACHINE", @"SOFTWARE\Rules\One\x,y", "v,1", "REG_SZ", true)));
            Assert.True(Check(new RuleRegValueExistsCheck("HKEY_LOCAL_MACHINE", @"SOFTWARE\Rules\One\x,y", "v", "REG_SZ", false)));
            Assert.True(Check(new RuleRegValueExistsCheck("HKLM", @"SOFTWARE\Rules\End", "e,", "REG_SZ", true)));
        }

        [Fact]
        public void WmiRuleWithNoInstancesPassesOnlyWhenNoneIsExpected()
        {
            // The CimSession here returns an empty list for every query, so expecting instances
            // must fail with the message below.
            RuleWmiQueryCheck expected = new RuleWmiQueryCheck(@"root\cimv2", "SELECT * FROM Win32_Battery", true);
            Assert.False(Check(expected));
            Assert.Equal("SELECT * FROM Win32_Battery does not meet the requirement!", expected.GetCheckResultMsg());
            Assert.True(Check(new RuleWmiQueryCheck(@"root\cimv2", "SELECT * FROM Win32_Battery", false)));
        }
    }
}

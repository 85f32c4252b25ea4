/*
 * Runs CleanVirtualPage against edition, memory-management and OEM values written to the registry.
 * It checks the program's output, its single registry write and its edition helpers. Run resets
 * ClearPageFileAtShutdown to 1 before each run, so a 0 afterwards shows the program wrote it and a
 * 1 shows it left the value alone.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class CleanVirtualPageTests : Sandbox
    {
        const string Edition = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion";
        const string Memory = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Session Manager\Memory Management";

        static string Run(string edition)
        {
            Registry.SetValue(Edition, "EditionSubstring", edition);
            Registry.SetValue(Memory, "ClearPageFileAtShutdown", 1, RegistryValueKind.DWord);
            return RunMain(typeof(CleanVirtualPage.CleanVirtualPage));
        }

        [Fact]
        public void MatchingEditionClearsThePageFileSetting()
        {
            Assert.Contains("设置完成！", Run("神州网信政府版(V0-H.1020.000)"));
            Assert.Equal(0, Registry.GetValue(Memory, "ClearPageFileAtShutdown", null));
        }

        /// <summary>
        /// The three editions differ from the accepted one in minor version, branch letter and
        /// build number, and each of them is refused.
        /// </summary>
        [Theory]
        [InlineData("神州网信政府版(V0-H.1016.000)")]   // another minor version
        [InlineData("神州网信政府版(V0.1020.000)")]     // no branch letter: no version at all
        [InlineData("神州网信政府版(V0-H.1020.010120)")] // a build number that is a date
        public void OtherEditionsAreRefusedAndNothingIsWritten(string edition)
        {
            Assert.Contains("当前版本不匹配", Run(edition));
            Assert.Equal(1, Registry.GetValue(Memory, "ClearPageFileAtShutdown", null));
        }

        [Fact]
        public void IsV0HChecksTheEditionAndLogsIt()
        {
            Registry.SetValue(Edition, "EditionSubstring", "神州网信政府版(V0-G.1020.000)");
            Assert.True(CleanVirtualPage.CleanVirtualPage.IsV0H());
            Registry.SetValue(Edition, "EditionSubstring", "神州网信政府版(V0-H.1014.000)");
            Assert.False(CleanVirtualPage.CleanVirtualPage.IsV0H());
            // The log path is built from the current month and day, so the file read is the one
            // for today's date.
            string log = File.ReadAllText(@"C:\" + DateTime.Now.ToString("yyyyMM") + @"\rizhi" + DateTime.Now.ToString("dd") + ".log");
            Assert.Contains("is  V0H", log);
            Assert.Contains("GSKUv0-H.1020.000 not V0H", log);
        }

        [Fact]
        public void Is0428ComparesTheOemModel()
        {
            const string oem = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\OEMInformation";
            Registry.SetValue(oem, "Model", "Windows10 中国政府专用版 V0");
            Assert.True(CleanVirtualPage.CleanVirtualPage.Is0428());
            Registry.SetValue(oem, "Model", "Windows10 中国政府专用版 V0 ");
            // A single trailing space is enough to fail, so the model string is compared whole,
            // without trimming.
            Assert.False(CleanVirtualPage.CleanVirtualPage.Is0428());
        }
    }
}

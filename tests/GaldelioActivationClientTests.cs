/*
 * Checks GaldelioRegistry's reads and writes under the Active key, ServiceControl's service
 * restart, and PelmeVo's refusal to run off the DORSALIO system. Values are planted or corrupted
 * directly through Microsoft.Win32.Registry to see how the getters react. EventWritten searches
 * every file under Dir's eventlog folder for a logged message.
 */
using System;
using System.IO;
using System.Linq;
using Galdelio.Activation.Client;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class GaldelioActivationClientTests : Sandbox
    {
        const string Active = @"HKEY_LOCAL_MACHINE\SOFTWARE\GALDELIO\Active";

        static bool EventWritten(string text)
        {
            string folder = Path.Combine(Dir, "eventlog");
            // A missing eventlog folder means nothing was logged, so the method returns false
            // instead of throwing.
            return Directory.Exists(folder) && Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Any(f => File.ReadAllText(f).Contains(text));
        }

        [Fact]
        public void SystemFlagCheckRefusesHere()
        {
            Assert.False(GaldelioRegistry.IsDORSALIOSystem());
        }

        [Fact]
        public void ActiveModeAndServerRoundTrip()
        {
            Assert.Equal(0u, GaldelioRegistry.SetActiveMode(2));
            Assert.Equal(2u, GaldelioRegistry.GetActiveMode());
            Assert.Equal(0u, GaldelioRegistry.SetIntranetActivationServer("http://vdi.example"));
            Assert.Equal("http://vdi.example", GaldelioRegistry.GetIntranetActivationServer());
            GaldelioRegistry.SetIntranetActivationServer("");
            // Setting an empty server makes the getter return null, not an empty string.
            Assert.Null(GaldelioRegistry.GetIntranetActivationServer());
        }

        [Fact]
        public void ActiveModeStoredAsTextReadsAsZeroAndIsLogged()
        {
            Registry.SetValue(Active, "ActiveMode", "2");
            // A string stored where a number is expected reads as 0 and leaves an event in the
            // log.
            Assert.Equal(0u, GaldelioRegistry.GetActiveMode());
            Assert.True(EventWritten("获取激活模式失败"));
        }

        [Fact]
        public void LastActiveTimeCheckMovesNearTimesTo15Minutes()
        {
            // With the check flag, a time 10 minutes ahead is stored as about 15 minutes ahead,
            // hence the 14 to 15.1 range. A time 20 minutes ahead is kept as given, and without
            // the flag any time is stored unchanged.
            GaldelioRegistry.SetLastActiveTime(DateTime.UtcNow.AddMinutes(10).ToString(), true);
            double ahead = (DateTime.Parse(GaldelioRegistry.GetLastActiveTime()) - DateTime.UtcNow).TotalMinutes;
            Assert.InRange(ahead, 14.0, 15.1);
            string later = DateTime.UtcNow.AddMinutes(20).ToString();
            GaldelioRegistry.SetLastActiveTime(later, true);
            Assert.Equal(later, GaldelioRegistry.GetLastActiveTime());
            GaldelioRegistry.SetLastActiveTime("1970/1/1 11:11:11");
            Assert.Equal("1970/1/1 11:11:11", GaldelioRegistry.GetLastActiveTime());
        }

        [Fact]
        public void UnsignedDeviceMarkerKeepsItsHashPrefix()
        {
            byte[] marker = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            Assert.True(GaldelioRegistry.SaveUnsignedDeviceMarker(marker));
            Assert.True(GaldelioRegistry.UnsignedDeviceMarkerExist());
            Assert.Equal(marker, GaldelioRegistry.GetUnsignedDeviceMarker());

            byte[] blob = (byte[])Registry.GetValue(Active, "UnsignedDeviceMarker", null);
            // The 16 marker bytes are stored as 48 bytes; flipping one bit at offset 40 must make
            // the marker read as absent.
            Assert.Equal(48, blob.Length);
            blob[40] ^= 1;
            Registry.SetValue(Active, "UnsignedDeviceMarker", blob, RegistryValueKind.Binary);
            Assert.False(GaldelioRegistry.UnsignedDeviceMarkerExist());
            Assert.Null(GaldelioRegistry.GetUnsignedDeviceMarker());

            GaldelioRegistry.SaveUnsignedDeviceMarker(marker);
            Assert.True(GaldelioRegistry.RemoveUnsignedDeviceMarker());
            Assert.False(GaldelioRegistry.UnsignedDeviceMarkerExist());
            Assert.Null(GaldelioRegistry.GetUnsignedDeviceMarker());
        }

        [Fact]
        public void UserSnPkNeedsBothValues()
        {
            GaldelioRegistry.SaveUserSnPK("SN0123456789A", "PK");
            Assert.True(GaldelioRegistry.GetUserSnPK(out string sn, out string pk));
            Assert.Equal(new[] { "SN0123456789A", "PK" }, new[] { sn, pk });
            GaldelioRegistry.SaveUserSnPK("SN0123456789A", "");
            // An empty PK counts as missing, and both outputs come back null.
            Assert.False(GaldelioRegistry.GetUserSnPK(out sn, out pk));
            Assert.Null(sn);
            Assert.Null(pk);
        }

        [Fact]
        public void MarkerExpirationDateDefaultsTo1970()
        {
            // When unset, the expiration date reads as the Unix epoch day; a value that has been
            // set reads back to the second.
            Assert.Equal(new DateTime(1970, 1, 1), GaldelioRegistry.GetMarkerExpirationDate());
            DateTime date = new DateTime(2031, 5, 6, 7, 8, 9);
            Assert.Equal(0u, GaldelioRegistry.SetMarkerExpirationDate(date));
            Assert.Equal(date, GaldelioRegistry.GetMarkerExpirationDate());
        }

        [Fact]
        public void RestartServiceStopsThenStartsThroughSc()
        {
            string stubs = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Log).Assembly.Location), "..", "stubs"));
            string record = Path.Combine(Dir, "sc-record.txt");
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            // The sc command found first on PATH is expected to record each call, one line per
            // call, in the file named by SC_RECORD.
            Environment.SetEnvironmentVariable("SC_RECORD", record);
            ServiceControl.RestartService("ClipSVC");
            Assert.Equal(new[] { "stop ClipSVC", "start ClipSVC" }, File.ReadAllLines(record));
        }

        [Theory]
        [InlineData("GetConfig")]
        [InlineData("SetConfig", "-mode", "normal")]
        public void PelmeVoStopsAtTheSystemCheck(params string[] args)
        {
            // The Active key is deleted first, so its absence afterwards shows PelmeVo wrote
            // nothing before stopping at the system check.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\GALDELIO\Active", false);
            string output = RunMain(Type.GetType("PelmeVo.Program, PelmeVo"), args);
            Assert.Contains("Error: This tool can only be run with administrator privileges on the DORSALIO system.", output);
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GALDELIO\Active"));
        }
    }
}

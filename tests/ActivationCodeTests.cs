/*
 * Exercises KeyVerifier's check characters and ActivationCodeConver's refusal path using codes
 * built inside the test. Checked appends one character from the 62-character alphabet. WellFormed
 * uses it to assemble ten dash-joined parts so that each part and the whole string pass. The first
 * three tests show which edits each layer of checking catches. The last shows that even a
 * well-formed code is turned down when the registry holds no matching pending marker.
 */
using System.Linq;
using Galdelio.Activation.Client;
using Xunit;

namespace Tests
{
    public class ActivationCodeTests : Sandbox
    {
        const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        // Appends the check character of the rule in KeyVerifier: (seed + sum of (i+1) * value) mod 62.
        static string Checked(string text, int seed)
        {
            // Example: Checked("AB", 1) sums 1 + 1*10 + 2*11 = 33, and Chars[33] is 'X', so it
            // returns "ABX".
            int sum = seed + text.Select((c, i) => (i + 1) * Chars.IndexOf(c)).Sum();
            return text + Chars[sum % 62];
        }

        // A code whose part checks and whole check pass and whose number fits the 66 bytes; it names
        // no request that this test makes.
        static string WellFormed()
        {
            string[] parts = Enumerable.Range(0, 9).Select(i => Checked("1z7" + i + "kLm2W", i + 1))
                .Concat(new[] { Checked("xY4nP0aB", 10) }).ToArray();
            // The 99 joined characters get one check character. The characters from index 90 on
            // are part ten's nine plus that whole-code character, so part ten ends up ten
            // characters long.
            parts[9] = Checked(string.Concat(parts), 0).Substring(90);
            return string.Join("-", parts);
        }

        [Fact]
        public void PartsCarryAPositionDependentCheckCharacter()
        {
            string part = Checked("ABCdef123", 1);
            Assert.True(KeyVerifier.IsValidKey(part, 10, 1));
            Assert.False(KeyVerifier.IsValidKey(part, 10, 2));                     // same part in box 2
            Assert.False(KeyVerifier.IsValidKey("ABCdef12" + part[9] + "4", 10, 1)); // typing mistake
            Assert.False(KeyVerifier.IsValidKey("AB*def123" + part[9], 10, 1));     // outside the 62
            Assert.False(KeyVerifier.IsValidKey(part.Substring(0, 9), 10, 1));      // too short
        }

        [Fact]
        public void PartTenIsCheckedOnItsFirstNineCharacters()
        {
            string nine = Checked("xY4nP0aB", 10);
            Assert.True(KeyVerifier.IsValidKey(nine, 9, 10));
            Assert.True(KeyVerifier.IsValidKey(nine + "Z", 9, 10));
            Assert.False(KeyVerifier.IsValidKey(nine.Substring(0, 8), 9, 10));
        }

        [Fact]
        public void WholeCodeCheckCatchesWhatThePartsMiss()
        {
            string code = WellFormed();
            Assert.True(KeyVerifier.IsValidKeyString(code));
            char last = code[code.Length - 1];
            // Changing only the final character leaves every part valid, because part ten is
            // checked on its first nine characters only.
            string bad = code.Substring(0, code.Length - 1) + (last == 'a' ? 'b' : 'a');
            string[] parts = bad.Split('-');
            Assert.True(Enumerable.Range(0, 9).All(i => KeyVerifier.IsValidKey(parts[i], 10, i + 1)) && KeyVerifier.IsValidKey(parts[9], 9, 10));
            Assert.False(KeyVerifier.IsValidKeyString(bad));
            Assert.False(KeyVerifier.IsValidKeyString(code.Replace('-', '_')));
        }

        [Fact]
        public void CodesAreRefusedWithoutTheirPendingRequest()
        {
            GaldelioRegistry.RemoveUnsignedDeviceMarker();
            Assert.False(ActivationCodeConver.ActivationKeyToMarker(WellFormed(), out string id, out byte[] marker));
            Assert.Null(id);
            Assert.Null(marker);

            // A marker that exists but doesn't match the code is refused in the same way as no
            // marker at all.
            GaldelioRegistry.SaveUnsignedDeviceMarker(Enumerable.Range(0, 16).Select(i => (byte)(i * 7)).ToArray());
            Assert.False(ActivationCodeConver.ActivationKeyToMarker(WellFormed(), out id, out marker));
            Assert.Null(id);
            Assert.Null(marker);
        }
    }
}

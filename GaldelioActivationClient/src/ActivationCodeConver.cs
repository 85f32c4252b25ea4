using System;
using System.Diagnostics;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace Galdelio.Activation.Client
{
    /// <summary>
    /// Turns an offline activation code into the marker file that the licence service reads. The
    /// 89 characters that are not check characters are a base-62 number, written out as 66 bytes:
    /// one byte of flow, 16 bytes that name the request (the start of the SHA-256 of the unsigned
    /// device marker in the registry), and 49 bytes of licence data (a 16-byte ID and the
    /// signature that the licence service verifies).
    /// </summary>
    public static class ActivationCodeConver
    {
        /// <summary>
        /// False when the code is malformed, no offline request is pending, or the code names
        /// another request. Otherwise true: flow 1 gives the ID and the marker (the pending
        /// marker followed by the licence data); flow 2 gives a null ID and a null marker, the
        /// marker then being in UEFI already. Whether the licence is good is for the licence
        /// service to say, not this method.
        /// </summary>
        public static bool ActivationKeyToMarker(string code, out string ID, out byte[] marker)
        {
            ID = null;
            marker = null;
            try
            {
                if (!KeyVerifier.IsValidKeyString(code))
                    return false;
                byte[] pending = GaldelioRegistry.GetUnsignedDeviceMarker();
                if (pending == null)
                    return false;

                // 去掉分隔符和校验字符，余下的是 62 进制的数
                string[] parts = code.Split('-');
                StringBuilder digits = new StringBuilder();
                for (int i = 0; i < 9; i++)
                    digits.Append(parts[i], 0, 9);
                digits.Append(parts[9], 0, 8);
                BigInteger number = BigInteger.Zero;
                foreach (char c in digits.ToString())
                    number = number * 62 + KeyVerifier.Alphabet.IndexOf(c);

                // BigInteger gives little-endian bytes, with a sign byte when the top bit is set
                byte[] bytes = number.ToByteArray();
                if (bytes.Length > 67 || (bytes.Length == 67 && bytes[66] != 0))
                    return false;
                byte[] payload = new byte[66];
                Array.Copy(bytes, payload, Math.Min(bytes.Length, 66));
                Array.Reverse(payload);

                using (SHA256 sha = SHA256.Create())
                {
                    if (!GaldelioRegistry.CompareArray(sha.ComputeHash(pending).Take(16).ToArray(), payload.Skip(1).Take(16).ToArray()))
                        return false;
                }
                if (payload[0] == 1)
                {
                    ID = new Guid(payload.Skip(17).Take(16).ToArray()).ToString();
                    marker = pending.Concat(payload.Skip(17)).ToArray();
                    return true;
                }
                if (payload[0] == 2)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                Log.WriteEventLog("转换离线激活码失败：\r\n" + ex.Message, EventLogEntryType.Error);
                return false;
            }
        }
    }
}

// Stand-in for the online backup service: time-based one-time codes (RFC 6238, HMAC-SHA1, 30 s, 6 digits)
// for accounts that use an authenticator app; the stand-in logs the current code in place of the app.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ServiceStandIn.Accounts
{
    public static class Totp
    {
        private const string Base32 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public static string NewSecret()
        {
            var bytes = new byte[10];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            var sb = new StringBuilder();
            for (int bit = 0; bit + 5 <= bytes.Length * 8; bit += 5)
            {
                int value = 0;
                for (int i = 0; i < 5; i++)
                    value = (value << 1) | ((bytes[(bit + i) / 8] >> (7 - (bit + i) % 8)) & 1);
                sb.Append(Base32[value]);
            }
            return sb.ToString();
        }

        public static string CodeAt(string secret, DateTime utc)
        {
            var key = Decode(secret);
            long step = (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds / 30;
            var counter = BitConverter.GetBytes(step);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(counter);
            byte[] hash;
            using (var hmac = new HMACSHA1(key))
                hash = hmac.ComputeHash(counter);
            int offset = hash[hash.Length - 1] & 0x0f;
            int binary = ((hash[offset] & 0x7f) << 24) | (hash[offset + 1] << 16) | (hash[offset + 2] << 8) | hash[offset + 3];
            return (binary % 1000000).ToString("D6");
        }

        /// <summary>True when the code is the current one or one step before or after it (clock drift).</summary>
        public static bool Verify(string secret, string code, DateTime utc)
            => new[] { -30, 0, 30 }.Any(s => CodeAt(secret, utc.AddSeconds(s)) == code);

        private static byte[] Decode(string secret)
        {
            var bits = string.Concat(secret.ToUpperInvariant().Where(c => Base32.IndexOf(c) >= 0)
                .Select(c => Convert.ToString(Base32.IndexOf(c), 2).PadLeft(5, '0')));
            return Enumerable.Range(0, bits.Length / 8).Select(i => Convert.ToByte(bits.Substring(i * 8, 8), 2)).ToArray();
        }
    }
}

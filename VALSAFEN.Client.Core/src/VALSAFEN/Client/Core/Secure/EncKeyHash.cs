using System;
using System.Security.Cryptography;
using System.Text;

namespace VALSAFEN.Client.Core.Secure
{
    /// <summary>
    /// What the service keeps of an UltraSafeMAX passphrase and checks a key against: a salted,
    /// slow hash, so the passphrase itself never leaves the computer.
    /// </summary>
    public static class EncKeyHash
    {
        private const int Iterations = 10000;

        /// <summary>Hex of PBKDF2(passphrase, salt made from the login).</summary>
        public static string Compute(string login, string passphrase)
        {
            if (string.IsNullOrEmpty(login))
                throw new ArgumentNullException(nameof(login));
            if (string.IsNullOrEmpty(passphrase))
                throw new ArgumentNullException(nameof(passphrase));

            var salt = Encoding.UTF8.GetBytes("VALSAFEN.EncKey:" + login.Trim().ToLowerInvariant());
            using (var kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(passphrase), salt, Iterations))
            {
                var hash = kdf.GetBytes(32);
                var sb = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}

/*
 * Encrypts a string with AES and returns Base64 of the IV followed by the cipher text; Decrypt
 * splits the IV back off and reverses the steps. The key is either a random key kept for this
 * process or one derived from a password with PBKDF2, so both ends must pass a null password in
 * the same process, or the same password.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VALSAFEN.Client.Core.Secure
{
    /// <summary>
    /// Keeps a string (a passphrase on its way to a key) encrypted while it is handed around.
    /// Without a password the key is made for this process only, so the text can be decrypted
    /// only by the process that encrypted it.
    /// </summary>
    public static class StringEncryption
    {
        /// <summary>
        /// Drawn once, when the class is first used, and kept only in memory, so text encrypted
        /// without a password cannot be read after the process ends.
        /// </summary>
        private static readonly byte[] ProcessKey = NewProcessKey();

        public static string Encrypt(this string plainText, string password = null)
        {
            if (plainText == null)
                throw new ArgumentNullException(nameof(plainText));

            using (var aes = Aes.Create())
            {
                aes.Key = KeyFor(password);
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    // The IV is written in the clear ahead of the cipher text; Decrypt takes it
                    // back from the first block of bytes (16 for AES).
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(bytes, 0, bytes.Length);
                    }
                    // Disposing the CryptoStream writes the final padded block, so the bytes are
                    // read only after it has closed.
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        /// <summary>Throws CryptographicException when the text was encrypted with another key.</summary>
        public static string Decrypt(this string encryptedText, string password = null)
        {
            if (encryptedText == null)
                throw new ArgumentNullException(nameof(encryptedText));

            var data = Convert.FromBase64String(encryptedText);
            using (var aes = Aes.Create())
            {
                if (data.Length < aes.BlockSize / 8)
                    throw new CryptographicException("The text is not an encrypted string.");
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.Key = KeyFor(password);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static byte[] KeyFor(string password)
        {
            if (password == null)
                return ProcessKey;
            // The salt is fixed, so the same password always gives the same key, and another
            // process can decrypt the text.
            using (var kdf = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes("VALSAFEN.StringEncryption"), 10000))
                return kdf.GetBytes(32);
        }

        private static byte[] NewProcessKey()
        {
            var key = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(key);
            return key;
        }
    }
}

using System;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace VALSAFEN.Client.Core.Secure
{
    /// <summary>
    /// File data as it is uploaded: compressed (Deflate), then AES-256-CBC under a key derived from
    /// the account's secret (PBKDF2). Layout: "VSF1", 8-byte key check, IV, cipher text; the key
    /// check makes a wrong secret fail with CryptographicException instead of giving garbage.
    /// </summary>
    public class FileEncryption
    {
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("VSF1");
        private const int CheckLength = 8, HeaderLength = 4 + CheckLength + 16;

        private readonly byte[] key;
        private readonly byte[] keyCheck = new byte[CheckLength];

        public FileEncryption(SecureString secret)
        {
            if (secret == null) throw new ArgumentNullException(nameof(secret));
            using (var kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(secret.ToInsecureString()), Encoding.UTF8.GetBytes("VALSAFEN.FileEncryption"), 10000))
            {
                key = kdf.GetBytes(32);
                using (var hmac = new HMACSHA256(kdf.GetBytes(32)))
                    Array.Copy(hmac.ComputeHash(Magic), keyCheck, CheckLength);
            }
        }

        /// <summary>Writes the encrypted form of input to output, which stays open.</summary>
        public void Encrypt(Stream input, Stream output)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                output.Write(Magic, 0, Magic.Length);
                output.Write(keyCheck, 0, CheckLength);
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write, true))
                using (var deflate = new DeflateStream(crypto, CompressionLevel.Fastest, true))
                    input.CopyTo(deflate);
            }
        }

        /// <summary>Writes the plain data of an encrypted input to output, which stays open.</summary>
        public void Decrypt(Stream input, Stream output)
        {
            var header = new byte[HeaderLength];
            for (int read = 0, n; read < header.Length; read += n)
                if ((n = input.Read(header, read, header.Length - read)) == 0)
                    throw new CryptographicException("The encrypted data is cut short.");
            for (int i = 0; i < 4 + CheckLength; i++)
                if (header[i] != (i < 4 ? Magic[i] : keyCheck[i - 4]))
                    throw new CryptographicException(i < 4 ? "The data is not an encrypted file." : "The file was encrypted with another key.");

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                var iv = new byte[16];
                Array.Copy(header, 4 + CheckLength, iv, 0, iv.Length);
                aes.IV = iv;
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read, true))
                using (var inflate = new DeflateStream(crypto, CompressionMode.Decompress, true))
                    inflate.CopyTo(output);
            }
        }
    }
}

using System;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace VALSAFEN.Client.Core.Secure
{
    /// <summary>
    /// Encrypts file data for upload and decrypts it on recovery: the data is compressed (Deflate)
    /// and encrypted with AES-256-CBC under a key derived from the account's secret (PBKDF2).
    /// Layout: "VSF1", 8-byte key check, 16-byte IV, cipher text. The key check lets a wrong secret
    /// fail at once with <see cref="CryptographicException"/> instead of giving garbage.
    /// </summary>
    public class FileEncryption
    {
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("VSF1");
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("VALSAFEN.FileEncryption");
        private const int Iterations = 10000;
        private const int CheckLength = 8;

        private readonly byte[] key;
        private readonly byte[] keyCheck;

        public FileEncryption(SecureString secret)
        {
            if (secret == null)
                throw new ArgumentNullException(nameof(secret));

            using (var kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(secret.ToInsecureString()), Salt, Iterations))
            {
                key = kdf.GetBytes(32);
                var checkKey = kdf.GetBytes(32);
                using (var hmac = new HMACSHA256(checkKey))
                {
                    keyCheck = new byte[CheckLength];
                    Array.Copy(hmac.ComputeHash(Magic), keyCheck, CheckLength);
                }
            }
        }

        /// <summary>Writes the encrypted form of input to output; output stays open.</summary>
        public void Encrypt(Stream input, Stream output)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                output.Write(Magic, 0, Magic.Length);
                output.Write(keyCheck, 0, keyCheck.Length);
                output.Write(aes.IV, 0, aes.IV.Length);

                using (var crypto = new CryptoStream(new KeepOpenStream(output), aes.CreateEncryptor(), CryptoStreamMode.Write))
                using (var deflate = new DeflateStream(crypto, CompressionLevel.Fastest))
                {
                    input.CopyTo(deflate);
                }
            }
        }

        /// <summary>Writes the plain data of an encrypted input to output; output stays open.</summary>
        public void Decrypt(Stream input, Stream output)
        {
            var header = ReadExactly(input, Magic.Length + CheckLength + 16);
            for (int i = 0; i < Magic.Length; i++)
            {
                if (header[i] != Magic[i])
                    throw new CryptographicException("The data is not an encrypted file.");
            }
            for (int i = 0; i < CheckLength; i++)
            {
                if (header[Magic.Length + i] != keyCheck[i])
                    throw new CryptographicException("The file was encrypted with another key.");
            }

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                var iv = new byte[16];
                Array.Copy(header, Magic.Length + CheckLength, iv, 0, iv.Length);
                aes.IV = iv;

                using (var crypto = new CryptoStream(new KeepOpenStream(input), aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var inflate = new DeflateStream(crypto, CompressionMode.Decompress))
                {
                    inflate.CopyTo(output);
                }
            }
        }

        private static byte[] ReadExactly(Stream input, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = input.Read(buffer, read, count - read);
                if (n == 0)
                    throw new CryptographicException("The encrypted data is cut short.");
                read += n;
            }
            return buffer;
        }

        /// <summary>Lets a wrapping stream close without closing the caller's stream.</summary>
        private sealed class KeepOpenStream : Stream
        {
            private readonly Stream inner;

            public KeepOpenStream(Stream inner)
            {
                this.inner = inner;
            }

            public override bool CanRead => inner.CanRead;
            public override bool CanSeek => false;
            public override bool CanWrite => inner.CanWrite;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() => inner.Flush();
            public override int Read(byte[] buffer, int offset, int count) => inner.Read(buffer, offset, count);
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => inner.Write(buffer, offset, count);
        }
    }
}

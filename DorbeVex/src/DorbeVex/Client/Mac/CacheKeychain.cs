/*
 * Stores per-user passwords in the macOS Keychain and keeps a second copy in memory as
 * SecureString values. Reads ask the Keychain first and use the in-memory copy only when the
 * Keychain returns null. Writes and clears touch both stores: a set writes the Keychain before the
 * cache, and a clear removes the cache entry before the Keychain entry. The dictionary matches
 * usernames case-insensitively, so "Bob" and "bob" share one cached entry.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;

namespace DorbeVex.Client.Mac
{
    /// <summary>
    /// Thread safe storage and retrieving credentials on OSX.
    /// Requires Full / Unsandboxed, since it uses Keychain.
    /// </summary>
    public class CacheKeychain
    {
        /// <summary>
        /// In-memory fallback keyed by username, compared with StringComparer.OrdinalIgnoreCase;
        /// concurrent access needs no extra locking.
        /// </summary>
        private readonly ConcurrentDictionary<string, SecureString> cache = new ConcurrentDictionary<string, SecureString>(StringComparer.OrdinalIgnoreCase);

        public string GetPassword(string username)
        {
            string password = Keychain.GetPassword(username);
            SecureString securePassword;

            // The cache is consulted only when the Keychain gives null, so a Keychain value always
            // wins over a cached one.
            if (password == null && this.cache.TryGetValue(username, out securePassword))
            {
                password = ToString(securePassword);
            }

            return password;
        }

        public void SetPassword(string username, string password)
        {
            Keychain.SetPassword(username, password);

            var securePassword = new SecureString();
            // A null password throws here, after the Keychain call has already run.
            foreach (var chr in password)
            {
                securePassword.AppendChar(chr);
            }

            // The update delegate ignores the old value, so a repeated set for the same username
            // replaces the cached password.
            this.cache.AddOrUpdate(
                username,
                securePassword,
                (_, __) =>
                {
                    return securePassword;
                });
        }

        public void ClearPassword(string username)
        {
            SecureString _;
            this.cache.TryRemove(username, out _);
            Keychain.ClearPassword(username);
        }

        /// <summary>
        /// Copies the secret into an unmanaged Unicode buffer, builds a managed string from it, and
        /// zeroes and frees the buffer in the finally block even if building the string throws.
        /// </summary>
        private static string ToString(SecureString value)
        {
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}

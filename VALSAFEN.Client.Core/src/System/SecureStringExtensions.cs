using System.Runtime.InteropServices;
using System.Security;

namespace System
{
    /// <summary>
    /// Moves text in and out of SecureString, for the places that must hand a plain string on
    /// (the keychain, a key's hash).
    /// </summary>
    public static class SecureStringExtensions
    {
        public static SecureString ToSecureString(this string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            var secure = new SecureString();
            foreach (var c in text)
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }

        public static string ToInsecureString(this SecureString secure)
        {
            if (secure == null)
                throw new ArgumentNullException(nameof(secure));

            var ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(secure);
                return Marshal.PtrToStringUni(ptr, secure.Length);
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                    Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}

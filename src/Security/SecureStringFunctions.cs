using System;
using System.Runtime.InteropServices;
using System.Security;

namespace TorveTia.ValraDex.Security
{
    public static class SecureStringFunctions
    {
        /// <summary>
        /// Null stays null.
        /// </summary>
        public static SecureString ConvertToSecureString(String s)
        {
            if (s == null)
                return null;

            SecureString secure = new SecureString();
            foreach (char c in s)
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }

        /// <summary>
        /// Null stays null. The unmanaged copy is cleared and freed before returning.
        /// </summary>
        public static String ConvertToUnsecureString(SecureString secure)
        {
            if (secure == null)
                return null;

            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(secure);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}

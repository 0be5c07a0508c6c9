using System;
using System.Security.Cryptography;
using System.Text;

namespace TorveTia.ValraDex.Security
{
    public static class EncryptionFunctions
    {
        /// <summary>
        /// The MD5 hash of the UTF-8 bytes of s, as 32 lowercase hex characters.
        /// </summary>
        public static String MD5HasFromString(String s)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}

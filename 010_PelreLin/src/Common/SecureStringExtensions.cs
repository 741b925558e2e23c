/*
 * Extension methods converting between String and SecureString in both directions.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace PelreLin.Common
{
    public static class SecureStringExtensions
    {
        public static String ToUnsecureString(this SecureString securePassword)
        {
            // A null SecureString yields an empty string rather than an exception.
            if (securePassword != null)
            {
                // Marshal the SecureString to unmanaged memory.
                IntPtr unmanagedString = IntPtr.Zero;

                // The finally block zeroes and frees the unmanaged copy even when reading it back
                // throws.
                try
                {
                    // work with the unmanaged string.
                    unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(securePassword);

                    return Marshal.PtrToStringUni(unmanagedString);
                }
                finally
                {
                    // ** ensure that all zero-character are actually zeroed
                    Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
                }
            }

            return "";
        }

        public static SecureString ToSecureString(this String password)
        {
            // A null password still yields an empty SecureString.
            SecureString result = new SecureString();

            if (password != null)
            {
                foreach (Char c in password.ToCharArray())
                {
                    result.AppendChar(c);
                }
            }

            // Read-only, so later AppendChar or other changes throw InvalidOperationException.
            result.MakeReadOnly();

            return result;
        }
    }
}

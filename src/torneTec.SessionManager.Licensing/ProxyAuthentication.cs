/*
 * Opens the Windows credential dialog through credui.dll and hands back the user, password and
 * domain typed into it. All three outputs stay empty strings unless the prompt returns 0 and the
 * returned buffer unpacks.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace torneTec.SessionManager.Licensing
{
    internal class ProxyAuthentication
    {
        [DllImport("credui.dll", EntryPoint = "CredUnPackAuthenticationBuffer", CharSet = CharSet.Auto)]
        private static extern bool CredUnPackAuthenticationBuffer(int dwFlags, IntPtr pAuthBuffer, uint cbAuthBuffer, StringBuilder pszUserName, ref int pcchMaxUserName, StringBuilder pszDomainName, ref int pcchMaxDomainame, StringBuilder pszPassword, ref int pcchMaxPassword);

        /// <summary>
        /// Sequential layout with CharSet.Auto makes the struct marshal like the native
        /// CREDUI_INFO, so the field order must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct CREDUI_INFO
        {
            public int cbSize;
            public IntPtr hwndParent;
            public string pszMessageText;
            public string pszCaptionText;
            public IntPtr hbmBanner;
        }

        [DllImport("credui.dll", EntryPoint = "CredUIPromptForWindowsCredentials", CharSet = CharSet.Auto)]
        private static extern int CredUIPromptForWindowsCredentials(ref CREDUI_INFO notUsedHere, int authError, ref uint authPackage, IntPtr InAuthBuffer, uint InAuthBufferSize, out IntPtr refOutAuthBuffer, out uint refOutAuthBufferSize, ref bool fSave, int flags);

        [DllImport("ole32.dll", EntryPoint = "CoTaskMemFree")]
        public static extern void CoTaskMemFree(IntPtr ptr);

#pragma warning disable CA1707 // Identifiers should not contain underscores
#pragma warning disable IDE1006 // Benennungsstile
        public static void GetCredentialsByWindowsDialog(string boldMessage, string lowerMessage, out string user, out string password, out string domain)
#pragma warning restore IDE1006 // Benennungsstile
#pragma warning restore CA1707 // Identifiers should not contain underscores
        {
            user = string.Empty;
            password = string.Empty;
            domain = string.Empty;

            CREDUI_INFO info = new CREDUI_INFO
            {
                pszCaptionText = boldMessage,
                pszMessageText = lowerMessage,
            };
            // Marshal.SizeOf gives the unmanaged size. It is assigned after the initializer
            // because the initializer cannot refer to info itself.
            info.cbSize = Marshal.SizeOf(info);

            uint authPackage = 0;
            bool fSave = false;

            int result;
            IntPtr outCredBuffer;
            uint outCredSize;

            // A zero auth package and a null input buffer mean no credentials are preset. The
            // native call allocates outCredBuffer.
            result = CredUIPromptForWindowsCredentials(ref info, 0, ref authPackage, IntPtr.Zero, 0, out outCredBuffer, out outCredSize, ref fSave, 0x1);

            StringBuilder sbUser = new StringBuilder(100), sbPassword = new StringBuilder(100), sbDomain = new StringBuilder(100);
            // Each buffer holds 100 characters, and the counts go by ref so the unpack call can
            // report sizes. Longer values make the unpack fail and leave the outputs empty.
            int usernameBuf = 100, passwordBuf = 100, domainBuf = 100;
            if (result == 0 && CredUnPackAuthenticationBuffer(0, outCredBuffer, outCredSize, sbUser, ref usernameBuf, sbDomain, ref domainBuf, sbPassword, ref passwordBuf))
            {
                // The strings are copied into the StringBuilders, so the native buffer can be
                // freed before reading them.
                CoTaskMemFree(outCredBuffer);
                user = sbUser.ToString();
                password = sbPassword.ToString();
                domain = sbDomain.ToString();
            }
        }
    }
}

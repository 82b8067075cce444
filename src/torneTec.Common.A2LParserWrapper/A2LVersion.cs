/*
 * Converts a native version record into an A2LVersion, trimming the fixed identifier buffer and
 * copying the comment strings.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LVersion
    {
        #region Properties

        public string VersionIdentifier { get; set; }
        public string BlockComment { get; set; }
        public string VersionIdentifierComment { get; set; }

        #endregion

        #region Type Specific

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            /// <summary>
            /// Inline buffer of 256 characters, not a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] VersionIdentifier;
            internal string BlockComment;
            internal string VersionIdentifierComment;

            #endregion

            internal A2LVersion MarshalToManaged()
            {
                A2LVersion a2lVersion = new A2LVersion();

                // The identifier keeps only the text before the trailing NUL padding, e.g. "V1.2"
                // plus 252 NULs gives "V1.2".
                a2lVersion.VersionIdentifier = new string(this.VersionIdentifier).TrimEnd('\0');
                a2lVersion.BlockComment = this.BlockComment;
                a2lVersion.VersionIdentifierComment = this.VersionIdentifierComment;

                return a2lVersion;
            }
        }

        #endregion
    }
}

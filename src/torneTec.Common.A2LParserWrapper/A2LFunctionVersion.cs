/*
 * Version identifier of a function block, copied from a native record that keeps the identifier in
 * a fixed inline buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LFunctionVersion
    {
        public string Versionidentifier { get; set; }

        public string BlockComment { get; set; }

        public string VersionidentifierComment { get; set; }
        #region Native

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Versionidentifier;
            internal string BlockComment;
            internal string VersionidentifierComment;

            /// <summary>
            /// Trims only trailing zero characters. A buffer holding "V1" followed by 254 zeros
            /// gives "V1", while a buffer with no zeros keeps all 256 characters.
            /// </summary>
            internal A2LFunctionVersion MarshalToManaged() =>
                new A2LFunctionVersion
                {
                    Versionidentifier = new string(Versionidentifier).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    VersionidentifierComment = VersionidentifierComment
                };
        }
        #endregion
    }
}

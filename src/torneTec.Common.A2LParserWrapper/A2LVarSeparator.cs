/*
 * Converts a native variant separator record into an A2LVarSeparator. The separator text comes
 * from a fixed inline buffer, and the comments come from string pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LVarSeparator
    {
        #region Properties

        public string Separator { get; set; }
        public string BlockComment { get; set; }
        public string SeparatorComment { get; set; }
        
        #endregion

        #region Type Specific

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            /// <summary>
            /// Inline buffer of 256 characters, not a pointer; only its leading characters hold
            /// text.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Separator;
            internal string BlockComment;
            internal string SeparatorComment;
            
            #endregion

            internal A2LVarSeparator MarshalToManaged()
            {
                A2LVarSeparator a2lVarSep = new A2LVarSeparator();

                // Trailing NULs are removed, so "." plus 255 NULs becomes ".".
                a2lVarSep.Separator = new string(this.Separator).TrimEnd('\0');
                a2lVarSep.BlockComment = this.BlockComment;
                a2lVarSep.SeparatorComment = this.SeparatorComment;

                return a2lVarSep;
            }
        }

        #endregion
    }
}

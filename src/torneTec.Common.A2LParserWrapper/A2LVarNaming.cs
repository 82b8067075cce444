/*
 * Converts a native variant naming record, an enum tag plus comment strings, into an A2LVarNaming.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LVarNaming
    {
        #region Properties

        public A2LVarNamingTag Tag { get; set; }
        public string BlockComment { get; set; }
        public string TagComment { get; set; }
        
        #endregion

        #region Type Specific

        /// <summary>
        /// Pack = 4 and the field order must match the native record; the strings are pointers to
        /// ANSI text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            #region Properties

            /// <summary>
            /// Copied as the enum's underlying integer; a value with no matching member still
            /// converts.
            /// </summary>
            internal A2LVarNamingTag Tag;
            internal string BlockComment;
            internal string TagComment;
                                    
            #endregion

            internal A2LVarNaming MarshalToManaged()
            {
                return new A2LVarNaming()
                {
                    Tag = this.Tag,
                    BlockComment = this.BlockComment,
                    TagComment = this.TagComment,
                };
            }
        }

        #endregion
    }
}

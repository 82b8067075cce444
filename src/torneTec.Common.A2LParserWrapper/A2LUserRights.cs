/*
 * Converts a native user rights record into an A2LUserRights. The level id and comments come
 * straight from string pointers. When their pointers are non-zero, the ReadOnly and RefGroup
 * children are read from native memory and converted through their own MarshalToManaged.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LUserRights
    {
        #region Properties

        public string UserLevelId { get; set; }
        public A2LReadOnly ReadOnly { get; set; }
        public A2LIdList RefGroup { get; set; }
        public string BlockComment { get; set; }
        public string UserLevelIdComment { get; set; }
        public string ReadOnlyComment { get; set; }

        #endregion

        #region Type Specific

        /// <summary>
        /// The field order must match the native record; each IntPtr takes the platform pointer
        /// size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            internal string UserLevelId;
            /// <summary>
            /// Pointer to a separate read-only record, or zero when absent; zero yields a null
            /// ReadOnly.
            /// </summary>
            internal IntPtr ReadOnly;
            internal IntPtr RefGroup;
            internal string BlockComment;
            internal string UserLevelIdComment;
            internal string ReadOnlyComment;

            #endregion

            /// <summary>
            /// Converts both child pointers inside one object initializer; a zero pointer gives
            /// null for that property.
            /// </summary>
            internal A2LUserRights MarshalToManaged()
            {
                return new A2LUserRights
                {
                    UserLevelId = this.UserLevelId,
                    ReadOnly = this.ReadOnly != IntPtr.Zero ? ((A2LReadOnly.Native)Marshal.PtrToStructure(ReadOnly, typeof(A2LReadOnly.Native))).MarshalToManaged() : null,
                    RefGroup = this.RefGroup != IntPtr.Zero ? ((A2LIdList.Native)Marshal.PtrToStructure(RefGroup, typeof(A2LIdList.Native))).MarshalToManaged() : null,
                    BlockComment = this.BlockComment,
                    UserLevelIdComment = this.UserLevelIdComment,
                    ReadOnlyComment = this.ReadOnlyComment
                };
            }
        }

        #endregion
    }
}

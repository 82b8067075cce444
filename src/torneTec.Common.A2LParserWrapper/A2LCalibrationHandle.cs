/*
 * Converts a calibration-handle record from native memory. It follows a pointer to its handle list
 * and a Next pointer, converting both recursively, so a native chain of handles becomes a managed
 * linked list.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System;
    using System.Runtime.InteropServices;

    public class A2LCalibrationHandle
    {
        public A2LHandleList HandleList { get; set; }
        public string Text { get; set; }
        public A2LCalibrationHandle Next { get; set; }

        public string BlockComment { get; set; }
        public string TextComment { get; set; }

        /// <summary>
        /// Pack = 8 in a 64-bit process places HandleList at 0, Text at 8, Next at 16 and the
        /// comments at 24 and 32.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal IntPtr HandleList;
            [MarshalAs(UnmanagedType.LPStr)] internal string Text;
            /// <summary>
            /// Zero marks the last handle. Each non-zero value causes one more nested
            /// MarshalToManaged call.
            /// </summary>
            internal IntPtr Next;

            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string TextComment;

            internal A2LCalibrationHandle MarshalToManaged()
            {
                return new A2LCalibrationHandle
                {
                    HandleList       = this.HandleList == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LHandleList.Native>(this.HandleList).MarshalToManaged(),
                    Text             = this.Text,
                    Next             = this.Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LCalibrationHandle.Native>(this.Next).MarshalToManaged(),
                    BlockComment     = this.BlockComment,
                    TextComment      = this.TextComment
                };
            }
        }
    }
}

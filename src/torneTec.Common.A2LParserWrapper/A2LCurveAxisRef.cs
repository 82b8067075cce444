/*
 * References a curve axis by name and, when the native side has resolved it, also carries the
 * referenced A2LCharacteristic object. MarshalToManaged copies the name and comments and marshals
 * the characteristic through its own Native mirror.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LCurveAxisRef
    {
        public string CurveAxis { get; set; }

        public A2LCharacteristic? CurveAxisObject { get; set; }

        public string? BlockComment { get; set; }

        public string? CurveAxisComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string CurveAxis;
            /// <summary>
            /// Zero leaves CurveAxisObject null, so callers must handle a name that has no resolved
            /// object.
            /// </summary>
            public IntPtr CurveAxisObject;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? CurveAxisComment;

            /// <summary>
            /// The characteristic is read eagerly here, so all of its marshaling runs inside this
            /// call.
            /// </summary>
            public A2LCurveAxisRef MarshalToManaged()
            {
                return new A2LCurveAxisRef()
                {
                    CurveAxis = CurveAxis,
                    CurveAxisObject = CurveAxisObject != IntPtr.Zero ? Marshal.PtrToStructure<A2LCharacteristic.Native>(CurveAxisObject).MarshalToManaged() : null,
                    BlockComment = BlockComment,
                    CurveAxisComment = CurveAxisComment
                };
            }
        }
    }
}

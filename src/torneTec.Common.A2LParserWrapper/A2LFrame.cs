/*
 * Holds a frame's name, long identifier, scaling unit and rate, an optional list of measurement
 * identifiers and an optional blob, along with comment strings. The Native mirror reads the
 * unmanaged struct. MarshalToManaged copies the strings and numbers and marshals the two pointers
 * through their own Native types, leaving each property null when its pointer is zero.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LFrame
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public ushort ScalingUnit { get; set; }

        public uint Rate { get; set; }

        public A2LIdList? FrameMeasurement { get; set; }

        public A2LBlob? Blob { get; set; }

        public string? BlockComment { get; set; }

        public string? NameComment { get; set; }

        public string? LongIdentifierComment { get; set; }

        public string? ScalingUnitComment { get; set; }

        public string? RateComment { get; set; }

        /// <summary>
        /// On a 64-bit process, Pack 2 gives Name at 0, LongIdentifier at 8, ScalingUnit at 16,
        /// Rate at 18 with no padding to 20, and FrameMeasurement at 22. The native struct must use
        /// the same packing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string Name;
            [MarshalAs(UnmanagedType.LPStr)]
            public string LongIdentifier;
            public ushort ScalingUnit;
            public uint Rate;
            public IntPtr FrameMeasurement;
            public IntPtr Blob;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? NameComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? LongIdentifierComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? ScalingUnitComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? RateComment;

            /// <summary>
            /// Both the identifier list and the blob are marshaled eagerly, so everything reachable
            /// from them is read during this call.
            /// </summary>
            public A2LFrame MarshalToManaged()
            {
                return new A2LFrame()
                {
                    Name = Name,
                    LongIdentifier = LongIdentifier,
                    ScalingUnit = ScalingUnit,
                    Rate = Rate,
                    FrameMeasurement = FrameMeasurement != IntPtr.Zero ? Marshal.PtrToStructure<A2LIdList.Native>(FrameMeasurement).MarshalToManaged() : null,
                    Blob = Blob != IntPtr.Zero ? Marshal.PtrToStructure<A2LBlob.Native>(Blob).MarshalToManaged() : null,
                    BlockComment = BlockComment,
                    NameComment = NameComment,
                    LongIdentifierComment = LongIdentifierComment,
                    ScalingUnitComment = ScalingUnitComment,
                    RateComment = RateComment
                };
            }
        }
    }
}

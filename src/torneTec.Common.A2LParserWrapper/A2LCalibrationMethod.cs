/*
 * Converts a calibration-method record from native memory. It copies the method name and version,
 * converts the pointed-to calibration-handle chain, and follows Next recursively so consecutive
 * methods become a managed linked list.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System;
    using System.Runtime.InteropServices;

    public class A2LCalibrationMethod
    {
        public string Method { get; set; }
        /// <summary>
        /// Unsigned 32-bit value copied unchanged.
        /// </summary>
        public uint Version { get; set; }
        public A2LCalibrationHandle CalibrationHandle { get; set; }
        public A2LCalibrationMethod Next { get; set; }

        public string BlockComment { get; set; }
        public string MethodComment { get; set; }
        public string VersionComment { get; set; }

        /// <summary>
        /// With Pack = 4 in a 64-bit process, Method is at 0, Version at 8, CalibrationHandle at 12
        /// rather than 16, and Next at 20.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)] internal string Method;
            internal uint Version;
            internal IntPtr CalibrationHandle;
            internal IntPtr Next;

            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string MethodComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string VersionComment;

            /// <summary>
            /// Builds the managed method with its handle chain and all following methods. Zero
            /// pointers become null.
            /// </summary>
            internal A2LCalibrationMethod MarshalToManaged()
            {
                return new A2LCalibrationMethod
                {
                    Method            = this.Method,
                    Version           = this.Version,
                    CalibrationHandle = this.CalibrationHandle == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LCalibrationHandle.Native>(this.CalibrationHandle).MarshalToManaged(),
                    Next              = this.Next == IntPtr.Zero ? null : Marshal.PtrToStructure<Native>(this.Next).MarshalToManaged(),
                    BlockComment      = this.BlockComment,
                    MethodComment     = this.MethodComment,
                    VersionComment    = this.VersionComment
                };
            }
        }
    }
}

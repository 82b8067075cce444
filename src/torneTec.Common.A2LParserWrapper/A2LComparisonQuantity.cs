/*
 * Holds a by-name reference to a MEASUREMENT, together with the measurement object itself when the
 * native side supplies a pointer to it. Native.MarshalToManaged assigns the three strings and
 * follows MeasurementObject into A2LMeasurement.Native.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LComparisonQuantity
    {
        /// <summary>
        /// Returns or sets the Name.
        /// </summary>
        public string Name { get; set; }

        public string BlockComment { get; set; }

        public string NameComment { get; set; }

        /// <summary>
        /// Null when the native pointer is zero; Name is filled independently, so it can still hold
        /// text in that case.
        /// </summary>
        public A2LMeasurement MeasurementObject { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal string Name;

            internal string BlockComment;

            internal string NameComment;

            /// <summary>
            /// A zero pointer becomes null; any other value must point to a struct laid out as
            /// A2LMeasurement.Native.
            /// </summary>
            internal IntPtr MeasurementObject;

            internal A2LComparisonQuantity MarshalToManaged()
            {
                return new A2LComparisonQuantity
                {
                    Name = Name,
                    BlockComment = BlockComment,
                    NameComment = NameComment,
                    MeasurementObject =
                        (MeasurementObject == IntPtr.Zero)
                            ? null
                            : Marshal.PtrToStructure<A2LMeasurement.Native>(MeasurementObject).MarshalToManaged()
                };
            }
        }
    }
}

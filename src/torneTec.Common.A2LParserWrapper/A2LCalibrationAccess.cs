/*
 * Converts a calibration-access record of an access-type enum and two comment strings from native
 * memory into a managed object by plain copy.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System;
    using System.Runtime.InteropServices;
    using torneTec.Common.A2LParserWrapper;

    public class A2LCalibrationAccess
    {
        public A2LAccessType Type { get; set; }

        public string BlockComment { get; set; }
        public string TypeComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            /// <summary>
            /// Copied as the raw enum value. Any numeric value the native side stored passes
            /// through.
            /// </summary>
            internal A2LAccessType Type;

            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string TypeComment;

            internal A2LCalibrationAccess MarshalToManaged()
            {
                return new A2LCalibrationAccess
                {
                    Type                = this.Type,
                    BlockComment        = this.BlockComment,
                    TypeComment         = this.TypeComment
                };
            }
        }
    }
}

/*
 * Holds a numeric default display value with optional comments. Native mirrors the unmanaged
 * struct, and MarshalToManaged copies the fields across unchanged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LDefaultValueNumeric
    {
        public double DisplayValue { get; set; }

        public string? BlockComment { get; set; }

        public string? DisplayValueComment { get; set; }

        /// <summary>
        /// With Pack 8 the double sits at offset 0 and the first comment pointer follows at 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            public double DisplayValue;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? DisplayValueComment;

            public A2LDefaultValueNumeric MarshalToManaged()
            {
                return new A2LDefaultValueNumeric()
                {
                    DisplayValue = DisplayValue,
                    BlockComment = BlockComment,
                    DisplayValueComment = DisplayValueComment
                };
            }
        }
    }
}

/*
 * Wraps a conversion reference: the method name as text and, when the native side supplies it, the
 * resolved A2LCompuMethod object. Native mirrors the unmanaged layout, and MarshalToManaged copies
 * the strings and marshals the method it points to.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LConversion
    {
        public string ConversionMethod { get; set; }

        public string? BlockComment { get; set; }

        public string? ConversionMethodComment { get; set; }

        public A2LCompuMethod? ConversionMethodObject { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string ConversionMethod;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? ConversionMethodComment;
            /// <summary>
            /// Points to a native A2LCompuMethod struct. Zero means unresolved and leaves
            /// ConversionMethodObject null.
            /// </summary>
            public IntPtr ConversionMethodObject;

            /// <summary>
            /// The referenced method is marshaled eagerly within this call, so any cost or failure
            /// in reading that pointer happens here rather than on a later property access.
            /// </summary>
            public A2LConversion MarshalToManaged()
            {
                return new A2LConversion()
                {
                    ConversionMethod = ConversionMethod,
                    BlockComment = BlockComment,
                    ConversionMethodComment = ConversionMethodComment,
                    ConversionMethodObject = ConversionMethodObject != IntPtr.Zero ? Marshal.PtrToStructure<A2LCompuMethod.Native>(ConversionMethodObject).MarshalToManaged() : null
                };
            }
        }
    }
}

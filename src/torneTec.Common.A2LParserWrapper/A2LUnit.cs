/*
 * Converts a unit definition record from native memory into an A2LUnit. Native is filled by
 * Marshal.PtrToStructure. MarshalToManaged copies the pointer-backed strings, trims the two fixed
 * 256-character buffers and recursively converts the SI exponents, reference unit and unit
 * conversion children when their pointers are non-zero.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LUnit
    {
        #region Properties

        public string Name { get; set; }
        public string Comment { get; set; }
        public string Display { get; set; }
        public A2LUnitType Type { get; set; }
        public A2LSiExponents SiExponents { get; set; }
        public A2LRefUnit RefUnit { get; set; }
        public A2LUnitConversion UnitConversion { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }
        public string CommentComment { get; set; }
        public string DisplayComment { get; set; }
        public string TypeComment { get; set; }

        #endregion

        #region Type Specific

        /// <summary>
        /// Pack = 4 and the field order must match the native record exactly. The two inline
        /// buffers alone take 512 bytes of the layout under the default ANSI marshaling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            #region Properties

            internal string Name;
            /// <summary>
            /// Inline buffer of 256 characters holding the unit's comment text, unlike Name, which
            /// is a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Comment;
            /// <summary>
            /// Second inline buffer of 256 characters; it sits directly after Comment in the
            /// layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Display;
            /// <summary>
            /// Copied as the enum's underlying integer value.
            /// </summary>
            internal A2LUnitType Type;
            internal IntPtr SiExponents;
            internal IntPtr RefUnit;
            internal IntPtr UnitConversion;
            internal string BlockComment;
            internal string NameComment;
            internal string CommentComment;
            internal string DisplayComment;
            internal string TypeComment;

            #endregion

            /// <summary>
            /// Builds the managed unit. Zero child pointers give null, and non-zero ones are read
            /// into their Native types and converted recursively.
            /// </summary>
            internal A2LUnit MarshalToManaged()
            {
                A2LUnit a2lUnit = new A2LUnit();

                a2lUnit.Name = this.Name;
                // Both buffers are turned into strings of 256 characters and then stripped of the
                // NULs at the end, e.g. "m" plus 255 NULs gives "m".
                a2lUnit.Comment = (new string(this.Comment)).TrimEnd('\0');
                a2lUnit.Display = (new string(this.Display)).TrimEnd('\0');
                a2lUnit.Type = this.Type;
                a2lUnit.SiExponents = this.SiExponents != IntPtr.Zero ? ((A2LSiExponents.Native)Marshal.PtrToStructure(SiExponents, typeof(A2LSiExponents.Native))).MarshalToManaged() : null;
                a2lUnit.RefUnit = this.RefUnit != IntPtr.Zero ? ((A2LRefUnit.Native)Marshal.PtrToStructure(RefUnit, typeof(A2LRefUnit.Native))).MarshalToManaged() : null;
                a2lUnit.UnitConversion = this.UnitConversion != IntPtr.Zero ? ((A2LUnitConversion.Native)Marshal.PtrToStructure(UnitConversion, typeof(A2LUnitConversion.Native))).MarshalToManaged() : null;
                a2lUnit.BlockComment = this.BlockComment;
                a2lUnit.NameComment = this.NameComment;
                a2lUnit.CommentComment = this.CommentComment;
                a2lUnit.DisplayComment = this.DisplayComment;
                a2lUnit.TypeComment = this.TypeComment;

                return a2lUnit;
            }
        }

        #endregion
    }
}

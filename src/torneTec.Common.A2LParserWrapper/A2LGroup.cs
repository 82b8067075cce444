/*
 * Group block copied from a native record into managed objects. Native mirrors the record: names
 * and comments are string fields, the root flag is an int, and each optional sub-block or list is
 * a pointer. MarshalToManaged follows each non-zero pointer and turns the list heads for
 * referenced characteristics, measurements, functions and subgroups into linked managed lists.
 * Where a pointer is zero, it leaves the property null.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LGroup
    {
        public string GroupName { get; set; }

        public string GroupLongIdentifier { get; set; }

        public bool Root { get; set; }

        public A2LIdList RefCharacteristic { get; set; }

        public A2LIdList RefMeasurement { get; set; }

        public A2LFunctionList FunctionList { get; set; }
        
        public A2LIdList SubGroup { get; set; }

        public A2LAnnotation Annotation { get; set; }

        public A2LBlob Blob { get; set; }

        public string BlockComment { get; set; }

        public string GroupNameComment { get; set; }

        public string GroupLongIdentifierComment { get; set; }

        public string RootComment { get; set; }

        #region Native

        /// <summary>
        /// Packing of 4 caps alignment at 4 bytes. In a 64-bit process the pointer after the int
        /// Root therefore starts at offset 20, not 24, and the native record must use the same
        /// packing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal string GroupName;
            internal string GroupLongIdentifier;
            internal int Root;
            internal IntPtr RefCharacteristic;
            internal IntPtr RefMeasurement;
            internal IntPtr FunctionList;
            internal IntPtr SubGroup;
            internal IntPtr Annotation;
            internal IntPtr Blob;
            internal string BlockComment;
            internal string GroupNameComment;
            internal string GroupLongIdentifierComment;
            internal string RootComment;

            /// <summary>
            /// Convert.ToBoolean treats any non-zero Root as true, so 0 gives false and 1 or -1
            /// give true. Each list pointer is copied as a full chain.
            /// </summary>
            internal A2LGroup MarshalToManaged() =>
                new A2LGroup
                {
                    GroupName = GroupName,
                    GroupLongIdentifier = GroupLongIdentifier,
                    Root = Convert.ToBoolean(Root),
                    RefCharacteristic = RefCharacteristic == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(RefCharacteristic).MarshalToManaged(),
                    RefMeasurement = RefMeasurement == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(RefMeasurement).MarshalToManaged(),
                    FunctionList = FunctionList == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFunctionList.Native>(FunctionList).MarshalToManaged(),
                    SubGroup = SubGroup == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(SubGroup).MarshalToManaged(),
                    Annotation = Annotation == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(Annotation).MarshalToManaged(),
                    Blob = Blob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlob.Native>(Blob).MarshalToManaged(),
                    BlockComment = BlockComment,
                    GroupNameComment = GroupNameComment,
                    GroupLongIdentifierComment = GroupLongIdentifierComment,
                    RootComment = RootComment
                };
        }
        #endregion
    }
}

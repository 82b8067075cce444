using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public partial class AmlMember
    {
        /// <summary>
        /// Next record in the member list, or null when this is the last one; the whole chain is
        /// copied into managed objects at once.
        /// </summary>
        public AmlMember Next { get; set; }

        public string Label { get; set; }

        public bool Block { get; set; }

        public bool Repeat { get; set; }

        public bool UseTag { get; set; }

        /// <summary>
        /// Copied from the native record as is, with no range check here.
        /// </summary>
        public int Count { get; set; }

        public int Size { get; set; }

        /// <summary>
        /// Kept unsigned to match the native unsigned int, so values above int.MaxValue stay
        /// intact.
        /// </summary>
        public uint StartAddr { get; set; }

        /// <summary>
        /// Null when the native pointer is zero; otherwise a managed copy of the referenced type
        /// definition.
        /// </summary>
        public AmlTypedef TypeDef { get; set; }

        public int CommentIndexSize { get; set; }

        public string Comment { get; set; }
    }

    public partial class AmlMember
    {
        /// <summary>
        /// Field order and Pack = 4 must match the native AML_MEMBER layout exactly, because
        /// PtrToStructure reads the fields by position; reordering, adding or removing a field
        /// shifts every later offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            /// <summary>
            /// AML_MEMBER* Next
            /// </summary>
            internal IntPtr Next;

            /// <summary>
            /// char* Label
            /// </summary>
            internal string Label;

            /// <summary>
            /// int Block
            /// </summary>
            internal int Block;

            /// <summary>
            /// int Repeat
            /// </summary>
            internal int Repeat;

            /// <summary>
            /// int UseTag
            /// </summary>
            internal int UseTag;

            /// <summary>
            /// int Count
            /// </summary>
            internal int Count;

            /// <summary>
            /// int Size
            /// </summary>
            internal int Size;

            /// <summary>
            /// unsigned int StartAddr
            /// </summary>
            internal uint StartAddr;

            /// <summary>
            /// AML_TYPEDEF* TypeDef
            /// </summary>
            internal IntPtr TypeDef; // reference

            /// <summary>
            /// int CommentIndexSize
            /// </summary>
            internal int CommentIndexSize;

            /// <summary>
            /// char* Comment
            /// </summary>
            internal string Comment;

            /// <summary>
            /// Called with the raw data from unmanaged memory and returns the corresponding managed object
            /// </summary>
            internal AmlMember MarshalToManaged()
            {
                // Next and TypeDef are followed recursively, so each call copies the rest of the
                // list and every nested type definition. A long chain deepens the stack by one
                // frame per member, and a cycle in the native pointers would never end. Any
                // nonzero native int becomes true.
                return new AmlMember()
                {
                    Next = Next == IntPtr.Zero ? null : Marshal.PtrToStructure<Native>(Next).MarshalToManaged(),
                    Label = Label,
                    Block = Convert.ToBoolean(Block),
                    Repeat = Convert.ToBoolean(Repeat),
                    UseTag = Convert.ToBoolean(UseTag),
                    Count = Count,
                    Size = Size,
                    StartAddr = StartAddr,
                    TypeDef = TypeDef == IntPtr.Zero ? null : Marshal.PtrToStructure<AmlTypedef.Native>(TypeDef).MarshalToManaged(),
                    CommentIndexSize = CommentIndexSize,
                    Comment = Comment,
                };
            }
        }
    }

    public partial class AmlTypedef
    {
        /// <summary>
        /// Type is copied without any check that the native value is a defined AmlType member.
        /// </summary>
        public AmlType Type { get; set; }

        public int ObjectSize { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Head of the member chain, walked through AmlMember.Next; null when the native list
        /// pointer is zero.
        /// </summary>
        public AmlMember MemberList { get; set; }
    }

    public partial class AmlTypedef
    {
        /// <summary>
        /// Must mirror the native AML_TYPEDEF field for field. The Ref field is never copied out,
        /// but it has to stay so that Name and List are read at the right offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            /// <summary>
            /// AML_TYPE Type
            /// </summary>
            internal AmlType Type;

            /// <summary>
            /// int ObjectSize
            /// </summary>
            internal int ObjectSize;

            /// <summary>
            /// int Ref
            /// </summary>
            internal int Ref;

            /// <summary>
            /// char* Name
            /// </summary>
            internal string Name;

            /// <summary>
            /// AML_MEMBER* List
            /// </summary>
            internal IntPtr List;

            /// <summary>
            /// Called with the raw data from unmanaged memory and returns the corresponding managed object
            /// </summary>
            internal AmlTypedef MarshalToManaged()
            {
                // Ref is dropped here. MemberList recurses into AmlMember, which can recurse back
                // into AmlTypedef through each member's TypeDef.
                return new AmlTypedef()
                {
                    Type = Type,
                    ObjectSize = ObjectSize,
                    Name = Name,
                    MemberList = List == IntPtr.Zero ? null : Marshal.PtrToStructure<AmlMember.Native>(List).MarshalToManaged(),
                };
            }
        }
    }

    public partial class A2LByteOrderBlock
    {
        /// <summary>
        /// Copied straight from the native enum value; an undefined native value still lands here
        /// unchanged.
        /// </summary>
        public A2LByteOrder Byteorder { get; set; }

        public string BlockComment { get; set; }

        public string ByteorderComment { get; set; }
    }

    public partial class A2LByteOrderBlock
    {
        /// <summary>
        /// Pack = 4 and this field order must match the native record, because the string fields
        /// are read at fixed offsets after Byteorder.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            /// <summary>
            /// Byteorder_t Byteorder
            /// </summary>
            internal A2LByteOrder Byteorder;

            /// <summary>
            /// char* BlockComment
            /// </summary>
            internal string BlockComment;

            /// <summary>
            /// char* ByteorderComment
            /// </summary>
            internal string ByteorderComment;

            /// <summary>
            /// Called with the raw data from unmanaged memory and returns the corresponding managed object
            /// </summary>
            internal A2LByteOrderBlock MarshalToManaged()
            {
                return new A2LByteOrderBlock()
                {
                    Byteorder = Byteorder,
                    BlockComment = BlockComment,
                    ByteorderComment = ByteorderComment,
                };
            }
        }
    }

    public partial class A2LDataSizeBlock
    {
        /// <summary>
        /// Unsigned 16 bit, matching the native unsigned short.
        /// </summary>
        public ushort Size { get; set; }

        public string BlockComment { get; set; }

        public string SizeComment { get; set; }
    }

    public partial class A2LDataSizeBlock
    {
        /// <summary>
        /// Pack = 2, unlike the other records here. The string pointers then start 2 bytes after
        /// Size rather than on a 4 or 8 byte boundary, so this value must agree with how the native
        /// side packs the struct, or BlockComment and SizeComment are read from the wrong address.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            /// <summary>
            /// unsigned short Size
            /// </summary>
            internal ushort Size;

            /// <summary>
            /// char* BlockComment
            /// </summary>
            internal string BlockComment;

            /// <summary>
            /// char* SizeComment
            /// </summary>
            internal string SizeComment;

            /// <summary>
            /// Called with the raw data from unmanaged memory and returns the corresponding managed object
            /// </summary>
            internal A2LDataSizeBlock MarshalToManaged()
            {
                // A plain field copy with no recursion; null native strings stay null.
                return new A2LDataSizeBlock()
                {
                    Size = Size,
                    BlockComment = BlockComment,
                    SizeComment = SizeComment,
                };
            }
        }
    }
}

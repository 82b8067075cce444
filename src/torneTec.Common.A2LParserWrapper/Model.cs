/*
 * Managed model classes for parsed blocks, each paired with a nested Native class whose sequential
 * field layout mirrors an unmanaged struct. MarshalToManaged on a Native instance builds a fresh
 * managed object and copies scalars and pointer-marshaled strings across. It trims the NUL padding
 * from fixed 256-character buffers. For each pointer field it reads the pointed-to struct with
 * Marshal.PtrToStructure into the matching Native class and converts that too, leaving null for
 * IntPtr.Zero. The result is a detached object tree; A2LMemoryLayout and A2LMemorySegment chain
 * through Next and are converted by recursion.
 */
using System;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Managed form of one measurement block, filled only by Native.MarshalToManaged in this code;
    /// every reference-typed sub-block property is null when the native struct held a zero pointer
    /// for it.
    /// </summary>
    public class A2LMeasurement
    {
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the text of a fixed 256-character native buffer with trailing NUL characters
        /// removed, so it is at most 256 characters long.
        /// </summary>
        public string LongIdentifier
        {
            get;
            set;
        }
        public A2LDatatype DataType
        {
            get;
            set;
        }
        public string Conversion
        {
            get;
            set;
        }
        public UInt16 Resolution
        {
            get;
            set;
        }
        public double Accuracy
        {
            get;
            set;
        }
        public double LowerLimit
        {
            get;
            set;
        }
        public double UpperLimit
        {
            get;
            set;
        }
        public A2LByteOrderBlock ByteOrder
        {
            get;
            set;
        }
        public A2LMaxRefresh MaxRefresh
        {
            get;
            set;
        }
        public A2LVirtual Virt
        {
            get;
            set;
        }
        public A2LFunctionList FunctionList
        {
            get;
            set;
        }
        public A2LArraySize ArraySize
        {
            get;
            set;
        }
        public A2LReadWrite ReadWrite
        {
            get;
            set;
        }
        public A2LFormat Format
        {
            get;
            set;
        }
        public A2LPhysUnit PhysUnit
        {
            get;
            set;
        }
        public A2LBlob Blob
        {
            get;
            set;
        }
        public A2LDisplayIdentifier DisplayIdentifier
        {
            get;
            set;
        }
        public A2LBitMask BitMask
        {
            get;
            set;
        }
        public A2LErrorMask ErrorMask
        {
            get;
            set;
        }
        public A2LRefMemorySegment RefMemorySegment
        {
            get;
            set;
        }
        public A2LAnnotation Annotation
        {
            get;
            set;
        }
        public A2LEcuAddress EcuAddress
        {
            get;
            set;
        }
        public A2LEcuAddressExtension EcuAddressExtension
        {
            get;
            set;
        }
        public A2LBitOperation BitOperation
        {
            get;
            set;
        }
        public A2LMatrixDim MatrixDim
        {
            get;
            set;
        }
        public A2LSymbolLink SymbolLink
        {
            get;
            set;
        }
        /// <summary>
        /// True whenever the native int was nonzero, not only when it was 1.
        /// </summary>
        public bool Discrete
        {
            get;
            set;
        }
        public A2LLayout Layout
        {
            get;
            set;
        }
        public A2LAddressType AddressType
        {
            get;
            set;
        }
        public A2LModelLink ModelLink
        {
            get;
            set;
        }
        /// <summary>
        /// Converted from its own pointer field independently of Conversion; nothing here checks
        /// that the two agree.
        /// </summary>
        public A2LCompuMethod ConversionObject
        {
            get;
            set;
        }
        /// <summary>
        /// This and the following *Comment strings are copied unchanged from pointer-marshaled
        /// native strings and are null where the native pointer was null.
        /// </summary>
        public string BlockComment
        {
            get;
            set;
        }
        public string NameComment
        {
            get;
            set;
        }
        public string LongIdentifierComment
        {
            get;
            set;
        }
        public string DataTypeComment
        {
            get;
            set;
        }
        public string ConversionComment
        {
            get;
            set;
        }
        public string ResolutionComment
        {
            get;
            set;
        }
        public string AccuracyComment
        {
            get;
            set;
        }
        public string LowerLimitComment
        {
            get;
            set;
        }
        public string UpperLimitComment
        {
            get;
            set;
        }
        public string ReadWriteComment
        {
            get;
            set;
        }
        public string DiscreteComment
        {
            get;
            set;
        }

        /// <summary>
        /// Pack = 2 caps field alignment at two bytes, so pointers and doubles may sit at offsets
        /// that are not multiples of 8. As an example, on a 64-bit process with one-byte chars and
        /// a four-byte enum, Conversion starts at 8 + 256 + 4 = 268 rather than 272. Field order,
        /// types and packing must match the native struct exactly, or every later field is read
        /// from the wrong offset.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            /// <summary>
            /// A string field with no MarshalAs is marshaled as a pointer to a NUL-terminated
            /// string in the struct's character set. No CharSet is set here, so that is the
            /// default.
            /// </summary>
            internal String Name;
            /// <summary>
            /// Stored inline as exactly 256 characters rather than as a pointer. The marshaler
            /// always produces an array of that length, which is why MarshalToManaged trims the NUL
            /// padding.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;
            /// <summary>
            /// An enum field takes the size of its underlying type, which must equal the size of
            /// the native field.
            /// </summary>
            internal A2LDatatype DataType;
            internal String Conversion;
            internal UInt16 Resolution;
            internal double Accuracy;
            internal double LowerLimit;
            internal double UpperLimit;
            /// <summary>
            /// Each IntPtr from here on is the address of a separate native struct, or zero when
            /// the block is absent. Only the address is stored here; the contents are read later by
            /// MarshalToManaged.
            /// </summary>
            internal IntPtr ByteOrder;
            internal IntPtr MaxRefresh;
            internal IntPtr Virt;
            internal IntPtr FunctionList;
            internal IntPtr ArraySize;
            internal IntPtr ReadWrite;
            internal IntPtr Format;
            internal IntPtr PhysUnit;
            internal IntPtr Blob;
            internal IntPtr DisplayIdentifier;
            internal IntPtr BitMask;
            internal IntPtr ErrorMask;
            internal IntPtr RefMemorySegment;
            internal IntPtr Annotation;
            internal IntPtr EcuAddress;
            internal IntPtr EcuAddressExtension;
            internal IntPtr BitOperation;
            internal IntPtr MatrixDim;
            internal IntPtr SymbolLink;
            /// <summary>
            /// Kept as a four-byte int to match the native layout; a C# bool field would marshal
            /// with its own default format, so the int is converted explicitly when copied.
            /// </summary>
            internal int Discrete;
            internal IntPtr Layout;
            internal IntPtr AddressType;
            internal IntPtr ModelLink;
            internal IntPtr ConversionObject;
            internal String BlockComment;
            internal String NameComment;
            internal String LongIdentifierComment;
            internal String DataTypeComment;
            internal String ConversionComment;
            internal String ResolutionComment;
            internal String AccuracyComment;
            internal String LowerLimitComment;
            internal String UpperLimitComment;
            internal String ReadWriteComment;
            internal String DiscreteComment;

            /// <summary>
            /// Builds a new A2LMeasurement from this snapshot. Each nonzero pointer is followed
            /// with PtrToStructure into a new Native copy and converted recursively. The native
            /// memory is only read, never freed, so its owner must keep it valid until this call
            /// returns.
            /// </summary>
            internal A2LMeasurement MarshalToManaged()
            {
                A2LMeasurement m = new A2LMeasurement();
                m.Name = this.Name;
                // Removes only trailing NULs. For example, "Speed" followed by 251 NULs becomes
                // "Speed", but "ab\0cd" plus padding stays "ab\0cd", because an embedded NUL is
                // not a terminator here.
                m.LongIdentifier = new String(this.LongIdentifier).TrimEnd('\x0');
                m.DataType = this.DataType;
                m.Conversion = this.Conversion;
                m.Resolution = this.Resolution;
                m.Accuracy = this.Accuracy;
                m.LowerLimit = this.LowerLimit;
                m.UpperLimit = this.UpperLimit;
                // Same pattern for every pointer field below: a zero pointer gives null, otherwise
                // the struct is copied into a new Native instance and its own MarshalToManaged
                // runs.
                m.ByteOrder = this.ByteOrder == IntPtr.Zero ? null : ((A2LByteOrderBlock.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LByteOrderBlock.Native>(this.ByteOrder)).MarshalToManaged();
                m.MaxRefresh = this.MaxRefresh == IntPtr.Zero ? null : ((A2LMaxRefresh.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LMaxRefresh.Native>(this.MaxRefresh)).MarshalToManaged();
                m.Virt = this.Virt == IntPtr.Zero ? null : ((A2LVirtual.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LVirtual.Native>(this.Virt)).MarshalToManaged();
                m.FunctionList = this.FunctionList == IntPtr.Zero ? null : ((A2LFunctionList.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LFunctionList.Native>(this.FunctionList)).MarshalToManaged();
                m.ArraySize = this.ArraySize == IntPtr.Zero ? null : ((A2LArraySize.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LArraySize.Native>(this.ArraySize)).MarshalToManaged();
                m.ReadWrite = this.ReadWrite == IntPtr.Zero ? null : ((A2LReadWrite.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LReadWrite.Native>(this.ReadWrite)).MarshalToManaged();
                m.Format = this.Format == IntPtr.Zero ? null : ((A2LFormat.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LFormat.Native>(this.Format)).MarshalToManaged();
                m.PhysUnit = this.PhysUnit == IntPtr.Zero ? null : ((A2LPhysUnit.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LPhysUnit.Native>(this.PhysUnit)).MarshalToManaged();
                m.Blob = this.Blob == IntPtr.Zero ? null : ((A2LBlob.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LBlob.Native>(this.Blob)).MarshalToManaged();
                m.DisplayIdentifier = this.DisplayIdentifier == IntPtr.Zero ? null : ((A2LDisplayIdentifier.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LDisplayIdentifier.Native>(this.DisplayIdentifier)).MarshalToManaged();
                m.BitMask = this.BitMask == IntPtr.Zero ? null : ((A2LBitMask.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LBitMask.Native>(this.BitMask)).MarshalToManaged();
                m.ErrorMask = this.ErrorMask == IntPtr.Zero ? null : ((A2LErrorMask.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LErrorMask.Native>(this.ErrorMask)).MarshalToManaged();
                m.RefMemorySegment = this.RefMemorySegment == IntPtr.Zero ? null : ((A2LRefMemorySegment.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LRefMemorySegment.Native>(this.RefMemorySegment)).MarshalToManaged();
                m.Annotation = this.Annotation == IntPtr.Zero ? null : ((A2LAnnotation.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LAnnotation.Native>(this.Annotation)).MarshalToManaged();
                m.EcuAddress = this.EcuAddress == IntPtr.Zero ? null : ((A2LEcuAddress.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LEcuAddress.Native>(this.EcuAddress)).MarshalToManaged();
                m.EcuAddressExtension = this.EcuAddressExtension == IntPtr.Zero ? null : ((A2LEcuAddressExtension.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LEcuAddressExtension.Native>(this.EcuAddressExtension)).MarshalToManaged();
                m.BitOperation = this.BitOperation == IntPtr.Zero ? null : ((A2LBitOperation.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LBitOperation.Native>(this.BitOperation)).MarshalToManaged();
                m.MatrixDim = this.MatrixDim == IntPtr.Zero ? null : ((A2LMatrixDim.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LMatrixDim.Native>(this.MatrixDim)).MarshalToManaged();
                m.SymbolLink = this.SymbolLink == IntPtr.Zero ? null : ((A2LSymbolLink.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LSymbolLink.Native>(this.SymbolLink)).MarshalToManaged();
                // Convert.ToBoolean on an int yields false only for 0, so 1, -1 or 255 all give
                // true.
                m.Discrete = Convert.ToBoolean(this.Discrete);
                m.Layout = this.Layout == IntPtr.Zero ? null : ((A2LLayout.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LLayout.Native>(this.Layout)).MarshalToManaged();
                m.AddressType = this.AddressType == IntPtr.Zero ? null : ((A2LAddressType.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LAddressType.Native>(this.AddressType)).MarshalToManaged();
                m.ModelLink = this.ModelLink == IntPtr.Zero ? null : ((A2LModelLink.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LModelLink.Native>(this.ModelLink)).MarshalToManaged();
                m.ConversionObject = this.ConversionObject == IntPtr.Zero ? null : ((A2LCompuMethod.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LCompuMethod.Native>(this.ConversionObject)).MarshalToManaged();
                m.BlockComment = this.BlockComment;
                m.NameComment = this.NameComment;
                m.LongIdentifierComment = this.LongIdentifierComment;
                m.DataTypeComment = this.DataTypeComment;
                m.ConversionComment = this.ConversionComment;
                m.ResolutionComment = this.ResolutionComment;
                m.AccuracyComment = this.AccuracyComment;
                m.LowerLimitComment = this.LowerLimitComment;
                m.UpperLimitComment = this.UpperLimitComment;
                m.ReadWriteComment = this.ReadWriteComment;
                m.DiscreteComment = this.DiscreteComment;
                // The returned object holds no references into native memory; every nested block
                // is a separate managed copy.
                return m;
            }
        }
    }
    /// <summary>
    /// Managed form of one memory-layout entry; entries form a singly linked list through Next,
    /// ending where Next is null.
    /// </summary>
    public class A2LMemoryLayout
    {
        public int PrgTyp
        {
            get;
            set;
        }
        public UInt32 Addr
        {
            get;
            set;
        }
        public UInt32 Size
        {
            get;
            set;
        }
        /// <summary>
        /// Read-only property always holding a five-element array created with the object.
        /// MarshalToManaged fills it in place; callers can change elements but cannot replace the
        /// array.
        /// </summary>
        public int[] Offset
        {
            get;
        } = new int[5];
        public A2LBlob Blob
        {
            get;
            set;
        }
        /// <summary>
        /// Next entry in the chain, or null at the end; built recursively, so a chain of N entries
        /// converts N levels deep.
        /// </summary>
        public A2LMemoryLayout Next
        {
            get;
            set;
        }
        public string BlockComment
        {
            get;
            set;
        }
        public string PrgTypComment
        {
            get;
            set;
        }
        public string AddrComment
        {
            get;
            set;
        }
        public string SizeComment
        {
            get;
            set;
        }
        public string OffsetComment
        {
            get;
            set;
        }


        /// <summary>
        /// Pack = 4 layout. PrgTyp, Addr and Size take bytes 0 to 11, the five ints of Offset take
        /// bytes 12 to 31, and Blob starts at byte 32. Field order and sizes must match the native
        /// struct.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal int PrgTyp;
            internal UInt32 Addr;
            internal UInt32 Size;
            /// <summary>
            /// Inline array of exactly five ints, not a pointer; the marshaler always creates a
            /// length-5 array here.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
            internal int[] Offset;
            internal IntPtr Blob;
            /// <summary>
            /// Raw pointer to the next native entry; zero ends the list.
            /// </summary>
            internal IntPtr Next;
            internal String BlockComment;
            internal String PrgTypComment;
            internal String AddrComment;
            internal String SizeComment;
            internal String OffsetComment;

            /// <summary>
            /// Copies this entry and then follows Next by calling the same conversion on the
            /// following entry. The whole chain below this node is converted before the method
            /// returns.
            /// </summary>
            internal A2LMemoryLayout MarshalToManaged()
            {
                A2LMemoryLayout m = new A2LMemoryLayout();
                m.PrgTyp = this.PrgTyp;
                m.Addr = this.Addr;
                m.Size = this.Size;
                // Copies this.Offset.Length elements, always 5 after marshaling, which matches the
                // five-element managed array. A longer source would make Array.Copy throw.
                Array.Copy(this.Offset, m.Offset, this.Offset.Length);
                m.Blob = this.Blob == IntPtr.Zero ? null : ((A2LBlob.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LBlob.Native>(this.Blob)).MarshalToManaged();
                // Recursive step: the next native entry is copied with PtrToStructure and
                // converted, so stack depth grows by one per list element.
                m.Next = this.Next == IntPtr.Zero ? null : ((A2LMemoryLayout.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LMemoryLayout.Native>(this.Next)).MarshalToManaged();
                m.BlockComment = this.BlockComment;
                m.PrgTypComment = this.PrgTypComment;
                m.AddrComment = this.AddrComment;
                m.SizeComment = this.SizeComment;
                m.OffsetComment = this.OffsetComment;
                return m;
            }
        }
    }
    /// <summary>
    /// Managed form of one memory segment; like A2LMemoryLayout it carries five offsets and links
    /// to the next segment through Next.
    /// </summary>
    public class A2LMemorySegment
    {
        public string Name
        {
            get;
            set;
        }
        public string LongIdentifier
        {
            get;
            set;
        }
        public int PrgType
        {
            get;
            set;
        }
        public int MemType
        {
            get;
            set;
        }
        /// <summary>
        /// Enum value copied directly from the native field; its underlying type must match the
        /// native size.
        /// </summary>
        public A2LMemorySegmentAttribute Attribute
        {
            get;
            set;
        }
        public UInt32 Address
        {
            get;
            set;
        }
        public UInt32 Size
        {
            get;
            set;
        }
        /// <summary>
        /// Always a five-element array owned by this object, filled in place during conversion.
        /// </summary>
        public int[] Offset
        {
            get;
        } = new int[5];
        public A2LBlob Blob
        {
            get;
            set;
        }
        /// <summary>
        /// Following segment, or null at the end of the chain.
        /// </summary>
        public A2LMemorySegment Next
        {
            get;
            set;
        }
        public string BlockComment
        {
            get;
            set;
        }
        public string NameComment
        {
            get;
            set;
        }
        public string LongIdentifierComment
        {
            get;
            set;
        }
        public string PrgTypeComment
        {
            get;
            set;
        }
        public string MemTypeComment
        {
            get;
            set;
        }
        public string AttributeComment
        {
            get;
            set;
        }
        public string AddressComment
        {
            get;
            set;
        }
        public string SizeComment
        {
            get;
            set;
        }
        public string OffsetComment
        {
            get;
            set;
        }


        /// <summary>
        /// Pack = 4 layout mixing an inline 256-character buffer, ints, an enum, a five-int array
        /// and pointers. Any change to field order or sizes shifts every later offset.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal String Name;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;
            internal int PrgType;
            internal int MemType;
            /// <summary>
            /// Marshaled as the enum's underlying type, so its width must equal the native field
            /// width.
            /// </summary>
            internal A2LMemorySegmentAttribute Attribute;
            internal UInt32 Address;
            internal UInt32 Size;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
            internal int[] Offset;
            internal IntPtr Blob;
            internal IntPtr Next;
            internal String BlockComment;
            internal String NameComment;
            internal String LongIdentifierComment;
            internal String PrgTypeComment;
            internal String MemTypeComment;
            internal String AttributeComment;
            internal String AddressComment;
            internal String SizeComment;
            internal String OffsetComment;

            /// <summary>
            /// Converts this segment and, through Next, every segment after it, returning the head
            /// of a new managed chain.
            /// </summary>
            internal A2LMemorySegment MarshalToManaged()
            {
                A2LMemorySegment m = new A2LMemorySegment();
                m.Name = this.Name;
                // Strips trailing NUL padding from the fixed 256-character name buffer; an all-NUL
                // buffer gives an empty string.
                m.LongIdentifier = new String(this.LongIdentifier).TrimEnd('\x0');
                m.PrgType = this.PrgType;
                m.MemType = this.MemType;
                m.Attribute = this.Attribute;
                m.Address = this.Address;
                m.Size = this.Size;
                // Copies exactly the five marshaled offsets into the pre-allocated managed array.
                Array.Copy(this.Offset, m.Offset, this.Offset.Length);
                m.Blob = this.Blob==IntPtr.Zero?null:((A2LBlob.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LBlob.Native>(this.Blob)).MarshalToManaged();
                // Recursion over the native chain ends only when a zero Next pointer is reached.
                m.Next = this.Next==IntPtr.Zero?null:((A2LMemorySegment.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LMemorySegment.Native>(this.Next)).MarshalToManaged();
                m.BlockComment = this.BlockComment;
                m.NameComment = this.NameComment;
                m.LongIdentifierComment = this.LongIdentifierComment;
                m.PrgTypeComment = this.PrgTypeComment;
                m.MemTypeComment = this.MemTypeComment;
                m.AttributeComment = this.AttributeComment;
                m.AddressComment = this.AddressComment;
                m.SizeComment = this.SizeComment;
                m.OffsetComment = this.OffsetComment;
                return m;
            }
        }
    }
    /// <summary>
    /// Managed form of a block holding a comment and optional sub-blocks for record layout,
    /// deposit, byte order, data size and six alignment settings.
    /// </summary>
    public class A2LModCommon
    {
        public String Comment
        {
            get;
            set;
        }
        public A2LSRecLayout SRecLayout
        {
            get;
            set;
        }
        public A2LDeposit Deposit
        {
            get;
            set;
        }
        public A2LByteOrderBlock Byteorder
        {
            get;
            set;
        }
        public A2LDataSizeBlock Datasize
        {
            get;
            set;
        }
        /// <summary>
        /// The six alignment properties all use A2LAlignmentBflw and differ only in which native
        /// pointer they were converted from.
        /// </summary>
        public A2LAlignmentBflw AlignmentByte
        {
            get;
            set;
        }
        public A2LAlignmentBflw AlignmentWord
        {
            get;
            set;
        }
        public A2LAlignmentBflw AlignmentLong
        {
            get;
            set;
        }
        public A2LAlignmentBflw AlignmentInt64
        {
            get;
            set;
        }
        public A2LAlignmentBflw AlignmentFloat32Ieee
        {
            get;
            set;
        }
        public A2LAlignmentBflw AlignmentFloat64Ieee
        {
            get;
            set;
        }
        public string BlockComment
        {
            get;
            set;
        }
        public string CommentComment
        {
            get;
            set;
        }

        /// <summary>
        /// Pack = 8 layout. The 256-character Comment buffer comes first, so the first pointer,
        /// SRecLayout, starts right after it, at byte 256 when chars are one byte.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// Inline fixed buffer, not a pointer; the text is NUL-padded to 256 characters.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Comment;
            internal IntPtr SRecLayout;
            internal IntPtr Deposit;
            internal IntPtr Byteorder;
            internal IntPtr Datasize;
            internal IntPtr AlignmentByte;
            internal IntPtr AlignmentWord;
            internal IntPtr AlignmentLong;
            internal IntPtr AlignmentInt64;
            internal IntPtr AlignmentFloat32Ieee;
            internal IntPtr AlignmentFloat64Ieee;
            internal String BlockComment;
            internal String CommentComment;

            /// <summary>
            /// Converts the comment buffer and each of the ten sub-block pointers independently; a
            /// zero pointer leaves only that property null.
            /// </summary>
            internal A2LModCommon MarshalToManaged()
            {
                A2LModCommon m = new A2LModCommon();
                // Trailing NULs are removed; a comment that fills all 256 characters is kept in
                // full.
                m.Comment = new String(this.Comment).TrimEnd('\x0');
                m.SRecLayout = this.SRecLayout == IntPtr.Zero ? null : ((A2LSRecLayout.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LSRecLayout.Native>(this.SRecLayout)).MarshalToManaged();
                m.Deposit = this.Deposit == IntPtr.Zero ? null : ((A2LDeposit.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LDeposit.Native>(this.Deposit)).MarshalToManaged();
                m.Byteorder = this.Byteorder == IntPtr.Zero ? null : ((A2LByteOrderBlock.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LByteOrderBlock.Native>(this.Byteorder)).MarshalToManaged();
                m.Datasize = this.Datasize == IntPtr.Zero ? null : ((A2LDataSizeBlock.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LDataSizeBlock.Native>(this.Datasize)).MarshalToManaged();
                // Each alignment pointer is read into its own A2LAlignmentBflw instance, so equal
                // native pointers still yield distinct managed objects.
                m.AlignmentByte = this.AlignmentByte == IntPtr.Zero ? null : ((A2LAlignmentBflw.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LAlignmentBflw.Native>(this.AlignmentByte)).MarshalToManaged();
                m.AlignmentWord = this.AlignmentWord == IntPtr.Zero ? null : ((A2LAlignmentBflw.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LAlignmentBflw.Native>(this.AlignmentWord)).MarshalToManaged();
                m.AlignmentLong = this.AlignmentLong == IntPtr.Zero ? null : ((A2LAlignmentBflw.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LAlignmentBflw.Native>(this.AlignmentLong)).MarshalToManaged();
                m.AlignmentInt64 = this.AlignmentInt64 == IntPtr.Zero ? null : ((A2LAlignmentBflw.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LAlignmentBflw.Native>(this.AlignmentInt64)).MarshalToManaged();
                m.AlignmentFloat32Ieee = this.AlignmentFloat32Ieee == IntPtr.Zero ? null : ((A2LAlignmentBflw.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LAlignmentBflw.Native>(this.AlignmentFloat32Ieee)).MarshalToManaged();
                m.AlignmentFloat64Ieee = this.AlignmentFloat64Ieee == IntPtr.Zero ? null : ((A2LAlignmentBflw.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LAlignmentBflw.Native>(this.AlignmentFloat64Ieee)).MarshalToManaged();
                m.BlockComment = this.BlockComment;
                m.CommentComment = this.CommentComment;
                return m;
            }
        }
    }
    /// <summary>
    /// Managed form of a model-link block holding a single link string and its comment strings.
    /// </summary>
    public class A2LModelLink
    {
        public String ModelLink
        {
            get;
            set;
        }
        public string BlockComment
        {
            get;
            set;
        }
        public string ModelLinkComment
        {
            get;
            set;
        }


        /// <summary>
        /// Pack = 8 layout: a 256-character inline buffer followed by two string pointers.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// Fixed-size inline buffer; the marshaler always yields 256 characters including
            /// padding.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] ModelLink;
            internal String BlockComment;
            internal String ModelLinkComment;

            /// <summary>
            /// Builds the managed copy; only the inline buffer needs trimming, because the two
            /// comment strings arrive already terminated.
            /// </summary>
            internal A2LModelLink MarshalToManaged()
            {
                A2LModelLink m = new A2LModelLink();
                // For example, "link" followed by 252 NULs becomes "link".
                m.ModelLink = new String(this.ModelLink).TrimEnd('\x0');
                m.BlockComment = this.BlockComment;
                m.ModelLinkComment = this.ModelLinkComment;
                return m;
            }
        }
    }
    /// <summary>
    /// Managed form of a block with a comment and sixteen optional sub-blocks, including the heads
    /// of the memory-layout and memory-segment chains.
    /// </summary>
    public class A2LModPar
    {
        public String Comment
        {
            get;
            set;
        }
        public A2LVersion Version
        {
            get;
            set;
        }
        public A2LAddrEpk AddrEpk
        {
            get;
            set;
        }
        public A2LEpk Epk
        {
            get;
            set;
        }
        public A2LSupplier Supplier
        {
            get;
            set;
        }
        public A2LCustomer Customer
        {
            get;
            set;
        }
        public A2LCustomerNo CustomerNo
        {
            get;
            set;
        }
        public A2LUser User
        {
            get;
            set;
        }
        public A2LPhoneNo PhoneNo
        {
            get;
            set;
        }
        public A2LEcu Ecu
        {
            get;
            set;
        }
        public A2LCpuType CpuType
        {
            get;
            set;
        }
        public A2LNoOfInterfaces NoOfInterfaces
        {
            get;
            set;
        }
        /// <summary>
        /// Head of the memory-layout chain; later entries are reached through Next, not stored here
        /// separately.
        /// </summary>
        public A2LMemoryLayout MemoryLayout
        {
            get;
            set;
        }
        /// <summary>
        /// Head of the memory-segment chain, walked the same way through Next.
        /// </summary>
        public A2LMemorySegment MemorySegment
        {
            get;
            set;
        }
        public A2LSystemConstant SystemConstant
        {
            get;
            set;
        }
        public A2LCalibrationMethod CalibrationMethod
        {
            get;
            set;
        }
        public A2LEcuCalibrationOffset EcuCalibrationOffset
        {
            get;
            set;
        }
        public string BlockComment
        {
            get;
            set;
        }
        public string CommentComment
        {
            get;
            set;
        }

        /// <summary>
        /// Pack = 8 layout: a 256-character inline buffer, sixteen sub-block pointers, then two
        /// string pointers, in exactly this order.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Comment;
            internal IntPtr Version;
            internal IntPtr AddrEpk;
            internal IntPtr Epk;
            internal IntPtr Supplier;
            internal IntPtr Customer;
            internal IntPtr CustomerNo;
            internal IntPtr User;
            internal IntPtr PhoneNo;
            internal IntPtr Ecu;
            internal IntPtr CpuType;
            internal IntPtr NoOfInterfaces;
            internal IntPtr MemoryLayout;
            internal IntPtr MemorySegment;
            internal IntPtr SystemConstant;
            internal IntPtr CalibrationMethod;
            internal IntPtr EcuCalibrationOffset;
            internal String BlockComment;
            internal String CommentComment;

            /// <summary>
            /// Converts every sub-block pointer independently; a zero pointer leaves only that
            /// property null.
            /// </summary>
            internal A2LModPar MarshalToManaged()
            {
                A2LModPar m = new A2LModPar();
                m.Comment = new String(this.Comment).TrimEnd('\x0');
                m.Version = this.Version == IntPtr.Zero ? null : ((A2LVersion.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LVersion.Native>(this.Version)).MarshalToManaged();
                m.AddrEpk = this.AddrEpk == IntPtr.Zero ? null : ((A2LAddrEpk.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LAddrEpk.Native>(this.AddrEpk)).MarshalToManaged();
                m.Epk = this.Epk == IntPtr.Zero ? null : ((A2LEpk.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LEpk.Native>(this.Epk)).MarshalToManaged();
                m.Supplier = this.Supplier == IntPtr.Zero ? null : ((A2LSupplier.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LSupplier.Native>(this.Supplier)).MarshalToManaged();
                m.Customer = this.Customer == IntPtr.Zero ? null : ((A2LCustomer.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LCustomer.Native>(this.Customer)).MarshalToManaged();
                m.CustomerNo = this.CustomerNo == IntPtr.Zero ? null : ((A2LCustomerNo.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LCustomerNo.Native>(this.CustomerNo)).MarshalToManaged();
                m.User = this.User == IntPtr.Zero ? null : ((A2LUser.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LUser.Native>(this.User)).MarshalToManaged();
                m.PhoneNo = this.PhoneNo == IntPtr.Zero ? null : ((A2LPhoneNo.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LPhoneNo.Native>(this.PhoneNo)).MarshalToManaged();
                m.Ecu = this.Ecu == IntPtr.Zero ? null : ((A2LEcu.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LEcu.Native>(this.Ecu)).MarshalToManaged();
                m.CpuType = this.CpuType == IntPtr.Zero ? null : ((A2LCpuType.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LCpuType.Native>(this.CpuType)).MarshalToManaged();
                m.NoOfInterfaces = this.NoOfInterfaces == IntPtr.Zero ? null : ((A2LNoOfInterfaces.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LNoOfInterfaces.Native>(this.NoOfInterfaces)).MarshalToManaged();
                // Converting the head also converts the whole linked memory-layout chain
                // recursively.
                m.MemoryLayout = this.MemoryLayout == IntPtr.Zero ? null : ((A2LMemoryLayout.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LMemoryLayout.Native>(this.MemoryLayout)).MarshalToManaged();
                // Likewise converts the entire memory-segment chain starting from this head.
                m.MemorySegment = this.MemorySegment == IntPtr.Zero ? null : ((A2LMemorySegment.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LMemorySegment.Native>(this.MemorySegment)).MarshalToManaged();
                m.SystemConstant = this.SystemConstant == IntPtr.Zero ? null : ((A2LSystemConstant.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LSystemConstant.Native>(this.SystemConstant)).MarshalToManaged();
                m.CalibrationMethod = this.CalibrationMethod == IntPtr.Zero ? null : ((A2LCalibrationMethod.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LCalibrationMethod.Native>(this.CalibrationMethod)).MarshalToManaged();
                m.EcuCalibrationOffset = this.EcuCalibrationOffset == IntPtr.Zero ? null : ((A2LEcuCalibrationOffset.Native)System.Runtime.InteropServices.Marshal.PtrToStructure<A2LEcuCalibrationOffset.Native>(this.EcuCalibrationOffset)).MarshalToManaged();
                m.BlockComment = this.BlockComment;
                m.CommentComment = this.CommentComment;
                return m;
            }
        }
    }
    /// <summary>
    /// Managed form of a module header with a name, a long identifier and their comment strings.
    /// </summary>
    public class A2LModule
    {
        public String Name
        {
            get;
            set;
        }
        public String LongIdentifier
        {
            get;
            set;
        }
        public string BlockComment
        {
            get;
            set;
        }
        public string NameComment
        {
            get;
            set;
        }
        public string LongIdentifierComment
        {
            get;
            set;
        }



        /// <summary>
        /// Pack = 8 layout: a name pointer, a 256-character inline buffer, then three string
        /// pointers.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// Pointer-marshaled string, unlike LongIdentifier, which is stored inline.
            /// </summary>
            internal String Name;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;
            internal String BlockComment;
            internal String NameComment;
            internal String LongIdentifierComment;

            /// <summary>
            /// Builds the managed header; only the inline buffer needs NUL trimming.
            /// </summary>
            internal A2LModule MarshalToManaged()
            {
                A2LModule m = new A2LModule();
                m.Name = this.Name;
                // Trailing NUL padding is removed, so an unused buffer yields an empty string
                // rather than 256 NUL characters.
                m.LongIdentifier = new String(this.LongIdentifier).TrimEnd('\x0');
                m.BlockComment = this.BlockComment;
                m.NameComment = this.NameComment;
                m.LongIdentifierComment = this.LongIdentifierComment;
                return m;
            }
        }
    }
}

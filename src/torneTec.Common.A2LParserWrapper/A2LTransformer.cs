/*
 * Converts a native transformer record into a managed object. This includes its fixed-size version
 * and executable buffers, its in/out object ID lists and its resolved inverse transformer. Because
 * transformers can name each other as inverses, conversion keeps a map from native address to
 * managed object, so a pointer seen before is reused rather than converted again, which stops
 * recursion through cycles. The public MarshalToManaged starts that map empty and passes a zero
 * self address, so the first transformer itself is never recorded in it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LTransformer
    {
        public A2LTransformer() { }

        #region Native

        #pragma warning disable CS0649
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal String Name;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal Char[] Version;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal Char[] Executable32;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal Char[] Executable64;
            internal UInt32 Timeout;
            internal A2LTrigger Trigger;
            internal String InverseTransformer;
            internal IntPtr TransformerInObjects;
            internal IntPtr TransformerOutObjects;

            internal String BlockComment;
            internal String NameComment;
            internal String VersionComment;
            internal String Executable32Comment;
            internal String Executable64Comment;
            internal String TimeoutComment;
            internal String TriggerComment;
            internal String InverseTransformerComment;

            /// <summary>
            /// This pointer to the inverse transformer's native record is kept separately from the
            /// InverseTransformer name string; a zero pointer means there is no inverse object.
            /// </summary>
            internal IntPtr InverseTransformerObject;

            internal A2LTransformer MarshalToManaged()
            {
                return MarshalToManaged(IntPtr.Zero, new Dictionary<IntPtr, A2LTransformer>());
            }

            /// <summary>
            /// self is the native address of this record, or IntPtr.Zero on the first call. Trace
            /// for A and B naming each other: A (unrecorded) converts B and records B; B converts A
            /// again as A2 and records A; A2 finds B in the map and links to it. The result is A
            /// -&gt; B -&gt; A2 -&gt; B, so the first object appears twice before the cycle closes.
            /// </summary>
            private A2LTransformer MarshalToManaged(IntPtr self, Dictionary<IntPtr, A2LTransformer> visited)
            {
                A2LTransformer e = new A2LTransformer();
                // The object is recorded before any field is filled, so a cycle leading back here
                // finds this object while it is still being built.
                if (self != IntPtr.Zero)
                    visited[self] = e;

                e.Name = Name;
                // Each fixed 256-char buffer becomes a string with its trailing NUL padding
                // removed.
                e.Version = (new String(Version)).TrimEnd('\0');
                e.Executable32 = (new String(Executable32)).TrimEnd('\0');
                e.Executable64 = (new String(Executable64)).TrimEnd('\0');
                e.Timeout = Timeout;
                e.Trigger = Trigger;
                e.InverseTransformer = InverseTransformer;
                // ID lists are converted fresh every time; only transformers go through the
                // visited map.
                e.TransformerInObjects = (TransformerInObjects == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LIdList.Native>(TransformerInObjects).MarshalToManaged();
                e.TransformerOutObjects = (TransformerOutObjects == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LIdList.Native>(TransformerOutObjects).MarshalToManaged();

                e.BlockComment = BlockComment;
                e.NameComment = NameComment;
                e.VersionComment = VersionComment;
                e.Executable32Comment = Executable32Comment;
                e.Executable64Comment = Executable64Comment;
                e.TimeoutComment = TimeoutComment;
                e.TriggerComment = TriggerComment;
                e.InverseTransformerComment = InverseTransformerComment;

                // Follows the resolved inverse recursively; transformers already converted are
                // reused, so transformers linked to each other end the recursion.
                A2LTransformer known;
                if (InverseTransformerObject == IntPtr.Zero)
                    e.InverseTransformerObject = null;
                else if (visited.TryGetValue(InverseTransformerObject, out known))
                    e.InverseTransformerObject = known;
                else
                    e.InverseTransformerObject = Marshal.PtrToStructure<A2LTransformer.Native>(InverseTransformerObject).MarshalToManaged(InverseTransformerObject, visited);

                return e;
            }
        }
        #pragma warning restore CS0649


        #endregion Native


        public String Name { get; set; }
        public String Version { get; set; }
        public String Executable32 { get; set; }
        public String Executable64 { get; set; }
        public UInt32 Timeout { get; set; }
        public A2LTrigger Trigger { get; set; }
        public String InverseTransformer { get; set; }
        public A2LIdList TransformerInObjects { get; set; }
        public A2LIdList TransformerOutObjects { get; set; }

        public String BlockComment { get; set; }
        public String NameComment { get; set; }
        public String VersionComment { get; set; }
        public String Executable32Comment { get; set; }
        public String Executable64Comment { get; set; }
        public String TimeoutComment { get; set; }
        public String TriggerComment { get; set; }
        public String InverseTransformerComment { get; set; }

        public A2LTransformer InverseTransformerObject { get; set; }

    }
}

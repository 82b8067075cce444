/*
 * Input quantity reference, holding the quantity's name and, when the native side supplies it, the
 * measurement record it refers to.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LInputQuantity
    {
        public string InputQuantity { get; set; }

        public string BlockComment { get; set; }

        public string InputQuantityComment { get; set; }

        public A2LMeasurement InputQuantityObject { get; set; }
        #region Native

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal string InputQuantity;
            internal string BlockComment;
            internal string InputQuantityComment;
            internal IntPtr InputQuantityObject;

            /// <summary>
            /// InputQuantityObject is read as a measurement record only when its pointer is
            /// non-zero. The name can therefore be present while the object stays null.
            /// </summary>
            internal A2LInputQuantity MarshalToManaged() =>
                new A2LInputQuantity
                {
                    InputQuantity = InputQuantity,
                    BlockComment = BlockComment,
                    InputQuantityComment = InputQuantityComment,
                    InputQuantityObject = InputQuantityObject == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMeasurement.Native>(InputQuantityObject).MarshalToManaged()
                };
        }
        #endregion
    }
}

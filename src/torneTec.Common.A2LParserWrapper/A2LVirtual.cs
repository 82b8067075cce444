/*
 * Converts a chain of native virtual records into linked A2LVirtual objects. Each node keeps its
 * channel name as a string and, when present, a fully converted A2LMeasurement read from a
 * separate pointer. The conversion follows Next recursively to the end of the chain.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LVirtual
    {
        #region Properties

        public string MeasuringChannel { get; set; }
        public A2LVirtual Next { get; set; }
        /// <summary>
        /// Set from its own pointer independently of MeasuringChannel; null when that pointer is
        /// zero.
        /// </summary>
        public A2LMeasurement MeasuringChannelObject { get; set; }
        public string BlockComment { get; set; }
        public string MeasuringChannelComment { get; set; }

        #endregion

        #region Type Specific

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            internal string MeasuringChannel;
            internal IntPtr Next;
            /// <summary>
            /// Pointer to a native measurement record, or zero when none is attached.
            /// </summary>
            internal IntPtr MeasuringChannelObject;
            internal string BlockComment;
            internal string MeasuringChannelComment;

            #endregion

            /// <summary>
            /// Recurses into Next before converting the measurement, so one call on the first node
            /// copies every node and its measurement.
            /// </summary>
            internal A2LVirtual MarshalToManaged()
            {
                return new A2LVirtual
                {
                    MeasuringChannel = this.MeasuringChannel,
                    Next = this.Next != IntPtr.Zero ? ((A2LVirtual.Native)Marshal.PtrToStructure(Next, typeof(A2LVirtual.Native))).MarshalToManaged() : null,
                    MeasuringChannelObject = this.MeasuringChannelObject != IntPtr.Zero ? ((A2LMeasurement.Native)Marshal.PtrToStructure(MeasuringChannelObject, typeof(A2LMeasurement.Native))).MarshalToManaged() : null,
                    BlockComment = this.BlockComment,
                    MeasuringChannelComment = this.MeasuringChannelComment
                };
            }
        }

        #endregion
    }
}

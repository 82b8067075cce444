/*
 * Holds seven signed exponents, each with its own comment string, plus a block comment, and copies
 * them from a native struct in Native.MarshalToManaged. The exponents are plain shorts copied as
 * they are, so negative values come through unchanged. Unlike the pointer-bearing types here, this
 * one has no nested objects, so reading it never follows further native memory.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LSiExponents
    {
        /// <summary>
        /// Signed 16-bit values, so each exponent ranges from -32768 to 32767.
        /// </summary>
        public short Length { get; set; }
        public short Mass { get; set; }
        public short Time { get; set; }
        public short Electriccurrent { get; set; }
        public short Temperature { get; set; }
        public short Amountofsubstance { get; set; }
        public short Luminousintensity { get; set; }
        public string BlockComment { get; set; }
        public string LengthComment { get; set; }
        public string MassComment { get; set; }
        public string TimeComment { get; set; }
        public string ElectriccurrentComment { get; set; }
        public string TemperatureComment { get; set; }
        public string AmountofsubstanceComment { get; set; }
        public string LuminousintensityComment { get; set; }

        /// <summary>
        /// With Pack = 2, the seven shorts take 7 × 2 = 14 bytes at offsets 0 to 12, so
        /// BlockComment's pointer starts at 14, which is not a multiple of 4 or 8. The native
        /// struct has to be packed the same way, or every string after the shorts is read from the
        /// wrong place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal short Length;
            internal short Mass;
            internal short Time;
            internal short Electriccurrent;
            internal short Temperature;
            internal short Amountofsubstance;
            internal short Luminousintensity;
            internal string BlockComment;
            internal string LengthComment;
            internal string MassComment;
            internal string TimeComment;
            internal string ElectriccurrentComment;
            internal string TemperatureComment;
            internal string AmountofsubstanceComment;
            internal string LuminousintensityComment;

            /// <summary>
            /// Copies all fifteen fields one to one, the seven exponents and eight strings; there
            /// are no pointers to follow, so nothing recurses here.
            /// </summary>
            internal A2LSiExponents MarshalToManaged()
            {
                return new A2LSiExponents
                {
                    Length =  Length,
                    Mass =  Mass,
                    Time =  Time,
                    Electriccurrent =  Electriccurrent,
                    Temperature =  Temperature,
                    Amountofsubstance =  Amountofsubstance,
                    Luminousintensity =  Luminousintensity,
                    BlockComment =  BlockComment,
                    LengthComment =  LengthComment,
                    MassComment =  MassComment,
                    TimeComment =  TimeComment,
                    ElectriccurrentComment =  ElectriccurrentComment,
                    TemperatureComment =  TemperatureComment,
                    AmountofsubstanceComment =  AmountofsubstanceComment,
                    LuminousintensityComment =  LuminousintensityComment,
                };
            }  

        }
    }
}

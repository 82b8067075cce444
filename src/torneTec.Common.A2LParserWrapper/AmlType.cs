/*
 * Classifies AML element types: Undef at 0, ten scalar character and number types, then Struct,
 * TaggedStruct, Union, Enum and Empty.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum AmlType
    {
        /// <summary>
        /// Because Undef is 0, an AmlType field that was never assigned reads as Undef.
        /// </summary>
        Undef = 0,
        Char = 1,
        Int = 2,
        Long = 3,
        Int64 = 4,
        Uchar = 5,
        Uint = 6,
        Uint64 = 7,
        Ulong = 8,
        Float = 9,
        Double = 10,
        Struct = 11,
        TaggedStruct = 12,
        Union = 13,
        Enum = 14,
        Empty = 15,
    }
}

/*
 * Defines three Unicode encodings, Utf8, Utf16 and Utf32, numbered 0 to 2.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LEncodingType
    {
        Utf8 = 0,
        Utf16 = 1,
        Utf32 = 2,
    }
}

/*
 * Gives each parser diagnostic a fixed numeric code, with 101 to 142 mostly errors and 201 to 211
 * warnings. The hundreds digit therefore mostly tells severity, but two warnings sit inside the
 * error block.
 */
namespace torneTec.Common.A2LParserWrapper
{
    public enum ParserMessage
    {
        /// <summary>
        /// Every member carries an explicit value, so reordering these lines changes no code, and
        /// codes 101 to 142 run without gaps.
        /// </summary>
        ErrorA2MLOnlyInModule = 101,
        ErrorNameNotFound = 102,
        ErrorEnumNotFound = 103,
        ErrorDeclaredAsBlock = 104,
        ErrorNotFound = 105,
        ErrorNotDeclaredAsBlock = 106,
        ErrorValueTooLong = 107,
        ErrorUnexpectedEOF = 108,
        ErrorStringTooLong = 109,
        ErrorSymbolTooLong = 110,
        ErrorInvalidCharacter = 111,
        ErrorEOFInComment = 112,
        ErrorIncludeNesting = 113,
        ErrorFileNotFound = 114,
        ErrorTooManyRecursions = 115,
        ErrorNoBlock = 116,
        /// <summary>
        /// ErrorTagNotFound2 at 117 and ErrorTagNotFound at 124 are separate members with distinct
        /// codes.
        /// </summary>
        ErrorTagNotFound2 = 117,
        ErrorBlock = 118,
        ErrorEndExpected = 119,
        ErrorWrongEnd = 120,
        ErrorEmptyBegin = 121,
        ErrorEmptyTaggedUnion = 122,
        ErrorTaggedUnionNoTag = 123,
        ErrorTagNotFound = 124,
        ErrorStringExpected = 125,
        ErrorInvalidEnumValue1 = 126,
        ErrorInvalidEnumValue2 = 127,
        ErrorSymbolExpected = 128,
        ErrorNumberExpected = 129,
        ErrorInParsing = 130,
        ErrorKeywordAsSymbol = 131,
        ErrorInvalidIdent = 132,
        ErrorWrongBlockBrackets = 133,
        ErrorSymbolAsString = 134,
        ErrorAddrRangeOverflow1 = 135,
        ErrorAddrRangeOverflow2 = 136,
        ErrorObjectList = 137,
        ErrorOutOfMemory = 138,
        ErrorSyntax = 139,
        /// <summary>
        /// These two warnings take codes 140 and 141 inside the error range, so a severity test
        /// such as code &gt;= 200 would treat them as errors.
        /// </summary>
        WarningInvalidProjectNo = 140,
        WarningExpectedDatasize = 141,
        /// <summary>
        /// ErrorInvalidValue, 142, comes after the two warnings and is the highest code below 201.
        /// </summary>
        ErrorInvalidValue = 142,

        /// <summary>
        /// Warning, 201, opens the warning block, and no member has a code between 142 and 201.
        /// </summary>
        Warning = 201,
        WarningMultipleCalibrationMethod = 202,
        WarningMultipleAnnotationText = 203,
        WarningMultipleAddrEpk = 204,
        WarningIllegalUseVersion = 205,
        WarningMultipleUseOverwrite = 206,
        WarningMultipleUse = 207,
        WarningStringTooLong = 208,
        WarningIncludePathDiffers = 209,
        WarningSyntaxError = 210,
        WarningCalibrationHandle = 211,
    }
}

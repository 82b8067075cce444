/*
 * Collects opt-in relaxations of A2L syntax as bit flags that combine with bitwise OR. For
 * example, AllowIdentsStartWithDigit | AllowSymbolAsString gives 18.
 */
using System;

namespace torneTec.Common.A2LParserWrapper
{
    /// <summary>
    /// Each member is a distinct power of two, so flags never overlap, and no member has the value
    /// 256 or 0.
    /// </summary>
    [Flags]
    public enum SpecialSyntax
    {
        AllowSpecialFormatSyntax = 1,
        AllowIdentsStartWithDigit = 2,
        NoCaseSensitivityInIfData = 4,
        AllowKeywordsAsSymbol = 8,
        AllowSymbolAsString = 16,
        AllowDifferentBlockBrackets = 32,
        AllowSpecialProjectNoSyntax = 64,
        AllowReservedWithDatatype = 128,
        AllowKeywordsOfNewerVersion = 512
    }
}

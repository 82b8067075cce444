using System;
using System.Collections.Generic;

namespace torneTec.InstallationSetArchive.Advanced
{
    /// <summary>
    /// Bits are shared: UpToDate contains the Succeeded bit, and every failure state contains the
    /// Failed bit (0b1000). HasFlag(Succeeded) is therefore true for UpToDate. Unspecified is 0, so
    /// HasFlag(Unspecified) is always true.
    /// </summary>
    [Flags]
    internal enum ExtractionResultState
    {
        Unspecified                       = 0b00000000,
        Succeeded                         = 0b00000001,
        UpToDate                          = 0b00000011,
        Failed                            = 0b00001000,
        LicenseMissing                    = 0b00011000,
        NoArchiveInSelectionToExtract     = 0b00101000,
        ExceptionCollected                = 0b01001000,
    }

    internal interface IExtractionResult
    {
        ExtractionResultState Result { get; }

        IEnumerable<string> ExtractedFiles { get; }

        string DisplayMessage { get; }

        Exception Exception { get; }
    }
}

using System;
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// How a platform treats its flash memory.
    /// </summary>
    [Flags]
    public enum FlashOption
    {
        KeepContent = 0,
        ClearFlash = 1,
        ClearAtStart = 2,
        ClearEverything = 4,
        ClearAtChangeCrossCopy = 8,
        ProgramModule = 16,
        ProgramAll = 32,
        DisableWriteProtection = 64
    }

    /// <summary>
    /// A platform whose applications can be loaded to its flash memory.
    /// </summary>
    public interface IFlashSupportingPlatform
    {
        bool ClearFlash(FlashOption options);

        FlashOption Options { get; }

        /// <summary>The applications in the flash: per application name, its path.</summary>
        IDictionary<string, string> RTApplicationsInFlash { get; }
    }
}

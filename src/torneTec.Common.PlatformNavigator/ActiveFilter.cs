using System;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>
    /// The device filters of the navigator, as chosen in the filter dialog; combined as flags.
    /// </summary>
    [Flags]
    public enum ActiveFilter
    {
        e_NoFilter = 0,
        NoFilter = e_NoFilter,
        e_Online = 1,
        e_Connected = 2,
        e_Measurement = 4,
        e_InExperiment = 8
    }
}

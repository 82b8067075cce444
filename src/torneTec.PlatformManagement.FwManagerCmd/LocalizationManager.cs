/*
 * Declares three internal enums: OutputLevel numbered 0 to 5, PlatformNameInputType numbered 0 to
 * 3 with Undefined as 0, and MessageFilterSetting with Platform as 0 and Device as 1.
 */
namespace torneTec.PlatformManagement.FwManagerCmd
{
    internal enum OutputLevel
    {
        OL_0_Quiet = 0,
        OL_1_Error = 1,
        OL_2_Error_ChkError = 2,
        OL_3_Error_ChkError_Warning = 3,
        OL_4_Error_ChkError_Warning_PlatformInfo = 4,
        OL_5_All = 5
    }

    internal enum PlatformNameInputType
    {
        Undefined = 0,
        AsPlatform = 1,
        AsSingleBoardObsolete = 2,
        AsMultiprocessorObsolete = 3
    }

    internal enum MessageFilterSetting
    {
        Platform = 0,
        Device = 1
    }
}

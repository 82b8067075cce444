/*
 * Output levels 0 to 5, where each name lists the output that level covers.
 */
namespace torneTec.PlatformManagement.CmdLoader
{
    internal enum OutputLevel
    {
        OL_0_Quiet = 0,
        OL_1_Error,
        OL_2_Error_ChkError,
        OL_3_Error_ChkError_Warning,
        OL_4_Error_ChkError_Warning_CmdLoader,
        OL_5_All
    }
}

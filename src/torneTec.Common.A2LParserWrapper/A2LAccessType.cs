/*
 * Defines the four A2L access kinds as fixed integers, numbered 0 to 3.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LAccessType
    {
        Calibration = 0,
        NoCalibration = 1,
        NotInMcdSystem = 2,
        OfflineCalibration = 3,
    }
}

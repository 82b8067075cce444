/*
 * Result of one license information query: name, version, count, error text and error code. Count
 * is the only property settable after construction, and on accessor failure it holds
 * DateTimeInvalid (-1).
 */
namespace torneTec.SessionManagerGUI.LicenseBorrowing
{
    public class LicenseConfig
    {
        public LicenseConfig(string name, string version, int count, string flexError, int errorCode)
        {
            Name = name;
            Version = version;
            Count = count;
            FlexError = flexError;
            ErrorCode = errorCode;
        }

        public string Name { get; private set; }
        public string Version { get; private set; }
        public int Count { get; set; }
        public string FlexError { get; private set; }
        public int ErrorCode { get; private set; }
    }
}

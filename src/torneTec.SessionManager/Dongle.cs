using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager
{
    /// <summary>
    /// A CodeMeter dongle connected to this machine: its box mask (high part) and serial number (low part).
    /// </summary>
    public class Dongle : IDongle
    {
        public Dongle(uint serialHigh, uint serialLow)
        {
            this.SerialHigh = serialHigh;
            this.SerialLow = serialLow;
        }

        public uint LicenseIdentificationNumber => this.SerialHigh * 10000000u + this.SerialLow;

        public uint SerialHigh { get; }

        public uint SerialLow { get; }

        public bool IsCodeMeterDongle => true;
    }
}

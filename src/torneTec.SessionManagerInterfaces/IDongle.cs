namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// A licence dongle connected to this machine.
    /// </summary>
    public interface IDongle
    {
        uint LicenseIdentificationNumber { get; }

        uint SerialHigh { get; }

        uint SerialLow { get; }

        bool IsCodeMeterDongle { get; }
    }
}

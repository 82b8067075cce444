namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    /// <summary>
    /// Delegate for StartMeasurment method from Capture class.
    /// </summary>
    public delegate void StartMeasurmentDelegate(Capture capture);
}

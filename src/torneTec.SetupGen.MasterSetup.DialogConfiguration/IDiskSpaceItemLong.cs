namespace torneTec.SetupGen.MasterSetup.DialogConfiguration
{
    /// <summary>
    /// Disk space for one volume with the amount the installation needs; every value is already
    /// text for display.
    /// </summary>
    public interface IDiskSpaceItemLong
    {
        string Volume { get; }
        string Total { get; }             //Total amount of space on drive (used + available)
        string Used { get; }              //Amount of used space on drive
        string Available { get; }         //Amount of available space on drive
        string Required { get; }
        string Remark { get; }
    }
}

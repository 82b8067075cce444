namespace torneTec.SetupGen.MasterSetup.DialogConfiguration
{
    /// <summary>
    /// Disk space for one volume without the required amount or remark.
    /// </summary>
    public interface IDiskSpaceItemShort
    {
        string Volume { get; }
        string Total { get; }             //Total amount of space on drive (used + available)
        string Used { get; }              //Amount of used space on drive
        string Available { get; }         //Amount of available space on drive
    }
}

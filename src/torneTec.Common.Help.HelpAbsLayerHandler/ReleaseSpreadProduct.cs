/*
 * Holds one product's name, major and minor version, release-spread flag and help release version,
 * starting from empty strings, zeros and false.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
  public class ReleaseSpreadProduct
  {
    #region property

    public ReleaseSpreadProduct()
    {
      this.Name = string.Empty;
      this.MajorVersion = 0;
      this.MinorVersion = 0;
      this.IsReleaseSpread = false;
      this.HelpReleaseVersion = string.Empty;
    }

    public string Name { get; set; }

    public uint MajorVersion { get; set; }

    public uint MinorVersion { get; set; }

    public bool IsReleaseSpread { get; set; }

    public string HelpReleaseVersion { get; set; }

    #endregion

    #region method

    public override string ToString()
    {
      // Name "A" with HelpReleaseVersion "3" gives "A - 3"; a new instance gives " - ".
      return this.Name + " - " + this.HelpReleaseVersion;
    }

    #endregion
  }
}

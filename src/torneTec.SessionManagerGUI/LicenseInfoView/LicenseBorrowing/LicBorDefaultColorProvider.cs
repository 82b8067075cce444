using System.Windows.Media;

namespace torneTec.SessionManagerGUI.LicenseInfoView.LicenseBorrowing
{
    /// <summary>
    /// The background colours of the borrowable licences' grid cells.
    /// </summary>
    internal static class LicBorDefaultColorProvider
    {
        internal static Color GetDefaultBorrowableLicNotEditable()
        {
            return Colors.LightGray;
        }

        internal static Color GetDefaultStandardGridCellBackground()
        {
            return Colors.White;
        }
    }
}

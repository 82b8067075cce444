/*
 * Declares only getters, so code holding this interface can read an entry's texts, links, size and
 * flags but never change them through it.
 */
namespace torneTec.SetupGen.SetupGenDB.Interfaces
{
    /// <summary>
    /// Read-only view of an Add/Remove-Programs entry.
    /// </summary>
    public interface IArpEntry
    {
        string Comments { get; }
        string Contact { get; }
        string DisplayName { get; }
        long EstimatedSize { get; }
        string HelpLink { get; }
        string HelpTelephone { get; }
        string IconFileComponent { get; }
        string IconFileName { get; }
        bool NoModify { get; }
        bool NoRepair { get; }
        string ProductId { get; }
        string Publisher { get; }
        string Readme { get; }
        bool SystemComponent { get; }
        string UrlInfoAbout { get; }
        string UrlUpdateInfo { get; }
        /// <summary>
        /// Any class already inherits ToString from object, so declaring it here adds no new
        /// obligation for implementers.
        /// </summary>
        string ToString();
    }
}

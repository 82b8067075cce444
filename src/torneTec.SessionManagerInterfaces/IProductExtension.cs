using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// A hotfix, patch or service pack installed on a product.
    /// </summary>
    public interface IProductExtension
    {
        ExtensionKind Kind { get; }

        string Version { get; }

        int SubBuildVersion { get; }

        string IssueId { get; }
    }
}

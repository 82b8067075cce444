using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// Tells which platforms an extension may be assigned to.
    /// </summary>
    public static class AssignmentHelper
    {
        /// <summary>
        /// A platform is assignable while it is registered, not disposed and no extension is assigned to it.
        /// </summary>
        public static bool IsAssignablePlatform(IPlatformObject platform, IFeatureManager featureManager)
        {
            var manager = featureManager?.GetPlatformObjectAccess() as IPlatformObjectManager;
            return platform is BasePlatform basePlatform && !basePlatform.Disposed && basePlatform.AssociatedExtension == null
                && (manager == null || manager.FindPlatform(PlatformObjectType.All, p => p == platform) != null);
        }
    }
}

namespace torneTec.PlatformManagement.PlatformObjects.Utils
{
}

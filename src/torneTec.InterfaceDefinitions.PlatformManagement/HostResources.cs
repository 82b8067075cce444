namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// A host's menus, which the coordinator takes as its MenuManager to add its menus to.
    /// </summary>
    public interface IMenuResource
    {
    }

    /// <summary>
    /// A host's tool bars, which the coordinator takes as its ToolbarManager to add its tool bars to.
    /// </summary>
    public interface IToolbarResource
    {
    }

    /// <summary>
    /// The host menus that the platform management adds its items to.
    /// </summary>
    public enum MenuId
    {
        Tools = 1,
        GroupPlatform,
        GroupInterfaces,
        GroupSystem,
        Views
    }

    /// <summary>
    /// The host tool bars that the platform management adds its buttons to.
    /// </summary>
    public enum ToolbarId
    {
        PlatformToolbar = 1
    }
}

namespace torneTec.PlatformManagement.FwManagerCmd.Messages
{
    /// <summary>The main modules of the message catalogs.</summary>
    internal enum MessageModules
    {
        CommandLineTools = 6,
    }

    /// <summary>The submodules of the command-line tools.</summary>
    internal enum MessageSubmodules
    {
        CLTFwManager = 1839,
    }
}

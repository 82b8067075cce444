namespace torneTec.PlatformManagement.CmdLoader
{
    /// <summary>
    /// What the console shows, by the values of -ol 0..5 (see <see cref="OutputLevel"/>).
    /// </summary>
    internal enum OutputType
    {
        QuietOutput = 0,
        ErrorOutput,
        CheckErrorOutput,
        WarningOutput,
        DetailedOutput,
        FullOutput
    }
}

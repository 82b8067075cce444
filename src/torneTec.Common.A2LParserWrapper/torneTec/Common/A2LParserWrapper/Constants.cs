namespace torneTec.Common.A2LParserWrapper.Constants
{
    /// <summary>
    /// Sizes shared with the native parser.
    /// </summary>
    internal static class A2LConstants
    {
        /// <summary>
        /// Length of the inline text buffers (long identifiers, formats, units) of the native records.
        /// </summary>
        internal const int TextBufferLength = 256;
    }
}

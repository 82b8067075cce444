namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// IParameterListItem interface.
    /// </summary>
    public interface IParameterListItem
    {
        /// <summary>
        /// Gets or sets the value of the parameter item.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets or sets the link info value of the parameter item.
        /// </summary>
        string LinkInfo { get; set; }

        /// <summary>
        /// Gets the parameter type of the parameter item.
        /// </summary>
        ParameterType ParameterType { get; }
    }
}

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// ParameterListItem class implements <see cref="IParameterListItem"/>
    /// </summary>
    public sealed class ParameterListItem : IParameterListItem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ParameterListItem()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Value of the parameter item.</param>
        public ParameterListItem(object value)
        {
            // LinkInfo stays null here, so the item reports ParameterType.Parameter.
            Value = value;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">Value of the parameter item.</param>
        /// <param name="linkInfo">LinkInfo of the parameter item.</param>
        public ParameterListItem(object value, string linkInfo)
        {
            // A null or empty linkInfo leaves the item typed as a plain parameter.
            Value = value;
            LinkInfo = linkInfo;
        }

        /// <summary>
        /// Gets or sets the value of the parameter item.
        /// </summary>
        public object Value
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the link information of the parameter item.
        /// </summary>
        /// <value>The link information.</value>
        public string LinkInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the parameter type of the parameter item.
        /// </summary>
        /// <value>The type of the parameter.</value>
        /// <remarks>
        /// <para>The type points out whether it is a parameter or a link.</para>
        /// <para>If the <see cref="LinkInfo"/> i set the type is a link.</para>
        /// </remarks>
        public ParameterType ParameterType
        {
            get
            {
                // The type is derived on every read, never stored, so changing LinkInfo later
                // switches it; for example LinkInfo "" gives Parameter and "x" gives Link.
                return (string.IsNullOrEmpty(LinkInfo)) ? ParameterType.Parameter : ParameterType.Link;
            }
        }
    }
}

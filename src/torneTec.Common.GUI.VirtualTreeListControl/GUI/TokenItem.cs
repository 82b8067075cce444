namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    /// <summary>
    /// Represents a token with a display text and a value.
    /// </summary>
    public class TokenItem
    {
        /// <summary>
        /// Creates an instance of <see cref="TokenItem"/>
        /// </summary>
        /// <param name="displayText"></param>
        /// <param name="value"></param>
        public TokenItem(string displayText, string value)
        {
            DisplayText = displayText;
            Value = value;
        }

        /// <summary>
        /// Gets or sets the text value that is displayed for instance of <see cref="TokenItem"/>
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// Gets or sets the value for instance of <see cref="TokenItem"/>
        /// </summary>
        public string Value { get; set; }
    }
}

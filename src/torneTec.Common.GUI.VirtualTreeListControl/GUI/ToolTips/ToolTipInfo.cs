namespace torneTec.Common.GUI.VirtualTreeListControl.GUI.ToolTips
{
    /// <summary>
    /// Caption and description of a single tool tip entry.
    /// </summary>
    public class ToolTipInfo
    {
        /// <summary>
        /// Either value may be null; the template shows the caption in bold above the description.
        /// </summary>
        public ToolTipInfo(string caption,
                     string description)
        {
            Caption = caption;
            Description = description;
        }

        public string Caption { get; set; }
        public string Description { get; set; }
    }
}

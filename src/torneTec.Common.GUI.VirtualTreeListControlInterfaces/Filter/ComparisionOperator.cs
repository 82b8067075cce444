namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter
{
    public enum ComparisionOperator
    {
        /// <summary>
        /// The column's text matches a wildcard pattern: * any text, ? one character.
        /// </summary>
        Like
    }
}

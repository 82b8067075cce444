namespace torneTec.Common.PropertyTreeView
{
    /// <summary>
    /// The types that do not depend on the element type of PropertyTreeGrid&lt;T&gt;.
    /// </summary>
    public static class PropertyTreeGrid
    {
        /// <summary>
        /// The property tree view that a PropertyTreeGrid shows beside its element tree.
        /// </summary>
        public enum WrappablePropertyTreeViewType
        {
            PropertTreeView,
            PropertMixedTreeView
        }
    }
}

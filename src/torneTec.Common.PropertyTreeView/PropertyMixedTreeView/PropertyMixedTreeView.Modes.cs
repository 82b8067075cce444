namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    /// <summary>
    /// The modes of the property mixed tree views (both generations), chosen in their tool strips.
    /// </summary>
    public static class PropertyMixedTreeView
    {
        /// <summary>
        /// How the tree is expanded: the quick default expansion, everything, or nothing.
        /// </summary>
        public enum ExpandMode
        {
            ExpandQuick,
            ExpandAll,
            CollapseAll
        }

        /// <summary>
        /// How the property trees of several entities are joined: only the properties all of them have,
        /// the properties of any of them, or the entities condensed into one level.
        /// </summary>
        public enum HierarchyMode
        {
            Intersect,
            Unite,
            Condense
        }
    }
}

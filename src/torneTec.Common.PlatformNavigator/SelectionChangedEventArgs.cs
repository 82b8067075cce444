using System;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary> Provides data for the <see cref = "PlatformNavigatorController.SelectionChanged" /> event.  </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both nodes are stored as given and never checked; either may be null, for example when
        /// nothing was selected before or after the change.
        /// </summary>
        private object m_LastSelectedNode;
        private object m_NewSelectedNode;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="lastSelected">Last selected node</param>
        /// <param name="newSelected">New selected node</param>
        public SelectionChangedEventArgs(object lastSelected, object newSelected)
        {
            // The arguments are captured once and cannot change afterwards, because both
            // properties are read-only.
            this.m_LastSelectedNode = lastSelected;
            this.m_NewSelectedNode = newSelected;
        }

        /// <summary>
        /// Last selected node of the platform navigator
        /// </summary>
        public object LastSelectedNode
        {
            get { return this.m_LastSelectedNode; }
        }

        /// <summary>
        /// New selected node of the platform navigator
        /// </summary>
        public object NewSelectedNode
        {
            get { return this.m_NewSelectedNode; }
        }
    }
}

using System;
using System.Collections.Generic;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.MetaModel;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeModel
{
    /// <summary>
    /// Default implementation of the <see cref="ITreeStateModel{T}"/> interface
    /// </summary>
    public class DefaultTreeStateModel<T> : ITreeStateModel<T>
    {
        /// <summary>
        /// Uses default equality for T; selection is kept only here, while check and expansion
        /// state are not stored by this class.
        /// </summary>
        private HashSet<T> selectedObjects = new HashSet<T>();

        #region ITreeStateModel Members

        /// <summary>
        /// See <see cref="ITreeStateModel{T}"/>
        /// </summary>
        public virtual bool IsChecked(T node)
        {
            // The default model never reports a node as checked; subclasses can override to keep
            // check state.
            return false;
        }

        /// <summary>
        /// See <see cref="ITreeStateModel{T}"/>
        /// </summary>
        public virtual bool IsExpanded(T node)
        {
            return false;
        }

        /// <summary>
        /// See <see cref="ITreeStateModel{T}"/>
        /// </summary>
        public virtual void SetChecked(T node, bool isChecked)
        {
        }

        /// <summary>
        /// See <see cref="ITreeStateModel{T}"/>
        /// </summary>
        public virtual void SetSelected(T node, bool isSelected)
        {
            // HashSet.Remove already ignores missing items, so the Contains check changes nothing.
            if (!isSelected)
            {
                if (selectedObjects.Contains(node))
                {
                    selectedObjects.Remove(node);
                }
            }
            else
            {
                // Selecting is refused when IsSelectionAllowed returns false; deselecting is
                // always allowed.
                if (IsSelectionAllowed(node))
                {
                    selectedObjects.Add(node);
                }
            }
        }

        /// <summary>
        /// See <see cref="ITreeStateModel{T}"/>
        /// </summary>
        public virtual bool IsSelected(T node)
        {
            return selectedObjects.Contains(node);
        }

        /// <summary>
        /// See <see cref="ITreeStateModel{T}"/>
        /// </summary>
        public void ClearSelection()
        {
            selectedObjects.Clear();
        }

        /// <summary>
        /// See <see cref="ITreeStateModel{T}"/>
        /// </summary>
        public IEnumerable<T> GetSelected()
        {
            // Returns the live set, so it changes when the selection changes, and enumerating it
            // while selecting or clearing throws.
            return selectedObjects;
        }

        /// <summary>
        /// See <see cref="ITreeStateModel{T}"/>
        /// </summary>
        public virtual bool IsSelectionAllowed(T node)
        {
            return true;
        }

        /// <summary>
        /// See <see cref="ITreeStateModel{T}"/>
        /// </summary>
        public int SelectedCount
        {
            get { return selectedObjects.Count; }
        }

        #endregion
    }
}

using System;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using System.Linq.Expressions;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.PropertyTreeView.Interfaces;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;


namespace torneTec.Common.PropertyTreeView
{
    /// <summary>Events and forest handling.</summary>
    public partial class PropertyTreeView<T>
    {
        // Whenever the relevant properties change, the forest is rebuilt.
        private void RelevantPropertyPropertyChangedEventHandler(object sender, EventArgs e)
        {
            ResetForest(false);
        }

        /// <summary>
        /// Replaces the displayed forest and resets the event knowledge of the column properties.
        /// </summary>
        /// <param name="forceDisplay">If true the objects are displayed even if there are more than the maximum number.</param>
        private void ResetForest(bool forceDisplay)
        {
            // Rebuilds can be triggered from other threads; the forest is only replaced on the UI
            // thread, and the rebuild is queued rather than awaited.
            if (InvokeRequired)
            {
                Functor<object> e = delegate
                {
                    ResetForest(forceDisplay);
                    return null;
                };
                DoInvoke(e);
            }
            else
            {
                // Swapping the decorated forest keeps the same forest object in the tree, so the
                // tree is never given a new forest.
                m_DecoratorForest.Decorated = GetGenericObjectForest(forceDisplay);
                foreach (PropertyBase<IGenericObject, object> columnProperty in m_ColumnProperties)
                {
                    // Column properties must forget events from the old forest, or cached values
                    // would be kept from it.
                    columnProperty.ResetEventKnowledge();
                }
            }
        }

        /// <summary>
        /// Shows either the tree view or the text control with the given text.
        /// </summary>
        /// <param name="show">If true the tree view is shown.</param>
        /// <param name="text">The text shown instead of the tree view.</param>
        private void ShowTreeView(bool show, string text)
        {
            if (InvokeRequired)
            {
                Functor<object> e = delegate
                {
                    ShowTreeView(show, text);
                    return null;
                };
                DoInvoke(e);
            }
            else
            {
                // The text box and the splitter are toggled against each other, so exactly one of
                // them is visible.
                m_MaxDisplayedObjectsControl.Text = text;
                m_MaxDisplayedObjectsControl.Visible = !show;
                textSplitter.Visible = show;
            }
        }
    }
}

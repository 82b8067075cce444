using torneTec.Common.GUI.VirtualTreeListControl.Extensions;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    /// <summary>
    /// Represents an item in a tree list, including support for deferred selection behavior.
    /// </summary>
    public class TehListItem : ListViewItem
    {
        private readonly TehTreeListControl tehTreeListControl;
        private bool deferSelection;

        /// <summary>
        /// Retrieves the current double click time for the mouse, in milliseconds.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint GetDoubleClickTime();

        /// <summary>
        /// Controls the visualization of gridview item controls.
        /// </summary>
        public TehTreeListControl TehTreeListControl
        {
            get { return tehTreeListControl; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TehListItem"/> class.
        /// </summary>
        public TehListItem(TehTreeListControl control)
        {
            tehTreeListControl = control;
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Suppresses the default mouse enter handling.
        /// </summary>
        ///
        /// <param name="e">
        /// Provides data for mouse events (e.g. MouseEnter, MouseMove).
        /// </param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// Occurs when an unhandled <see cref="System.Windows.Input.Mouse.MouseDown"/>
        /// attached event reaches an element in its route that is derived from this class.
        /// Implement this method to add class handling for this event.
        /// </summary>
        ///
        /// <param name="e">
        /// The event data.
        /// </param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Exceptions from selection handling are swallowed so a failing click never propagates
            // out of the input handler.
            try
            {
                // A single click on an already selected row is deferred so that pressing on a
                // multi-row selection (e.g. to start a drag) does not collapse it to this row; the
                // selection change is replayed on mouse up instead.
                if (e.ClickCount == 1 && IsSelected)
                {
                    deferSelection = true;
                    return;
                }

                // While a deferred click is pending, further down events are swallowed so the
                // selection is changed only once, on release.
                if (!deferSelection)
                {
                    base.OnMouseLeftButtonDown(e);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            try
            {
                if (deferSelection)
                {
                    try
                    {
                        // Replays the suppressed mouse-down so the base class applies its normal
                        // click selection at release time.
                        base.OnMouseLeftButtonDown(e);
                    }
                    finally
                    {
                        // Cleared in finally so a throwing base handler cannot leave the row stuck
                        // in deferred mode.
                        deferSelection = false;
                    }
                }

                base.OnMouseLeftButtonUp(e);
            }
            catch (Exception)
            {
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Leaving the row cancels the deferred selection, so a press that turns into a drag
            // out of the row never reselects it on a later release.
            deferSelection = false;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Updates the border brush binding of the Border element in the provided template to reflect the current binding expression. This is useful when the associated data source has
        /// changed and the UI needs to be refreshed.
        /// </summary>
        private static void UpdateBorderBindingInTemplate(ContentPresenter contentPresenter, DataTemplate template)
        {
            try
            {
                // FindName only works against the presenter the template was applied to; the cast
                // throws if an element of that name is not a Border, which the catch below
                // absorbs.
                Border mybox = (Border)template.FindName(
                    "MyBorder",
                    contentPresenter);
                if (mybox != null)
                {
                    BindingExpression expression = BindingOperations.GetBindingExpression(
                        mybox,
                        Border.BorderBrushProperty);

                    // Forces the binding to re-read its source, so converters run again even
                    // though the source did not raise a change notification.
                    expression?.UpdateTarget();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates the text color binding for a TextBlock within the specified content presenter and data template. Ensures that the displayed text color
        /// reflects the current binding expression.
        /// </summary>
        private static void UpdateTextColorBindingInTemplate(ContentPresenter contentPresenter, DataTemplate template)
        {
            try
            {
                TextBlock myTextBlock = (TextBlock)template.FindName(
                    "TextBlock",
                    contentPresenter);
                if (myTextBlock != null)
                {
                    BindingExpression expression = BindingOperations.GetBindingExpression(
                       myTextBlock,
                       TextBlock.ForegroundProperty);

                    expression?.UpdateTarget();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates the toggle button binding in the specified content template to reflect the current binding expression for the control. Ensures that the UI
        /// state of the toggle button is synchronized with its associated data.
        /// </summary>
        internal static void UpdateExpandBindingInTemplate(ContentPresenter contentPresenter, DataTemplate template)
        {
            try
            {
                // The cast throws if the named element is not a QuickToggleButton; the catch
                // absorbs it and the refresh is skipped.
                QuickToggleButton toggleButton = (QuickToggleButton)template.FindName(
                    "expandCollapseButton",
                    contentPresenter);
                if (toggleButton != null)
                {
                    BindingExpression expression = BindingOperations.GetBindingExpression(
                        toggleButton,
                        ToggleButton.IsCheckedProperty);

                    expression?.UpdateTarget();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates the color settings of the tree list view item control instance.
        /// </summary>
        internal void InvalidateColorSettings()
        {
            // Redraw tree list view item, invoking e.g. color converter
            var backgroundExpression = BindingOperations.GetMultiBindingExpression(
                this,
                BackgroundProperty);
            // Background and foreground are multi-bindings on the row itself; they are refreshed
            // first, then the cells inside.
            backgroundExpression?.UpdateTarget();

            var foregroundExpression = BindingOperations.GetMultiBindingExpression(
                this,
                ForegroundProperty);
            foregroundExpression?.UpdateTarget();

            // Cells are reached through their ContentPresenters; only presenters whose Tag holds a
            // GridViewColumnInfo are cell presenters, others are skipped.
            var contentPresenters = TehTreeListControl.GetObjectOfTypeInVisualTree
                                            <ContentPresenter>(this);
            foreach (var presenter in contentPresenters)
            {
                var finfo = presenter.Tag as
                            GridViewColumnInfo;
                if (finfo != null)
                {
                    // The main column and the other columns use different templates, and FindName
                    // must be given the template that was actually applied to the presenter.
                    if (finfo.ColumnInfo.IsMainColumn)
                    {
                        // FindResource throws if the resource key cannot be resolved from this
                        // row.
                        var template = (DataTemplate)FindResource(
                        "NameColumnTemplate");

                        UpdateBorderBindingInTemplate(
                            presenter,
                            template);

                        UpdateTextColorBindingInTemplate(
                            presenter,
                            template);
                    }
                    else
                    {
                        var template = (DataTemplate)FindResource(
                        "OtherColumnTemplate");

                        UpdateBorderBindingInTemplate(
                            presenter,
                            template);

                        UpdateTextColorBindingInTemplate(
                            presenter,
                            template);
                    }
                }
            }
        }

        /// <summary>
        /// Sets automation id and name, in case the data context is filled after loading the control (delayed data context binding).
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // Rows are recycled, so the data context can change after load; the style and
            // automation properties are recomputed on every change and left as they were when the
            // new value is not an INodeInfo.
            var info = args.NewValue as INodeInfo;
            if (info != null)
            {
                info.IsGrayedOut = TehTreeListControl.IsGrayedOut(info);
                FontStyle = TehTreeListControl.GetFontStyle(info);

                // Automation id from tree level and index, e.g. level 2, index 5 gives "Node_2_5".
                AutomationProperties.SetAutomationId(
                                        this,
                                        string.Format(
                                            "Node_{0}_{1}",
                                            info.Level,
                                            info.Index));

                AutomationProperties.SetName(
                                        this,
                                        TehTreeListControl.GetAutomationName(info));
            }
        }

        /// <summary>
        /// Re-evaluates greying and font style for the current node without waiting for a data
        /// context change.
        /// </summary>
        internal void UpdateStyle()
        {
            var info = DataContext as INodeInfo;
            if (info != null)
            {
                info.IsGrayedOut = TehTreeListControl.IsGrayedOut(info);
                FontStyle = TehTreeListControl.GetFontStyle(info);
            }
        }
    }
}

//**********************************************************************************
// RecentNetworkClientsTypeEditor.cs
//----------------------------------------------------------------------------------
// Type converter editor. Its sources are oriented toward modified sample code
// IdentityEditor, represents a simple example for a specialized property editor
// that may be applied once a complex object has been set as the selected object in
// the "Properties" Window (see "Visual C#, Visual Basic or Visual C++"->
// "Development Tools and Languages Samples" -> "Properties Window"->
// "Extending the Visual Studio Properties Window"->
// "Editing a Custom Type Using a Type Converter").
//
// Modified example code has the following description:
// The class is used by the "Properties" Window to show a drop-down list containing
// the user's Identity objets. If the user selects one of the pre-defined identities,
// the corresponding identity will be used to update the property bound to this editor.
//**********************************************************************************

using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;

namespace torneTec.PlatformManagement.BasicControls.UITypeEditors
{
    /// <summary>
    /// Drop-down property-grid editor that lists the current value followed by the edited object's
    /// recent entries. A cross drawn on the selected row deletes that row. Deletions are written
    /// back to the object unless the drop-down is closed with Escape.
    /// </summary>
    public class RecentNetworkClientsTypeEditor : UITypeEditor
    {

        #region Protected members

        /// <summary>
        /// Set only while EditValue runs and cleared afterwards. The handlers check it for null so
        /// that events outside that span never try to close a drop-down.
        /// </summary>
        protected IWindowsFormsEditorService m_TypeEditorService;
        /// <summary>
        /// Created once and reused by every EditValue call, which rebuilds its items each time.
        /// </summary>
        protected ListBox m_RecentNetworkClientsList;
        /// <summary>
        /// Set by a click outside the delete zone or by Return, and cleared by Escape. EditValue
        /// reads it after the drop-down closes to decide whether the selected row replaces the
        /// value.
        /// </summary>
        protected bool m_SelectionPerformed;
        /// <summary>
        /// Set by each row deletion and reset by Escape or after write-back. It tells EditValue to
        /// push the remaining rows back to the edited object.
        /// </summary>
        protected bool m_SelectableValuesModified;

        #endregion

        #region Private members

        /// <summary>
        /// Drives the cross colour, and lets MouseMove repaint only when the pointer enters or
        /// leaves the delete zone.
        /// </summary>
        private bool m_MouseIsOverDeleteButton;

        #endregion

        #region Class construction and destruction

        public RecentNetworkClientsTypeEditor()
        {
            m_TypeEditorService = null;
            m_RecentNetworkClientsList = new System.Windows.Forms.ListBox();
            m_MouseIsOverDeleteButton = false;
            m_SelectionPerformed = false;
            m_SelectableValuesModified = false;

            // Integer division, so the factor is whole: 96 or 120 dpi give 1, and 192 dpi gives 2.
            int dpiFactor = ((int)m_RecentNetworkClientsList.CreateGraphics().DpiX) / 96;
            // Every row has this fixed height. MouseMove divides by it to turn a pointer position
            // into a row index.
            m_RecentNetworkClientsList.ItemHeight = 13 * dpiFactor;
            m_RecentNetworkClientsList.BorderStyle = BorderStyle.None;
            m_RecentNetworkClientsList.SelectionMode = SelectionMode.One;
            // OwnerDrawFixed hands all painting to RecentNetworkClientsList_DrawItem and keeps
            // each row at ItemHeight, which the row arithmetic relies on.
            m_RecentNetworkClientsList.DrawMode = DrawMode.OwnerDrawFixed;

            m_RecentNetworkClientsList.DrawItem +=
                new DrawItemEventHandler(this.RecentNetworkClientsList_DrawItem);
            m_RecentNetworkClientsList.MouseMove +=
                new MouseEventHandler(this.RecentNetworkClientsList_MouseMove);
            m_RecentNetworkClientsList.MouseLeave +=
                new EventHandler(this.RecentNetworkClientsList_MouseLeave);
            m_RecentNetworkClientsList.MouseUp +=
                new MouseEventHandler(this.RecentNetworkClientsList_MouseUp);
            m_RecentNetworkClientsList.KeyDown +=
                new KeyEventHandler(this.RecentNetworkClientsList_KeyDown);
            m_RecentNetworkClientsList.KeyUp +=
                new KeyEventHandler(this.RecentNetworkClientsList_KeyUp);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Only X is tested, so the rightmost ItemHeight pixels of every row count as the delete
        /// zone. With a 200-pixel-wide list and 13-pixel rows, any X above 187 qualifies.
        /// </summary>
        private bool IsMouseOverSelectedItemDeleteButton(Point mousePosition)
        {
            if (mousePosition.X > m_RecentNetworkClientsList.ClientRectangle.Width - m_RecentNetworkClientsList.ItemHeight)
            {
                return true;
            }
            return false;
        }

        private void DeleteSelectedItem()
        {
            int selectedIndex = m_RecentNetworkClientsList.SelectedIndex;
            // Does nothing when no row is selected, where the index is -1.
            if (0 <= selectedIndex && m_RecentNetworkClientsList.Items.Count > selectedIndex)
            {
                m_RecentNetworkClientsList.Items.RemoveAt(selectedIndex);
                // Keeps the same index so the following row moves into place. Removing row 2 of 3
                // leaves 2 rows, so index 1 is selected. Removing the only row gives -1, which
                // clears the selection.
                m_RecentNetworkClientsList.SelectedIndex = (selectedIndex < m_RecentNetworkClientsList.Items.Count) ?
                    selectedIndex : m_RecentNetworkClientsList.Items.Count - 1;
                m_SelectableValuesModified = true;
            }
        }

        #endregion

        #region Event handling

        private void RecentNetworkClientsList_DrawItem(Object sender, DrawItemEventArgs e)
        {
            // Skips indexes outside the items, such as -1 for an empty list.
            if (0 <= e.Index && m_RecentNetworkClientsList.Items.Count > e.Index)
            {
                e.DrawBackground();
                if (DrawItemState.Selected == (e.State & DrawItemState.Selected))
                {
                    // The text area is shortened by one row height to leave a square for the
                    // delete button at the right.
                    Rectangle textRectangle = new Rectangle(
                        e.Bounds.X,
                        e.Bounds.Y,
                        e.Bounds.Width - e.Bounds.Height,
                        e.Bounds.Height
                        );
                    // The button square sits just right of the text and is inset by one pixel on
                    // each side.
                    Rectangle deleteButtonRectangle = new Rectangle(
                        textRectangle.Right + 1,
                        e.Bounds.Y + 1,
                        e.Bounds.Height - 2,
                        e.Bounds.Height - 2
                        );
                    // Crimson while the pointer is in the delete zone, gray otherwise. The pen is
                    // disposed at the end of this branch.
                    Pen crossPen = new Pen(m_MouseIsOverDeleteButton ? Color.Crimson : SystemColors.GrayText);
                    SmoothingMode oldSmoothingMode = e.Graphics.SmoothingMode;

                    e.Graphics.FillRectangle(SystemBrushes.Window, deleteButtonRectangle);
                    e.Graphics.DrawString(m_RecentNetworkClientsList.Items[e.Index].ToString().Trim(), e.Font, SystemBrushes.HighlightText, textRectangle);
                    // Anti-aliasing is used only for the cross, and the previous mode is restored
                    // afterwards.
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    // Three slightly offset lines per diagonal give each arm of the cross a
                    // thicker stroke.
                    e.Graphics.DrawLine(crossPen, deleteButtonRectangle.Left + 2, deleteButtonRectangle.Top + 2, deleteButtonRectangle.Right - 3, deleteButtonRectangle.Bottom - 3);
                    e.Graphics.DrawLine(crossPen, deleteButtonRectangle.Left + 2, deleteButtonRectangle.Top + 3, deleteButtonRectangle.Right - 4, deleteButtonRectangle.Bottom - 3);
                    e.Graphics.DrawLine(crossPen, deleteButtonRectangle.Left + 3, deleteButtonRectangle.Top + 2, deleteButtonRectangle.Right - 3, deleteButtonRectangle.Bottom - 4);
                    e.Graphics.DrawLine(crossPen, deleteButtonRectangle.Right - 3, deleteButtonRectangle.Top + 2, deleteButtonRectangle.Left + 2, deleteButtonRectangle.Bottom - 3);
                    e.Graphics.DrawLine(crossPen, deleteButtonRectangle.Right - 3, deleteButtonRectangle.Top + 3, deleteButtonRectangle.Left + 3, deleteButtonRectangle.Bottom - 3);
                    e.Graphics.DrawLine(crossPen, deleteButtonRectangle.Right - 4, deleteButtonRectangle.Top + 2, deleteButtonRectangle.Left + 2, deleteButtonRectangle.Bottom - 4);
                    e.Graphics.SmoothingMode = oldSmoothingMode;

                    crossPen.Dispose();
                }
                else
                {
                    // Unselected rows get plain text across the full row width in the list's
                    // foreground colour, with no button.
                    Brush nonSelectedItemBrush = new SolidBrush(e.ForeColor);

                    e.Graphics.DrawString(m_RecentNetworkClientsList.Items[e.Index].ToString().Trim(), e.Font, nonSelectedItemBrush, e.Bounds);
                    nonSelectedItemBrush.Dispose();
                }
            }
        }

        private void RecentNetworkClientsList_MouseMove(Object sender, MouseEventArgs e)
        {
            // Hovering moves the selection. With 13-pixel rows, Y = 30 gives row 2. This works
            // because rows have a fixed height and EditValue makes the list tall enough that it
            // never scrolls.
            int newSelectedIndex = e.Y / m_RecentNetworkClientsList.ItemHeight;

            // Positions past the last item, such as the spare row EditValue adds, leave the
            // selection unchanged.
            if (0 <= newSelectedIndex && m_RecentNetworkClientsList.Items.Count > newSelectedIndex &&
                m_RecentNetworkClientsList.SelectedIndex != newSelectedIndex)
            {
                m_RecentNetworkClientsList.SelectedIndex = newSelectedIndex;
            }

            bool mouseIsOverDeleteButton = IsMouseOverSelectedItemDeleteButton(e.Location);

            // Repaints only when the delete-zone state flips, not on every move.
            if (m_MouseIsOverDeleteButton != mouseIsOverDeleteButton)
            {
                m_MouseIsOverDeleteButton = mouseIsOverDeleteButton;
                m_RecentNetworkClientsList.Invalidate();
            }
        }

        private void RecentNetworkClientsList_MouseLeave(Object sender, EventArgs e)
        {
            // Leaving the list turns the cross back to gray.
            m_MouseIsOverDeleteButton = false;
            m_RecentNetworkClientsList.Invalidate();
        }

        private void RecentNetworkClientsList_MouseUp(Object sender, MouseEventArgs e)
        {
            // A release in the delete zone removes the selected row and keeps the drop-down open.
            // Anywhere else it accepts the selected row and closes.
            if (IsMouseOverSelectedItemDeleteButton(e.Location))
            {
                DeleteSelectedItem();
            }
            else if (null != m_TypeEditorService)
            {
                // Set before closing so EditValue sees the flag once DropDownControl returns.
                m_SelectionPerformed = true;
                m_TypeEditorService.CloseDropDown();
            }
        }

        private void RecentNetworkClientsList_KeyDown(Object sender, KeyEventArgs e)
        {
            if (null != m_TypeEditorService)
            {
                if (Keys.Return == e.KeyCode)
                {
                    m_SelectionPerformed = true;
                    m_TypeEditorService.CloseDropDown();
                }
                else if (Keys.Escape == e.KeyCode)
                {
                    // Escape cancels both the selection and every deletion made during this
                    // drop-down.
                    m_SelectionPerformed = false;
                    m_SelectableValuesModified = false;
                    m_TypeEditorService.CloseDropDown();
                }
            }
        }

        private void RecentNetworkClientsList_KeyUp(Object sender, KeyEventArgs e)
        {
            // Delete is handled on key up and removes the selected row without closing. Return and
            // Escape are handled on key down.
            if (Keys.Delete == e.KeyCode)
            {
                DeleteSelectedItem();
            }
        }

        #endregion
        #region UITypeEditor overrides

        /// <summary>
        /// Fills the list, shows it as a blocking drop-down, then returns either the accepted row
        /// or the unchanged input. If rows were deleted and not cancelled, the remaining rows
        /// become the object's new recent list.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            // Stays the incoming object unless a row is accepted. With no provider or no editor
            // service, the input is returned as is.
            object resultValue = value;

            if (null != provider)
            {
                IRecentNetworkClients recentNetworkClientsObject = null;
                List<String> recentNetworkClients = null;
                // With several objects selected in the grid, Instance is an array. The first one
                // implementing IRecentNetworkClients supplies the list. A single selected object
                // supplies it itself.
                object[] firstSelectedObjectHolder = context.Instance as object[];

                if (null != firstSelectedObjectHolder)
                {
                    foreach (object candidate in firstSelectedObjectHolder)
                    {
                        if (candidate is IRecentNetworkClients)
                        {
                            recentNetworkClientsObject = (IRecentNetworkClients)candidate;
                            break;
                        }
                    }
                }
                else
                {
                    recentNetworkClientsObject = context.Instance as IRecentNetworkClients;
                }

                // Row 0 is always the trimmed current value and starts selected, so accepting
                // without moving returns it again. A null value gives an empty row 0.
                m_RecentNetworkClientsList.Items.Clear();
                m_RecentNetworkClientsList.Items.Add(Convert.ToString(resultValue).Trim());
                m_RecentNetworkClientsList.SelectedIndex = 0;

                if (null != recentNetworkClientsObject)
                {
                    recentNetworkClients = recentNetworkClientsObject.RecentNetworkClients;
                    if (null != recentNetworkClients)
                    {
                        foreach (string recentNetworkClientCandidate in recentNetworkClients)
                        {
                            string trimmedRecentNetworkClientCandidate = recentNetworkClientCandidate.Trim();
                            // Blank entries and entries already listed, the current value
                            // included, are skipped.
                            if ("" != trimmedRecentNetworkClientCandidate && !m_RecentNetworkClientsList.Items.Contains(trimmedRecentNetworkClientCandidate))
                            {
                                m_RecentNetworkClientsList.Items.Add(trimmedRecentNetworkClientCandidate);
                                // Stops at 11 rows, the current value plus ten recent entries. If
                                // 15 distinct new entries are available, the last five are not
                                // shown.
                                if (10 < m_RecentNetworkClientsList.Items.Count)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // Room for one row more than the items: 4 rows of 13 pixels give a height of 65.
                int recentNetworkClientsListHeight = m_RecentNetworkClientsList.ItemHeight * (m_RecentNetworkClientsList.Items.Count + 1);

                // Raising the minimum height along with Height keeps the list from being made
                // shorter than this.
                m_RecentNetworkClientsList.MinimumSize = new Size(m_RecentNetworkClientsList.MinimumSize.Width, recentNetworkClientsListHeight);
                m_RecentNetworkClientsList.Height = recentNetworkClientsListHeight;

                // Kept in the field so the event handlers can close the drop-down.
                m_TypeEditorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (null != m_TypeEditorService)
                {
                    // Blocks until the drop-down closes, through a handler or by a click outside
                    // it. The flags are read only after it returns.
                    m_TypeEditorService.DropDownControl(m_RecentNetworkClientsList);
                    if (m_SelectionPerformed)
                    {
                        // If every row was deleted, SelectedItem is null, and null is returned.
                        resultValue = m_RecentNetworkClientsList.SelectedItem;
                        m_SelectionPerformed = false;
                    }
                    // A click outside the drop-down keeps deletions as well; only Escape discards
                    // them.
                    if (m_SelectableValuesModified)
                    {
                        if (null != recentNetworkClientsObject)
                        {
                            // Holds every remaining row in order, including row 0 unless it was
                            // deleted, so the current value becomes the first recent entry.
                            recentNetworkClients = new List<string>();
                            foreach (Object selectableValue in m_RecentNetworkClientsList.Items)
                            {
                                recentNetworkClients.Add(selectableValue.ToString().Trim());
                            }
                            // The object receives a new list instead of having its old list edited
                            // in place.
                            recentNetworkClientsObject.RecentNetworkClients = recentNetworkClients;
                        }
                        m_SelectableValuesModified = false;
                    }
                    // Cleared so events on the reused list after closing find no service.
                    m_TypeEditorService = null;
                }
            }
            return resultValue;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext Context)
        {
            // DropDown makes the grid show an arrow button that calls EditValue.
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool IsDropDownResizable
        {
            get
            {
                // The list height is fixed by EditValue, and the user cannot resize the drop-down.
                return false;
            }
        }

        #endregion
    }
}

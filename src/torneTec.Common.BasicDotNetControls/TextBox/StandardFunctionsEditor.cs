/*
 * Edits a flags value of standard functions in a design-time drop-down that shows one check box
 * per function. EditValue asks the provider for the Windows Forms editor service, creates the
 * checked list and assigns the incoming value to StandardFunctions. That setter derives a check
 * state for each flag, adds the ten labeled items and subscribes the check handler. While the
 * drop-down is open, each check toggles the matching bit in the shared field m_StandardFunctions,
 * and after DropDownControl returns, that field is returned as the new property value. The item
 * labels are also the switch keys in the handler, so both must stay identical.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace torneTec.Common.BasicDotNetControls.TextBox
{
    /// <summary>
    /// This class is the user control for the new standard functions property
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignTimeVisible(false)]
    [Description("It is not intended to use this control directly, it is only for design time integration")]
    internal class StandardFunctionsEditorUserCtrl : CheckedListBox
    {
        #region Internal members

        /// <summary>
        /// One check state per list item, each mirroring one flag of m_StandardFunctions;
        /// UpdateControls derives them from the flags and the check handler keeps them in step with
        /// each toggle.
        /// </summary>
        private bool m_CheckCopyAll, m_CheckCopySelected, m_CheckClear, m_CheckPaste, m_CheckCut, m_CheckUndoRedo, m_CheckToolTip, m_CheckWordWrap, m_CheckAutoScroll, m_CheckSaveAs;
        /// <summary>
        /// The flags value being edited: the setter fills it, the check handler changes it bit by
        /// bit, and EditValue returns it after the drop-down closes.
        /// </summary>
        private ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions m_StandardFunctions;

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        internal StandardFunctionsEditorUserCtrl()
        {

        }

        /// <summary>
        /// Handler which is called if an item is checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StandardFunctionsEditorUserCtrl_ItemCheck(Object sender, System.EventArgs e)
        {
            // The label of the selected item picks the flag in the switch below; a label that
            // matches no case leaves the value unchanged.
            String currentItem = (sender as StandardFunctionsEditorUserCtrl).SelectedItem.ToString();
            switch (currentItem)
            {
                case "Copy All":
                    // ItemCheck is raised before the check state changes, so GetItemChecked still
                    // reports the old state: false means the box is being checked and the bit is
                    // added with OR, true means it is being unchecked.
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CopyEnabled;
                        m_CheckCopyAll = true;
                    }
                    else
                    {
                        // XOR flips the bit, so it clears the flag only when the bit is currently
                        // set; UpdateControls shows the box checked only in that case. For
                        // example, with CopyEnabled and ClearEnabled set, unchecking Copy All
                        // leaves only ClearEnabled.
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CopyEnabled;
                        m_CheckCopyAll = false;
                    }
                    break;
                case "Copy Selected":
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CopySelectedEnabled;
                        m_CheckCopySelected = true;
                    }
                    else
                    {
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CopySelectedEnabled;
                        m_CheckCopySelected = false;
                    }
                    break;
                case "Clear":
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.ClearEnabled;
                        m_CheckClear = true;
                    }
                    else
                    {
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.ClearEnabled;
                        m_CheckClear = false;
                    }
                    break;
                case "Paste":
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        // Same pattern as the other cases: the bit is added and the check field
                        // set, here written on one line.
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.PasteEnabled; m_CheckPaste = true;
                    }
                    else
                    {
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.PasteEnabled;
                        m_CheckPaste = false;
                    }
                    break;
                case "Cut":
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CutEnabled;
                        m_CheckCut = true;
                    }
                    else
                    {
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CutEnabled;
                        m_CheckCut = false;
                    }
                    break;
                case "Undo Redo":
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled;
                        m_CheckUndoRedo = true;
                    }
                    else
                    {
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled;
                        m_CheckUndoRedo = false;
                    }
                    break;
                case "Tool Tip":
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.ToolTipEnabled;
                        m_CheckToolTip = true;
                    }
                    else
                    {
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.ToolTipEnabled;
                        m_CheckToolTip = false;
                    }
                    break;
                case "Word Wrap":
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.WordWrapEnabled;
                        m_CheckWordWrap = true;
                    }
                    else
                    {
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.WordWrapEnabled;
                        m_CheckWordWrap = false;
                    }
                    break;
                case "Auto Scroll":
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.AutoScrollEnabled;
                        m_CheckAutoScroll = true;

                    }
                    else
                    {
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.AutoScrollEnabled;
                        m_CheckAutoScroll = false;
                    }
                    break;
                case "Save As":
                    if (!GetItemChecked(Items.IndexOf(currentItem)))
                    {
                        m_StandardFunctions |= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.SaveAsEnabled;
                        m_CheckSaveAs = true;
                    }
                    else
                    {
                        m_StandardFunctions ^= ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.SaveAsEnabled;
                        m_CheckSaveAs = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets or sets the standard functions which should be available at runtime
        /// </summary>
        internal ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions StandardFunctions
        {
            get { return m_StandardFunctions; }
            // Assigning the value rebuilds the list from it, so it has to be set before the
            // drop-down is shown, which EditValue does.
            set { m_StandardFunctions = value; UpdateControls(); }
        }
        /// <summary>
        /// Updates the controls representation at design time
        /// </summary>
        private void UpdateControls()
        {
            // Each flag is tested by masking: an item counts as checked only when all bits of its
            // flag are present in the value. With ClearEnabled and PasteEnabled set, Clear and
            // Paste come out true and the other eight false.
            m_CheckClear = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.ClearEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.ClearEnabled & (int)m_StandardFunctions)) ? true : false;
            m_CheckCopySelected = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CopySelectedEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CopySelectedEnabled & (int)m_StandardFunctions)) ? true : false;
            m_CheckCopyAll = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CopyEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CopyEnabled & (int)m_StandardFunctions)) ? true : false;
            m_CheckPaste = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.PasteEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.PasteEnabled & (int)m_StandardFunctions)) ? true : false;
            m_CheckCut = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CutEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.CutEnabled & (int)m_StandardFunctions)) ? true : false;
            m_CheckUndoRedo = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled & (int)m_StandardFunctions)) ? true : false;
            m_CheckToolTip = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.ToolTipEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.ToolTipEnabled & (int)m_StandardFunctions)) ? true : false;
            m_CheckWordWrap = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.WordWrapEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.WordWrapEnabled & (int)m_StandardFunctions)) ? true : false;
            m_CheckSaveAs = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.SaveAsEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.SaveAsEnabled & (int)m_StandardFunctions)) ? true : false;
            m_CheckAutoScroll = ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.AutoScrollEnabled == ((int)ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions.AutoScrollEnabled & (int)m_StandardFunctions)) ? true : false;

            // Items are added in this fixed order with their derived check states, and their
            // labels must match the case strings of the handler.
            Items.Add("Copy All", m_CheckCopyAll);
            Items.Add("Copy Selected", m_CheckCopySelected);
            Items.Add("Clear", m_CheckClear);
            Items.Add("Paste", m_CheckPaste);
            Items.Add("Cut", m_CheckCut);
            Items.Add("Undo Redo", m_CheckUndoRedo);
            Items.Add("Tool Tip", m_CheckToolTip);
            Items.Add("Word Wrap", m_CheckWordWrap);
            Items.Add("Auto Scroll", m_CheckAutoScroll);
            Items.Add("Save As", m_CheckSaveAs);
            // The handler is attached here, after the items exist, because it finds the item to
            // test by looking up its label in Items.
            ItemCheck += StandardFunctionsEditorUserCtrl_ItemCheck;
            
        }
    }

    /// <summary>
    /// This class is the definition of the editor for the standard functions property 
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignTimeVisible(false)]
    public class StandardFunctionsEditor : UITypeEditor
    {
        /// <summary>
        /// This method defines the kind of editor
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // DropDown makes the property grid show an arrow button and host the editor control
            // below the property instead of in a modal dialog.
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// This method is the implementation of the editor presentation
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns>The corresponding value for the parameter, which calls the editor</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service;

            // The editor service comes from the provider passed in by the property grid, and it is
            // what displays the control as a drop-down.
            service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            StandardFunctionsEditorUserCtrl standardFuncEdtCtrl = new StandardFunctionsEditorUserCtrl();
            // The value is cast directly to the flags type, so this editor fits only properties of
            // that type; a null or a value of any other type throws at this cast.
            standardFuncEdtCtrl.StandardFunctions = (ExtendedRichTextBox.ExtendedRichTextBoxStandardFunctions)value;

            // DropDownControl returns only once the drop-down is closed, so all user checking
            // happens during this call.
            service.DropDownControl(standardFuncEdtCtrl);

            // The result reflects every toggle made while the list was open; if nothing was
            // toggled, it equals the input value.
            return standardFuncEdtCtrl.StandardFunctions;
        }
    }
}

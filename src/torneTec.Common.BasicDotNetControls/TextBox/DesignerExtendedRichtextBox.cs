using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace torneTec.Common.BasicDotNetControls.TextBox
{
    /// <summary>
    /// This class is responsible for the presentation of the user control at design time
    /// </summary>
    /// <remarks>
    /// Access class
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DesignerExtendedRichTextBox : ParentControlDesigner
    {
        /// <summary>
        /// Built lazily on first access and reused for every later request of the smart-tag panel.
        /// </summary>
        private DesignerActionListCollection m_ActionCollection;

        /// <summary>
        /// Implementation of the dynamic designer list
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (this.m_ActionCollection == null)
                {
                    this.m_ActionCollection = new DesignerActionListCollection();
                    // base.Component has to be an ExtendedRichTextBox; any other component makes
                    // this cast throw.
                    this.m_ActionCollection.Add(new DesignerActionListExtendedRichTextBox((ExtendedRichTextBox)(base.Component)));
                }
                return this.m_ActionCollection;
            }
        }

        /// <summary>
        /// This methods defines that the control can only be parented to windows forms
        /// </summary>
        /// <param name="parentDesigner"></param>
        /// <returns></returns>
        [Browsable(false)]
        public override bool CanBeParentedTo(IDesigner parentDesigner)
        {
            // Only a Form is accepted as parent, so the control cannot be dropped into panels or
            // other containers.
            return parentDesigner.Component is Form;
        }
    }

    /// <summary>
    /// This class represents the designer action list in the designer
    /// </summary>
    /// <remarks>
    /// Access class
    /// </remarks>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DesignerActionListExtendedRichTextBox : DesignerActionList
    {
        /// <summary>
        /// Getters read the live control, while setters go through UpdateDesigner so that the
        /// designer notices the change.
        /// </summary>
        private ExtendedRichTextBox m_ActiveComponent;
        /// <summary>
        /// This constructor sets the active component to the content of the designer
        /// </summary>
        /// <param name="activeComponent">Refers to the actually selected text box in the designer</param>
        [Browsable(false)]
        public DesignerActionListExtendedRichTextBox(ExtendedRichTextBox activeComponent) : base(activeComponent)
        {
            m_ActiveComponent = activeComponent;
        }

        #region Extended rich text box public functions
        /// <summary>
        /// Culture property for the culture of the contained text
        /// </summary>
        [Browsable(false)]
        public CultureInfo Culture
        {
            get { return m_ActiveComponent.Culture; }
            // The name passed to UpdateDesigner is the property name on the control, which need
            // not match the name of this wrapper property.
            set { UpdateDesigner("Culture", value); }
        }

        /// <summary>
        /// Builtin context menu property
        /// </summary>
        public bool ContextMenuEnabled
        {
            get { return m_ActiveComponent.ContextMenuEnabled; }
            set { UpdateDesigner("ContextMenuEnabled", value); }
        }

        /// <summary>
        /// Tool tip which shows if the text is to long to be displayed
        /// </summary>
        public bool ToolTipEnabled
        {
            get { return m_ActiveComponent.ToolTipEnabled; }
            set { UpdateDesigner("ToolTipEnabled", value); }
        }

        /// <summary>
        /// Exposed under a different name than the control's DisplayFindDialog; the action item
        /// below refers to this wrapper name.
        /// </summary>
        public ExtendedRichTextBox.ExtendedRichTextBoxFind FindDialogOptions
        {
            get { return m_ActiveComponent.DisplayFindDialog; }
            set { UpdateDesigner("DisplayFindDialog", value); }
        }
        #endregion

        #region Internal functions
        private void UpdateDesigner(String propertyName, object propertyValue)
        {
            // Setting through the PropertyDescriptor instead of assigning directly lets the
            // designer record the change for undo and serialization.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(m_ActiveComponent)[propertyName];
            if (prop == null)
            {
                // Reached only when a wrapper passes a name the control does not have.
                throw new ArgumentException("Property on control not defined");
            }
            prop.SetValue(m_ActiveComponent, propertyValue);
        }
        #endregion

        #region Action item implementation


        /// <summary>
        /// The designer items and headers are added here
        /// </summary>
        /// <returns>The item collection of the designer</returns>
        [Browsable(false)]
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // The first argument of each property item must equal a public property name of this
            // class, or the panel cannot bind it.
            return new DesignerActionItemCollection
            {
                new DesignerActionHeaderItem("Representation", "Representation"),
                new DesignerActionPropertyItem("Culture", "Culture information", "Culture Info", "Sets the culture which is used for the extended rich text box"),
                new DesignerActionPropertyItem("FindDialogOptions", "Find options", "Find dialog", "Sets the possible find options for the user"),
                new DesignerActionPropertyItem("ContextMenuEnabled", "Show context menu", "standard functions", "Enables or disables the context menu with cut, copy, paste, clear and find"),
                new DesignerActionPropertyItem("ToolTipEnabled", "Show tool tip", "standard functions", "Enables or disables a simple tool tip display"),
                new DesignerActionHeaderItem("Info","Info"),
                new DesignerActionTextItem("A rich text box with some useful functions like a find dialog ","Info")
            };
        }

        #endregion
    }
}

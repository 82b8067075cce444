//**********************************************************************************
// RotarySwitchTypeEditor.cs
//----------------------------------------------------------------------------------
// Type converter editor. Its sources are oriented toward modified sample code
// IdentityEditor, represents a simple example for a specialized property editor
// that may be applied once a complex object has been set as the selected object in
// the "Properties" Window (see "Visual C#, Visual Basic or Visual C++"->
// "Development Tools and Languages Samples" -> "Properties Window"->
// "Extending the Visual Studio Properties Window"->
// "Editing a Custom Type Using a Type Converter").
//**********************************************************************************

using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using torneTec.PlatformManagement.BasicControls.Controls;

namespace torneTec.PlatformManagement.BasicControls.UITypeEditors
{
    /// <summary>
    /// Hosts a RotarySwitch in a property-grid drop-down. The value is handed to the switch as a
    /// string without a leading "0x".
    /// </summary>
    public sealed class RotarySwitchTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the 
        /// <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> 
        /// that can be used to gain additional context information.</param>
        /// <param name="provider">An <see cref="T:System.IServiceProvider"/> 
        /// that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, 
        /// this should return the same object it was passed.</returns>
        public override Object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, Object value)
        {
            IWindowsFormsEditorService edSvc =
                provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            // Without an editor service, for example outside a property grid, the value is
            // returned unchanged.
            if (edSvc == null)
            {
                return value;
            }

            RotarySwitch switchElement = new RotarySwitch(edSvc);
            // Example: "0x3F" becomes "3F". The check is case-sensitive, so "0X3F" is passed on
            // unchanged.
            string previousValue = value.ToString();

            if( previousValue.StartsWith( "0x" ) ) {
                previousValue = previousValue.Remove( 0, 2 );
            }

            switchElement.Value = previousValue;
            // The editor service is handed to the switch control. This call returns only after the
            // drop-down is closed.
            edSvc.DropDownControl(switchElement);

            // If nothing was changed, the original object is returned. Otherwise the switch's
            // value is returned as it stands, with no "0x" added back.
            if (Equals(switchElement.Value, previousValue))
            {
                return value;
            }
            return switchElement.Value;
        }

        /// <summary>
        /// Gets the editor style used by the <see cref="EditValue"/> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <returns>
        /// Returns a DropDown UITypeEditorEditStyle object.
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}

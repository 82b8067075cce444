/*
 * A PictureEdit whose EditValue accepts a SimpleAttributedImage and stores only its Image. Any
 * other value is passed through unchanged, so the getter returns the bare image, never the
 * wrapper.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using torneTec.Common.Foundation.GUIDataStructures.Images;

namespace torneTec.Common.TreeView
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]

    public class ExtendedPictureEdit : PictureEdit
    {
        public ExtendedPictureEdit() : base() { }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            // we give this class the power to set the EditValue also to the write image ...
            set
            {
                // Unwrapping here means the base editor only ever receives a plain image or the
                // original value.
                SimpleAttributedImage s = value as SimpleAttributedImage;
                if (s != null)
                { base.EditValue = s.Image; }
                else
                    base.EditValue = value;
            }
        }
    }
}

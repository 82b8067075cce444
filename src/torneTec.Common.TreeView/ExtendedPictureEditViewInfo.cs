/*
 * The view-info counterpart of ExtendedPictureEdit applies the same unwrapping, so a
 * SimpleAttributedImage assigned as EditValue reaches the base PictureEditViewInfo as its Image.
 * Assign only delegates to the base class.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using torneTec.Common.Foundation.GUIDataStructures.Images;

namespace torneTec.Common.TreeView
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class ExtendedPictureEditViewInfo : PictureEditViewInfo
    {
        public ExtendedPictureEditViewInfo(RepositoryItem item) : base(item) { }

        protected override void Assign(BaseControlViewInfo info)
        {
            base.Assign(info);
        }
        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            // we give also this class the power to set the EditValue also to the write image ...
            set
            {
                // A wrapper value is reduced to its Image, and any other value, including null, is
                // passed to the base as it is.
                SimpleAttributedImage s = value as SimpleAttributedImage;
                if (s != null)
                { base.EditValue = s.Image; }
                else
                    base.EditValue = value;
            }
        }
    }
}

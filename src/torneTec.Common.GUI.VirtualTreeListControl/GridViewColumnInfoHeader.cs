/*
 * Narrows the column resize gripper to 2 units and gives it a horizontal-resize cursor, once the
 * header template has been applied.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace torneTec.Common.GUI.VirtualTreeListControl
{
    public class GridViewColumnInfoHeader : GridViewColumnHeader
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Looked up once, by reflection, on the private GridViewColumnHeader field that holds the
        /// gripper Thumb. If the field isn't found this is null and the header keeps its default
        /// gripper.
        /// </summary>
        private static readonly FieldInfo HeaderGripperField = typeof(GridViewColumnHeader).GetField("_headerGripper", Flags);

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (HeaderGripperField != null)
            {
                var thumb = (Thumb)HeaderGripperField.GetValue(this);

                if (thumb != null)
                {
                    thumb.Width = 2;
                    thumb.Cursor = Cursors.SizeWE;
                }
            }
        }
    }
}

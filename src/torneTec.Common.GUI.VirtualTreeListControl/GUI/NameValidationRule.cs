/*
 * Checks an edited node name in a WPF binding. The check is handed to the tree model's IsValidName
 * together with the node's Tag.
 */
using System.Globalization;
using System.Windows.Controls;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeModel;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    public class NameValidationRule<T> : ValidationRule
    {
        private readonly INodeInfoEx<T> node;
        private readonly ITreeModel<T>  treeModel;

        public NameValidationRule(ITreeModel<T> treeModel, INodeInfoEx<T> node)
        {
            this.node      = node;
            this.treeModel = treeModel;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A value that is not a string reaches the model as null. On failure, the model's
            // message becomes the validation error content.
            if (!treeModel.IsValidName(value as string, node.Tag, out var msg))
            {
                return new ValidationResult(false, msg);
            }

            return ValidationResult.ValidResult;
        }
    }
}

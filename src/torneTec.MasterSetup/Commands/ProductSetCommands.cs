/*
 * Four commands run the products page's list of toggle buttons. Each button carries an instance's
 * UiIdent as its Uid and its set's UiName as its Tag, and holds a combo box whose index is an
 * InstallationActionStateEnum value. Hovering a button shows that instance's details, and clicking
 * one checks it alone and records its Uid. Changing a combo box sets the instance's action and
 * pulls its dependencies in for install. Loading a saved INI file only changes combo boxes, so its
 * choices run through the same dependency command as a user's. All four commands share the static
 * SetDetails.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Content.Release;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using torneTec.SetupGen.MasterSetup.Helper.IniFile;
using torneTec.SetupGen.MasterSetup.ViewModels;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Shows the details of the product set instance of a list button, without selecting it.
    /// </summary>
    public class ShowProductsSetInstanceCommand : BaseCommand
    {
        /// <summary>
        /// The ICommand call reaches this public Execute through BaseCommand's reflection lookup of
        /// a method named Execute with one object parameter, so that name and signature must stay
        /// as they are.
        /// </summary>
        public void Execute(object parameter)
        {
            // Any other parameter does nothing; this leaves the checked button and
            // SelectedProductSetUid alone, so hovering changes only the shown details.
            if (parameter is ToggleButton button)
            {
                SelectProductSetDependencyCommand.SetDetails(DialogConnector.Obj.GetProductSetInstanceDetailsByUiIdent(button.Uid));
            }
        }
    }

    /// <summary>
    /// Marks one product set of the list (its button, or the set's name) as the selected one and
    /// shows its details.
    /// </summary>
    public class SelectProductsSetCommand : BaseCommand
    {
        private readonly StackPanel _listContainer;

        public SelectProductsSetCommand(StackPanel listContainer)
        {
            _listContainer = listContainer;
        }

        public void Execute(object parameter)
        {
            // A click passes the button itself, since each button is its own CommandParameter. Any
            // other value is matched as text against the Tag, which is the set's UiName. Every
            // instance of a set shares that Tag, so the set's first button wins. Null or an
            // unknown name matches nothing.
            var selected = parameter as ToggleButton ?? _listContainer.Children.OfType<ToggleButton>().FirstOrDefault(b => (string)b.Tag == parameter?.ToString());
            foreach (var button in _listContainer.Children.OfType<ToggleButton>())
            {
                // This also checks the clicked button again after a click on an already checked
                // ToggleButton has toggled it off. With no match, every button ends unchecked.
                button.IsChecked = button == selected;
            }

            // Without a match, the recorded Uid and the shown details keep their old values.
            if (selected != null)
            {
                Product.SelectedProductSetUid = selected.Uid;
                SelectProductSetDependencyCommand.SetDetails(DialogConnector.Obj.GetProductSetInstanceDetailsByUiIdent(selected.Uid));
            }
        }
    }

    /// <summary>
    /// Takes the action chosen in the combo box of a list button for its instance; an instance
    /// chosen for install selects the sets it depends on for install too.
    /// </summary>
    public class SelectProductSetDependencyCommand : BaseCommand
    {
        private readonly StackPanel _listContainer;

        public SelectProductSetDependencyCommand(StackPanel listContainer)
        {
            _listContainer = listContainer;
        }

        public void Execute(object parameter)
        {
            var button = (ToggleButton)parameter;
            var instance = DialogConnector.Obj.GetProductSetInstanceDetailsByUiIdent(button.Uid);
            // The combo's items are the enum names in enum order, so the selected index maps
            // straight back to the action.
            var action = (InstallationActionStateEnum)button.GetChild<ComboBox>().SelectedIndex;
            // Returning when nothing changed is also what ends the chain of dependency updates
            // below.
            if (instance == null || instance.UiActionState == action)
            {
                return;
            }

            // The state is set before the dependencies are visited, so a dependency that depends
            // back on this instance finds it already at Install and the chain stops instead of
            // going round.
            instance.UiActionState = action;
            Logger.Instance.LogTraceMessage("Item selection: <{0}> {1}", instance.UiIdent, action);
            if (action == InstallationActionStateEnum.Install)
            {
                // Dependencies that are already Installed or set to Keep stay as they are; every
                // other dependency is raised to Install.
                foreach (var dependency in DialogConnector.Obj.GetProductSetDependency(instance.Parent.UniqueProductSetName).Where(d => d.UiActionState != InstallationActionStateEnum.Installed && d.UiActionState != InstallationActionStateEnum.Keep))
                {
                    var dependencyButton = _listContainer.Children.OfType<ToggleButton>().FirstOrDefault(b => b.Uid == dependency.UiIdent);
                    if (dependencyButton != null)
                    {
                        // Its combo box's change runs this command for the dependency in turn.
                        dependencyButton.GetChild<ComboBox>().SelectedIndex = (int)InstallationActionStateEnum.Install;
                    }
                    else
                    {
                        // A dependency with no button in the list gets its state directly; no
                        // combo changes, so this command does not run again for it.
                        dependency.UiActionState = InstallationActionStateEnum.Install;
                    }
                }
            }

            // The details show the instance whose action changed, which need not be the checked
            // one.
            SetDetails(instance);
        }

        /// <summary>
        /// Shows the instance in the details of the products page; null clears them.
        /// </summary>
        public static void SetDetails(DsProductSetInstance instance)
        {
            // Before the products page exists there is no view model to write to.
            if (Product.Obj == null)
            {
                return;
            }

            var vm = (ProductsViewModel)Product.Obj.DataContext;
            var set = instance?.Parent;
            // A null instance clears every field. An instance with an empty UiName shows its set's
            // name instead.
            vm.__DetailName = instance == null ? string.Empty : string.IsNullOrEmpty(instance.UiName) ? set.UiName : instance.UiName;
            vm.__DetailProductList = instance == null ? string.Empty : string.Join(Environment.NewLine, instance.Products.Select(p => p.UiName));
            // Several instances of the same dependency set collapse into one line through
            // Distinct.
            vm.__DetailProductDependencyList = set == null ? string.Empty : string.Join(Environment.NewLine, DialogConnector.Obj.GetProductSetDependency(set.UniqueProductSetName).Select(d => d.Parent.UiName).Distinct());
            vm.__DetailProductDescription = set?.UiDescription ?? string.Empty;
            // The restrictions area shows when the set has a lock or a warn message; the texts are
            // joined lock first, with no separator.
            vm.__DetailProductSetRestrictionsVisible = string.IsNullOrEmpty(set?.UiProdSetLockMessage) && string.IsNullOrEmpty(set?.UiProdSetWarnMessage) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            vm.__DetailProductSetRestrictionsFirstComment = set == null ? string.Empty : set.UiProdSetLockMessage + set.UiProdSetWarnMessage;
            vm.__DetailProductSetRestrictionsDetails = set == null ? string.Empty : set.UiProdSetLockMessageDetails + set.UiProdSetWarnMessageDetails;
        }
    }

    /// <summary>
    /// Loads the product set selection of a saved configuration (the [productset_selection] of
    /// its INI file) into the list.
    /// </summary>
    public class LoadPreSelectionCommand : BaseCommand
    {
        private readonly StackPanel _listContainer;

        public LoadPreSelectionCommand(StackPanel listContainer)
        {
            _listContainer = listContainer;
        }

        public void Execute(object parameter)
        {
            // A path passed in is used as it is; any other parameter opens the file picker.
            string file = parameter as string;
            if (file == null)
            {
                var dialog = new OpenFileDialog { Filter = "ini files (*.ini)|*.ini|All files (*.*)|*.*" };
                // The picker returns false or null when cancelled, and then nothing changes.
                if (dialog.ShowDialog() != true)
                {
                    return;
                }

                file = dialog.FileName;
            }

            // A missing file is ignored without a message.
            if (!File.Exists(file))
            {
                return;
            }

            foreach (string name in IniFile.GetKeys(file, "productset_selection"))
            {
                // Only TRUE, in any letter case, selects: 'true' gives Install, while 'yes', '1'
                // or an empty value give NoAction.
                bool selected = string.Equals(IniFile.IniReadValue(file, "productset_selection", name), "TRUE", StringComparison.OrdinalIgnoreCase);
                // Keys are matched against UniqueProductSetName, not the displayed UiName; a key
                // that names no set is skipped.
                var set = DialogConnector.Obj.ProductSets.FirstOrDefault(s => s.UniqueProductSetName == name);
                foreach (var instance in set?.DsProductSetInstances ?? Enumerable.Empty<DsProductSetInstance>())
                {
                    var button = _listContainer.Children.OfType<ToggleButton>().FirstOrDefault(b => b.Uid == instance.UiIdent);
                    // Only instances that have a button and are not already Installed are changed.
                    if (button != null && instance.UiActionState != InstallationActionStateEnum.Installed)
                    {
                        // Changing the index fires the combo's SelectionChanged, so the dependency
                        // command runs as if the user had chosen. With A=TRUE before B=FALSE, A's
                        // install first pulls B to Install, and the later key puts B back to
                        // NoAction.
                        button.GetChild<ComboBox>().SelectedIndex = (int)(selected ? InstallationActionStateEnum.Install : InstallationActionStateEnum.NoAction);
                    }
                }
            }
        }
    }
}

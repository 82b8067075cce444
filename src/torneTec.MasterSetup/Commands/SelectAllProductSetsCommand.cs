using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Content.Release;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Command to select or deselect all product sets. 
    /// Product sets with the property LockMessage will not be modified.
    /// </summary>
    /// <seealso cref="torneTec.SetupGen.MasterSetup.Commands.Base.BaseCommand" />
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class SelectAllProductSetsCommand : BaseCommand, System.Windows.Input.ICommand
    {
        #region fields

        /// <summary>
        /// This container must hold only ToggleButtons. Each one must contain a ComboBox that holds
        /// the action choice.
        /// </summary>
        private readonly StackPanel _listContainer;

        #endregion
        #region Implementation of ICommand

        public void Execute(object parameter)
        {
            if (Product.Obj.BtnSelectAll != null)
            {
                // While disabled, the button also acts as the flag that lets the loop below change
                // the combo boxes.
                Product.Obj.BtnSelectAll.IsEnabled = false;

                Logger.Instance.LogTraceMessage("---------------------- Item selection: Begin User click '" + Product.Obj.BtnSelectAll.Content.ToString() + "' ----------------------");

                for (int i = 0; i < _listContainer.Children.Count; i++)
                {
                    var button = ((ToggleButton)_listContainer.Children[i]);
                    // The Tag stores the button's current content text before any selection is
                    // changed.
                    button.Tag = button.Content.ToString();

                    var cb = button.GetChild<ComboBox>();

                    var prodSetInstance = DialogConnector.Obj.GetProductSetInstanceDetailsByUiIdent(button.Uid);

                    // Combo boxes at index 6 or 7, and sets with a lock message, are never
                    // changed.
                    if (!((cb.SelectedIndex==6) || (cb.SelectedIndex==7) || !string.IsNullOrEmpty(prodSetInstance.Parent.UiProdSetLockMessage)))
                    {
                        // BtnSelectAll was disabled above, so this condition is always true here.
                        if (!Product.Obj.BtnSelectAll.IsEnabled || DialogConnector.Obj.RunMode == InstallStateEnum.Modify)
                        {
                            switch (DialogConnector.Obj.RunMode)
                            {
                                case InstallStateEnum.Install:
                                    // The button caption "all" means select everything. Any other
                                    // caption clears the selection to index 0.
                                    if (Product.Obj.BtnSelectAll.Content.ToString() == "all")
                                        if (cb.SelectedIndex == 3)
                                        {
                                            // Entries already at index 3 are left as they are.
                                            continue;
                                        }
                                        else
                                        {
                                            cb.SelectedIndex = 1;
                                        }
                                    else cb.SelectedIndex = 0;
                                    break;

                                case InstallStateEnum.Repair:
                                    if (Product.Obj.BtnSelectAll.Content.ToString() == "all")
                                        if (cb.SelectedIndex == 3)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            cb.SelectedIndex = 5;
                                        }
                                    else cb.SelectedIndex = 0;
                                    break;

                                case InstallStateEnum.Modify:
                                    // Modify mode ignores the caption and resets each entry to its
                                    // default action; the enum value is used as the combo box
                                    // index.
                                    cb.SelectedIndex = (int)prodSetInstance.UiActionDefaultState;
                                    break;

                                case InstallStateEnum.UnInstall:
                                    cb.SelectedIndex = 0;
                                    break;

                                default:
                                    cb.SelectedIndex = 0;
                                    break;
                            }
                        }
                    }
                }

                SelectProductsSetCommand newCommand = new SelectProductsSetCommand(_listContainer);

                // The previously selected product set is executed again so that its details are
                // shown with the new selections.
                foreach (ToggleButton tog in _listContainer.Children)
                {
                    if (tog.Uid.Contains(Product.SelectedProductSetUid))
                    {
                        newCommand.Execute(tog);
                        break;
                    }
                }

                Logger.Instance.LogTraceMessage("---------------------- Item selection: End User click '" + Product.Obj.BtnSelectAll.Content.ToString() + "' ----------------------");

                // Re-enabled only on the normal path. An exception above leaves the button
                // disabled.
                Product.Obj.BtnSelectAll.IsEnabled = true;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="listcontainer">listcontainer</param>
        public SelectAllProductSetsCommand(StackPanel listcontainer)
        {
            _listContainer = listcontainer;
        }
    }
}

using System.Linq;
using System.Windows.Controls;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Content.Release;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using torneTec.SetupGen.MasterSetup.Properties;
using torneTec.SetupGen.MasterSetup.ViewModels;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Command to empty the search box and reset search counters.
    /// </summary>
    /// <seealso cref="torneTec.SetupGen.MasterSetup.Commands.Base.BaseCommand" />
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class SearchBoxEmptyCommand : BaseCommand, System.Windows.Input.ICommand
    {
        #region Implementation of ICommand

        public void Execute(object parameter)
        {
            // Resets the combo box to show the prompt text with no selection, which is the state
            // that SearchBoxStepCommand treats as "no search".
            ComboBox searchBox = MainWindow.SearchBox.GetChild<ComboBox>();
            searchBox.SelectedIndex = -1;
            searchBox.Text = string.Format(Resources.SearchBox_SearchProductPhrase, DialogConnector.Obj.ItemNameSingular);
            
            // In repair mode, only product sets that have an instance whose default action is
            // Install can be selected.
            var listPss = DialogConnector.Obj.ProductSets.ToList();
            if (DialogConnector.Obj.RunMode == InstallStateEnum.Repair)
            {
                listPss =
                    DialogConnector.Obj.ProductSets.Where(
                        ee =>
                            ee.DsProductSetInstances.Any(ff => ff.UiActionDefaultState == Core.Enums.InstallationActionStateEnum.Install))
                        .ToList();
            }

            // A value of -1 for both counters marks "no active search result".
            Product.SearchProductSetDetails = null;
            MainWindow.SearchBoxResultMarked = -1;
            MainWindow.SearchBoxResultTotal = -1;

            ((ProductsViewModel)Product.Obj.DataContext).__SelectProductSetCommand.Execute(listPss.First().UiName);

            ((SearchBoxStepCommand)((MainWindowViewModel)MainWindow.Obj.DataContext).__SearchBoxStepCommand).SearchResultCollection = null;
        }
        #endregion
    }
}

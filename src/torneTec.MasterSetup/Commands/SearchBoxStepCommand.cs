using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Content.Release;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using torneTec.SetupGen.MasterSetup.Properties;
using torneTec.SetupGen.MasterSetup.ViewModels;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Command to item stepping from the search result.
    /// </summary>
    /// <seealso cref="torneTec.SetupGen.MasterSetup.Commands.Base.BaseCommand" />
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class SearchBoxStepCommand : BaseCommand, System.Windows.Input.ICommand
    {

        #region fields

        /// <summary>
        /// Holds the current result set between steps. Setting it to null forces a fresh search on
        /// the next execution.
        /// </summary>
        public DsProductSetCollection SearchResultCollection;
        /// <summary>
        /// The actual search box value
        /// </summary>
        public static string actual;

        #endregion

        #region Implementation of ICommand

        public void Execute(object parameter)
        {
            ComboBox searchBox = MainWindow.SearchBox.GetChild<ComboBox>();
            
            // An empty box, or one still showing the prompt phrase, starts no search.
            if (string.IsNullOrEmpty(searchBox.Text) ||
                (searchBox.Text == string.Format(Resources.SearchBox_SearchProductPhrase, DialogConnector.Obj.ItemNameSingular)))
            {
                return;
            }

            // A new search runs on the first use, on an explicit "First", or when the text changed
            // since the last search. Stepping then restarts at the first hit.
            if (SearchResultCollection == null || parameter.ToString() == "First" || searchBox.Text != actual)
            {
                SearchResultCollection = DialogConnector.Obj.GetProductSetDetailsSearchResult(searchBox.Text);
                parameter = "First";
                actual = searchBox.Text;
            }
            
            // The parameter must be "Prev", "Next" or "First". Any other value throws, but only
            // when there are results.
            if (SearchResultCollection.Count > 0)
            {
                // Each successful term is added to the drop-down history once.
                if (!searchBox.Items.Contains(searchBox.Text))
                {
                    searchBox.Items.Add(searchBox.Text);
                }

                DsProductSet detail;

                switch (parameter.ToString())
                {
                    case "Prev":
                        detail = SearchResultCollection.GetPrevious();
                        break;

                    case "Next":
                        detail = SearchResultCollection.GetNext();
                        break;

                    case "First":
                        detail = SearchResultCollection.GetFirst();
                        break;

                    default:
                        throw new Exception("Step command direction not defined. Set 'Prev' or 'Next' as CommandParameter!");
                }

                // The marked position is the collection index plus the hit index inside the
                // current set. The total sums the hits of all sets. For example, with index 1,
                // inner index 2 and hit counts 3+4, the display shows 3 of 7.
                MainWindow.SearchBoxResultMarked = SearchResultCollection.Index + detail.UiSearchIndex;
                MainWindow.SearchBoxResultTotal = SearchResultCollection.Sum(e => e.UiSearchCount);
                Product.SearchProductSetDetails = SearchResultCollection;

                ((ProductsViewModel)Product.Obj.DataContext).__SelectProductSetCommand.Execute(detail.UiName);
            }
            else
            {
                // The text is saved here because selecting a product set below can overwrite the
                // search box; it is put back afterwards.
                string searchText = searchBox.Text;
                DsModernDialog.ShowMessage(string.Format(Properties.Resources.SearchBoxStepCommand_Execute_No_search_results_found_at_term___0___, searchBox.Text), Properties.Resources.SearchBoxStepCommand_Execute_Search_result, MessageBoxButton.OK);
                MainWindow.SearchBoxResultMarked = -1;
                MainWindow.SearchBoxResultTotal = -1;
                Product.SearchProductSetDetails = null;
                
                var _listPss = DialogConnector.Obj.ProductSets.First();
                // In repair mode, unless running config-only, the fallback selection is the first
                // set that has an Install default instance.
                if (DialogConnector.Obj.RunMode == InstallStateEnum.Repair && !MsCmdLineStates.Configonly)
                {
                    _listPss = DialogConnector.Obj.ProductSets.First(e => e.DsProductSetInstances.Any(i => i.UiActionDefaultState == Core.Enums.InstallationActionStateEnum.Install));
                }

                ((ProductsViewModel)Product.Obj.DataContext).__SelectProductSetCommand.Execute(_listPss.UiName);
                searchBox.Text = searchText;
            }
        }
        #endregion
    }
}

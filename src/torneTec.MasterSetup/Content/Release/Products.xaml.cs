using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.ViewModels;

namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    /// <summary>
    /// The products page: one toggle button per product set instance, with the instance's action
    /// in its combo box (the items are the actions in their enum order), and the details of the
    /// selected one.
    /// </summary>
    public partial class Product : ContentBase, IContent
    {
        public Product()
        {
            InitializeComponent();
            Obj = this;
            var list = ProductSetList;
            DataContext = new ProductsViewModel(ref list);
        }

        public static Product Obj { get; private set; }

        /// <summary>The results of the search box, null without a search.</summary>
        public static DsProductSetCollection SearchProductSetDetails { get; set; }

        /// <summary>The Uid of the selected set's button.</summary>
        public static string SelectedProductSetUid { get; set; } = string.Empty;

        /// <summary>The page starts with every set selected (the welcome page decides).</summary>
        public static bool ProductSetsSelectAllByDefault { get; set; }

        public new void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            var vm = (ProductsViewModel)DataContext;
            vm.SetProductsTitle();
            SetProductSetList();
            if (ProductSetsSelectAllByDefault)
            {
                ProductSetsSelectAllByDefault = false;
                vm.__SelectAllProductSetCommand.Execute(null);
            }

            var first = DialogConnector.Obj.ProductSets.FirstOrDefault();
            if (first != null)
            {
                vm.__SelectProductSetCommand.Execute(first.UiName);
            }
        }

        /// <summary>
        /// Builds the list anew from the dialog connector's product sets.
        /// </summary>
        public static void SetProductSetList()
        {
            if (Obj == null)
            {
                return;
            }

            var vm = (ProductsViewModel)Obj.DataContext;
            Obj.ProductSetList.Children.Clear();
            foreach (var set in DialogConnector.Obj.ProductSets)
            {
                foreach (var instance in set.DsProductSetInstances)
                {
                    var actions = new ComboBox { ItemsSource = Enum.GetNames(typeof(InstallationActionStateEnum)), SelectedIndex = (int)instance.UiActionState, IsEnabled = string.IsNullOrEmpty(set.UiProdSetLockMessage) };
                    var name = string.IsNullOrEmpty(instance.UiName) ? set.UiName : instance.UiName;
                    var button = new ToggleButton
                    {
                        Uid = instance.UiIdent,
                        Tag = set.UiName,
                        Content = new DockPanel { Children = { actions, new TextBlock { Text = name, Margin = new Thickness(8, 0, 0, 0) } } },
                        Command = vm.__SelectProductSetCommand,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    };
                    button.CommandParameter = button;
                    DockPanel.SetDock(actions, Dock.Right);
                    actions.SelectionChanged += (s, e) => vm.__SelectProductSetDependencyCommand.Execute(button);
                    button.MouseEnter += (s, e) => vm.__ShowProductsSetInstanceCommand.Execute(button);
                    Obj.ProductSetList.Children.Add(button);
                }
            }
        }

        /// <summary>
        /// Keeps the list at most half of the window when the window is resized.
        /// </summary>
        public static void OnProductSetGridSplitterResizeDragCompleted(object sender, SizeChangedEventArgs e)
        {
            if (Obj != null)
            {
                Obj.ProductSetList.MaxWidth = Math.Max(0, e.NewSize.Width / 2);
            }
        }
    }
}

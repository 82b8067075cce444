#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;

using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;

using torneTec.Common.TreeView;
using torneTec.Common.ExtendedTreeView;

using torneTec.Common.Foundation.GUIDataStructures.Misc;

using torneTec.Common.PropertyTreeView.PropertyMixedTreeView;

using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised;

using torneTec.Common.Foundation.GUIDataStructures.ControlSelector;
#endregion

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
  /// <summary>
  /// Internal static class <see cref="PropertyMixedTreeViewComponentInitialization{T}" /> is used
  /// to initialize the <see cref="PropertyMixedTreeView{T}" /> control on load.
  /// </summary>
  internal static class PropertyMixedTreeViewComponentInitialization<T>
  {
    /// <summary>
    /// Initializes the extended tree view for the <paramref name="viewModel" />
    /// with the specified <paramref name="arguments" />.
    /// </summary>
    /// <param name="viewModel">The device to be handled as view model.</param>
    /// <param name="arguments">The arguments where custom functionality can be passed in.</param>
    /// <param name="visualizationModifierSettingsAdapter">The visualization modifier settings adapter.</param>
    /// <param name="clientSize">Size of the client <paramref name="clientSize" />.</param>
    /// <returns>A new <see cref="ExtendedTreeView{T}" /> instance where the <see cref="PropertyMixedTreeView{T}" />
    /// control is based upon (to display the nodes of tree in the property based setup)."</returns>
    internal static ExtendedTreeView<IPropertyMixedTreeViewNode<T>> InitExtendedTreeView(IPropertyMixedTreeViewViewModel<T> viewModel, PropertyMixedTreeViewArguments<T> arguments, VisualizationModifierSettingsAdapter<T> visualizationModifierSettingsAdapter, Size clientSize)
    {
      //Set custom "extended" styling features of the control.
      ExtendedTreeView<IPropertyMixedTreeViewNode<T>> result = new ExtendedTreeView<IPropertyMixedTreeViewNode<T>>
                                                            {
                                                              AccessibleName = "Grid", 
                                                              ControlSpace = 0, 
                                                              ColumnAutoWidth = true, 
                                                              ColumnMinWidth = 50, 
                                                              TreeView = { ImmediateEditor = true }
                                                            };
      // One pixel of left padding keeps the tree content off the control's edge.
      result.TreeView.Padding = new Padding(1, 0, 0, 0);

      result.VisualizationModifierSettings = visualizationModifierSettingsAdapter;
      // Each forest access gets a fresh read transaction that ends when the adapter is disposed,
      // so the tree only reads the view model inside a transaction.
      result.TreeView.SetForestTransactionFunctor(treeView => new ReadTransactionAdapter(viewModel.TransactionHandler));
      // Passed through unchanged; null leaves the tree view to its own default expand behaviour.
      result.TreeView.InitiallyExpanded = arguments.ExpandQuickFunctor;
      // The texts are supplied as functions so they are localized when shown, with separate
      // messages for an empty selection and for everything filtered out.
      result.TreeView.ShowExplanationForNoElements(() => Localization.Localize("No element selected", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay", null, "Text") as string, () => Localization.Localize("All elements filtered", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay", null, "Text") as string);
      result.TreeView.Settings.PopupMenu.ShowColumnChooserEntry = false;
      result.TreeView.Settings.PopupMenu.ShowFixColumnEntry = false;
      // Multi-select is turned off so only one row at a time can be selected for editing.
      result.TreeView.Settings.Selection.AllowMultiSelect = false;
      result.TreeView.SetShowButtonMode("ShowAlways");
      // The view model's comparer decides node identity, which keeps selection and expand state
      // tied to the same node across refreshes.
      result.TreeView.ElementEqualityComparer = viewModel.NodeEqualityComparer;

      result.Dock = DockStyle.Top;
      result.Left = 0;
      result.Width = clientSize.Width;
      result.Top = 0;

      // Enhance the current Control selector.
      var enhancedControlSelector = new EnhancedControlSelector(ControlSelectorHelper.GetDefaultControlSelectorFunctor());
      // The same selector instance is returned for every property and modifier name.
      result.VisualizationModifierRepresentation = (prop, visModName) => enhancedControlSelector;

      return result;
    }

    /// <summary>
    /// Initializes a general info box.
    /// </summary>
    /// <param name="infoBox">The info box <paramref name="infoBox"/>.</param>
    /// <param name="arguments">The arguments.</param>
    internal static void InitGeneralInfoBox(Control infoBox, PropertyMixedTreeViewArguments<T> arguments)
    {
      infoBox.AccessibleName = "InfoBox";
      // The functor is read at event time, so replacing it on the arguments object later still
      // takes effect.
      infoBox.HelpRequested += (c, e) => arguments.GeneralInfoBoxHelpFunctor?.Invoke();
      var functorExtendedDictionary = new ExtendedDictionary<String, Object>
                                      {
                                        ["EventHandler"] = new LinkClickedEventHandler(LinkClickedEventHandler)
                                      };
      // The link handler is registered through a named method call on the control's additional
      // data, so it only takes effect if the info box supports that method.
      AdditionalControlData.CallMethod(infoBox, "RegisterLinkClickedEventHandler", functorExtendedDictionary);

      void LinkClickedEventHandler(object sender, LinkClickedEventArgs eA) => arguments.GeneralInfoBoxLinkClickedFunctor?.Invoke(eA.LinkText);
    }

    /// <summary>
    /// Initializes the type information box.
    /// </summary>
    /// <param name="clientSize">Size of the client <paramref name="clientSize"/>.</param>
    /// <returns>A configured type information <see cref="TextBox" /> instance.</returns>
    internal static TextBox InitTypeInfoBox(Size clientSize)
    {
      //Set configuration switches
      var result = new TextBox
                   {
                     AccessibleName = "TypeTextBox", 
                     Multiline = false, 
                     Enabled = true, 
                     ReadOnly = true, 
                     Dock = DockStyle.Bottom, 
                     Left = 0, 
                     Width = clientSize.Width 
                   };
      // Placed at the bottom of the client area using the text box's own default single-line
      // height.
      result.Top = clientSize.Height - result.Height;

      return result;
    }

    /// <summary>
    /// A <see cref="IDisposable"/> class adapter.
    /// </summary>
    private sealed class ReadTransactionAdapter : IDisposable
    {
      private readonly Foundation.BasicDataStructureInterfaces.ITransaction transactionHandler;
      private readonly Foundation.BasicDataStructureInterfaces.ITransactionInstance transaction;

      internal ReadTransactionAdapter(Foundation.BasicDataStructureInterfaces.ITransaction transactionHandler)
      {
        this.transactionHandler = transactionHandler;
        // The read transaction begins in the constructor; Dispose must be called exactly once to
        // end it, otherwise it stays open.
        this.transaction = this.transactionHandler.BeginReadTransaction();
      }

      public void Dispose()
      {
        this.transactionHandler.EndReadTransaction(this.transaction);
      }
    }
  }
}

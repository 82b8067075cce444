#region Using directives

using System;

using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;

#endregion

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
  /// <summary>
  /// Public sealed class <see cref="PropertyMixedTreeViewArguments{T}" /> implements
  /// a args object which gets passed down to the <see cref="PropertyMixedTreeView{T}"/>
  /// (through the view proxy <see cref="IPropertyMixedTreeViewProxy{T}"/>).
  /// </summary>
  /// <remarks>
  /// This class extends the <see cref="PropertyMixedTreeView{T}" />with basic get/set properties, allowing
  /// custom representation, such as showing or hiding the general info box.
  /// </remarks>
  public sealed class PropertyMixedTreeViewArguments<T>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyMixedTreeViewArguments{T}" /> class.
    /// </summary>
    public PropertyMixedTreeViewArguments()
    {
      // The general info box is shown by default; all other flags default to false and the
      // callbacks to null.
      this.ShowGeneralInfoBox = true;
      // With a null expand functor, no callback decides the initial expand state of root nodes.
      this.ExpandQuickFunctor = null;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the auto expand <see cref="PropertyMixedTreeViewArguments{T}.AutoExpand" />.
    /// </summary>
    /// <value>
    /// The auto expand process <c>true</c> if function should be executed on load; <c>false</c> otherwise."/>
    /// </value>
    public Boolean AutoExpand { get; set; }

    /// <summary>
    /// Gets or sets a ShowOnlySignificantPropertiesFilterSwitch
    /// <see cref="PropertyMixedTreeViewArguments{T}.ShowOnlySignificantPropertiesFilterSwitch" />.
    /// </summary>
    /// <value>
    /// A Boolean item (value) showing the current state of the "significant properties switch".
    /// <c>true</c> if significant properties should be filtered; <c>false</c> otherwise.
    /// </value>
    public Boolean ShowOnlySignificantPropertiesFilterSwitch { get; set; }

    /// <summary>
    /// Gets or sets the view selection. <see cref="PropertyMixedTreeViewArguments{T}.ShowViewSelection" />.
    /// </summary>
    /// <value>
    /// The view selection <c>true</c> if element should show the view; otherwise <c>false</c>.
    /// </value>
    public Boolean ShowViewSelection { get; set; }

    /// <submethod>
    /// ExpandQuickFunctor
    /// </submethod>
    /// <summary>
    /// Gets or sets the expand quickly controlling <see cref="PropertyMixedTreeViewArguments{T}.ExpandQuickFunctor" />.
    /// </summary>
    /// <value>
    /// The expand quickly function that needs a Pair of the elements (<see cref="IPropertyMixedTreeViewNode{T}" />)
    /// to expand and a bool is to be expanded.
    /// </value>
    /// <remarks>
    /// Callback that is used to control the launch behavior of the control. This callback is executed
    /// on root nodes and can be used to control the expand state on load.
    /// </remarks>
    public Functor<Pair<int, IPropertyMixedTreeViewNode<T>>, Boolean> ExpandQuickFunctor { get; set; }

    /// <summary>
    /// Gets or sets the general info box help functor controlling.
    /// <see cref="PropertyMixedTreeViewArguments{T}.GeneralInfoBoxHelpFunctor" />.
    /// </summary>
    /// <value>
    /// The general info box help functor.
    /// </value>
    public VoidFunctor GeneralInfoBoxHelpFunctor { get; set; }

    /// <submethod>
    /// GeneralInfoBoxLinkClickedFunctor
    /// </submethod>
    /// <summary>
    /// Gets or sets the general info box link clicked functor <see cref="PropertyMixedTreeViewArguments{T}.GeneralInfoBoxLinkClickedFunctor" />.
    /// </summary>
    /// <value>
    /// The general info box link clicked functor. A string parameter is required for the displayed link text.
    /// </value>
    public VoidFunctor<String> GeneralInfoBoxLinkClickedFunctor { get; set; }


    /// <submethod>
    /// HelpFunctor
    /// </submethod>
    /// <summary>
    /// Gets or sets the HelpFunctor <see cref="PropertyMixedTreeViewArguments{T}.HelpFunctor" />.
    /// </summary>
    /// <value>
    /// The help functor that shows help only if a string parameter is available.
    /// </value>
    public VoidFunctor<String> HelpFunctor { get; set; }

    /// <submethod>
    /// ShowGeneralInfoBox
    /// </submethod>
    /// <summary>
    /// Gets or sets the general info box visibility <see cref="PropertyMixedTreeViewArguments{T}.ShowGeneralInfoBox" />.
    /// </summary>
    /// <value>
    /// The show general info box <c>true</c> if the control should show general info box detail; otherwise <c>false</c>.
    /// </value>
    public Boolean ShowGeneralInfoBox { get; set; }

    /// <summary>
    /// Gets or sets the type info box help functor <see cref="PropertyMixedTreeViewArguments{T}.TypeInfoBoxHelpFunctor" />.
    /// </summary>
    /// <value>
    /// The type info box help functor.
    /// </value>
    public VoidFunctor TypeInfoBoxHelpFunctor { get; set; }
    #endregion
  }
}

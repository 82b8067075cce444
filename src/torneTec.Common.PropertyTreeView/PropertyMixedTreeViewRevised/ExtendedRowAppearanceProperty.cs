#region Using directives

using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;

using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;

using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;

using System.Windows.Forms;

#endregion

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
  /// <summary>
  /// Internal final class <see cref="ExtendedRowAppearanceProperty{T}" /> implements
  /// the extended row appereance property of the <see cref="PropertyMixedTreeView{T}" />
  /// control. This Property is necessary to get the Styling of the <see cref="GridBase{T}" />
  /// base class like custom entries.
  /// </summary> 
  /// <remarks>
  /// In addition to implementing a style for the control row categories like e.g 'Appereance'
  /// and highlighting the selected row in an appropriated way (selection in terms of Enabled / Disabled
  /// as well as if the current row is hovered)
  /// the control implements a Background color for the Category rows.
  /// </remarks>
  internal sealed class ExtendedRowAppearanceProperty<T> : Foundation.BasicDataStructures.Property.PropertyBase<IEnumerable<IPropertyMixedTreeViewNode<T>>, VoidFunctor<IAppearance, IPropertyMixedTreeViewNode<T>, IColumn<IPropertyMixedTreeViewNode<T>>, bool>>
  {
    #region Fields

    /// <summary>
    /// The property table control.
    /// </summary>
    private readonly PropertyMixedTreeView<T> propertyMixedTreeView;

    /// <summary>
    /// The getter function implementation.
    /// </summary>
    private readonly GetterFunctionImpl getterFunctionImpl;

    /// <summary>
    /// The additional information.
    /// </summary>
    private readonly Dictionary<string, object> additionalInformation;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtendedRowAppearanceProperty{T}" /> class
    /// which sets the Background of the Category row and the font for Category rows.
    /// </summary>
    /// <param name="propertyMixedTreeView">
    /// The property table control
    /// </param>
    internal ExtendedRowAppearanceProperty(PropertyMixedTreeView<T> propertyMixedTreeView)
    {
      this.propertyMixedTreeView = propertyMixedTreeView;
      this.getterFunctionImpl = new GetterFunctionImpl(this);
      this.additionalInformation = new Dictionary<string, object>();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the getter function.
    /// </summary>
    /// <value>
    /// The getter function.
    /// Get the colors for the row depending on the current position and active state.
    /// </value>
    public override IFunction<IEnumerable<IPropertyMixedTreeViewNode<T>>, VoidFunctor<IAppearance, IPropertyMixedTreeViewNode<T>, IColumn<IPropertyMixedTreeViewNode<T>>, bool>> GetterFunction
    {
      get
      {
        return this.getterFunctionImpl;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Used to get additional information of the row.
    /// </summary>
    /// <param name="name">
    /// Specifiy the name of the desired information <paramref name="name" />
    /// </param>
    /// <returns>
    /// The information of the element specified as <paramref name="name" /> (or null if not supported.)
    /// </returns>
    public override Object AdditionalInformation(String name)
    {
      Object result;
      return this.additionalInformation.TryGetValue(name, out result) ? result : null;
    }

    /// <submethod>
    /// AdditionalInformation
    /// </submethod>
    /// <summary>
    /// Set additional information.
    /// </summary>
    /// <param name="name">
    /// Name of the attribute
    /// </param>
    /// <param name="v">
    /// Attribute value
    /// </param>
    /// <returns>
    /// Always <c>true</c>.
    /// </returns>
    /// <remarks>
    /// Additional information allows to exchange raw additional knowledge. The meaning of the data
    /// arguments depends on the interface which is exchanged. Note that property instances can
    /// contain additional information which is only available for the specific implementation.
    /// </remarks>
    public override Boolean SetAdditionalInformation(String name, Object v)
    {
      this.additionalInformation[name] = v;
      return true;
    }

    #endregion

    #region Type GetterFunctionImpl

    /// <summary>
    /// Internal sealed class <see cref="GetterFunctionImpl" /> implements
    /// the FunctionBase for the getter Function LocalProperty of the <see cref="ExtendedRowAppearanceProperty{T}" />.
    /// </summary>
    internal sealed class GetterFunctionImpl : Foundation.BasicDataStructures.Function.FunctionBase<IEnumerable<IPropertyMixedTreeViewNode<T>>, VoidFunctor<IAppearance, IPropertyMixedTreeViewNode<T>, IColumn<IPropertyMixedTreeViewNode<T>>, bool>>
    {
      #region Fields

      /// <summary>
      /// The extended row appearance property <see cref="GetterFunctionImpl.extendedRowAppearanceProperty"/>
      /// </summary>
      private readonly ExtendedRowAppearanceProperty<T> extendedRowAppearanceProperty;
      private readonly ToolStripTextBox findAsYouTypeFilter;
      private Font defaultCategoryFont;
      #endregion

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="GetterFunctionImpl" /> class.
      /// Needed to access customized row appearance properties.
      /// </summary>
      /// <param name="extendedRowAppearanceProperty">
      /// The extended row appearance property <paramref name="extendedRowAppearanceProperty" />
      /// </param>
      internal GetterFunctionImpl(ExtendedRowAppearanceProperty<T> extendedRowAppearanceProperty)
      {
        this.extendedRowAppearanceProperty = extendedRowAppearanceProperty;
        // The filter box is looked up once, by name and only among the top-level tool strip items;
        // if it is missing or not a ToolStripTextBox the field stays null and name highlighting is
        // never applied.
        this.findAsYouTypeFilter = this.extendedRowAppearanceProperty.propertyMixedTreeView.ToolStripManager.Items.Find("FindAsYouTypeFilter", false).FirstOrDefault() as ToolStripTextBox;
      }
      #endregion

      #region Methods

      /// <submethod>
      /// Apply
      /// </submethod>
      /// <summary>
      /// Sets the Colors for the Rows.
      /// </summary>
      /// <param name="genericObjects">
      /// The Enumerable <see cref="IEnumerable{IPropertyMixedTreeViewNode}" /> <paramref name="genericObjects"/>
      /// Used as an input and to be transformed.
      /// </param>
      /// <returns>
      /// Returns the Delegated void Method that sets the Colors for the row.
      /// <see cref="Appearance(IAppearance, IPropertyMixedTreeViewNode{T}, IColumn{IPropertyMixedTreeViewNode{T}}, bool)" />.
      /// Returns null if the first element of <paramref name="genericObjects" /> is null.
      /// </returns>
      public override VoidFunctor<IAppearance, IPropertyMixedTreeViewNode<T>, IColumn<IPropertyMixedTreeViewNode<T>>, bool> Apply(IEnumerable<IPropertyMixedTreeViewNode<T>> genericObjects)
      {
        // Only the first node decides; a non-null delegate is returned whenever it exists, so the
        // same Appearance callback serves every row regardless of how many nodes are passed.
        if (genericObjects.AccessIndex(0) == null)
        {
          return null;
        }

        return Appearance;
      }

      #endregion

      /// <submethod>
      /// BackgroundColor of the Category Element (Rows)
      /// </submethod>
      /// <summary>
      /// Sets the original default background color with given index to place all elements in one view.
      /// </summary>
      /// <value>
      /// The background color of categorized elements.
      /// </value>
      private static readonly Color defaultCategoryBackColor = SystemColors.Control;

      /// <submethod>
      /// Apperance
      /// </submethod>
      /// <summary>
      /// Sets the Row Custom Controls/Styling property
      /// </summary>
      /// <param name="appearance">
      /// <see cref="IAppearance" /> <paramref name="appearance" />
      /// </param>
      /// <param name="genericObject">
      /// <see cref="IPropertyMixedTreeViewNode{T}" /> <paramref name="genericObject" />
      /// </param>
      /// <param name="column">
      /// <see cref="IColumn{IPropertyMixedTreeViewNode}" /> <paramref name="column" />
      /// </param>
      /// <param name="isSelected">
      /// <see cref="Boolean" /> <paramref name="isSelected" />
      /// </param>
      private void Appearance(IAppearance appearance, IPropertyMixedTreeViewNode<T> genericObject, IColumn<IPropertyMixedTreeViewNode<T>> column, Boolean isSelected)
      {
        // A row counts as not focused when the grid painted it with the inactive selection colour,
        // or with the highlight colour although this row is not the selected one; focus-dependent
        // colouring below is then left alone.
        Boolean notFocused = appearance.BackColor.Equals(SystemColors.InactiveCaption) || (isSelected == false && appearance.BackColor.Equals(SystemColors.Highlight));
        String nodeType = genericObject.NodeType;

        var filteredByName = false;

        // Highlighting is only computed for the "Name" column and only while the find-as-you-type
        // filter is active with non-empty text; the caption comparison is exact and
        // case-sensitive.
        if (column.Caption == "Name" && this.findAsYouTypeFilter != null && this.extendedRowAppearanceProperty.propertyMixedTreeView.ToolStripManager != null && this.extendedRowAppearanceProperty.propertyMixedTreeView.ToolStripManager.IsFindAsYouTypeFilterActive && !String.IsNullOrEmpty(this.findAsYouTypeFilter.Text))
        {
          var value = column.Value(genericObject) as string;
          if(column.ValueType(genericObject) != null)
          {
            // When the column has a value type, its display text is used for matching, so the
            // search compares what the user sees rather than the raw value.
            value = column.ValueType(genericObject).ValueToString(value);
          }

          // Matching is a case-insensitive substring test, e.g. filter "pos" matches "Position"
          // and "XPos"; a null value never matches.
          if (value != null && value.IndexOf(this.findAsYouTypeFilter.Text, StringComparison.InvariantCultureIgnoreCase) >= 0)
          {
            filteredByName = true;
          }
        }

        // Object and category rows take the category styling and return early, so the read-only
        // greying below never applies to them.
        if (nodeType != null && (nodeType.Contains("ObjectNode") || nodeType == "CategoryNode"))
        {
          var categoryFont = this.defaultCategoryFont;
          if (categoryFont == null)
          {
            // The regular-style font is built once from the first row's font and cached; later
            // font changes on the appearance are not picked up, and the cached font is never
            // disposed here.
            categoryFont = new Font(appearance.Font, FontStyle.Regular);
            this.defaultCategoryFont = categoryFont;
          }

          appearance.Font = categoryFont;
          if (!isSelected && !notFocused)
          {
            // Category rows keep the colour they were given; other object rows get the control
            // background so they stand out from property rows.
            appearance.BackColor = (nodeType == "CategoryNode") ? appearance.BackColor : defaultCategoryBackColor;
            if(filteredByName)
            {
              appearance.ForeColor = SystemColors.Highlight;
            }
          }

          return;
        }

        var columns = this.extendedRowAppearanceProperty.propertyMixedTreeView.Columns.Value;
        Boolean notEditabel = true;
        if (columns != null)
        {
          // Without a columns object every row is treated as read-only and greyed.
          notEditabel = (columns.IsEditable(new[] { genericObject }) == false);
        }

        if (notEditabel)
        {
          if (isSelected && notFocused == false)
          {
            // Selected read-only rows invert to light text on grey so the selection is still
            // visible while signalling they cannot be edited.
            appearance.ForeColor = SystemColors.Window;
            appearance.BackColor = SystemColors.GrayText;
          }
          else
          {
            appearance.ForeColor = SystemColors.GrayText;
          }
        }
        // Applied last so a filter match overrides the grey read-only fore colour, but only on
        // unselected, focused rows.
        if(filteredByName && !isSelected && !notFocused)
        {
          appearance.ForeColor = SystemColors.Highlight;
        }
      }
    }

    #endregion
  }
}

#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;

#endregion

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
  /// <summary>
  /// Internal sealed class <see cref="MaximumDisplayedObjectsOverlay"/> implements
  /// a visualization when the maximum amount of displayed properties is reached
  /// or if too many elements are selected in the <see cref="PropertyMixedTreeView{T}"/>.
  /// </summary>
  internal sealed class MaximumDisplayedObjectsOverlay
  {
    #region Constants and Enumerations

    private const string TooManySelected = "Too many elements selected";
    private const string TooManyToDisplay = "Too many elements to display";
    private const String StaticEnvironment = "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay";

    /// <summary>
    /// Internal enumeration <see cref="TreeViewOverlayMode" /> type.
    /// </summary>
    private enum TreeViewOverlayMode
    {
      /// <summary>
      /// Normal mode of the tree view.
      /// </summary>
      Tree = 0,

      /// <summary>
      /// Maximum amount of elements reached.
      /// </summary>
      MaximumObjects = 1,
    }

    #endregion

    #region Fields

    /// <summary>
    /// A custom <see cref="Button" /> control. Only set to <see cref="Button"/>
    /// to adjust <see cref="ContentAlignment"/>.
    /// </summary>
    private readonly Button maxDisplayedObjectsControl;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MaximumDisplayedObjectsOverlay" /> class
    /// which prepares the behavior (overlay) for the <see cref="PropertyMixedTreeView{T}" />.
    /// </summary>
    internal MaximumDisplayedObjectsOverlay()
    {
      // A flat button is used because it supports TextAlign, letting the notice sit at the top
      // left with 20 pixels of padding.
      this.maxDisplayedObjectsControl = new Button
                                          {
                                            AccessibleName = "MaxDisplayedObjects", 
                                            Padding = new Padding(20), 
                                            FlatStyle = FlatStyle.Flat, 
                                            TextAlign = ContentAlignment.TopLeft
                                          };
      // Setting the border to the button's own back colour hides the flat border so the notice
      // looks like a plain panel.
      this.maxDisplayedObjectsControl.FlatAppearance.BorderColor = this.maxDisplayedObjectsControl.BackColor;

      // The control starts hidden and is anchored on all sides, so once its parent sets a size it
      // stretches with the tree view.
      this.maxDisplayedObjectsControl.Location = new Point(3, 23);
      this.maxDisplayedObjectsControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      this.maxDisplayedObjectsControl.Visible = false;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the control element of the maximum displayed control panel.
    /// </summary>
    /// <value>
    /// The control wich is added to the <see cref="PropertyMixedTreeView{T}" />.
    /// </value>
    internal Control Control
    {
      get
      {
        return this.maxDisplayedObjectsControl;
      }
    }
    #endregion

    #region Methods

    /// <submethod>
    /// ShowTreeWithoutOverlay
    /// </submethod>
    /// <summary>
    /// Switches the tree view to its non overlay state.
    /// </summary>
    internal void ShowTreeWithoutOverlay()
    {
      this.SwitchTreeViewOverlay(TreeViewOverlayMode.Tree);
    }

    /// <submethod>
    /// ShowMaximumSelectedOverlay
    /// </submethod>
    /// <summary>
    /// Switches the tree view to its overlay state and displays the "Amount of elements" texti.
    /// </summary>
    internal void ShowMaximumSelectedOverlay()
    {
      // If the localized result is not a string the text becomes null and the overlay shows with
      // an empty caption.
      String text = Localization.Localize(MaximumDisplayedObjectsOverlay.TooManySelected, MaximumDisplayedObjectsOverlay.StaticEnvironment, null, "Text") as string;

      // Tag records which notice is showing: true for too many selected, false for too many to
      // display; the tag is not cleared when the overlay is hidden.
      this.Control.Tag = true;
      this.SwitchTreeViewOverlay(TreeViewOverlayMode.MaximumObjects, text);
    }

    /// <submethod>
    /// ShowMaximumToDisplayOverlay
    /// </submethod>
    /// <summary>
    /// Switches the tree view to its overlay state and displays the "Maxmimum objects to display" text.
    /// </summary>
    internal void ShowMaximumToDisplayOverlay()
    {
      String text = Localization.Localize(MaximumDisplayedObjectsOverlay.TooManyToDisplay, MaximumDisplayedObjectsOverlay.StaticEnvironment, null, "Text") as string;

      this.Control.Tag = false;
      this.SwitchTreeViewOverlay(TreeViewOverlayMode.MaximumObjects, text);
    }

    #endregion

    #region Funtionality

    /// <submethod>
    /// SwitchTreeViewOverlay
    /// </submethod>
    /// <summary>
    /// Switches the tree view overlay state between normal and maximum displayed objects state.
    /// </summary>
    /// <param name="mode">
    /// The desired mode <paramref name="mode" />
    /// </param>
    /// <param name="text">
    /// Text(string) that gets overlyed as text <paramref name="text" />
    /// </param>
    private void SwitchTreeViewOverlay(TreeViewOverlayMode mode, String text = null)
    {
      // The text is only applied when showing the overlay; hiding it keeps the last text in place.
      switch (mode)
      {
        case TreeViewOverlayMode.Tree:
          this.maxDisplayedObjectsControl.Visible = false;
          break;

        case TreeViewOverlayMode.MaximumObjects:
          this.maxDisplayedObjectsControl.Visible = true;
          this.maxDisplayedObjectsControl.Text = text;
          break;
      }
    }

    #endregion
  }
}

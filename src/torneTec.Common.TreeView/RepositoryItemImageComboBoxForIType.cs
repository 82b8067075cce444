using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.Images;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.Utils;

namespace torneTec.Common.TreeView
{
    /// <summary>
    /// Represents an ImageComboBox Repository Item that fits to an IType.
    /// </summary>
    /// <!--Design Note: This is a class as otherwise a derived repository item would have to be
    ///                  implemented (which would be just code duplication).-->
    [System.CLSCompliant(false)]
    public class RepositoryItemImageComboBoxForIType : RepositoryItemImageComboBox
 {
  #region Implementation

  #region Fields

  /// <summary>
  /// The type of the editor.
  /// </summary>
  IType m_Type;

  /// <summary>
  /// Both functors are called with a value and the editor's type; only the large one is used to
  /// pick list images.
  /// </summary>
  Functor< object, IType, object> m_SmallImageFunctor;
  Functor< object, IType, object> m_LargeImageFunctor;

  ExtendedImageList m_ImageList;

  #endregion // Fields

  #region Value equality handling

  /// <summary>
  /// Checks if two values are equal.
  /// </summary>
  /// <param name="v1">A value (may be null).</param>
  /// <param name="v2">A value (may be null).</param>
  /// <returns>True if both values are equal.</returns>
  /// <!--Design Note: At the moment is just a call to <see cref="System.Object.Equals(object,object)"/>,
  ///                  the extra method is to be open, to handle special cases in future. And to be able
  ///                  to handle the test here, without a breakpoint to an external method.-->
  bool ValuesAreEqual(object v1, object v2)
  {
   return Object.Equals(v1, v2);
  }

  /// <summary>
  /// Returns -1 when no large image functor is set or it yields no image, so the item shows without
  /// a picture.
  /// </summary>
  int GetImageIndex(object obj)
  {
   if(m_LargeImageFunctor == null)
    return -1;
   object image = m_LargeImageFunctor.Invoke(obj, m_Type);
   if(image == null)
    return -1;
   return m_ImageList.GetIndex(image);
  }

  /// <summary>
  /// The description comes from the type's own string form, so list text matches how the type
  /// renders the value elsewhere.
  /// </summary>
  ImageComboBoxItem GetImageComboBoxItem(object v)
  {
   ImageComboBoxItem item = new ImageComboBoxItem();
   item.Value = v;
   item.Description = m_Type.ValueToString(v);
   item.ImageIndex = GetImageIndex(v);
   return item;
  }

  /// <summary>
  /// This overload never fills the list; the popup shows whatever the items held since the last
  /// type change or construction.
  /// </summary>
  void FillDropDownList(ImageComboBoxEdit cBE)
  {
   ImageComboBoxItemCollection clct = cBE.Properties.Items;
   if(clct == null)
    return;
  }

  /// <summary>
  /// Passing null as editor fills the shared repository items without selecting anything, as done
  /// on construction and on type changes.
  /// </summary>
  void FillDropDownList(ImageComboBoxEdit cBE, ImageComboBoxItemCollection clct)
  {
   object cEV = null;
   if(cBE != null)
   {// Row- / cell editing
    cEV = cBE.EditValue;
   } // Row- / cell editing
   // Items are cleared first, so a type with no values or a null value set leaves an empty list
   // rather than stale entries.
   clct.Clear();

   int nV = m_Type.NumberOfValues;
   if(nV <= 0)
    return;
   IEnumerable<object> values = m_Type.Values;
   if(values == null)
    return;
   foreach(object v in values)
   { // foreach items
    ImageComboBoxItem item = GetImageComboBoxItem(v);
    clct.Add(item);

    if(cBE == null)
     continue;

    //NOTE!: At this level we have to check for values only, any doubt would have been
    //       consulted in an additional validation.
    if(!ValuesAreEqual(cEV, v))
     continue;
    // Every match reassigns the selection, so with duplicate values the last equal item stays
    // selected.
    cBE.SelectedItem = item;
   } // foreach items
  }

  void QueryPopupEventHandler(object sender, CancelEventArgs e)
  {
   FillDropDownList((ImageComboBoxEdit)sender);
  }

  void ITypeChangedEventHandler(object sender, ITypeChangedEventArgs e)
  {
   FillDropDownList(null, Items);
  }
  #endregion Value equality handling

  #region Image handling

  public Functor< object, IType, object> LargeImageFunctor
  {
   get
   {
    return m_LargeImageFunctor;
   }
   set
   {
    m_LargeImageFunctor = value;
   }
  }

  public Functor< object, IType, object> SmallImageFunctor
  {
   get
   {
    return m_SmallImageFunctor;
   }
   set
   {
    m_SmallImageFunctor = value;
   }
  }

  #endregion Image handling

  #endregion // Implementation

  #region Construction / Destruction

  /// <summary>
  /// Creates a new image combo box editor for the given type.
  /// </summary>
  public RepositoryItemImageComboBoxForIType(IType type, Functor< object, IType, object> largeImageFunctor, Functor< object, IType, object> smallImageFunctor, HorzAlignment alignment)
  {
   this.GlyphAlignment = alignment;
   // Remark! No call to a virtual method in a constructor should be made!

   // Fields
   m_Type = type;
   m_LargeImageFunctor = largeImageFunctor;
   m_SmallImageFunctor = smallImageFunctor;

   // Misc handling of images.
   // Remark!: The ImageList is of course not shared between comboboxes, or made qualitatively
   //          nicer, it has come down to a hack, but at least a working one.
   m_ImageList = new ExtendedImageList(null);
   // Images are indexed from this list, so the small images must point at it before any item is
   // filled.
   SmallImages = m_ImageList.BaseImageList;

   // Return closes the popup instead of being passed on to the grid.
   this.CloseUpKey = new KeyShortcut(Keys.Return);
   // Closing and reopening the editor makes the tree list restart editing after the choice; the
   // sender's parent must be a TreeList or the cast throws.
   this.Closed += delegate (object sender, ClosedEventArgs eA)
   {
    BaseEdit b = (BaseEdit)sender;
    TreeList tL = (TreeList)b.Parent;
    tL.CloseEditor();
    tL.ShowEditor();
   };

   // The subscription keeps this item referenced by the type until Dispose unsubscribes it.
   m_Type.Changed += ITypeChangedEventHandler;

   FillDropDownList(null, this.Items);

   this.QueryPopUp += QueryPopupEventHandler;
  }

  public override object Clone()
  {
   // The clone builds a fresh image list and subscribes to the same type again, so each clone must
   // be disposed too.
   RepositoryItemImageComboBoxForIType res = new RepositoryItemImageComboBoxForIType(m_Type, LargeImageFunctor, SmallImageFunctor, GlyphAlignment);
   return res;
  }
  #endregion // Construction / Destruction

  #region Destruction

  /// <summary>
  /// Unsubscribing before the fields are cleared is required, since after clearing the handler can
  /// no longer be removed.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
   if(m_Type != null)
    m_Type.Changed -= ITypeChangedEventHandler;
   m_Type = null;
   m_ImageList = null;
   m_LargeImageFunctor = null;
   m_SmallImageFunctor = null;

   base.Dispose(disposing);
  }
  #endregion Dispose
 }
}

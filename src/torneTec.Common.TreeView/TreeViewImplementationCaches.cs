/*
 * Caches DevExpress RepositoryItem editors per pair of IType and read-only flag, so a tree view
 * can ask for a cell editor by value type. The constructor fills a map with fixed editors for
 * bool, integer, floating point, image, date and font types, and sets the map's DefaultFunction to
 * CalculateDefaultRepositoryItem for other keys. That fallback first asks TreeViewBase's functors,
 * then a redirected supertype's map entry, and then chooses by the type's shape: range, set, small
 * value count or plain text. Fallback editors are created lazily on first use, and every caller
 * asking for the same flag combination gets the same instance.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
namespace torneTec.Common.TreeView
{


  public class TreeViewImplementationCaches
  {
    /// <summary>
    /// Integer spin editors for range types, created together with the read-only twin below on the
    /// first integer range with two decimal bounds.
    /// </summary>
    internal RepositoryItem RepositoryItemSpinBoxInt { get; set; }
    internal RepositoryItem RepositoryItemSpinBoxIntReadOnly { get; set; }
    /// <summary>
    /// Text editors created at the start of the first CalculateDefaultRepositoryItem(IType, bool)
    /// call, before any branch can return them.
    /// </summary>
    internal RepositoryItem RepositoryItemTextEditForITypeInstance { get; set; }
    internal RepositoryItem RepositoryItemTextEditForITypeInstanceReadOnly { get; set; }
    // this repository item does not fit into a UNI or DOUBLE box, so it's just a simple repository item based on a text editor
    internal object RepositoryItemGeneralFloatingPoint { get; set; }
    internal object RepositoryItemGeneralFloatingPointReadOnly { get; set; }

    /// <summary>
    /// Four shared editors indexed by offset: +1 when the text editor is disabled, +2 when
    /// read-only.
    /// </summary>
    internal List<RepositoryItem> RepositoryItemsCheckedComboboxForSetType { get; set; }
    internal List<object> RepositoryItemsComboBoxForIType { get; set; }

    /// <summary>
    /// Pair.Second is the read-only flag, so each type has separate editable and read-only entries.
    /// </summary>
    readonly ExtendedDictionary<Pair<IType, bool>, RepositoryItem> typeRepositoryItemMap;

    public TreeViewImplementationCaches()
    {
      typeRepositoryItemMap = new ExtendedDictionary<Pair<IType, bool>, RepositoryItem>();
      InitTypeRepositoryItemMap(typeRepositoryItemMap);
    }

    /// <summary>
    /// Used by callers and by CalculateDefaultRepositoryItem for a redirected supertype; whatever
    /// the map's Apply yields for the key is returned.
    /// </summary>
    public RepositoryItem GetStandardRepositoryItem(Pair<IType, bool> key)
    {
      return typeRepositoryItemMap.Apply(key);
    }

    void InitTypeRepositoryItemMap(ExtendedDictionary<Pair<IType, bool>, RepositoryItem> map)
    {
      // many types are mapped to standard specialized repository items
      AddRepositoryItemToStandardMap1(map, ITypeServicePoint.boolType, false, RepositoryItemHelper.CreateRepositoryItemForBool(false));
      // Bool goes through AddRepositoryItemToStandardMap1, which stores each helper-made item for
      // one flag as given, with no clone and no ReadOnly change; a null item leaves that key
      // unset.
      AddRepositoryItemToStandardMap1(map, ITypeServicePoint.boolType, true, RepositoryItemHelper.CreateRepositoryItemForBool(true));

      // This overload marks the passed item read-only and stores a clone of it as the editable
      // entry.
      AddRepositoryItemToStandardMap(map, ITypeServicePoint.intType, (RepositoryItem)RepositoryItemHelper.CreateRepositoryItemForInt());
      AddRepositoryItemToStandardMap(map, ITypeServicePoint.TypeForType(typeof(uint)), (RepositoryItem)RepositoryItemHelper.CreateRepositoryItemForUInt());
      AddRepositoryItemToStandardMap(map, ITypeServicePoint.longType, (RepositoryItem)RepositoryItemHelper.CreateRepositoryItemForLong());
      AddRepositoryItemToStandardMap(map, ITypeServicePoint.TypeForType(typeof(ulong)), (RepositoryItem)RepositoryItemHelper.CreateRepositoryItemForULong());

      // Cloning is needed because CreateRepositoryItemGeneralFloatingPoint returns the shared
      // cached editor and AddRepositoryItemToStandardMap sets ReadOnly on what it receives; it
      // also gives float and double their own instances.
      AddRepositoryItemToStandardMap(map, ITypeServicePoint.floatType, (RepositoryItem)((RepositoryItem)CreateRepositoryItemGeneralFloatingPoint(false, ITypeServicePoint.floatType, "TreeView", "BasicRepositoryItem")).Clone());
      AddRepositoryItemToStandardMap(map, ITypeServicePoint.doubleType, (RepositoryItem)((RepositoryItem)CreateRepositoryItemGeneralFloatingPoint(false, ITypeServicePoint.doubleType, "TreeView", "BasicRepositoryItem")).Clone());

      AddRepositoryItemToStandardMap(map,ITypeServicePoint.imageType, new RepositoryItemExtendedPictureEdit());

      // Skipped when TypeForType yields null for the System.Type.
      AddRepositoryItemToStandardMap<RepositoryItemDateEdit>(map, typeof(System.DateTime));
      AddRepositoryItemToStandardMap<RepositoryItemFontEdit>(map, typeof(System.Drawing.Font));

      // Init the  default function
      map.DefaultFunction = new SimpleFunction<Pair<IType, bool>, RepositoryItem>(p =>
      {
        // Runs for keys with no stored entry, with the key's read-only flag in p.Second.
        RepositoryItem r = CalculateDefaultRepositoryItem(p);
        return r;
      }
        );
    }

    /// <summary>
    /// Sources are tried in order: each legacy functor, the redirected supertype's entry, then the
    /// shape-based choice.
    /// </summary>
    internal RepositoryItem CalculateDefaultRepositoryItem(Pair<IType, bool> p)
    {
      // for backward compatibiltiy with old interface
      foreach (Functor<Pair<IType, bool>, object> c in TreeViewBase.CalculateDefaultRepositoryItemFunctors)
      {
        // The first functor whose result is a RepositoryItem wins; other results, including null,
        // move on to the next functor.
        RepositoryItem result = c(p) as RepositoryItem;
        if (result != null)
          return result;
      }
      // calculate supertype in redirected hierarchy, try to use its default or standard repository item
      IType type = p.First;
      // The redirect functor may be unset; then only the shape-based choice remains.
      IType s = TreeViewBase.RedirectCalculateDefaultRepositoryItemFunctor?.Invoke(type);
      if (s != null)
      {
        // The read-only flag is kept, so a read-only request maps to the supertype's read-only
        // entry.
        var repositoryItem = GetStandardRepositoryItem(FTuple.Get(s, p.Second));
        if (repositoryItem != null)
          return repositoryItem;
      }

      RepositoryItem rI = CalculateDefaultRepositoryItem(type, p.Second);
      if (rI == null) return null;
      // The key's flag is written onto the chosen item, which for most branches is a shared cached
      // editor.
      rI.ReadOnly = p.Second;
      return rI;
    }

    internal RepositoryItem CalculateDefaultRepositoryItem(IType type, bool readOnly)
    {
      {
        if (RepositoryItemTextEditForITypeInstance == null)
        {
          this.RepositoryItemTextEditForITypeInstance = new RepositoryItemTextEditForIType();
          this.RepositoryItemTextEditForITypeInstanceReadOnly = new RepositoryItemTextEditForIType() { ReadOnly = true };
        }
      }
      // A null type or unchangeableType gets the plain text editor for the flag.
      if (type == null || type == ITypeServicePoint.unchangeableType)
      {
        if (readOnly)
          return this.RepositoryItemTextEditForITypeInstanceReadOnly;
        else
          return this.RepositoryItemTextEditForITypeInstance;
      }
      if (type == ITypeServicePoint.emptyType)
        return RepositoryItemForEmptyIType.GetInstance();
      // A range type needs a first supertype and two bounds that convert to decimal; otherwise it
      // falls through to the set, combo box and text checks below.
      if (type.IsRangeType)
      {
        // this default mapping to InUnderlyingType-based domains will work even with RTD-intersections and -powers
        IType underlingType = type.SuperTypes.AccessIndex(0, null);
        if (underlingType != null)
        {
          decimal? valueMin = TreeViewBase.ConvertToDecimal(type.RangeTypeLowerBound);
          decimal? valueMax = TreeViewBase.ConvertToDecimal(type.RangeTypeUpperBound);

          // not the standard repository-items in order to get the correct number format
          bool isFloatValue = underlingType != ITypeServicePoint.intType &&
             underlingType != ITypeServicePoint.longType &&
             underlingType != ITypeServicePoint.TypeForType(typeof(uint)) &&
             underlingType != ITypeServicePoint.TypeForType(typeof(ulong)) &&
             underlingType != ITypeServicePoint.TypeForType(typeof(byte)) &&
             underlingType != ITypeServicePoint.TypeForType(typeof(sbyte)) &&
             underlingType != ITypeServicePoint.TypeForType(typeof(short)) &&
                underlingType != ITypeServicePoint.TypeForType(typeof(ushort));

          if (valueMin != null && valueMax != null)
          {
            if (!isFloatValue)
            {
              if (RepositoryItemSpinBoxInt == null)
              {
                RepositoryItemSpinBoxInt = new RepositoryItemSpinEditForIType() { IsFloatValue = false };
                RepositoryItemSpinBoxIntReadOnly = new RepositoryItemSpinEditForIType() { IsFloatValue = false, ReadOnly = true };
              }
              return readOnly ? RepositoryItemSpinBoxIntReadOnly : RepositoryItemSpinBoxInt;
            }
            return (RepositoryItem)CreateRepositoryItemGeneralFloatingPoint(readOnly, type, "TreeView", "DefaultRepositoryItem");
          }
        }
      }

      // Set types get a checked combo box whose text editor is disabled when the type supports
      // string-to-value conversion.
      if (type.IsSetType)
        return (RepositoryItem)CreateRepositoryItemCheckedComboboxForSetType(readOnly, type);

      // Types with between 1 and LimitForElementNumberForComboBox values get a combo box with its
      // text editor disabled.
      if (type.HasInRangeNumberOfValues(1, TreeViewBase.LimitForElementNumberForComboBox))
        return (RepositoryItem)CreateRepositoryItemComboBoxForIType(readOnly, type);

      if (readOnly)
        return this.RepositoryItemTextEditForITypeInstanceReadOnly;
      else
        return this.RepositoryItemTextEditForITypeInstance;
    }

    public object CreateRepositoryItemCheckedComboboxForSetType(bool readOnly, IType type)
    {
      return CreateRepositoryItemCheckedComboboxForSetType(readOnly, type, type.SupportsStringToValue().IsTrue);
    }

    public object CreateRepositoryItemCheckedComboboxForSetType(bool readOnly, IType type, bool disableTextEditor)
    {
      if (RepositoryItemsCheckedComboboxForSetType == null)
      {
        this.RepositoryItemsCheckedComboboxForSetType = new List<RepositoryItem>
        {
        // enabled

        (RepositoryItem) new RepositoryItemCheckedComboboxForSetType(false), 
          (RepositoryItem) new RepositoryItemCheckedComboboxForSetType(true), 
           (RepositoryItem) new RepositoryItemCheckedComboboxForSetType(false) { ReadOnly = true}, 
            (RepositoryItem) new RepositoryItemCheckedComboboxForSetType(true) { ReadOnly = true}

         };
      }

      // Example: readOnly with disableTextEditor gives offset 1 + 2 = 3, the last list entry; list
      // order matches this layout.
      int offset = 0;
      if (disableTextEditor) offset++;
      if (readOnly) offset += 2;

      return RepositoryItemsCheckedComboboxForSetType[offset];
    }

    public object CreateRepositoryItemComboBoxForIType(bool readOnly, IType type, bool disableTextEditor)
    {
      if (RepositoryItemsComboBoxForIType == null)
      {
        this.RepositoryItemsComboBoxForIType = new List<object>();

        // The two flags given to the helper follow the offset layout: the first matches read-only,
        // the second the disabled text editor. Each item's foreground is colored from RateIsValue
        // on the unwrapped value: below 0.25 error color, below 1 warning color, for example 0.5
        // gives warning, and 1 or more leaves it unchanged.
        RepositoryItemsComboBoxForIType.Add(
          RepositoryItemHelper.CreateRepositoryItemComboBoxForIType(false, false, (appearance, v, i, typeX) =>
          {
            object cv = v;
            if (cv is ToStringWrapper<object> asW) cv = asW.Value;
            double rate = typeX.RateIsValue(cv);
            if (rate < 1) appearance.ForeColor = rate < 0.25 ? RepositoryItemHelper.ErrorColor : RepositoryItemHelper.WarningColor;
          }));

        RepositoryItemsComboBoxForIType.Add(
          RepositoryItemHelper.CreateRepositoryItemComboBoxForIType(false, true, (appearance, v, i, typeX) =>
          {
            object cv = v;
            if (cv is ToStringWrapper<object> asW) cv = asW.Value;
            double rate = typeX.RateIsValue(cv);
            if (rate < 1) appearance.ForeColor = rate < 0.25 ? RepositoryItemHelper.ErrorColor : RepositoryItemHelper.WarningColor;
          }));

        RepositoryItemsComboBoxForIType.Add(
          RepositoryItemHelper.CreateRepositoryItemComboBoxForIType(true, false, (appearance, v, i, typeX) =>
          {
            object cv = v;
            if (cv is ToStringWrapper<object> asW) cv = asW.Value;
            double rate = typeX.RateIsValue(cv);
            if (rate < 1) appearance.ForeColor = rate < 0.25 ? RepositoryItemHelper.ErrorColor : RepositoryItemHelper.WarningColor;
          }));

        RepositoryItemsComboBoxForIType.Add(
          RepositoryItemHelper.CreateRepositoryItemComboBoxForIType(true, true, (appearance, v, i, typeX) =>
          {
            object cv = v;
            if (cv is ToStringWrapper<object> asW) cv = asW.Value;
            double rate = typeX.RateIsValue(cv);
            if (rate < 1) appearance.ForeColor = rate < 0.25 ? RepositoryItemHelper.ErrorColor : RepositoryItemHelper.WarningColor;
          }));
      }

      int offset = 0;
      if (disableTextEditor) offset++;
      if (readOnly) offset += 2;

      return RepositoryItemsComboBoxForIType[offset];
    }

    public object CreateRepositoryItemComboBoxForIType(bool readOnly, IType type)
    {
      // This overload always disables the text editor.
      return CreateRepositoryItemComboBoxForIType(readOnly, type, true);
    }

    public object CreateRepositoryItemGeneralFloatingPoint(bool readOnly, IType type, string staticEnv, string dynEnv)
    {
      // One editable and one read-only instance are shared by every type asking for a floating
      // point editor.
      if (RepositoryItemGeneralFloatingPoint == null)
      {
        this.RepositoryItemGeneralFloatingPoint = new RepositoryItemTextEditForIType();
        this.RepositoryItemGeneralFloatingPointReadOnly = new RepositoryItemTextEditForIType() { ReadOnly = true };
      }
      return readOnly ? RepositoryItemGeneralFloatingPointReadOnly : RepositoryItemGeneralFloatingPoint;
    }

    static void AddRepositoryItemToStandardMap1(ExtendedDictionary<Pair<IType, bool>, RepositoryItem> map,
      IType type, bool readOnly, object repositoryItem)
    {
      if (repositoryItem == null) return;
      RepositoryItem rI = (RepositoryItem)repositoryItem;
      map[new Pair<IType, bool>(type, readOnly)] = rI;
    }

    static void AddRepositoryItemToStandardMap<TR>(ExtendedDictionary<Pair<IType, bool>, RepositoryItem> map,
    System.Type type) where TR : RepositoryItem, new()
    {
      IType t = ITypeServicePoint.TypeForType(type);
      if (t != null)
        AddRepositoryItemToStandardMap(map, t, new TR());
    }

    static void AddRepositoryItemToStandardMap(
      ExtendedDictionary<Pair<IType, bool>, RepositoryItem> map,
      IType type, RepositoryItem rI)
    {
      // A null type adds nothing; otherwise the passed item itself becomes the read-only entry.
      if (type == null) return;
      rI.ReadOnly = true;

      map[FTuple.Get(type, true)] = rI;


      // The clone keeps the editable entry independent of the read-only one.
      RepositoryItem rIConfigured = (RepositoryItem)rI.Clone();
      rIConfigured.ReadOnly = false;

      map[FTuple.Get(type, false)] = rIConfigured;

      // When the type is disposed, both of its entries are removed from the map.
      type.RegisterDisposer(() =>
      {
        map.Remove(FTuple.Get(type, true));
        map.Remove(FTuple.Get(type, false));
      });
    }

  }
}

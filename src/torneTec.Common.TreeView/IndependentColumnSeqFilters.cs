using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Repository;

using System.Windows.Forms;
using System.Drawing;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.SeqForest;
using torneTec.Common.Foundation.BasicDataStructures.Property;

using torneTec.Common.Foundation.FundamentalTypes;

using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;

namespace torneTec.Common.TreeView
{
    /// <summary>
    /// A filter for objects of a sequence forest based on column specific filters.
    /// 
    /// Depending on the filter mode, the combined filter is applied exactly,
    /// by inheritance along the forest, or such that all objects with a
    /// predecessor that passes the filter are kept.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public partial class IndependentColumnSeqFilters<T> : IndependentColumnFilterBase<T>
    {
        /// <summary>
        /// The ISeqForest on which the filter is applied.
        /// </summary>
        private ISeqForest<T> originalSeqForest;

        /// <summary>
        /// The ISeqForest from which the inherit filters whether something is filtered
        /// are computed.
        /// If null, the OriginalSeqForest is used.
        /// </summary>
        private ISeqForest<T> inheritPropertySeqForest;

        /// <summary>
        /// Control, whether to flatten the ISeqForest after application of the filter.
        /// Warning: Not yet implemented.
        /// </summary>
        private bool flattenForest;

        /// <summary>
        /// Current mode of the filter.
        /// </summary>
        private FilterMode filterMode;

        /// <summary>
        /// Functor to clear all column specific filters.
        /// </summary>
        private VoidFunctor clearFunctor;

        /// <summary>
        /// The IProperty structure for setting column specific filters.
        /// </summary>
        private IProperty<IColumn<T>, object> columnFilterProperty;

        /// <summary>
        /// Functor to compute, given the column and the filter value,
        /// the filter property.
        /// </summary>
        private Functor<IColumn<T>, object, IProperty<IEnumerable<T>, Bool3>>
            getRealColumnFilterPropertyFunctor;

        /// <summary>
        /// Functor that for an ISeqForest and a control gives a list of additional filters.
        /// </summary>
        private Functor<ISeqForest<T>, System.Windows.Forms.Control,
            IEnumerable<IProperty<IEnumerable<T>, Bool3>>>
            getRealAdditionalFiltersFunctor;

        /// <summary>
        /// The tree view this filter is associated with.
        /// </summary>
        private TreeView<T> associatedTreeView;

        /// <summary>
        /// Image to be shown on header if a column filter exists.
        /// </summary>
        private Image defaultFilterImage;

        /// <summary>
        /// Image to be shown on header if no column filter defined.
        /// </summary>
        private Image defaultCanFilterImage;

        /// <summary>
        /// Copies the values of the given keys from the filter into the dictionary.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="eD"></param>
        /// <param name="keys"></param>
        private void CopySettings(IFunction<string, object> filter,
            ExtendedDictionary<string, string> eD, params string[] keys)
        {
            foreach (string key in keys)
            {
                object value = filter.Apply(key);
                if (value != null)
                {
                    eD[key] = value.ToString();
                }
            }
        }

        /// <summary>
        /// Scans all settings for column filters and creates a dictionary with
        /// all settings.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IFunction<string, string>> GetColumnFilterSettings()
        {
            List<IFunction<string, string>> result =
                new List<IFunction<string, string>>();
            // PreSet of the default property holds only columns with a stored filter, so
            // unfiltered columns produce no entry.
            IFunction<IColumn<T>, object> filterPropertyGetter = columnFilterProperty.
                GetterFunction;
            foreach (IColumn<T> column in filterPropertyGetter.PreSet)
            {
                object filterSetting = filterPropertyGetter.Apply(column);
                // Only filter values that can be read by key become settings; values of any other
                // type are left out of the saved result.
                IFunction<string, object> filter = filterSetting as IFunction<string, object>;
                if (filter != null)
                {
                    ExtendedDictionary<string, string> d = new ExtendedDictionary<string, string>();
                    string caption = column.Caption;
                    d["Caption"] = caption;
                    // Keys whose value is null are omitted, so SetColumnFilterSettings later uses
                    // its own defaults for them, for example true for AsRegularExpression.
                    this.CopySettings(filter, d, 
                           "RegularExpression", "MatchCase", "MatchWholeWordOnly",
                            "AsRegularExpression", "Inverse");
                    result.Add(d);
                }
            }
            return result;
        }

        /// <summary>
        /// Extracts the name parameter from an IFunction<string, string>-setting
        /// into a bool-parameter.
        /// Plausibility checks will not take place.
        /// </summary>
        /// <param name="setting">IFunction.s. method name</param>
        /// <param name="name">is parameter to be extracted from the
        /// IFunction-setting</param>
        /// <param name="defaultValue">If not explicitly set inside the IFunction, this
        /// is the default value to be returned.</param>
        /// <returns></returns>
        private bool ExtractBool(IFunction<string, string> setting, string name, bool defaultValue)
        {
            string val = setting.Apply(name);
            bool resultValue = defaultValue;
            if (val != null)
            {
                // If parsing fails, TryParse sets resultValue to false, so an unparsable text
                // gives false rather than defaultValue. For example "yes" with default true yields
                // false.
                bool.TryParse(val, out resultValue);
            }
            return resultValue;
        }

        /// <summary>
        /// Sets column specific filter parameters
        /// </summary>
        /// <param name="settings">A list of settings per column, as they were produced by
        /// a previous call of the GetColumnFilterSettings - method.
        /// 
        /// s. there method name.
        /// </param>
        public override void SetColumnFilterSettings(IEnumerable<IFunction<string, string>> settings)
        {
            if (settings == null)
            {
                return ;
            }
            IFunction<Pair<IColumn<T>, object>, bool> prop = this.ColumnFilterProperty.SetterFunction;
            foreach (IFunction<string, string> setting in settings)
            {
                string caption = setting.Apply("Caption");
                // Settings whose caption matches no current top-level column are skipped silently.
                IColumn<T> column = GetColumnForCaption(caption);
                if (column != null)
                {
                    ExtendedDictionary<string, object> empty = new ExtendedDictionary<string, object>();
                    // The keys and defaults mirror those written by GetColumnFilterSettings, so a
                    // saved and restored filter keeps its options.
                    empty["RegularExpression"] = setting.Apply("RegularExpression");
                    empty["MatchCase"] = ExtractBool(setting, "MatchCase", false);
                    empty["MatchWholeWordOnly"] = ExtractBool(setting, "MatchWholeWordOnly", false);
                    empty["AsRegularExpression"] = ExtractBool(setting, "AsRegularExpression", true);
                    empty["Inverse"] = ExtractBool(setting, "Inverse", false);
                    // Each restored setting is written through the setter and so raises its own
                    // change and recomputation.
                    prop.Apply(FTuple.Get<IColumn<T>, object>(column, empty));
                }
            }
        }

        /// <summary>
        /// The ISeqForest on which the filter is applied.
        /// </summary>
        public ISeqForest<T> OriginalSeqForest
        {
            get
            {
                return this.originalSeqForest;
            }
            set
            {
                // Every change of the source forest, inheritance forest or mode triggers an
                // immediate recomputation; without a tree view the result is discarded.
                originalSeqForest = value;
                this.UpdateFilteredForest();
            }
        }

        /// <summary>
        /// For given forest: creates SeqForest and calls SetOriginalSeqForest.
        /// </summary>
        /// <param name="forest"></param>
        public override void SetOriginalForest(IForest<T> forest)
        {
            ISeqForest<T> ISeqForest = torneTec.Common.Foundation.BasicDataStructures.SeqForest.SeqForestCreator.CreateForIForest(forest);
            this.OriginalSeqForest = ISeqForest;
        }

        /// <summary>
        /// The ISeqForest from which the inherit filters whether something is filtered
        /// are computed.
        /// If null, the OriginalSeqForest is used.
        /// </summary>
        public ISeqForest<T> InheritPropertySeqForest
        {
            get
            {
                // With no explicit inheritance forest, the getter falls back to the filtered
                // forest itself.
                return ((inheritPropertySeqForest == null) ? OriginalSeqForest : inheritPropertySeqForest);
            }
            set
            {
                inheritPropertySeqForest = value;
                this.UpdateFilteredForest();
            }
        }
        /// <summary>
        /// Control, whether to flatten the ISeqForest after application of the filter.
        /// Warning: Not yet implemented.
        /// </summary>
        public bool FlattenForest
        {
            get
            {
                return this.flattenForest;
            }
            set
            {
                this.flattenForest = value;
            }
        }

        /// <summary>
        ///  Current mode of the filter.
        /// </summary>
        public override FilterMode CurrentFilterMode
        {
            get
            {
                return this.filterMode;
            }
            set
            {
                filterMode = value;
                this.UpdateFilteredForest();
            }
        }

        /// <summary>
        /// Controls whether in a tree there shall be no repetitions.
        /// </summary>
        public bool NoRepititionsInHierarchy
        {
            get;
            set;
        }

        /// <summary>
        /// Equality comparer that must be set if NoRepititionsInHierarchy is true.
        /// </summary>
        public IEqualityComparer<T> NoRepititionsInHierarchyEqualityComparer
        {
            get;
            set;
        }
        /// <summary>
        /// Returns the column according to given caption.
        /// If there is no such column, the return value will be null.
        /// </summary>
        /// <param name="caption"></param>
        /// <returns></returns>
        public IColumn<T> GetColumnForCaption(string caption)
        {
            TreeView<T> treeView = associatedTreeView;
            if (treeView == null)
            {
                return null;
            }
            IForest<IColumn<T>> columns = treeView.CurrentColumns;
            if (columns == null)
            {
                return null;
            }
            foreach (IColumn<T> column in columns.TopNodes)
            {
                if (column.Caption == caption)
                {
                    return column;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the functor to clear all column specific filters (functor that is
        /// returned by the CreateDefaultColumnFilterProperty).
        /// </summary>
        /// <param name="f">Functor to call for that purpose</param>
        public void SetClearFunctor(VoidFunctor f)
        {
            this.clearFunctor = f;
        }

        /// <summary>
        /// Resets property where column filter is saved such that no column specific filtering
        /// takes place.
        /// </summary>
        public override void Clear()
        {
            clearFunctor?.Invoke();
        }

        /// <summary>
        /// Returns the IProperty structure for setting column specific filters.
        /// </summary>
        public override IProperty<IColumn<T>, object> ColumnFilterProperty
        {
            get
            {
                return this.ColumnFilterPropertyImpl;
            }
        }

        private IProperty<IColumn<T>, object> ColumnFilterPropertyImpl
        {
            get
            {
                return columnFilterProperty;
            }
            set
            {
                // The handler is detached from the previous property before the replacement, so
                // the old property no longer triggers UpdateFilteredForest on this instance.
                if (columnFilterProperty != null)
                {
                    columnFilterProperty.Changed -= PropertyEventHandler;
                }

                columnFilterProperty = value;

                if (columnFilterProperty != null)
                {
                    columnFilterProperty.Changed += PropertyEventHandler;
                }
            }
        }

        /// <summary>
        /// Sets the getRealColumnFilterPropertyFunctor-variable.
        /// </summary>
        ///
        /// <param name="f"></param>
        public override void SetGetColumnFilterPropertyFunctor2(
            Functor<IColumn<T>, Object, IProperty<T, Bool3>> f)
        {
            Functor<IColumn<T>, Object, IProperty<IEnumerable<T>, Bool3>> functor = null;
            // A null functor is passed on as null; otherwise each per-element property is wrapped
            // so it applies to sequences.
            if (f != null) functor = (col1, state1) =>
              {
                  IProperty<T, Bool3> property = f(col1, state1);
                  IProperty<IEnumerable<T>, Bool3> seqProperty =
                      SeqProperty.CreateFromSimpleProperty(property);
                  return seqProperty;
              };
            this.GetRealColumnFilterPropertyFunctor = functor;
        }


        /// <summary>
        /// Sets the getRealColumnFilterPropertyFunctor-variable.
        /// </summary>
        /// <param name="f"></param>
        public override void SetGetColumnFilterPropertyFunctor(
            Functor<IColumn<T>, Object, IProperty<IEnumerable<T>, Bool3>> f)
        {
            this.GetRealColumnFilterPropertyFunctor = f;
        }

        /// <summary>
        /// Get - property for the getRealColumnFilterPropertyFunctor.
        /// </summary>
        public Functor<IColumn<T>, Object, IProperty<IEnumerable<T>, Bool3>> GetRealColumnFilterPropertyFunctor
        {
            get
            {
                return getRealColumnFilterPropertyFunctor;
            }
            set
            {
                this.getRealColumnFilterPropertyFunctor = value;
            }
        }

        /// <summary>
        /// Returns the functor
        /// </summary>
        public Functor<ISeqForest<T>, Control, IEnumerable<IProperty<IEnumerable<T>, Bool3>>> GetRealAdditionalFiltersFunctor
        {
            get
            {
                return getRealAdditionalFiltersFunctor;
            }
            set
            {
                this.getRealAdditionalFiltersFunctor = value;
            }
        }

        /// <summary>
        /// The tree view this filter is associated with.
        /// </summary>
        public TreeView<T> AssociatedTreeView
        {
            get
            {
                return associatedTreeView;
            }
            set
            {
                associatedTreeView = value;
            }
        }

        /// <summary>
        /// Creates a default IProperty which stores the filter value of each column
        /// by the caption of the column.
        /// 
        /// The returned clearFunctor resets all stored filter values.
        /// </summary>
        /// <returns></returns>
        private IProperty<IColumn<T>, Object> CreateDefaultColumnFilterProperty(out VoidFunctor clearFunctor)
        {
            // Values are stored by caption, not by column object, so a filter survives recreated
            // columns with the same caption, and two columns with equal captions share one filter
            // value.
            SimpleProperty2<string, Object> baseProp = SimpleProperty2<string, Object>.CreateSimpleStorage();
            clearFunctor = () =>
            {
                // The stored keys are copied first because setting a key to null changes the
                // storage while it is being enumerated; enumerating PreSet directly during the
                // loop could fail.
                var preSetCopy = new List<string>(baseProp.GetterFunction.PreSet);
                foreach (string key in preSetCopy)
                {
                    baseProp.SetterFunction.Apply(new Pair<string, object>(key, null));
                }
            };

            SimpleProperty<IColumn<T>, Object> prop = new SimpleProperty<IColumn<T>, object>();
            SimpleFunction<IColumn<T>, Object> getter = new SimpleFunction<IColumn<T>, object
                    >((col) =>
                    {
                        string caption = col.Caption;
                        Object value = baseProp.GetterFunction.Apply(caption);
                        return value;
                    }
                );
            bool isConnected = false;
            getter.PreSetFunctor = () =>
            {
                List<IColumn<T>> result = new List<IColumn<T>>();
                TreeView<T> associatedTreeView = this.AssociatedTreeView;
                if (associatedTreeView == null)
                {
                    return result;
                }
                IForest<IColumn<T>> currentColumns = associatedTreeView.CurrentColumns;
                if (currentColumns == null)
                {
                    return result;
                }
                // The handler on CurrentColumns is attached only once, on the first PreSet query
                // with a tree view and columns present, so repeated queries do not stack handlers. Columns
                // shown later are still reported, because PreSet is recomputed from the current
                // columns each time.
                if (!isConnected)
                {
                    isConnected = true;
                    // When the column set changes, listeners are told that the column filter
                    // property changed, so header images and the filtered forest follow the new
                    // columns.
                    currentColumns.Changed += (s, a) =>
                    {
                        prop.RaiseEvent(null);
                    };
                }
                // Only top nodes are searched, so filters on nested columns are neither listed nor
                // restored. Only columns with a non-null stored value belong to PreSet, which
                // makes a null value mean "no filter".
                foreach (var column in currentColumns.TopNodes)
                {
                    Object value = baseProp.GetterFunction.Apply(column.Caption);
                    if (value != null)
                    {
                        result.Add(column);
                    }
                }

                return result;
            };

            prop.GetterFunction = getter;
            prop.SetSetterFunction((p) =>
            {
                string caption = p.First.Caption;
                Pair<string, Object> capAndValue = FTuple.Get(caption, p.Second);
                bool result = baseProp.SetterFunction.Apply(capAndValue);
                return result;
            }
                    );

            // Any change of the caption storage, including each reset done by the clear functor,
            // is forwarded as a change of the column property; through PropertyEventHandler this
            // recomputes the filtered forest once per change.
            baseProp.Changed += (b, c) =>
            {
                prop.RaiseEvent(null);
            };

            return prop;
        }



        /// <summary>
        /// Standard constructor for instances.
        /// </summary>
        public IndependentColumnSeqFilters()
        {
            this.FlattenForest = false;
            VoidFunctor clearFunctor;
            // The clear functor returned by the default property must be stored together with it,
            // so Clear resets exactly this storage.
            this.ColumnFilterPropertyImpl = this.CreateDefaultColumnFilterProperty(out clearFunctor);
            this.SetClearFunctor(clearFunctor);
            this.ColumnFilterSetterFunctor = (columnTemp, p) => this.QueryNewFilterValueRegularExpression(columnTemp, p);
            this.DefaultFilterImage = this.CreateDefaultFilterImage();
            this.DefaultCanFilterImage = this.CreateDefaultCanFilterImage();
        }

        /// <summary>
        /// Assigns necessary settings to a treeview.
        /// </summary>
        /// <param name="tV"></param>
        public override void ApplyToTreeView(TreeView<T> tV)
        {
            this.AssociatedTreeView = tV;
            tV.ColumnFilterImageProperty = this.GetColumnFilterImageProperty();
            // The field is set directly instead of through CurrentFilterMode, so the forest is
            // updated only once, by the explicit call below, after the tree view is assigned.
            this.filterMode = FilterMode.AllFiltered;
            this.UpdateFilteredForest();
        }

        /// <summary>
        /// Image to be shown on header if a column filter exists.
        /// </summary>
        public Image DefaultFilterImage
        {
            get
            {
                return this.defaultFilterImage;
            }
            set
            {
                this.defaultFilterImage = value;
            }
        }

        /// <summary>
        /// Image to be shown on header if no column filter defined.
        /// </summary>
        public Image DefaultCanFilterImage
        {
            get
            {
                return this.defaultCanFilterImage;
            }
            set
            {
                this.defaultCanFilterImage = value;
            }
        }

        /// <summary>
        /// The header image of the column: DefaultFilterImage if a
        /// column filter is set for the column, DefaultCanFilterImage otherwise.
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public Image GetColumnFilterImage(IColumn<T> column)
        {
            Image image = null;
            IProperty<IColumn<T>, object> iP = this.ColumnFilterProperty;
            // Null is returned for a null column or missing property instead of one of the default
            // images.
            if (column == null || iP == null) return null;
            IFunction<IColumn<T>, object> getterCF = iP.GetterFunction;
            if (getterCF == null) return null;
            object shouldBeFiltered = getterCF.Apply(column);
            // Any non-null stored value counts as an active filter, whatever its content.
            if (shouldBeFiltered != null)
            {
                image = DefaultFilterImage;
            }
            else
            {
                image = this.DefaultCanFilterImage;
            }
            return image;
        }

        /// <summary>
        /// Returns iproperty whose getter returns the column filter image of given column,
        /// and whose setter is not implemented (and usually not needed).
        /// </summary>
        /// <returns></returns>
        public IProperty<IColumn<T>, Image> GetColumnFilterImageProperty()
        {
            SimpleProperty<IColumn<T>, Image> sP = new SimpleProperty<IColumn<T>, Image>();
            sP.SetGetterFunction(GetColumnFilterImage);
            VoidFunctor<Object, PropertyChangedEventArgs<IColumn<T>, object>> rEF = (b, c) =>
            {
                sP.RaiseEvent(null);
            };
            // The image property subscribes to the column filter property only while it has
            // listeners of its own, and unsubscribes when they disconnect.
            sP.ChangedWrapper.ConnectFunctor = (b) =>
            {
                // The subscription goes to the ColumnFilterProperty present at connect time; the
                // handler is later removed from whichever property is current then.
                this.ColumnFilterProperty.Changed += rEF;
            };
            sP.ChangedWrapper.UnConnectFunctor = (b) =>
            {
                this.ColumnFilterProperty.Changed -= rEF;
            };
            return sP;
        }

        /// <summary>
        /// Returns a functor which yields null for every column and filter value.
        /// </summary>
        /// <param name="gFF"></param>
        /// <returns></returns>
        public Functor<IColumn<T>, Object, IProperty<IEnumerable<T>, Boolean>>
               GetInheritFilterProperty(Functor<IColumn<T>, Object, IProperty<IEnumerable<T>, Boolean>> gFF)
        {
            // The argument is ignored; the result always yields null.
            Functor<IColumn<T>, Object, IProperty<IEnumerable<T>, Boolean>> result =
                (column, fV) => null;
            return result;
        }

        /// <summary>
        /// Adapt this filter for interpretation of a list of columns.
        /// </summary>
        /// <param name="baseFilterProperty"></param>
        /// <returns></returns>
        private IProperty<IEnumerable<T>, Bool3> GetInheritFilterProperty(
            IProperty<IEnumerable<T>, Bool3> baseFilterProperty)
        {
            if (baseFilterProperty == null)
            {
                return null;
            }
            IFunction<IEnumerable<T>, Bool3> baseGetter = baseFilterProperty.GetterFunction;
            if (baseGetter == null)
            {
                return null;
            }
            // Per sequence, the base filter value is inherited along InheritPropertySeqForest:
            // inheritance goes on while the value is not False, the value is passed on unchanged,
            // and a False value is inherited as False, anything else as Unknown. Newly inherited
            // values start as Unknown.
            InheritSeqProperty<T, Bool3, Bool3> result =
                new InheritSeqProperty<T, Bool3, Bool3>(baseFilterProperty,
                (t, v) => !v.IsFalse,
                this.InheritPropertySeqForest,
                (t, v) => { return v; },
                (t, v) => v.IsFalse ? Bool3.False : Bool3.Unknown
                );
            result.NewInheritedFunctor =
                (t1, m1, r1) => { return Bool3.Unknown; };
            // The reference count is decremented without freeing, so the returned property is not
            // held by this method and its lifetime is left to its consumer.
            DisposableBase.DecrementRefCountNoFree1(result);
            return result;
        }


        /// <summary>
        /// Computation has top be made after the treeview has set
        /// all its sets of nodes, and before it picks up
        /// the currently filtered nodes.
        /// </summary>
        public void UpdateFilteredForest()
        {
            ISeqForest<T> iForest = this.OriginalSeqForest;
            IProperty<IEnumerable<T>, Bool3> completeFilter = GetCompleteFilter();
            IProperty<IEnumerable<T>, bool> p = null;
            if (
                (completeFilter != null) &&
                (iForest != null))
            {
                // The check runs only when both a filter and a forest exist, so setting
                // FlattenForest alone never throws here.
                if (FlattenForest)
                {
                    throw new NotImplementedException("FlattenForestNotImplementedYet");
                };
                // Each mode turns the three-valued filter into a bool visibility: Exact keeps
                // every sequence whose own value is not False, AllFiltered does the same on the
                // inherited value, and Maximal keeps sequences with a True predecessor under the
                // inherited value. Any other mode leaves p null.
                switch (this.CurrentFilterMode)
                {
                    case FilterMode.Exact:
                        p = ConcatPropertyFunction<IEnumerable<T>, Bool3, bool>.
                            Create(
                                (bool3 => !bool3.IsFalse), completeFilter);
                        break;
                    case FilterMode.AllFiltered:
                        {
                            {
                                IProperty<IEnumerable<T>, Bool3> m = 
                                    this.GetInheritFilterProperty(completeFilter);
                                p = ConcatPropertyFunction<IEnumerable<T>, Bool3, bool>.
                                        Create(
                                            (bool3 => !bool3.IsFalse), m);
                            }
                            break;
                        }
                    case FilterMode.Maximal:
                        {
                            IProperty<IEnumerable<T>, Bool3> m = this.GetInheritFilterProperty(completeFilter);
                            p = SeqProperty.CreateHasTruePredecessor(m);
                            break;
                        }
                    case FilterMode.AdditionalData:
                    case FilterMode.AndCombination:
                        p = ColumnFilterCombination.KeptWithDescendants(completeFilter, iForest);
                        break;
                    default:
                        break;
                }
            }
            // p stays null when there is no forest or no complete filter, or for an unknown mode;
            // the tree view still receives that null.
            TreeView<T> tV = this.AssociatedTreeView;
            if (tV != null)
            {
                tV.SetFilterProperty(p);
            }
        }

        /// <summary>
        /// Calls the UpdateFilteredForest-method of the corresponding filter.
        /// s. there method name.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eA"></param>
        private void PropertyEventHandler(object sender,
            PropertyChangedEventArgs<IColumn<T>, Object> eA)
        {
            UpdateFilteredForest();
        }

        #region
        /// <summary>
        /// Create the image for a header whose column shall be filtered at the moment.
        /// Default implementation in this version: colored bitmap.
        /// </summary>
        /// <returns></returns>
        private Image CreateDefaultFilterImage()
        {
            return GenerateBitmap(SystemColors.Highlight);
        }

        /// <summary>
        /// Create the image for a header whose column can be filtered at the moment.
        /// Default implementation in this version: colored bitmap.
        /// </summary>
        /// <returns></returns>
        private Image CreateDefaultCanFilterImage()
        {
            return GenerateBitmap(SystemColors.ControlDark);
        }

        /// <summary>
        /// Creates a colored bitmap.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        private Image GenerateBitmap(Color color)
        {
            // Each default header image is a solid 6 by 6 pixel square in the given system color.
            Bitmap bmp = new Bitmap(6, 6);
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    bmp.SetPixel(i, j, color);
                }
            }
            return bmp;
        }
        #endregion;
    }
}

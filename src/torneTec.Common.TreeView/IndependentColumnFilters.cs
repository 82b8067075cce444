using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructures.SeqForest;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using System.Windows.Forms;

namespace torneTec.Common.TreeView {
    /// <summary>
    /// implementation of the IColumnFilters interface where each column can have its own property value (false, unknown (shown in the treeview as an in-between check state) , true(shown as checked in the treeview))
    /// </summary>
    /// <typeparam name="T">type of the nodes in the forest</typeparam>
    public partial class IndependentColumnFilters<T> : IndependentColumnFilterBase<T> {
        private IForest<T> originalForest;
        private IForest<T> inheritPropertyForest;
        private bool flattenForest;
        private FilterMode filterMode;
        private VoidFunctor clearFunctor;
        /*
         * property to save the filter values for the columns
         */
        private IProperty<IColumn<T>, object> columnFilterProperty;
        /*
         * functor to get the filter property set for a specific column and the given column filter value that has been entered (object typically contains the string from the text field)
         */
        private Functor<IColumn<T>, object, IProperty<T, Bool3>> getRealColumnFilterPropertyFunctor;

        private Functor<IForest<T>, Control, IEnumerable<IProperty<T, Bool3>>> getRealAdditionalFiltersFunctor;

        /// <summary>
        /// Only settings with a non-null value are copied, so a missing key stays absent in the
        /// saved dictionary instead of being stored as an empty string.
        /// </summary>
        private void CopySettings(IFunction<string, object> filter, ExtendedDictionary<string, string> eD, params string[] keys) {
            foreach (String key in keys) {
                object o = filter.Apply(key);
                if (o != null) {
                    eD[key] = o.ToString();
                }
            }
        }
        /// <summary>
        /// retrieves the column filter settings
        /// </summary>
        /// <returns>an enumeration of ExtendedDictionaries that describe the relevant settings for each column filter</returns>
        public override IEnumerable<IFunction<string, string>> GetColumnFilterSettings() {
            List<IFunction<string, string>> res = new List<IFunction<string, string>>();
            IFunction<IColumn<T>, object> filterProperty = columnFilterProperty.GetterFunction;
            // Only columns that have a filter set are visited, and only values that are
            // string-keyed setting functions are saved; other filter values are skipped silently.
            foreach (IColumn<T> col in filterProperty.PreSet) {
                Object o = filterProperty.Apply(col);
                IFunction<string, object> of = o as IFunction<string, object>;
                if (of != null) {
                    ExtendedDictionary<string, string> eD = new ExtendedDictionary<string, string>();
                    string caption = col.Caption;
                    // The caption is the key used to find the column again when the settings are
                    // restored.
                    eD["Caption"] = caption;
                    this.CopySettings(of, eD, "RegularExpression", "MatchCase", "MatchWholeWordOnly", "AsRegularExpression", "Inverse");
                    res.Add(eD);
                }
            }
            return res;
        }

        /// <summary>
        /// A missing value or one that bool.TryParse rejects yields the default; note that a failed
        /// parse writes false into res before returning it.
        /// </summary>
        bool ExtractBool(IFunction<string, string> setting, string name, bool defaultValue) {
            string s = setting.Apply(name);
            bool res = defaultValue;
            if(s != null) {
                bool.TryParse(s, out res);
            }
            return res;
        }
        /// <summary>
        /// sets the column filter settings
        /// </summary>
        /// <param name="settings">an enumeration of ExtendedDictionaries that describe the relevant settings for each column filter</param>
        public override void SetColumnFilterSettings(IEnumerable<IFunction<string, string>> settings) {
            if (settings == null) {
                return;
            }
            IFunction<torneTec.Common.Foundation.FundamentalTypes.Pair<IColumn<T>, object>, bool> filterSetterFunction = ColumnFilterProperty.SetterFunction;
            foreach (IFunction<string, string> eD in settings) {
                string caption = eD.Apply("Caption");
                // Settings whose caption matches no current top-level column are dropped.
                IColumn<T> col = GetColumnForCaption(caption);
                if (col != null) {
                    ExtendedDictionary<string, object> newFilterSettings = new ExtendedDictionary<string, object>();
                    newFilterSettings["RegularExpression"] = eD.Apply("RegularExpression");
                    newFilterSettings["MatchCase"] = ExtractBool(eD, "MatchCase", false);
                    newFilterSettings["MatchWholeWordOnly"] = ExtractBool(eD, "MatchWholeWordOnly", false);
                    // AsRegularExpression defaults to true while the other flags default to false,
                    // so older saved settings without this key are still read as regular
                    // expressions.
                    newFilterSettings["AsRegularExpression"] = ExtractBool(eD, "AsRegularExpression", true);
                    newFilterSettings["Inverse"] = ExtractBool(eD, "Inverse", false);
                    filterSetterFunction.Apply(torneTec.Common.Foundation.FundamentalTypes.FTuple.Get(col, (object)newFilterSettings));
                }
            }

        }

        /// <summary>
        /// orginal forest that should be retrieved from the treeview via the original forest property, from the join with the setter functor this IndependentColumnFilters is handling the filters for the OriginalForest
        /// The property is replaced by the FilteredForest that can be set via the TreeView.FilteredFilter property
        /// </summary>
        public IForest<T> OriginalForest {
            get {
                return originalForest;
            }
            set {
                originalForest = value;
                // The old filter is removed from the tree view before the new forest is set, so it
                // is never applied to rows of the new forest.
                AssociatedTreeView?.SetFilterProperty((IProperty<IEnumerable<T>, bool>)null);
                SetTreeViewSeqForest();
                UpdateFilteredForest();
            }
        }


        private void SetTreeViewSeqForest() {
            TreeView<T> tlst = AssociatedTreeView;
            if (tlst != null) {
                IForest<T> orgForest = OriginalForest;
                ISeqForest<T> seqForest = null;
                if (orgForest != null) {
                    if (NoRepititionsInHierarchy) {
                        seqForest = SeqForestCreator.CreateForIForestNoRepetitions(orgForest, NoRepititionsInHierarchyEqualityComparer);
                    } else {
                        seqForest = SeqForestCreator.CreateForIForest(orgForest);

                    }
                }
                tlst.SetSeqForest(seqForest);
            }
        }
        /// <summary>
        /// set the original forest for the filter
        /// </summary>
        /// <param name="forest">forest of the orignal tree view</param>
        public override void SetOriginalForest(IForest<T> forest) {
            OriginalForest = forest;
        }
        /// <summary>
        /// the forest for which inherit properties should be computed, by default this is the original forest of  the treeview, but can be replaced by some other forest if needed for diagrams etc.
        /// </summary>
        public IForest<T> InheritPropertyForest {
            get {
                // Falls back to the original forest while no separate forest is set.
                return inheritPropertyForest ?? originalForest;
            }
            set {
                inheritPropertyForest = value;
                UpdateFilteredForest();
            }
        }

        /// <summary>
        /// if true and the result tree is empty, the filter is removed again
        /// deprecated, use FilterMode instead and query CurrentFilterMode afterwards to determine whether filter should be removed again
        /// </summary>
        public bool FlattenForest {
            get {
                return flattenForest;
            }
            set {
                // Setting this does not refresh the filtered forest.
                flattenForest = value;
            }
        }

        /// <summary>
        /// the current filter mode, setting it updates the filtered forest
        /// </summary>
        public override FilterMode CurrentFilterMode {
            get {
                return filterMode;
            }
            set {
                filterMode = value;
                UpdateFilteredForest();
            }
        }

        /// <summary>
        /// if true every node can only occur once on a path from the root to a leaf node
        /// </summary>
        public bool NoRepititionsInHierarchy {
            get;
            set;
        }
        /// <summary>
        /// equality comparer for the NoRepititionsInHierarchy property as long that is true
        /// </summary>
        public IEqualityComparer<T> NoRepititionsInHierarchyEqualityComparer {
            get; set;
        }

        /// <summary>
        /// retrieves column for a given caption
        /// </summary>
        /// <param name="caption">caption of the column</param>
        /// <returns>null if no such column is known</returns>
        public IColumn<T> GetColumnForCaption(string caption) {
            // Only top-level columns are searched, and the first column with an equal caption
            // wins.
            TreeView<T> tlst = associatedTreeView;
            if (tlst == null) {
                return null;
            }
            IForest<IColumn<T>> cols = tlst.CurrentColumns;
            if (cols == null) {
                return null;
            }
            foreach (IColumn<T> col in cols.TopNodes) {
                if (col.Caption == caption) {
                    return col;
                }
            }
            return null;
        }

        /// <summary>
        /// should be called by the TreeView when the whole filtering is ended and memory being used should be freed
        /// </summary>
        public void SetClearFunctor(VoidFunctor f) {
            this.clearFunctor = f;
        }

        public override void Clear() {
            VoidFunctor cF = clearFunctor;
            if (cF != null) {
                cF();
            }
        }

        /// <summary>
        /// property storing the column filter value for each column
        /// the actual property of this property functor is created in the function <see cref="CreateDefaultColumnFilterProperty"/>
        /// </summary>
        public override IProperty<IColumn<T>, object> ColumnFilterProperty {
            get {
                return ColumnFilterPropertyImpl;
            }
        }

        private IProperty<IColumn<T>, object> ColumnFilterPropertyImpl {
            get {
                return columnFilterProperty;
            }
            set {
                // The handler is removed from the old property before the new one is attached, so
                // only the current property triggers updates.
                if (columnFilterProperty != null) {
                    columnFilterProperty.Changed -= new VoidFunctor<object, PropertyChangedEventArgs<IColumn<T>, object>>(this.PropertyEventHandler);
                }
                columnFilterProperty = value;
                if (columnFilterProperty != null) {
                    columnFilterProperty.Changed += new VoidFunctor<object, PropertyChangedEventArgs<IColumn<T>, object>>(this.PropertyEventHandler);
                }
            }
        }

        /// <summary>
        /// deprecated, use <see cref="GetRealColumnFilterPropertyFunctor"/> instead
        /// </summary>
        [Obsolete("Use GetRealColumnFilterPropertyFunctor instead")]
        public torneTec.Common.Foundation.BasicDataStructureInterfaces.Functor<IColumn<T>, object, IProperty<T, bool>> GetColumnFilterPropertyFunctor {
            get {
                // Reading always throws; only the setter is usable.
                throw new Exception("Getting value from GetColumnFilterPropertyFunctor does not make sense anymore. Use GetRealColumnFilterPropertyFunctor");
            }
            set {
                if (value == null) {
                    this.GetRealColumnFilterPropertyFunctor = null;
                } else {
                    // Each bool filter is adapted to Bool3, so true and false never map to
                    // Unknown.
                    Functor<bool, Bool3> converter = new Functor<bool, Bool3>((bool b) => new Bool3(b));
                    this.GetRealColumnFilterPropertyFunctor = new Functor<IColumn<T>, object, IProperty<T, Bool3>>((col, obj) => {
                        IProperty<T, bool> p = value(col, obj);
                        if (p == null) {
                            return null;
                        }
                        return ConcatPropertyFunction<T, bool, Bool3>.Create(converter, p);
                    });
                }

            }
        }

        public override void SetGetColumnFilterPropertyFunctor2(Functor<IColumn<T>, object, IProperty<T, Bool3>> f) {
            this.GetRealColumnFilterPropertyFunctor = f;
        }
        public override void SetGetColumnFilterPropertyFunctor(Functor<IColumn<T>, object, IProperty<IEnumerable<T>, Bool3>> f) {
            // This overload always throws.
            throw new NotImplementedException();
        }
        /// <summary>
        /// the real (new) getter functor for the filter property.
        /// Does almost the same as <see cref="GetColumnFilterPropertyFunctor"/>, but the returned property is always <see cref="Bool3"/> instead of <see cref="bool"/>
        /// </summary>
        public Functor<IColumn<T>, object, IProperty<T, Bool3>> GetRealColumnFilterPropertyFunctor {
            get {
                return getRealColumnFilterPropertyFunctor;
            }
            set {
                getRealColumnFilterPropertyFunctor = value;
            }
        }

        /// <summary>
        /// deprecated, use GetRealAdditionalFilterFunctor instead
        /// </summary>
        [Obsolete("Use GetRealAdditionalFiltersFunctor instead")]
        public Functor<IForest<T>, Control, IEnumerable<IProperty<T, bool>>> GetAdditionalFiltersFunctor {
            get {
                throw new Exception("Getting value from GetColumnFilterPropertyFunctor does not make sense anymore. Use GetRealAdditionalFiltersFunctor");
            }
            set {
                if (value == null) {
                    this.GetRealAdditionalFiltersFunctor = null;
                } else {
                    Functor<bool, Bool3> converter = new Functor<bool, Bool3>((bool b) => new Bool3(b));
                    this.GetRealAdditionalFiltersFunctor = new Functor<IForest<T>, Control, IEnumerable<IProperty<T, Bool3>>>((orgForest, control) => {
                        IEnumerable<IProperty<T, bool>> ps = value(orgForest, control);
                        if (ps == null) {
                            return null;
                        }
                        List<IProperty<T, Bool3>> res = new List<IProperty<T, Bool3>>();
                        foreach (IProperty<T, bool> p in ps) {
                            res.Add(ConcatPropertyFunction<T, bool, Bool3>.Create(converter, p));
                        }
                        return res;

                    });
                }

            }
        }



        /// <summary>
        /// additional filters that are not handled by the column filter can be set via this functor
        /// any additional handling for the filter in the GUI (e.g. textbox) has to be handled by the user via the event handler methods
        /// some common filters are deliveres by the Functions class
        /// </summary>
        public Functor<IForest<T>, Control, IEnumerable<IProperty<T, Bool3>>> GetRealAdditionalFiltersFunctor {
            get {
                return getRealAdditionalFiltersFunctor;
            }
            set {
                this.getRealAdditionalFiltersFunctor = value;
            }
        }

        private TreeView<T> associatedTreeView;
        /// <summary>
        /// the treeview the filter is used for (deprecated, use <see cref="ApplyToTreeView(TreeView)"/> instead)
        /// </summary>
        public TreeView<T> AssociatedTreeView {
            get {
                return associatedTreeView;
            }
            set {
                associatedTreeView = value;
                this.SetTreeViewSeqForest();
            }
        }



        /// <summary>
        /// The filter values are stored by column caption, not by column object, so a filter
        /// survives columns being recreated as long as the caption stays the same; two columns with
        /// the same caption share one filter.
        /// </summary>
        private IProperty<IColumn<T>, object> CreateDefaultColumnFilterProperty(out VoidFunctor clearFunctor) {
            SimpleProperty2<string, object> baseProp = SimpleProperty2<string, object>.CreateSimpleStorage();
            clearFunctor = delegate () {// used to remove all filters and clear all memory for filters, mlist, needs to be called when filter is removed, or the whole forest is cleared
                // The keys are copied into a list first because setting a value to null changes
                // the key set being enumerated.
                List<string> keys = new List<string>(baseProp.GetterFunction.PreSet);
                foreach (string key in keys) {
                    baseProp.SetterFunction.Apply(new torneTec.Common.Foundation.FundamentalTypes.Pair<string, object>(key, null));
                }
            };
            var prop = new SimpleProperty<IColumn<T>, Object>();

            var getter = new SimpleFunction<IColumn<T>, object>(delegate (IColumn<T> col) {
                string caption = col.Caption;
                Object o = baseProp.GetterFunction.Apply(caption);
                return o;
            });
            // The column change handler is attached lazily on the first PreSet query, when the
            // tree view is known, and only once, so repeated queries do not stack handlers.
            bool isConnected = false;
            getter.PreSetFunctor = delegate () {
                List<IColumn<T>> res = new List<IColumn<T>>();
                TreeView<T> tlst = AssociatedTreeView;
                if (tlst == null) {
                    return res; //cannot filter anythink, when there is no associated tree view
                }
                IForest<IColumn<T>> cols = tlst.CurrentColumns;
                if (!isConnected) {
                    isConnected = true;
                    cols.Changed += delegate (object forest, ForestChangedEventArgs<IColumn<T>> eFC) {
                        prop.RaiseEvent(null);
                    };
                }
                // PreSet lists only top-level columns that currently have a non-null filter value;
                // stored values for captions without a current column are left out.
                foreach (IColumn<T> col in cols.TopNodes) {
                    Object o = baseProp.GetterFunction.Apply(col.Caption);
                    if (o != null) {
                        res.Add(col);
                    }
                }
                return res;
            };
            prop.GetterFunction = getter;

            prop.SetSetterFunction(delegate (torneTec.Common.Foundation.FundamentalTypes.Pair<IColumn<T>, object> p) {
                string caption = p.First.Caption;
                torneTec.Common.Foundation.FundamentalTypes.Pair<string, object> p1 = FTuple.Get(caption, p.Second);
                return baseProp.SetterFunction.Apply(p1);
            });
            // Any change in the caption store is forwarded as a change of the column property,
            // which in turn makes PropertyEventHandler refresh the filtered forest.
            baseProp.Changed += delegate (object sender, PropertyChangedEventArgs<string, object> eA) {
                prop.RaiseEvent(null);
            };

            return prop;
        }



        /// <summary>
        /// The default property and its clear functor are created together so that Clear empties
        /// exactly the store this instance filters with.
        /// </summary>
        public IndependentColumnFilters() {
            VoidFunctor clearFunctor;

            ColumnFilterPropertyImpl = CreateDefaultColumnFilterProperty(out clearFunctor);
            this.SetClearFunctor(clearFunctor);

            ColumnFilterSetterFunctor = QueryNewFilterValueRegularExpression;
            DefaultFilterImage = CreateDefaultFilterImage();
            DefaultCanFilterImage = CreateDefaultCanFilterImage();
        }



        /// <summary>
        /// should be called after setting the filter functors
        /// deprecated, use <see cref="SetGetColumnFilterPropertyFunctor"/> or <see cref="GetRealColumnFilterPropertyFunctor"/> instead
        /// </summary>
        /// <param name="tV">treeview that has the Getter Functor (source of original property)</param>
        public override void ApplyToTreeView(TreeView<T> tV) {
            AssociatedTreeView = tV;
            tV.ColumnFilterImageProperty = GetColumnFilterImageProperty();
            // The mode is set on the field directly so that the filtered forest is refreshed only
            // once, below.
            filterMode = FilterMode.AllFiltered;
            UpdateFilteredForest();
        }

        private Image defaultFilterImage;

        /// <summary>
        /// default image that is shown when a filter is set
        /// </summary>
        public Image DefaultFilterImage {
            get {
                return defaultFilterImage;
            }
            set {
                defaultFilterImage = value;
            }
        }
        private Image defaultCanFilterImage;

        /// <summary>
        /// default image that is shown when a filter is not set
        /// </summary>
        public Image DefaultCanFilterImage {
            get {
                return defaultCanFilterImage;
            }
            set {
                defaultCanFilterImage = value;
            }
        }

        /// <summary>
        /// should calculate the image to be shown for the given column according to the filter settings
        /// deprecated, use <see cref="GetColumnFilterImageProperty"/> instead
        /// </summary>
        public Image GetColumnFilterImage(IColumn<T> column) {
            IProperty<IColumn<T>, object> prop = ColumnFilterProperty;
            if (column == null || prop == null) {
                return null;
            }
            IFunction<IColumn<T>, object> f = prop.GetterFunction;
            if (f == null) {
                return null;
            }
            Object o = f.Apply(column);
            // Any non-null stored value, whatever its content, counts as a set filter.
            if (o != null) {
                return DefaultFilterImage;
            } else {
                return DefaultCanFilterImage;
            }

        }
        /// <summary>
        /// returns the ColumnFilterImage property with respect to the filter handled by this class
        /// </summary>
        public IProperty<IColumn<T>, Image> GetColumnFilterImageProperty() {
            SimpleProperty<IColumn<T>, Image> sP = new SimpleProperty<IColumn<T>, Image>();
            sP.SetGetterFunction(GetColumnFilterImage);
            VoidFunctor<Object, PropertyChangedEventArgs<IColumn<T>, object>> rEF = (b, c) => { sP.RaiseEvent(null); };
            // will connect and disconnect on demand when property is read
            sP.ChangedWrapper.ConnectFunctor = (b) => { this.ColumnFilterProperty.Changed += rEF; };
            sP.ChangedWrapper.UnConnectFunctor = (b) => { this.ColumnFilterProperty.Changed -= rEF; };
            return sP;
        }
        /// <param name="gFF">functor to create the base property for a column and the value entered by the user</param>
        public Functor<IColumn<T>, Object, IProperty<T, bool>> GetInheritFilterProperty(Functor<IColumn<T>, Object, IProperty<T, bool>> gFF) {
            // The returned functor wraps the base filter so that a node counts as true when it
            // matches itself or any of its children counts as true, recursively via the cached
            // child values.
            Functor<IColumn<T>, Object, IProperty<T, bool>> gFInherit = new Functor<IColumn<T>, Object, IProperty<T, bool>>((column, fV) => {
                IProperty<T, bool> baseProperty = gFF(column, fV);
                if (baseProperty == null) {
                    return null;
                }
                IFunction<T, bool> baseFilter = baseProperty.GetterFunction;
                if (baseFilter == null) {
                    return null;
                }
                // The children are read from OriginalForest, while the cache is built over
                // InheritPropertyForest; both must agree on the hierarchy for the result to be
                // meaningful.
                IForest<T> forest = OriginalForest;
                // Nodes without a computed value default to false.
                Functor<T, bool> defValueF = new Functor<T, bool>((t) => { return false; });
                Functor<T, IFunction<T, bool>, bool> nF = new Functor<T, IFunction<T, bool>, bool>((t, cVF) => {
                    if (baseFilter.Apply(t)) {
                        return true;
                    }
                    foreach (T child in forest.Children(t)) {
                        if (cVF.Apply(child)) {
                            return true;
                        }
                    }
                    return false;
                });
                IProperty<T, bool> newProp = CacheProperty<T, bool>.CreateInheritProperty(
                    InheritPropertyForest,
                    baseProperty,
                    defValueF,
                    nF,
                    null
                );
                // The reference count drops without freeing so the caller, not this functor, owns
                // the cached property.
                DisposableBase.DecrementRefCountNoFree1(newProp);
                return newProp;
                
            });
            return gFInherit;

        }
        /// <param name="baseFilterProperty">the property for the bare filter mode for each node of the forest</param>
        private IProperty<T, Bool3> GetInheritFilterProperty(IProperty<T, Bool3> baseFilterProperty) {
            // A null property or a property without a getter yields null, which
            // UpdateFilteredForest treats as no filter.
            if (baseFilterProperty == null) {
                return null;
            }
            IFunction<T, Bool3> baseFilterGetter = baseFilterProperty.GetterFunction;
            if (baseFilterGetter == null) {
                return null;
            }
            // The inherit rule: a node whose own value is not false keeps that value, and a false
            // value contributes False upward while any other value contributes Unknown, so a
            // parent of a match shows as in between rather than checked.
            InheritProperty<T, Bool3, Bool3> res = new InheritProperty<T, Bool3, Bool3>(
                baseFilterProperty, 
                new Functor<T, Bool3, bool>((t, v) => !v.IsFalse), 
                InheritPropertyForest, 
                new Functor<T, Bool3, Bool3>((t, v) => v),
                new Functor<T, Bool3, Bool3>((t, v) => v.IsFalse ? Bool3.False : Bool3.Unknown), 
                NoRepititionsInHierarchyEqualityComparer);
            // Whenever the inherited value has to be combined anew, the result is always Unknown,
            // which keeps ancestors of matches in the in-between state.
            res.NewInheritedFunctor = new Functor<T, Bool3, Bool3, Bool3>((t1, m1, r1) => Bool3.Unknown); 
            // The reference count is decremented without freeing so the returned property is owned
            // by whoever stores it next rather than by this method.
            DisposableBase.DecrementRefCountNoFree1(res);
            return res;
        }

        /// <summary>
        /// should be called by derived classes as soon as filters have changed
        /// </summary>
        public void UpdateFilteredForest() {
            IForest<T> orgForest = OriginalForest;                               
            ISeqForest<T> seqForest = null;
            // The sequence forest built here is the same shape SetTreeViewSeqForest hands to the
            // tree view, so NoRepititionsInHierarchy and its comparer must be set before the
            // forest for the filter to match what is displayed.
            if (orgForest != null) {
                if (NoRepititionsInHierarchy) {
                    seqForest = SeqForestCreator.CreateForIForestNoRepetitions(orgForest, NoRepititionsInHierarchyEqualityComparer);
                } else {
                    seqForest = SeqForestCreator.CreateForIForest(orgForest);
                    
                }
            }
            IProperty<T, Bool3> completeFilter = GetCompleteFilter();

            IProperty<IEnumerable<T>, bool> result = null;
            // With no complete filter or no original forest the result stays null, and passing
            // null to the tree view removes any filter so all rows are shown.
            if (completeFilter != null && orgForest != null) {
                switch (CurrentFilterMode) {
                    // Exact shows only the nodes whose own combined value is not false; Unknown
                    // counts as a match here, the same as true.
                    case FilterMode.Exact: {
                            IProperty<T, bool> exact =
                              ConcatPropertyFunction<T, Bool3, bool>.Create(t => !t.IsFalse, completeFilter);
                            result = SeqProperty.CreateFromSimpleProperty(exact);
                        }
                        break;
                    // AllFiltered keeps a node when it matches itself or when its value is
                    // inherited as not false, so ancestors of matching rows stay visible to keep
                    // the path to them.
                    case FilterMode.AllFiltered: {
                            IProperty<T, Bool3> inherit = GetInheritFilterProperty(completeFilter);
                            IProperty<T, bool> filter = ConcatPropertyFunction<T, Bool3, bool>.Create(t => !t.IsFalse, inherit);
                            result = SeqProperty.CreateFromSimpleProperty(filter);
                        }
                        break;
                    // Maximal additionally keeps every node that has a true predecessor on its
                    // path, so whole branches below a matching node are shown too.
                    case FilterMode.Maximal: {
                            IProperty<T, Bool3> inherit = GetInheritFilterProperty(completeFilter);
                            IProperty<IEnumerable<T>, Bool3> iSeqProp =
                                SeqProperty.CreateFromSimpleProperty(inherit);
                            IProperty<IEnumerable<T>, bool> interm =
                                SeqProperty.CreateHasTruePredecessor<T>(iSeqProp);
                            result = interm;
                        }
                        break;
                }
            }

            // The filter is still computed without a tree view, but only takes effect once one is
            // associated.
            if (AssociatedTreeView != null) {
                AssociatedTreeView.SetFilterProperty(result);
            }
        }

        private void PropertyEventHandler(object sender, PropertyChangedEventArgs<IColumn<T>, object> eA) {
            UpdateFilteredForest();
        }
        /// <summary>
        /// creates an image for a default filter 
        /// </summary>
        private Image CreateDefaultFilterImage() {
            return GenerateBitmap(SystemColors.Highlight);
        }
        /// <summary>
        /// creates an image for a potential filter 
        /// </summary>
        private Image CreateDefaultCanFilterImage() {
            return GenerateBitmap(SystemColors.ControlDark);
        }

        private Image GenerateBitmap(Color color) {
            // Produces a 6 by 6 pixel square filled with one color, used as the header indicator.
            Bitmap b = new Bitmap(6, 6);
            for (int i = 0; i < 6; i++) {
                for (int j = 0; j < 6; j++) {
                    b.SetPixel(i, j, color);
                }
            }
            return b;
        }

    }
}

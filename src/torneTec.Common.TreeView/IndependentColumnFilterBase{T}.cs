/*
 * Provides a generic base for per-column tree view filters. It turns a column's stored filter
 * settings into a property that gives a Bool3 verdict for each item, or for each sequence of
 * items, and it lets the user edit those settings in a modal regular-expression dialog. Subclasses
 * supply the filter property, the forest and the tree view wiring.
 * SetGetColumnFilterPropertyFunctor1 adapts bool-valued filter factories to the Bool3 form that
 * SetGetColumnFilterPropertyFunctor2 takes. The regex filters read their settings once, when they
 * are built. Column changes reach dependents through the connect and unconnect hooks on the
 * property's ChangedWrapper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIDataStructures.DialogSpecification;
using torneTec.Common.Foundation.GUIDataStructures.Misc;

namespace torneTec.Common.TreeView
{
    public abstract class IndependentColumnFilterBase<T> : IndependentColumnFilterBase
    {
        // this function will be used as the set function for the IProperty that specifies the filter for a column
        public VoidFunctor<IColumn<T>, Point> ColumnFilterSetterFunctor { get; set; }

        protected IndependentColumnFilterBase()
        {
        }


        public abstract IProperty<IColumn<T>, object> ColumnFilterProperty { get; }


        public abstract void SetOriginalForest(IForest<T> forest);


        public abstract void SetGetColumnFilterPropertyFunctor2(Functor<IColumn<T>, object, IProperty<T, Bool3>> f);

        public abstract void SetGetColumnFilterPropertyFunctor(Functor<IColumn<T>, object, IProperty<IEnumerable<T>, Bool3>> f);

        public abstract void ApplyToTreeView(TreeView<T> tV);


        #region Setup

        //
        // For this treeview, we want to return property of Type Bool3
        // because this is to allow all columns to contribute to the filtering in the same property type,
        // since Bool3-Disjunction is an operator that can still be reduced to only one output
        //
        // Here, we offer the programmer to support either
        // IProperty<T, bool> (you can use SetGetColumnFilterPropertyFunctor1(...))
        // or IProperty<T, Bool3> (you can use SetGetColumnFilterPropertyFunctor2(...))

        public void SetGetColumnFilterPropertyFunctor1(Functor<IColumn<T>, object, IProperty<T, bool>> f)
        {
            // Maps each bool verdict to its Bool3 counterpart: true gives new Bool3(true) and
            // false gives new Bool3(false).
            Functor<bool, Bool3> converter = 
                delegate(bool b) { return new Bool3(b); };

            Functor<IColumn<T>, object, IProperty<T, Bool3>> c =
                delegate(IColumn<T> col, object obj) {
                    IProperty<T, bool> p = f(col, obj);
                    // A null from the caller's factory passes through as null, meaning no filter
                    // for this column, instead of being wrapped.
                    if (p == null) return null;
                    // The composed property reads p for an item and runs the result through
                    // converter, so callers only ever see Bool3.
                    return ConcatPropertyFunction<T, bool, Bool3>.Create(converter, p);
                };

            SetGetColumnFilterPropertyFunctor2(c);
        }
        #endregion // Setup


        /// <summary>
        /// Builds a per-item filter from a settings object read by string keys. It returns null,
        /// meaning no filter, when obj is not an IFunction&lt;string, object&gt; or the expression
        /// is null or empty. The bool keys are unboxed directly, so a missing or non-bool value
        /// throws here.
        /// </summary>
        public IProperty<T, Bool3> GetFilterByRegularExpressionProperty(IColumn<T> column, object obj)
        {
            IFunction<string, object> ff = obj as IFunction<string, object>;
            if (ff == null) return null;

            string regexContents = (string)ff.Apply("RegularExpression");
            if (string.IsNullOrEmpty(regexContents)) return null;

            bool asRegex = (bool)ff.Apply("AsRegularExpression");
            // Plain-text mode escapes metacharacters, so "a.b" matches only the literal "a.b" and
            // not "axb".
            if (!asRegex)
                regexContents = Regex.Escape(regexContents);
            
            bool matchWholeWord = (bool)ff.Apply("MatchWholeWordOnly");
            // The word boundaries are added after escaping so they keep their regex meaning; for
            // example "cat" then matches "the cat" but not "concat".
            if (matchWholeWord)
                regexContents = "\\b" + regexContents + "\\b";

            RegexOptions options = RegexOptions.None;
            bool matchCase = (bool)ff.Apply("MatchCase");
            if (!matchCase)
                options |= RegexOptions.IgnoreCase;

            bool inverse = (bool)ff.Apply("Inverse");

            // The pattern and options are fixed at this point. Changing the settings later needs a
            // new property, and an invalid pattern in regex mode throws here.
            Regex rE = new Regex(regexContents, options);

            Functor<T, Bool3> f = delegate(T t) {
                string s = ColumnValueAsString(column, t);
                // A null string becomes empty, so IsMatch always gets a string and, for example,
                // "^$" treats missing values as matches.
                if (s == null) s = "";
                // XOR with inverse flips the verdict: a match with inverse true yields false, and
                // a non-match yields true.
                return new Bool3(rE.IsMatch(s) ^ inverse);
            };


            SimpleProperty<T, Bool3> sP = new SimpleProperty<T, Bool3>();

            sP.SetGetterFunction(f);

            // Any change to the column is forwarded as this property's changed event, so filters
            // that depend on it evaluate again.
            VoidFunctor<object, ColumnChangedEventArgs<T>> rEF = 
                delegate(object sender, ColumnChangedEventArgs<T> e) {
                    sP.RaiseEvent(null);
                };

            // The column refers to rEF only between the connect and unconnect calls, so
            // subscribing and unsubscribing must be paired to detach it.
            sP.ChangedWrapper.ConnectFunctor = delegate(object o) {
                column.Changed += rEF;
            };
            sP.ChangedWrapper.UnConnectFunctor = delegate(object o) {
                column.Changed -= rEF;
            };


            return sP;
        }


        /// <summary>
        /// Does the same as GetFilterByRegularExpressionProperty with identical settings handling.
        /// The difference is that it evaluates a sequence of items through the column's hierarchy
        /// value instead of a single item.
        /// </summary>
        public IProperty<IEnumerable<T>, Bool3> GetFilterByRegularExpressionProperty1(IColumn<T> column, object obj)
        {
            IFunction<string, object> ff = obj as IFunction<string, object>;
            if (ff == null) return null;

            string regexContents = (string)ff.Apply("RegularExpression");
            if (string.IsNullOrEmpty(regexContents)) return null;

            bool asRegex = (bool)ff.Apply("AsRegularExpression");
            if (!asRegex)
                regexContents = Regex.Escape(regexContents);
            
            bool matchWholeWord = (bool)ff.Apply("MatchWholeWordOnly");
            if (matchWholeWord)
                regexContents = "\\b" + regexContents + "\\b";

            RegexOptions options = RegexOptions.None;
            bool matchCase = (bool)ff.Apply("MatchCase");
            if (!matchCase)
                options |= RegexOptions.IgnoreCase;

            bool inverse = (bool)ff.Apply("Inverse");

            Regex rE = new Regex(regexContents, options);

            Functor<IEnumerable<T>, Bool3> f = delegate(IEnumerable<T> t) {
                string s = ColumnValueAsString1(column, t);
                if (s == null) s = "";
                return new Bool3(rE.IsMatch(s) ^ inverse);
            };


            SimpleProperty<IEnumerable<T>, Bool3> sP = new SimpleProperty<IEnumerable<T>, Bool3>();

            sP.SetGetterFunction(f);

            VoidFunctor<object, ColumnChangedEventArgs<T>> rEF = 
                delegate(object sender, ColumnChangedEventArgs<T> e) {
                    sP.RaiseEvent(null);
                };

            sP.ChangedWrapper.ConnectFunctor = delegate(object o) {
                column.Changed += rEF;
            };
            sP.ChangedWrapper.UnConnectFunctor = delegate(object o) {
                column.Changed -= rEF;
            };


            return sP;
        }



        #region Specific user interaction
        /// <summary>
        /// Shows a modal dialog to edit this column's regex filter. The dialog starts from the
        /// column's current filter value, or from the dialog defaults if there is none. On confirm,
        /// it writes the new settings through ColumnFilterProperty's setter as a (column, contents)
        /// tuple.
        /// </summary>
        public void QueryNewFilterValueRegularExpression(IColumn<T> column, Point p)
        {
            SimpleDialogSpecification dS = new SimpleDialogSpecification(
                delegate (IDialogSpecification dS1, IFunction<string, object> defaultContents) {
                    // The cast assumes the stored filter value is an IFunction<string, object> or
                    // null; any other stored type throws.
                    IFunction<string, object> contents = (IFunction<string, object>)ColumnFilterProperty.GetterFunction.Apply(column);
                    if (contents == null) contents = defaultContents;
                    RegexControl rC = new RegexControl(contents);
                    rC.Name = Localization.LocalizeDefault("Column Filter Expression for Column: ", "TreeView.IndependentColumnFilters.QueryNewFilterValueRegularExpression", DynamicEnv, column.Caption);
                    return rC;
                },
                delegate (IDialogSpecification dS2, Control ctrl) {
                    RegexControl rC = (RegexControl)ctrl;

                    if (!rC.IsRegexValid) {
                        // A pattern that fails to parse gives a negative result and leaves the
                        // current filter unchanged.
                        return new ProblemDesc(false);
                    }
                    #region Der RegExec - String darf leer bleiben
                    var regex = rC.Regex;
                    // Null contents clear the column's filter. This matches
                    // GetFilterByRegularExpressionProperty, which builds no filter for an empty
                    // expression.
                    IFunction<string, object> contents = null;
                    if (!string.IsNullOrEmpty(regex)) { 
                        contents = rC.GetContents();
                    }
                    #endregion
                    ColumnFilterProperty.SetterFunction.Apply(FTuple.Get(column, (object)contents));

                    return new ProblemDesc(true);
                }
            );

            // Notwendig für F1-Hilfe
            dS.SetHelpInformation("SetColumnFilterDialog", "TreeView");

            // Reads the current settings back out of the dialog's RegexControl.
            dS.GetControlContentsFunctor = delegate(Control ctrl) {
                return ((RegexControl)ctrl).GetContents();
            };

            System.Windows.Forms.Form f = DialogHelper.CreateModalDialog(dS);
            // ShowDialog blocks until the dialog closes; any filter update has already happened in
            // the confirm callback.
            f.ShowDialog();
        }
        #endregion



        /// <summary>
        /// Formats an item's column value as text. The column's IType formatter is preferred, then
        /// ToString; a null value with no type gives "". The caller still guards against a null
        /// result.
        /// </summary>
        protected string ColumnValueAsString(IColumn<T> column, T t)
        {
            object obj = column.Value(t);
            string str = "";
            IType i = column.ValueType(t);
            if (i != null)
                str = i.ValueToString(obj);
            else if (obj != null)
                str = obj.ToString();
            return str;
        }

        protected string ColumnValueAsString1(IColumn<T> column, IEnumerable<T> t)
        {
            // Uses the hierarchy value for the whole sequence, while the type lookup goes through
            // the sequence overload of ValueType.
            object obj = column.HierarchyValue(t);
            string str = "";
            IType i = column.ValueType(t);
            if (i != null)
                str = i.ValueToString(obj);
            else if (obj != null)
                str = obj.ToString();
            return str;
        }

    }
}

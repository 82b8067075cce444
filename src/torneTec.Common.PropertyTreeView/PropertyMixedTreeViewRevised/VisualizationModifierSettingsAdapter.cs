/*
 * Exposes the view model's selected view and selected tab as a string-keyed property with two
 * keys, so generic property code can read them, set them and list their choices. The getter,
 * setter and value-type functions all switch on the same two key constants and throw
 * ArgumentException for any other key. Reads and writes go straight to the view model, and the
 * allowed values come from functors that query the view model's available views and tabs each time
 * they are evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
    internal sealed class VisualizationModifierSettingsAdapter<T> : PropertyBase<string, object>
    {
        #region Constants

        /// <summary>
        /// Key for the selected view; it is offered in PreSet only when view selection is shown.
        /// </summary>
        private const string CurrentView = "CurrentView";

        /// <summary>
        /// Key for the selected tab, which the view model calls SelectedTab; it is always offered
        /// in PreSet.
        /// </summary>
        private const string CurrentSubstructure = "CurrentSubstructure";

        #endregion

        #region Private fields

        private readonly IPropertyMixedTreeViewViewModel<T> viewModel;

        private readonly GetterFunctionImpl getterFunctionImpl;

        private readonly SetterFunctionImpl setterFunctionImpl;

        private readonly ValueTypeFunctionImpl valueTypeFunctionImpl;

        private readonly PropertyMixedTreeViewArguments<T> arguments;

        #endregion

        #region Constructors

        internal VisualizationModifierSettingsAdapter(IPropertyMixedTreeViewViewModel<T> viewModel, PropertyMixedTreeViewArguments<T> arguments)
        {
            this.viewModel = viewModel;
            this.arguments = arguments;
            this.getterFunctionImpl = new GetterFunctionImpl(this);
            this.setterFunctionImpl = new SetterFunctionImpl(this);
            this.valueTypeFunctionImpl = new ValueTypeFunctionImpl(this);
        }
        #endregion

        #region Public methods

        public override IFunction<string, object> GetterFunction => this.getterFunctionImpl;

        public override IFunction<Pair<string, object>, bool> SetterFunction => this.setterFunctionImpl;

        public override IFunction<string, IType> ValueTypeFunction => this.valueTypeFunctionImpl;

        #endregion

        #region implementation

        private sealed class GetterFunctionImpl : FunctionBase<string, object>
        {
            #region Private fields
            private readonly VisualizationModifierSettingsAdapter<T> visualizationModifierSettingsAdapter;
            private readonly IList<string> preset;
            #endregion

            #region constructors

            internal GetterFunctionImpl(VisualizationModifierSettingsAdapter<T> visualizationModifierSettingsAdapter)
            {
                this.visualizationModifierSettingsAdapter = visualizationModifierSettingsAdapter;
                // PreSet is fixed at construction as CurrentSubstructure, followed by CurrentView
                // when ShowViewSelection was true; changing the argument later does not change the
                // list.
                this.preset = new List<string> { CurrentSubstructure };
                if (this.visualizationModifierSettingsAdapter.arguments.ShowViewSelection) { preset.Add(CurrentView); }
            }
            #endregion

            #region Implementation of BaseBase<T>

            public override IEnumerable<string> PreSet => this.preset;

            #endregion

            #region Public methods

            public override object Apply(string t)
            {
                // Apply still answers CurrentView when that key is absent from PreSet.
                if (CurrentView.Equals(t)) { return this.visualizationModifierSettingsAdapter.viewModel.SelectedView; }
                if (CurrentSubstructure.Equals(t)) { return this.visualizationModifierSettingsAdapter.viewModel.SelectedTab; }
                throw new ArgumentException(@"Unexpected visualization modifier '" + t + @"'");
            }
            #endregion
        }

        private sealed class SetterFunctionImpl : FunctionBase<Pair<string, object>, bool>
        {
            #region Private fields
            private readonly VisualizationModifierSettingsAdapter<T> visualizationModifierSettings;
            #endregion

            #region Constructors

            internal SetterFunctionImpl(VisualizationModifierSettingsAdapter<T> visualizationModifierSettings)
            {
                this.visualizationModifierSettings = visualizationModifierSettings;
            }
            #endregion

            #region Implementation of FunctionBase<Pair<VisualizationModifierSettings,object>,bool>

            public override bool Apply(Pair<string, object> t)
            {
                if (CurrentView.Equals(t.First))
                {
                    // The value must be a string or null, or the cast throws InvalidCastException;
                    // both known keys return true without checking the value against the available
                    // views or tabs.
                    this.visualizationModifierSettings.viewModel.SelectedView = (string)t.Second;
                    return true;
                }
                if (CurrentSubstructure.Equals(t.First))
                {
                    this.visualizationModifierSettings.viewModel.SelectedTab = (string)t.Second;
                    return true;
                }
                // The message shows the whole pair t, not only its key.
                throw new ArgumentException($@"Unexpected visualization modifier '{t}'");
            }
            #endregion
        }

        private sealed class ValueTypeFunctionImpl : FunctionBase<string, IType>
        {
            private readonly IType viewsIType;
            private readonly IType tabsIType;

            internal ValueTypeFunctionImpl(VisualizationModifierSettingsAdapter<T> visualizationModifierSettingsAdapter)
            {
                // Built once; the lambdas read AvailableViews and AvailableTabs when the functor
                // runs, so each query reflects the view model's current lists.
                this.viewsIType = new SimpleType
                {
                    ValuesFunctor =
                        new Functor<IEnumerable<object>>(() => visualizationModifierSettingsAdapter.viewModel.AvailableViews)
                };
                this.tabsIType = new SimpleType
                {
                    ValuesFunctor =
                        new Functor<IEnumerable<object>>(() => visualizationModifierSettingsAdapter.viewModel.AvailableTabs)
                };
            }

            #region Implementation of FunctionBase<string,IType>

            /// <summary>
            /// The same IType instance is returned for every call with a given key.
            /// </summary>
            public override IType Apply(string t)
            {
                if (CurrentView.Equals(t)) { return this.viewsIType; }
                if (CurrentSubstructure.Equals(t)) { return this.tabsIType; }
                throw new ArgumentException(@"Unexpected visualization modifier '" + t + @"'");
            }
            #endregion
        }
        #endregion
    }
}

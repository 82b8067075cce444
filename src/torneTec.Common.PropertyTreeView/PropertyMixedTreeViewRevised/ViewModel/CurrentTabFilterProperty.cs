/*
 * Supplies a Bool3 filter that says whether a group of tree nodes belongs to the tab currently
 * selected in the view model. Only the group's first node is tested, and SelectedTab is read on
 * every call, so the result follows tab changes without any cached state.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    internal sealed class CurrentTabFilterProperty<T>
        : PropertyBase<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>
    {
        private readonly IPropertyMixedTreeViewViewModel<T> viewModel;

        private readonly GetterFunctionImpl getterFunctionImpl;

        internal CurrentTabFilterProperty(IPropertyMixedTreeViewViewModel<T> viewModel)
        {
            this.viewModel = viewModel;
            this.getterFunctionImpl = new GetterFunctionImpl(this);
        }

        #region Implementation of PropertyBase<IEnumerable<IPropertyMixedTreeViewNode<T>>,Bool3>

        public override IFunction<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3> GetterFunction => this.getterFunctionImpl;
        #endregion

        private sealed class GetterFunctionImpl : FunctionBase<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>
        {
            private readonly CurrentTabFilterProperty<T> currentTabFilterProperty;

            internal GetterFunctionImpl(CurrentTabFilterProperty<T> currentTabFilterProperty)
            {
                this.currentTabFilterProperty = currentTabFilterProperty;
            }

            public override Bool3 Apply(IEnumerable<IPropertyMixedTreeViewNode<T>> eN)
            {
                // An empty group gives False, as does a null first node; a node not in SelectedTab
                // also gives False, so this filter never answers Unknown.
                var oneNodeForCheckingWhetherItSatisfiesThePredicate = eN.FirstOrDefault();
                if (oneNodeForCheckingWhetherItSatisfiesThePredicate != null &&
                    oneNodeForCheckingWhetherItSatisfiesThePredicate.IsInTab(this.currentTabFilterProperty.viewModel.SelectedTab))
                {
                    return Bool3.True;
                }
                    
                return Bool3.False;
            }
        }
    }
}

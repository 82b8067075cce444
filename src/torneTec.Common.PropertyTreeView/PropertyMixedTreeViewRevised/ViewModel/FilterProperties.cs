/*
 * Two Bool3 filters over groups of tree nodes, both judged by the group's first node through a
 * replaceable value property. IsSignificantFilterProperty reads a per-node additional-information
 * entry and can only exclude a group or leave it undecided; SettableFilterProperty asks the value
 * property's settable function and yields True or False. Both forward every Changed event of the
 * current value property as a change of their own. UpdateValueProperty reinstalls the connect and
 * unconnect functors so that the subscription follows the new property.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers.Auxiliary;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    internal sealed class IsSignificantFilterProperty<T>
        : PropertyBase<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>
    {
        #region Private fields

        /// <summary>
        /// Key passed together with the node to IndividualAdditionalInformationFunction.
        /// </summary>
        internal const string IndividualAdditionalInformationKey = @"IsCurrentlySignificantProperty";

        private IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty;

        private readonly GetterFunctionImpl getterFunctionImpl;
        #endregion

        #region Constructors

        internal IsSignificantFilterProperty(IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty)
        {
            // Runs before getterFunctionImpl is assigned; UpdateValueProperty touches only the
            // ChangedWrapper and valueProperty.
            this.UpdateValueProperty(valueProperty);
            this.getterFunctionImpl = new GetterFunctionImpl(this);
        }
        #endregion

        #region Public methods

        internal void UpdateValueProperty(IProperty<IPropertyMixedTreeViewNode<T>,object> valuePropertyArg)
        {
            // Old functors are cleared before the field changes; the new functors read the field
            // when they are called, so they subscribe to and unsubscribe from whichever property
            // is current at that time.
            this.ChangedWrapper.ClearConnectionFunctors();
            this.valueProperty = valuePropertyArg;
            this.ChangedWrapper.SetConnectFunctors(new VoidFunctor<object>(this.ConnectFunctor), new VoidFunctor<object>(this.UnconnectFunctor));
        }
        #endregion

        #region Implementation details

        private void ConnectFunctor(object o)
        {
            this.valueProperty.Changed += this.ValuePropertyOnChanged;
        }

        private void UnconnectFunctor(object o)
        {
            this.valueProperty.Changed -= this.ValuePropertyOnChanged;
        }

        private void ValuePropertyOnChanged(object t1, PropertyChangedEventArgs<IPropertyMixedTreeViewNode<T>, object> t2)
        {
            // Raised with null arguments because the filter has no per-row old and new values;
            // listeners only learn that the filter result may have changed.
            this.RaiseEvent((PropertyChangedEventArgs<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>)null);
        }
        #endregion

        #region Implementation of PropertyBase<IEnumerable<IPropertyMixedTreeViewNode<T>>,Bool3>

        public override IFunction<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3> GetterFunction => this.getterFunctionImpl;
        #endregion

        private sealed class GetterFunctionImpl : FunctionBase<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>
        {
            #region Private fields

            private readonly IsSignificantFilterProperty<T> isSignificantFilterProperty;
            #endregion

            #region Constructors

            internal GetterFunctionImpl(IsSignificantFilterProperty<T> isSignificantFilterProperty)
            {
                this.isSignificantFilterProperty = isSignificantFilterProperty;
            }
            #endregion

            #region implementation

            public override Bool3 Apply(IEnumerable<IPropertyMixedTreeViewNode<T>> eN)
            {
                // Returns False only when the entry for the first node is a Bool3 that is false;
                // an empty group, a missing or non-Bool3 entry, and true or unknown entries all
                // give Unknown, so this filter never forces a group in.
                var oneNodeForCheckingWhetherItSatisfiesThePredicate = eN.FirstOrDefault();
                if (oneNodeForCheckingWhetherItSatisfiesThePredicate!=null)
                {
                    if (this.isSignificantFilterProperty.valueProperty.IndividualAdditionalInformationFunction.Apply(
                                FTuple.Get<IPropertyMixedTreeViewNode<T>, string>(
                                    oneNodeForCheckingWhetherItSatisfiesThePredicate, IndividualAdditionalInformationKey)) is Bool3 significant)
                        if (significant.IsFalse) return Bool3.False;
                }
                return Bool3.Unknown;
            }
            #endregion
        }
    }

    /// <summary>
    /// Filter that is True only when the value property reports the group's first node as settable.
    /// </summary>
    internal sealed class SettableFilterProperty<T>
        : PropertyBase<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>
    {
        #region Private fields

        private IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty;

        private readonly GetterFunctionImpl getterFunctionImpl;
        #endregion

        #region Constructors

        internal SettableFilterProperty(IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty)
        {
            this.UpdateValueProperty(valueProperty);
            this.getterFunctionImpl = new GetterFunctionImpl(this);
        }
        #endregion

        #region Public methods

        internal void UpdateValueProperty(IProperty<IPropertyMixedTreeViewNode<T>, object> valuePropertyArg)
        {
            this.ChangedWrapper.ClearConnectionFunctors();
            this.valueProperty = valuePropertyArg;
            this.ChangedWrapper.SetConnectFunctors(new VoidFunctor<object>(this.ConnectFunctor), new VoidFunctor<object>(this.UnconnectFunctor));
        }
        #endregion

        #region Implementation details

        private void ConnectFunctor(object o)
        {
            this.valueProperty.Changed += this.ValuePropertyOnChanged;
        }

        private void UnconnectFunctor(object o)
        {
            this.valueProperty.Changed -= this.ValuePropertyOnChanged;
        }

        private void ValuePropertyOnChanged(object t1, PropertyChangedEventArgs<IPropertyMixedTreeViewNode<T>, object> t2)
        {
            // Same null-argument forwarding as in the significance filter.
            this.RaiseEvent((PropertyChangedEventArgs<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>)null);
        }
        #endregion

        #region Implementation of PropertyBase<IEnumerable<IPropertyMixedTreeViewNode<T>>,Bool3>

        public override IFunction<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3> GetterFunction => this.getterFunctionImpl;
        #endregion

        private sealed class GetterFunctionImpl : FunctionBase<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>
        {
            #region Private fields

            private readonly SettableFilterProperty<T> settableFilterProperty;
            #endregion

            #region Constructors

            internal GetterFunctionImpl(SettableFilterProperty<T> settableFilterProperty)
            {
                this.settableFilterProperty = settableFilterProperty;
            }
            #endregion

            #region implementation

            public override Bool3 Apply(IEnumerable<IPropertyMixedTreeViewNode<T>> eN)
            {
                var oneNodeForCheckingWhetherItSatisfiesThePredicate = eN.FirstOrDefault();
                // Unknown from SettableFunction maps to False, as do an empty group and a null
                // first node.
                if (oneNodeForCheckingWhetherItSatisfiesThePredicate != null && this.settableFilterProperty.valueProperty.SettableFunction.Apply(oneNodeForCheckingWhetherItSatisfiesThePredicate).IsTrue)
                {
                    return Bool3.True;
                }
                return Bool3.False;
            }
            #endregion
        }
    }
}

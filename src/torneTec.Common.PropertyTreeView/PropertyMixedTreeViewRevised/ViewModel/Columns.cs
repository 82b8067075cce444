/*
 * Builds the Name and Value columns of the tree view from the view model's name and value
 * properties, and lets either property be swapped later without recreating the columns. Each
 * column is bound to a decorator whose decorated property can be reassigned, and that decorator
 * drops the first event raised after a reassignment. The value side is also wrapped in a per-node
 * cache of settable results, which is cleared whenever an event passes through it or its event
 * knowledge is reset. Each column also follows the view model's TransactionHandler through
 * PropertyChanged.
 */
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.Foundation.GUIInterfaces;
using System.ComponentModel;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    internal class Columns<T>
    {
        #region Private fields

        internal const string NameColumnString = "Name";
        internal const string ValueColumnString = "Value";

        /// <summary>
        /// Kept so UpdateNameProperty and UpdateValueProperty can change what the existing columns
        /// read, since the columns hold these decorators and not the raw properties.
        /// </summary>
        private readonly DecoratorPropertyThatDoesNotSendEventWhenDecorateeChanges nameColumnProperty;
        private readonly DecoratorPropertyThatDoesNotSendEventWhenDecorateeChanges valueColumnProperty; 
        #endregion

        #region Constructors and Destructors

        internal Columns(IPropertyMixedTreeViewViewModel<T> viewModel)
        {
            this.nameColumnProperty = new DecoratorPropertyThatDoesNotSendEventWhenDecorateeChanges(viewModel.NameProperty);
            // Uses the same wrapping as UpdateValueProperty, so the value column behaves alike
            // before and after a swap.
            this.valueColumnProperty = new DecoratorPropertyThatDoesNotSendEventWhenDecorateeChanges(new IsSettableCacheProperty<IPropertyMixedTreeViewNode<T>,object>(new CacheProperty<IPropertyMixedTreeViewNode<T>,object>(viewModel.ValueProperty)));
            this.Name = CreateColumn(NameColumnString, this.nameColumnProperty, viewModel);
            this.Value = CreateColumn(ValueColumnString, this.valueColumnProperty, viewModel);
        }

        #endregion

        #region Public Properties
        internal IColumn<IPropertyMixedTreeViewNode<T>> Name { get; }
        
        internal IColumn<IPropertyMixedTreeViewNode<T>> Value { get; }

        #endregion

        #region Public methods

        internal void UpdateNameProperty(IProperty<IPropertyMixedTreeViewNode<T>,object> nameProperty)
        {
            this.nameColumnProperty.Decorated = nameProperty;
        }
        internal void UpdateValueProperty(IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty)
        {
            // Called on the decorator that stays attached to the column, before the new property
            // is assigned.
            this.valueColumnProperty.ResetEventKnowledge();
            // A fresh cache pair is built around the new property, so settable results computed
            // for the previous property are not reused.
            this.valueColumnProperty.Decorated = new IsSettableCacheProperty<IPropertyMixedTreeViewNode<T>,object>(new CacheProperty<IPropertyMixedTreeViewNode<T>,object>(valueProperty));
        }
        #endregion

        #region implementation details
        
        /// <summary>
        /// Creates a PropertyColumn over prop with a fixed caption, the default width, and sorting
        /// and moving switched off.
        /// </summary>
        private static IColumn<IPropertyMixedTreeViewNode<T>> CreateColumn(string columnName, IProperty<IPropertyMixedTreeViewNode<T>, object> prop, IPropertyMixedTreeViewViewModel<T> viewModel)
        {
            var column = new PropertyColumn<IPropertyMixedTreeViewNode<T>>(prop);
            column.SetLocalCaption(columnName);
            column.SetLocalWidth(ColumnBase<IGenericObject>.DefaultWidth);
            // LocalTransaction starts as the current handler and is reassigned by the
            // PropertyChanged handler below whenever TransactionHandler changes;
            // ExplicitTransaction is a new SimpleTransaction for each column.
            column.LocalTransaction = viewModel.TransactionHandler;
            column.ExplicitTransaction = new SimpleTransaction();
            column.SetStandardITypeTransactionFunctor();
            // The column passes in a dispose callback, which is invoked each time the view model
            // reports a TransactionHandler change.
            column.SetTransactionRegisterDisposerFunctor(callbackOnDispose =>
            {
                viewModel.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName.Equals(nameof(viewModel.TransactionHandler)))
                    {
                        callbackOnDispose.Invoke();
                    }
                };
            });
            column.SetAdditionalInformation("AllowSort", false);
            column.SetAdditionalInformation("AllowMove", false);
            column.SetAdditionalInformation("AllowMoveToCustomizationForm", false);
            viewModel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName.Equals(nameof(viewModel.TransactionHandler)))
                {
                    column.LocalTransaction = viewModel.TransactionHandler;
                }
            };
            return column;
        }

        /// <summary>
        /// Remembers the settable result for each row object, so SettableFunction is evaluated once
        /// per row until the cache is cleared by ResetEventKnowledge or by any raised event.
        /// </summary>
        private sealed class
            IsSettableCacheProperty<TR,TS> : DecoratorProperty<TR,TS>
        {
            private IDictionary<TR,Bool3> cache;

            public IsSettableCacheProperty(IProperty<TR,TS> decorated) :
                base(decorated)
            {
                this.cache = new Dictionary<TR,Bool3>();
                this.SettableFunction =
                    new SimpleFunction<TR,Bool3>(r =>
                    {
                        // TryGetValue runs before Add, so a row is never added twice; a null row
                        // would make the dictionary throw.
                        if (this.cache.TryGetValue(r, out var isSettable)) return isSettable;

                        // base.SettableFunction is the base class's getter, not the override on
                        // this class, so this call does not recurse into this lambda.
                        isSettable = base.SettableFunction.Apply(r);
                        this.cache.Add(r, isSettable);

                        return isSettable;
                    });
            }

            #region Overrides of PropertyBase<TR,TS>

            public override IFunction<TR, Bool3> SettableFunction { get; set; }

            public override void ResetEventKnowledge()
            {
                this.cache.Clear();
                base.ResetEventKnowledge();
            }

            public override void Dispose()
            {
                this.cache = null;
                base.Dispose();
            }

            public override void RaiseEvent(PropertyChangedEventArgs<TR,TS> eA)
            {
                // The null-conditional lets an event that arrives after Dispose pass through
                // without throwing.
                this.cache?.Clear();
                base.RaiseEvent(eA);
            }
            #endregion
        }

        /// <summary>
        /// Lets the decorated property be reassigned through Decorated while dropping the first
        /// RaiseEvent that follows the assignment; later events pass through unchanged.
        /// </summary>
        private sealed class
            DecoratorPropertyThatDoesNotSendEventWhenDecorateeChanges : DecoratorProperty<IPropertyMixedTreeViewNode<T>,object>
        {
            private bool suppressEventHack;

            public DecoratorPropertyThatDoesNotSendEventWhenDecorateeChanges(IProperty<IPropertyMixedTreeViewNode<T>,object> prop) : base(prop)
            {
            }

            /// <summary>
            /// Write-only and hides the base member; the flag is set before the base assignment, so
            /// an event raised during that assignment is already the one dropped.
            /// </summary>
            public IProperty<IPropertyMixedTreeViewNode<T>,object> Decorated
            {
                set
                {
                    this.suppressEventHack = true;
                    base.Decorated = value;
                }
            }

            public override void RaiseEvent(PropertyChangedEventArgs<IPropertyMixedTreeViewNode<T>,object> eA)
            {
                if (this.suppressEventHack)
                {
                    this.suppressEventHack = false;
                    return;
                }
                base.RaiseEvent(eA);
            }
        }
        #endregion
    }
}

/*
 * Presents an IProperty as a table column. Values, value types, editability and the setter come
 * from the property, while caption, width and other named settings are looked up first in a local
 * dictionary and then in the property's additional information. Writes go through the setter,
 * inside a write transaction when ExplicitTransaction is set, and value types can be read under
 * the column's own Transaction. Property change events are forwarded only while the column has
 * subscribers, and DecoratorColumn forwards every member to a wrapped column so a subclass can
 * override a few.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.Foundation.GUIDataStructures.Column
{
    /// <summary>
    /// A column of a property: the value of a row is the property's value, its type the
    /// property's value type; the row is editable where the property can be set. The caption and
    /// further information (Width, Fixed, Comparer, ...) are set locally or come from the
    /// property's additional information.
    /// </summary>
    public class PropertyColumn<T> : DisposableBase, IColumn<T>
    {
        readonly IProperty<T, object> property;
        /// <summary>
        /// Holds locally set information by name; an entry here hides the property's value of the
        /// same name, even an entry set to null.
        /// </summary>
        readonly Dictionary<string, object> local = new Dictionary<string, object>();
        /// <summary>
        /// This field is non-null exactly while the column is subscribed to property.Changed.
        /// </summary>
        VoidFunctor<object, ColumnChangedEventArgs<T>> changed;

        /// <summary>
        /// The reference counted here is released in Dispose.
        /// </summary>
        public PropertyColumn(IProperty<T, object> property)
        {
            this.property = property;
            IncrementRefCounter(property);
        }

        public IProperty<T, object> Property { get { return property; } }

        public void SetLocalCaption(string caption) { local["Caption"] = caption; }

        public void SetLocalWidth(int width) { local["Width"] = width; }

        public void SetLocalAdditionalInformation(string name, object v) { local[name] = v; }

        /// <summary>
        /// A caption that is missing or is not a string reads as an empty string.
        /// </summary>
        public string Caption { get { return AdditionalInformation("Caption") as string ?? ""; } set { local["Caption"] = value; } }

        public int Width
        {
            // A width that is missing or is not an int, such as a long 80 from the property, reads
            // as ColumnBase<T>.DefaultWidth.
            get { object w = AdditionalInformation("Width"); return w is int i ? i : ColumnBase<T>.DefaultWidth; }
            set { local["Width"] = value; }
        }

        /// <summary>The transaction that groups writes to the column.</summary>
        public ITransaction Transaction { get; set; } = new SimpleTransaction();

        /// <summary>The column's own transaction (Transaction), under which its values are read.</summary>
        public ITransaction GetLocalTransaction() { return Transaction; }

        /// <summary>The column's own transaction (Transaction), as the column's users name it.</summary>
        public ITransaction LocalTransaction { get { return Transaction; } set { Transaction = value; } }

        /// <summary>The transaction that the column's edits are made in, where one is set: SetValue writes in it.</summary>
        public ITransaction ExplicitTransaction { get; set; }

        private bool valueTypeInTransaction;

        /// <summary>Value types are read from then on within a read transaction of the column's own transaction.</summary>
        public void SetStandardITypeTransactionFunctor() { valueTypeInTransaction = true; }

        /// <summary>
        /// Hands the functor the disposer of the column's registration with its transaction: invoked (when the
        /// owner changes the transaction), the column lets go of the old one until it is given a new one.
        /// </summary>
        public void SetTransactionRegisterDisposerFunctor(VoidFunctor<VoidFunctor> registerDisposer)
        {
            // Each call of the handed functor installs a fresh, unshared SimpleTransaction;
            // LocalTransaction and GetLocalTransaction change along with it because both read
            // Transaction.
            registerDisposer(() => Transaction = new SimpleTransaction());
        }

        public ITransactionInstance BeginReadTransaction() { return Transaction.BeginReadTransaction(); }

        public void EndReadTransaction(ITransactionInstance transaction) { Transaction.EndReadTransaction(transaction); }

        public ITransactionInstance BeginWriteTransaction() { return Transaction.BeginWriteTransaction(); }

        public void EndWriteTransaction(ITransactionInstance transaction) { Transaction.EndWriteTransaction(transaction); }

        public bool SetAdditionalInformation(string name, object v)
        {
            local[name] = v;
            return true;
        }

        public object AdditionalInformation(string name)
        {
            object v;
            if (local.TryGetValue(name, out v))
            {
                return v;
            }
            var a = property as IAdditionalInformation;
            return a == null ? null : a.AdditionalInformation(name);
        }

        public virtual bool AdditionaInformationTyped<R>(string name, ref R v)
        {
            // A null or missing value also gives false, because null is not an R, and v keeps its
            // old value whenever false is returned.
            object o = AdditionalInformation(name);
            if (o is R)
            {
                v = (R)o;
                return true;
            }
            return false;
        }

        public object Value(T t) { return property.GetterFunction.Apply(t); }

        /// <summary>
        /// A hierarchy row is a sequence whose first element is used, so an empty sequence makes
        /// First throw; the same holds for the other overloads that take a sequence.
        /// </summary>
        public object HierarchyValue(IEnumerable<T> seq) { return Value(seq.First()); }

        public IType ValueType(T t)
        {
            // Without a value type function there is no type, and RateSetValue and TryGetValue
            // then accept any value.
            if (property.ValueTypeFunction == null)
            {
                return null;
            }
            if (!valueTypeInTransaction)
            {
                return property.ValueTypeFunction.Apply(t);
            }
            // The scope ends the read transaction even if the function throws, and it keeps the
            // transaction it was given, so a replacement during the call does not affect its end.
            using (new ReadTransactionScope(Transaction))
            {
                return property.ValueTypeFunction.Apply(t);
            }
        }

        public IType ValueType(IEnumerable<T> seq) { return ValueType(seq.First()); }

        public bool ColumnIsEditable { get { return property.SetterFunction != null; } }

        public bool IsEditable(T t)
        {
            // Editing needs a setter; a settable function, when present, vetoes only by returning
            // a value whose IsFalse is true.
            return ColumnIsEditable && (property.SettableFunction == null || !property.SettableFunction.Apply(t).IsFalse);
        }

        public bool IsEditable(IEnumerable<T> seq) { return IsEditable(seq.First()); }

        public void AdjustAppearance(IAppearance appearance, IEnumerable<T> seq)
        {
            // This runs only when the information named AppearanceFunctor is a
            // VoidFunctor<IAppearance, T>; any other value is ignored.
            var f = AdditionalInformation("AppearanceFunctor") as VoidFunctor<IAppearance, T>;
            f?.Invoke(appearance, seq.First());
        }

        public bool SetValue(T t, object v)
        {
            if (!IsEditable(t))
            {
                return false;
            }
            // Without an explicit transaction the setter runs without a lock; with one, the write
            // lock is held across the setter and released in finally even if the setter throws.
            var transaction = ExplicitTransaction;
            if (transaction == null)
            {
                return property.SetterFunction.Apply(new Pair<T, object>(t, v));
            }
            var instance = transaction.BeginWriteTransaction();
            try
            {
                return property.SetterFunction.Apply(new Pair<T, object>(t, v));
            }
            finally
            {
                transaction.EndWriteTransaction(instance);
            }
        }

        public bool SetValue(IEnumerable<T> seq, object v)
        {
            return SetValue(seq.First(), v);
        }

        /// <summary>
        /// Nothing is set until the result is enumerated, and enumerating it twice sets every value
        /// twice.
        /// </summary>
        public IEnumerable<bool> SetValues(IEnumerable<Pair<T, object>> values)
        {
            foreach (var p in values)
            {
                yield return SetValue(p.First, p.Second);
            }
        }

        /// <summary>
        /// A result of 0 means the row is not editable and 1 means any value fits because no type
        /// is known; otherwise the type's own rating decides.
        /// </summary>
        public double RateSetValue(T t, object v)
        {
            if (!IsEditable(t))
            {
                return 0;
            }
            IType type = ValueType(t);
            return type == null ? 1 : type.RateIsValue(v);
        }

        /// <summary>The value the data object holds for the row, converted to the row's value type; false when there is none.</summary>
        bool TryGetValue(T t, IDataObject data, out object v)
        {
            v = CopyPaste.GetDataFromDataObject(data);
            // A one-element list is unwrapped to its element, while a list of two or more becomes
            // null so that false is returned; a string is not treated as a list.
            if (v is System.Collections.IList l && !(v is string))
            {
                v = l.Count == 1 ? l[0] : null;
            }
            IType type = ValueType(t);
            // A value that is not already of the type is converted in place by FromArbitraryValue,
            // and false is returned when that conversion fails.
            return v != null && (type == null || type.IsValue(v) || type.FromArbitraryValue(ref v));
        }

        public bool CanSetValueFromDataObject(T t, IDataObject data)
        {
            object v;
            return IsEditable(t) && TryGetValue(t, data, out v);
        }

        public bool SetValueFromDataObject(T t, IDataObject data)
        {
            object v;
            // IsEditable is checked here before the conversion and again inside SetValue.
            return IsEditable(t) && TryGetValue(t, data, out v) && SetValue(t, v);
        }

        public event VoidFunctor<object, ColumnChangedEventArgs<T>> Changed
        {
            add
            {
                // The column subscribes to the property with its first handler and unsubscribes
                // when the last handler is removed, so an unobserved column leaves no handler on
                // the property.
                if (changed == null)
                {
                    property.Changed += PropertyChanged;
                }
                changed += value;
            }
            remove
            {
                changed -= value;
                if (changed == null)
                {
                    property.Changed -= PropertyChanged;
                }
            }
        }

        void PropertyChanged(object sender, PropertyChangedEventArgs<T, object> eA)
        {
            // Handlers get this column as sender, and a null property event argument is passed on
            // as a null changed set.
            changed?.Invoke(this, new ColumnChangedEventArgs<T>(eA?.Changed));
        }

        public override void Dispose()
        {
            // Releases the property reference taken in the constructor before the base disposal.
            DecrementRefCounter(property);
            base.Dispose();
        }
    }

    /// <summary>A column that hands every call to the column it decorates; subclasses change some.</summary>
    public class DecoratorColumn<T> : IColumn<T>
    {
        /// <summary>
        /// Decorated is fixed at construction, and the transaction members are not virtual, so
        /// subclasses cannot redirect them.
        /// </summary>
        public DecoratorColumn(IColumn<T> decorated)
        {
            Decorated = decorated;
        }

        public IColumn<T> Decorated { get; }

        public virtual string Caption { get { return Decorated.Caption; } }

        public virtual int Width { get { return Decorated.Width; } set { Decorated.Width = value; } }

        public virtual bool SetAdditionalInformation(string name, object v) { return Decorated.SetAdditionalInformation(name, v); }

        public virtual IEnumerable<bool> SetValues(IEnumerable<Pair<T, object>> values) { return Decorated.SetValues(values); }

        public virtual double RateSetValue(T t, object v) { return Decorated.RateSetValue(t, v); }

        public ITransactionInstance BeginReadTransaction() { return Decorated.BeginReadTransaction(); }

        public void EndReadTransaction(ITransactionInstance transaction) { Decorated.EndReadTransaction(transaction); }

        public ITransactionInstance BeginWriteTransaction() { return Decorated.BeginWriteTransaction(); }

        public void EndWriteTransaction(ITransactionInstance transaction) { Decorated.EndWriteTransaction(transaction); }

        public virtual object AdditionalInformation(string name) { return Decorated.AdditionalInformation(name); }

        public virtual bool AdditionaInformationTyped<R>(string name, ref R v) { return Decorated.AdditionaInformationTyped(name, ref v); }

        public virtual object Value(T t) { return Decorated.Value(t); }

        public virtual object HierarchyValue(IEnumerable<T> seq) { return Decorated.HierarchyValue(seq); }

        public virtual IType ValueType(T t) { return Decorated.ValueType(t); }

        public virtual IType ValueType(IEnumerable<T> seq) { return Decorated.ValueType(seq); }

        public virtual bool ColumnIsEditable { get { return Decorated.ColumnIsEditable; } }

        public virtual bool IsEditable(IEnumerable<T> seq) { return Decorated.IsEditable(seq); }

        public virtual void AdjustAppearance(IAppearance appearance, IEnumerable<T> seq) { Decorated.AdjustAppearance(appearance, seq); }

        public virtual bool SetValue(T t, object v) { return Decorated.SetValue(t, v); }

        public virtual bool SetValue(IEnumerable<T> seq, object v) { return Decorated.SetValue(seq, v); }

        public virtual bool CanSetValueFromDataObject(T t, IDataObject data) { return Decorated.CanSetValueFromDataObject(t, data); }

        public virtual bool SetValueFromDataObject(T t, IDataObject data) { return Decorated.SetValueFromDataObject(t, data); }

        public event VoidFunctor<object, ColumnChangedEventArgs<T>> Changed
        {
            // Handlers are attached to the decorated column itself, so they receive the sender
            // that column passes, not the decorator.
            add { Decorated.Changed += value; }
            remove { Decorated.Changed -= value; }
        }
    }
}

/*
 * Defines change records that collect what writes did to a data accessor, a collection-valued
 * accessor, an entity set or a relation, so the change can be undone, redone and announced. Each
 * record marks the objects it touched in first-touch order and, as a function, answers true for
 * them; that is what the accessors' TriggerChangedEvent receives. The list-based records undo by
 * replaying their operations backwards with the opposite of each, and redo by replaying them
 * forwards. Both go through the Unchecked members, so replay triggers no permission check, new
 * record or inverse update. Static factories return the private record classes through their
 * interfaces.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelBase.UndoRedo
{
    /// <summary>A change that can be taken back and made again, with no check or record.</summary>
    public interface ISerializableUndoRedoAction
    {
        void Undo();

        void Redo();

        /// <summary>Raises the change event of the accessor that changed (nothing for a part of a change).</summary>
        void TriggerChangedEvent();
    }

    /// <summary>The value changes of one data accessor; as a function, true for the objects that changed.</summary>
    public interface IDataAccessorChangeRecord<T> : IFunction<IObjectBase, bool>, ISerializableUndoRedoAction
    {
        void ValueChanged(IObjectBase entity, T oldValue, T newValue);
    }

    /// <summary>The changes of a collection-valued accessor, kept as the actions on each object's collection.</summary>
    public interface IActionBasedChangeRecord<T> : IFunction<IObjectBase, bool>, ISerializableUndoRedoAction
    {
        void AddChange(IObjectBase entity, ISerializableUndoRedoAction action);
    }

    /// <summary>The entities that an entity set gained and lost.</summary>
    public interface IEntitySetChangeRecord : IFunction<IObjectBase, bool>, ISerializableUndoRedoAction
    {
        void EntityCreated(IObjectBase entity, IObjectBase template);

        void EntityDeleted(IObjectBase entity);
    }

    /// <summary>The children that a relation gained and lost, by source object and position.</summary>
    public interface IToManyRelationAccessorChangeRecord : IFunction<IObjectBase, bool>, ISerializableUndoRedoAction
    {
        void RelationAdded(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> targets);

        void RelationRemoved(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> targets);
    }

    /// <summary>Base of the records: the objects that changed, in order.</summary>
    public abstract class ChangeRecordBase : FunctionBase<IObjectBase, bool>
    {
        /// <summary>
        /// The set answers Apply in constant time and the list keeps first-touch order; Mark adds
        /// to both only on an object's first sighting, so PreSet holds no duplicates.
        /// </summary>
        private readonly HashSet<IObjectBase> changed = new HashSet<IObjectBase>();
        private readonly List<IObjectBase> changedInOrder = new List<IObjectBase>();

        protected ChangeRecordBase(string name)
        {
            Name = name;
        }

        public string Name { get; }

        protected void Mark(IObjectBase entity)
        {
            if (changed.Add(entity))
            {
                changedInOrder.Add(entity);
            }
        }

        public override bool Apply(IObjectBase t)
        {
            // Null never counts as changed.
            return t != null && changed.Contains(t);
        }

        /// <summary>
        /// Lists every object for which Apply is true, in the order they were first marked.
        /// </summary>
        public override IEnumerable<IObjectBase> PreSet => changedInOrder;

        public override string ToString()
        {
            return GetType().Name + "(" + Name + ", " + changed.Count + " objects)";
        }
    }

    public static class DataAccessorChangeRecord
    {
        /// <summary>The old values are always kept (a rollback needs them); undoRedo only tells whether the record is undoable later.</summary>
        public static IDataAccessorChangeRecord<T> Create<T>(bool undoRedo, string name, IKernelDataAccessor accessor)
        {
            return new Record<T>(name, accessor);
        }

        private class Record<T> : ChangeRecordBase, IDataAccessorChangeRecord<T>
        {
            private readonly IKernelDataAccessor accessor;
            /// <summary>
            /// Holds, per entity, the value before the first change and the value after the last
            /// one.
            /// </summary>
            private readonly Dictionary<IObjectBase, Pair<T, T>> values = new Dictionary<IObjectBase, Pair<T, T>>();

            internal Record(string name, IKernelDataAccessor accessor)
                : base(name)
            {
                this.accessor = accessor;
            }

            /// <summary>The first old value of an object stays; the new value is the last one.</summary>
            public void ValueChanged(IObjectBase entity, T oldValue, T newValue)
            {
                Pair<T, T> p;
                // Example: changes 1→2 and then 2→5 on the same entity leave (1, 5), so undo
                // restores 1 and redo sets 5.
                values[entity] = values.TryGetValue(entity, out p) ? new Pair<T, T>(p.First, newValue) : new Pair<T, T>(oldValue, newValue);
                Mark(entity);
            }

            public void Undo()
            {
                foreach (var entry in values)
                {
                    // Dictionary order does not matter, because each entity has one entry and gets
                    // one value.
                    accessor.SetUnchecked(entry.Key, entry.Value.First);
                }
            }

            public void Redo()
            {
                foreach (var entry in values)
                {
                    accessor.SetUnchecked(entry.Key, entry.Value.Second);
                }
            }

            public void TriggerChangedEvent()
            {
                accessor.TriggerChangedEvent(this);
            }
        }
    }

    public static class ActionBasedChangeRecord
    {
        public static IActionBasedChangeRecord<T> Create<T>(bool undoRedo, string name, IKernelDataAccessor accessor)
        {
            return new Record<T>(name, accessor);
        }

        private class Record<T> : ChangeRecordBase, IActionBasedChangeRecord<T>
        {
            private readonly IKernelDataAccessor accessor;
            /// <summary>
            /// Actions are kept in the order they were added, each holding its own change to one
            /// object's collection.
            /// </summary>
            private readonly List<ISerializableUndoRedoAction> actions = new List<ISerializableUndoRedoAction>();

            internal Record(string name, IKernelDataAccessor accessor)
                : base(name)
            {
                this.accessor = accessor;
            }

            public void AddChange(IObjectBase entity, ISerializableUndoRedoAction action)
            {
                actions.Add(action);
                Mark(entity);
            }

            public void Undo()
            {
                // Runs backwards, so each action is undone on the state it left behind.
                for (int i = actions.Count - 1; i >= 0; i--)
                {
                    actions[i].Undo();
                }
            }

            public void Redo()
            {
                // Redo replays the actions forwards in their original order.
                actions.ForEach(a => a.Redo());
            }

            public void TriggerChangedEvent()
            {
                accessor.TriggerChangedEvent(this);
            }
        }
    }

    public static class EntitySetChangeRecord
    {
        public static IEntitySetChangeRecord Create(bool undoRedo, IEntitySet entitySet)
        {
            // With no mapping, the record marks each entity itself.
            return new Record(entitySet, entity => entity);
        }

        /// <summary>As Create; the record names each entity by what recordedAs gives for it (a kernel's id).</summary>
        public static IEntitySetChangeRecord Create(bool undoRedo, IEntitySet entitySet, Func<IObjectBase, IObjectBase> recordedAs)
        {
            return new Record(entitySet, recordedAs);
        }

        private class Record : ChangeRecordBase, IEntitySetChangeRecord
        {
            private readonly IEntitySet entitySet;
            /// <summary>
            /// Each entry is an entity with true for created or false for deleted, in the order it
            /// happened.
            /// </summary>
            private readonly List<Pair<IObjectBase, bool>> operations = new List<Pair<IObjectBase, bool>>();

            private readonly Func<IObjectBase, IObjectBase> recordedAs;

            internal Record(IEntitySet entitySet, Func<IObjectBase, IObjectBase> recordedAs)
                : base(entitySet.Name)
            {
                this.entitySet = entitySet;
                this.recordedAs = recordedAs;
            }

            public void EntityCreated(IObjectBase entity, IObjectBase template)
            {
                operations.Add(new Pair<IObjectBase, bool>(entity, true));
                // Marks the mapped form so Apply answers for it, while Put still works on the real
                // entity stored in operations.
                Mark(recordedAs(entity));
            }

            public void EntityDeleted(IObjectBase entity)
            {
                operations.Add(new Pair<IObjectBase, bool>(entity, false));
                Mark(recordedAs(entity));
            }

            public void Undo()
            {
                for (int i = operations.Count - 1; i >= 0; i--)
                {
                    // Example: created e, then deleted e; undo first re-adds e (undoing the
                    // delete), then removes it (undoing the create).
                    Put(operations[i].First, !operations[i].Second);
                }
            }

            public void Redo()
            {
                operations.ForEach(op => Put(op.First, op.Second));
            }

            /// <summary>Puts the entity into the set (alive) or takes it out (deleted).</summary>
            private void Put(IObjectBase entity, bool add)
            {
                if (add)
                {
                    // The deleted flag is cleared before the entity enters the set, and it is set
                    // only after the entity has left it.
                    entitySet.IsDeletedDataAccessor.SetUnchecked(entity, Bool3.False);
                    entitySet.AddUnchecked(entity);
                }
                else
                {
                    entitySet.RemoveUnchecked(entity);
                    entitySet.IsDeletedDataAccessor.SetUnchecked(entity, Bool3.True);
                }
            }

            public void TriggerChangedEvent()
            {
                entitySet.TriggerChangedEvent(this);
            }
        }
    }

    public static class ToManyRelationAccessorChangeRecord
    {
        public static IToManyRelationAccessorChangeRecord Create(bool undoRedo, string name, IEntityRelation relation)
        {
            return new Record(name, relation);
        }

        private class Record : ChangeRecordBase, IToManyRelationAccessorChangeRecord
        {
            private readonly IEntityRelation relation;
            /// <summary>
            /// Each entry is: added or removed, the source, the position, and the targets involved.
            /// </summary>
            private readonly List<System.Tuple<bool, IObjectBase, int, IReadOnlyCollection<IObjectBase>>> operations =
                new List<System.Tuple<bool, IObjectBase, int, IReadOnlyCollection<IObjectBase>>>();

            internal Record(string name, IEntityRelation relation)
                : base(name)
            {
                this.relation = relation;
            }

            public void RelationAdded(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> targets)
            {
                operations.Add(System.Tuple.Create(true, source, index, targets));
                Mark(source);
            }

            public void RelationRemoved(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> targets)
            {
                operations.Add(System.Tuple.Create(false, source, index, targets));
                Mark(source);
            }

            public void Undo()
            {
                for (int i = operations.Count - 1; i >= 0; i--)
                {
                    // Latest first, each with its opposite: an add is undone by RemoveUnchecked
                    // with the same source, index and targets.
                    Apply(operations[i], !operations[i].Item1);
                }
            }

            public void Redo()
            {
                operations.ForEach(op => Apply(op, op.Item1));
            }

            private void Apply(System.Tuple<bool, IObjectBase, int, IReadOnlyCollection<IObjectBase>> op, bool add)
            {
                if (add)
                {
                    // Calls the relation's Unchecked methods, which add nothing to a record and do
                    // not touch the inverse, so a replay does not record itself again.
                    relation.AddUnchecked(op.Item2, op.Item3, op.Item4);
                }
                else
                {
                    relation.RemoveUnchecked(op.Item2, op.Item3, op.Item4);
                }
            }

            public void TriggerChangedEvent()
            {
                relation.TriggerChangedEvent(this);
            }
        }
    }
}

/*
 * Wraps a List<T> so that each checked read asks the kernel's transaction manager for read
 * permission, and each checked write asks for write permission and records an undo/redo action. A
 * write changes the inner list first and then hands an action with the affected index and item to
 * AddChange. AddChange adds it to the accessor's write-phase change record, creating that record
 * and subscribing the accessor's finalize method on the first change, and to the transaction
 * change record when one exists. The *Unchecked members change the list without checks or records.
 * Deserialized instances have no kernel, so reads skip checks and checked writes throw.
 */
namespace torneTec.Common.DataFramework.DataKernelInMemory.Collections
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Security.Permissions;

	using TorneTec.Hbc.Data;

	using torneTec.Common.DataFramework.DataKernelBase;
	using torneTec.Common.DataFramework.DataKernelBase.Collections;
	using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
	using torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;
	using torneTec.Common.DataFramework.DataKernelInMemory.Entities;

	[Serializable]
	public class TransactionedList<T> : ITransactionedList<T>, ISerializable
	{
		/// <summary>
		/// Stays null after deserialization, which makes every checked write throw AccessException.
		/// </summary>
		private readonly DataKernel kernel;

		private readonly EntityBase entity;

		private readonly CollectionDataAccessorBase<IList<T>> accessor;

		/// <summary>
		/// Not readonly because Clear and SetUnchecked(entries) replace it with a new list.
		/// </summary>
		private List<T> decorated;

		/// <summary>
		/// True only after deserialization; reads and enumeration then skip the permission check.
		/// </summary>
		private bool readUnchecked;

		/// <summary>
		/// Returns the inner list with no permission check, so changes made through it are not
		/// recorded.
		/// </summary>
		public List<T> Decorated
		{
			get
			{
				return this.decorated;
			}
		}

		public TransactionedList(CollectionDataAccessorBase<IList<T>> accessor, EntityBase entity)
		{
			this.kernel = entity.EntityType.Kernel;
			this.entity = entity;
			this.accessor = accessor;
			this.decorated = new List<T>();
		}

		public TransactionedList(CollectionDataAccessorBase<IList<T>> accessor, EntityBase entity, IEnumerable<T> collection)
		: this(accessor, entity)
		{
			this.decorated.AddRange(collection);
		}
		public TransactionedList(string propertyName, EntityBase entity, EntityBase entityType, IEnumerable<T> collection)
		{
			EntityType kernelEntityType = (EntityType)entityType;

			this.kernel = kernelEntityType.Kernel;
			this.entity = entity;
			this.accessor = (CollectionDataAccessorBase<IList<T>>)kernelEntityType.GetDataAccessor<IList<T>>(propertyName);
			this.decorated = new List<T>(collection);
		}

		#region Implementation of IList<T>

		public T this[int index]
		{
			get
			{
				this.EnsureReadPermission();
				return this.decorated[index];
			}
			set
			{
				this.EnsureWritePermission();
				// Reading the old value first means an out-of-range index throws before anything
				// is changed or recorded.
				T oldValue = this.decorated[index];
				this.decorated[index] = value;

				this.AddChange(new ListDataAccessorEntrySet<T>(accessor.Name, (IObjectBase)this.entity, this, index, oldValue, value));
			}
		}

		public int IndexOf(T item)
		{
			this.EnsureReadPermission();
			
			return this.decorated.IndexOf(item);
		}

		public void Insert(int index, T item)
		{
			this.EnsureWritePermission();

			this.decorated.Insert(index, item);
			// The true flag marks an insertion; RemoveAt and Remove record the same action type
			// with false.
			this.AddChange(new ListDataAccessorEntryInserted<T>(accessor.Name, (IObjectBase)this.entity, this, index, item, true));
		}

		public void RemoveAt(int index)
		{
			this.EnsureWritePermission();

			// The removed item is read before removal so the action can restore it at the same
			// index.
			T oldValue = this.decorated[index];
			this.decorated.RemoveAt(index);
			this.AddChange(new ListDataAccessorEntryInserted<T>(accessor.Name, (IObjectBase)this.entity, this, index, oldValue, false));
		}

		#endregion

		#region Implementation of ICollection<T>

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public int Count
		{
			get
			{
				this.EnsureReadPermission();

				return this.decorated.Count;
			}
		}

		public bool Contains(T item)
		{
			this.EnsureReadPermission();

			return this.decorated.Contains(item);
		}

		public void Add(T item)
		{
			this.EnsureWritePermission();

			this.decorated.Add(item);
			// The index is taken after the add: with 3 items the new one lands at index 3, Count
			// becomes 4, and 4 - 1 = 3 is recorded.
			this.AddChange(new ListDataAccessorEntryInserted<T>(accessor.Name, (IObjectBase)this.entity, this, this.decorated.Count - 1, item, true));
		}

		public bool Remove(T item)
		{
			this.EnsureWritePermission();

			// Only the first equal item is removed, and its index is recorded so undo can reinsert
			// it there; no match records nothing and returns false.
			int index = this.decorated.IndexOf(item);
			if (index != -1)
			{
				this.decorated.RemoveAt(index);
				this.AddChange(new ListDataAccessorEntryInserted<T>(accessor.Name, (IObjectBase)this.entity, this, index, item, false));
			}
			return !(index == -1);
		}

		public void Clear()
		{
			this.EnsureWritePermission();
			
			// Clear swaps in a new list so the old one keeps all its items for the cleared action.
			var oldDecorated = decorated;
			this.decorated = new List<T>();
			this.AddChange(new ListDataAccessorCleared<T>(accessor.Name, (IObjectBase)this.entity, this, oldDecorated));
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			this.EnsureReadPermission();
			
			this.decorated.CopyTo(array, arrayIndex);
		}

		#endregion

		#region Implementation of IEnumerable

		public IEnumerator<T> GetEnumerator()
        {
            // Unchecked instances have no kernel for the transactioned enumerator and return the
            // raw one.
            if (readUnchecked)
                return this.decorated.GetEnumerator();

            return new TransactionedEnumerator<T>(kernel, this.decorated.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			if (readUnchecked)
                return this.decorated.GetEnumerator();

            return new TransactionedEnumerator<T>(kernel, this.decorated.GetEnumerator());
        }

		#endregion

		private void AddChange(ISerializableUndoRedoAction serializableUndoRedoAction)
		{
			// The same action always goes to the write-phase record and, if present, to the
			// transaction record.
			var actionBasedChangeRecord = accessor.WritePhaseChangeRecord;
			// Only the first change creates the record and subscribes the finalize handler; later
			// changes take the else branch.
			if (actionBasedChangeRecord == null)
			{
				//create one, and add change
				actionBasedChangeRecord = ActionBasedChangeRecord.Create<IList<T>>(
					this.kernel.TransactionManager.IsUndoRedoRequired, accessor.Name, accessor);
				actionBasedChangeRecord.AddChange(entity, serializableUndoRedoAction);
				accessor.WritePhaseChangeRecord = actionBasedChangeRecord;

				kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification +=
					accessor.FinalizeTransactionsWritingStatePhase;

				if (accessor.TransactionChangeRecord != null)
				{
					accessor.TransactionChangeRecord.AddChange(entity, serializableUndoRedoAction);
				}
			}
			else
			{
				actionBasedChangeRecord.AddChange(entity, serializableUndoRedoAction);
				if (accessor.TransactionChangeRecord != null)
				{
					accessor.TransactionChangeRecord.AddChange(entity, serializableUndoRedoAction);
				}
			}
		}

        /// <summary>
        /// The *Unchecked members bypass both the permission check and change recording.
        /// </summary>
        public void SetUnchecked(int index, T entry)
        {
            this.decorated[index] = entry;
        }

        public void InsertUnchecked(int index, T entry)
        {
            this.decorated.Insert(index, entry);
        }

        public void RemoveAtUnchecked(int index)
        {
            this.decorated.RemoveAt(index);
        }

        public void SetUnchecked(IEnumerable<T> entries)
        {
            // Replaces the inner list with a new list copied from entries.
            this.decorated = entries.ToList();
        }

        public void ClearUnchecked()
        {
            this.decorated.Clear();
        }

        private void EnsureReadPermission()
        {
            if (readUnchecked == false)
				this.kernel.TransactionManager.EnsureReadPermission();
        }

		private void EnsureWritePermission()
		{
			// This check comes before the manager call so that a deserialized instance throws
			// AccessException instead of NullReferenceException.
			if (kernel == null)
				throw new AccessException(DataKernelBase.Properties.Exception.NoWritePermission);

			this.kernel.TransactionManager.EnsureWritePermission();
        }

        #region Deserialization Constructor

        /// <summary>
        /// Only the items are restored, and the stored value must be a List&lt;T&gt; for the cast
        /// to succeed.
        /// </summary>
        public TransactionedList(SerializationInfo info, StreamingContext context)
		{

            this.decorated = (List<T>)info.GetValue("decorated", typeof(List<T>));

            this.readUnchecked = true;
        }

        #endregion

        #region Implementation of ISerializable

        public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Only the inner list is written; no kernel, entity or accessor data is serialized.
			info.AddValue("decorated", this.decorated);
        }

        #endregion
    }
}

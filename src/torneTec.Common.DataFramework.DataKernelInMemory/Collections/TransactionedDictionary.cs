/*
 * Wraps a dictionary so that each checked read first asks the kernel's transaction manager for
 * read permission, and each checked write asks for write permission and is then recorded as an
 * undo/redo action. A write changes the inner dictionary first. It then passes an action
 * describing the change to AddChange, which appends it to the accessor's write-phase change record
 * and, when one exists, to the accessor's transaction change record. The first change creates the
 * write-phase record and subscribes the accessor's finalize method to the one-shot transaction
 * notification. The *Unchecked members change the inner dictionary with no permission check and no
 * record. A deserialized instance has no kernel, so its reads skip checks and its checked writes
 * throw.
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
	using torneTec.Common.DataFramework.DataKernelBase.Properties;

	[Serializable]
	public class TransactionedDictionary<TKey, TValue> : ITransactionedDictionary<TKey, TValue>, ISerializable
	{

		/// <summary>
		/// Source of the TransactionManager used for permission checks and change records; it stays
		/// null after deserialization, which makes every checked write throw AccessException.
		/// </summary>
		private readonly DataKernelTemplate<DataKernelInMemory> kernel;

		private readonly EntityBase entity;

		/// <summary>
		/// Holds the change records that writes are appended to and supplies the property name
		/// stored in each action.
		/// </summary>
		private readonly CollectionDataAccessorBase<IDictionary<TKey, TValue>> accessor;

		/// <summary>
		/// Not readonly because Clear and SetUnchecked(entries) replace it with a new dictionary,
		/// so a reference taken earlier from Decorated, Keys or Values still points to the old one.
		/// </summary>
		private IDictionary<TKey, TValue> decorated;

		/// <summary>
		/// Set only by the deserialization constructor; when true, reads and enumeration skip the
		/// permission check.
		/// </summary>
		private bool readUnchecked;

		/// <summary>
		/// Returns the inner dictionary with no permission check, so changes made through it are
		/// not recorded.
		/// </summary>
		public IDictionary<TKey, TValue> Decorated
		{
			get
			{
				return this.decorated;
			}
		}
		public TransactionedDictionary(CollectionDataAccessorBase<IDictionary<TKey, TValue>> accessor, EntityBase entity)
		{
			this.kernel = entity.EntityType.Kernel;
			this.entity = entity;
			this.accessor = accessor;

			this.decorated = new Dictionary<TKey, TValue>();
		}
		/// <summary>
		/// Entries are added directly, with no permission check and no recorded change; a duplicate
		/// key makes Dictionary.Add throw ArgumentException.
		/// </summary>
		public TransactionedDictionary(CollectionDataAccessorBase<IDictionary<TKey, TValue>> accessor, EntityBase entity, IEnumerable<KeyValuePair<TKey, TValue>> collection)
		: this(accessor, entity)
		{
			foreach (var entry in collection)
			{
				this.decorated.Add(entry.Key, entry.Value);
			}
		}
		/// <summary>
		/// The entity type must be an EntityType or the cast throws; the accessor is looked up by
		/// property name and cast to the dictionary accessor type.
		/// </summary>
		public TransactionedDictionary(string propertyName, EntityBase entity, EntityBase entityType, IEnumerable<KeyValuePair<TKey, TValue>> collection)
		{
			EntityType kernelEntityType = (EntityType)entityType;

			this.kernel = kernelEntityType.Kernel;
			this.entity = entity;
			this.accessor = (CollectionDataAccessorBase<IDictionary<TKey, TValue>>)kernelEntityType.GetDataAccessor<IDictionary<TKey, TValue>>(propertyName);
			this.decorated = new Dictionary<TKey, TValue>();
			foreach (var entry in collection)
			{
				this.decorated.Add(entry.Key, entry.Value);
			}
		}
		#region Implementation of IDictionary<TKey,TValue>

		public TValue this[TKey key]
		{
			get
			{
				this.EnsureReadPermission();

				return this.decorated[key];
			}
			set
			{
				this.EnsureWritePermission();

				TValue oldValue;

				// The recorded action depends on whether the key existed: overwriting "a" from 1
				// to 2 records both 1 and 2 so undo can restore 1, while a new key records only
				// its value.
				if (this.decorated.TryGetValue(key, out oldValue))
				{
					this.decorated[key] = value;
					this.AddChange(new DictionaryDataAccessorEntrySet<TKey, TValue>(accessor.Name,
						(IObjectBase)this.entity, this, key, oldValue, value));
				}
				else
				{
					this.decorated[key] = value;
					this.AddChange(new DictionaryDataAccessorEntrySet1<TKey, TValue>(accessor.Name, (IObjectBase)this.entity, this, key, value));
				}
			}
		}

		public bool ContainsKey(TKey key)
		{
			this.EnsureReadPermission();

			return this.decorated.ContainsKey(key);
		}


		public ICollection<TKey> Keys
		{
			get
			{
				this.EnsureReadPermission();

				return this.decorated.Keys;
			}
		}


		public ICollection<TValue> Values
		{
			get
			{
				this.EnsureReadPermission();

				return this.decorated.Values;
			}
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			this.EnsureReadPermission();

			return this.decorated.TryGetValue(key, out value);
		}

		public void Add(TKey key, TValue value)
		{
			this.EnsureWritePermission();

			this.decorated.Add(key, value);
			// The true flag marks an addition; Remove records the same action type with false, so
			// one action type covers both directions.
			this.AddChange(new DictionaryDataAccessorEntryAdd<TKey, TValue>(accessor.Name,(IObjectBase)this.entity, this, key, value, true));
		}

		public bool Remove(TKey key)
		{
			this.EnsureWritePermission();
			TValue oldValue;

			// A missing key returns false and records nothing.
			if (this.decorated.TryGetValue(key, out oldValue))
			{
				this.decorated.Remove(key);
				this.AddChange(new DictionaryDataAccessorEntryAdd<TKey, TValue>(accessor.Name,(IObjectBase)this.entity, this, key, oldValue, false));

				return true;
			}

			return false;
		}

		#endregion

		#region Implementation of ICollection<KeyValuePair<TKey,TValue>>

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

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			this.EnsureReadPermission();

			return this.decorated.Contains(item);
		}

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			this.EnsureWritePermission();

			this.decorated.Add(item);
			this.AddChange(new DictionaryDataAccessorEntryAdd1<TKey, TValue>(accessor.Name,(IObjectBase)this.entity, this, item, true));
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			this.EnsureWritePermission();

			// For the Dictionary built here, a pair is removed only when both key and value match,
			// and nothing is recorded otherwise.
			if (this.decorated.Remove(item))
			{
				this.AddChange(new DictionaryDataAccessorEntryAdd1<TKey, TValue>(accessor.Name,(IObjectBase)this.entity, this, item, false));

				return true;
			}

			return false;
		}

		public void Clear()
		{
			this.EnsureWritePermission();
			
			// Clear swaps in a new dictionary instead of emptying the old one, so the old instance
			// keeps all its entries and can be handed to the cleared action.
			var oldDecorated = decorated;
			this.decorated = new Dictionary<TKey, TValue>();
			this.AddChange(new DictionaryDataAccessorCleared<TKey, TValue>(accessor.Name, (IObjectBase)this.entity, this, oldDecorated));
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			this.EnsureReadPermission();
			
			this.decorated.CopyTo(array, arrayIndex);
		}

		#endregion

		#region Implementation of IEnumerable

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
            // Unchecked instances have no kernel to give the transactioned enumerator, so they
            // return the raw enumerator.
            if (readUnchecked)
                return this.decorated.GetEnumerator();

			return new TransactionedEnumerator<KeyValuePair<TKey, TValue>>(kernel, this.decorated.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
            if (readUnchecked)
                return this.decorated.GetEnumerator();

			return new TransactionedEnumerator<KeyValuePair<TKey, TValue>>(kernel, this.decorated.GetEnumerator());
		}

		#endregion

		/// <summary>
		/// The same action always goes to the write-phase record and, if present, to the
		/// transaction record.
		/// </summary>
		private void AddChange(ISerializableUndoRedoAction serializableUndoRedoAction)
		{
			var actionBasedChangeRecord = accessor.WritePhaseChangeRecord;
			// On the first change the record is created, using IsUndoRedoRequired, and stored on
			// the accessor. Later changes go to the else branch, so the finalize handler is
			// subscribed once per record.
			if (actionBasedChangeRecord == null)
			{
				//create one, and add change
				actionBasedChangeRecord = ActionBasedChangeRecord.Create<IDictionary<TKey, TValue>>(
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
		public void SetUnchecked(TKey key, TValue value)
		{
            this.decorated[key] = value;
        }

        public void RemoveUnchecked(TKey key)
        {
            this.decorated.Remove(key);
        }

        public void RemoveUnchecked(KeyValuePair<TKey, TValue> entry)
        {
            this.decorated.Remove(entry);
        }

        public void AddUnchecked(TKey key, TValue value)
        {
            this.decorated.Add(key, value);
        }

        public void AddUnchecked(KeyValuePair<TKey, TValue> entry)
        {
            this.decorated.Add(entry);
        }

        public void ClearUnchecked()
        {
            this.decorated.Clear();
        }

        public void SetUnchecked(IEnumerable<KeyValuePair<TKey, TValue>> entries)
        {
            // Replaces the inner dictionary with a new one built from entries; a duplicate key
            // makes ToDictionary throw, and the previous dictionary then stays in place.
            this.decorated = entries.ToDictionary(e => e.Key, e => e.Value);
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
			if(kernel == null)
				throw new AccessException(DataKernelBase.Properties.Exception.NoWritePermission);

			this.kernel.TransactionManager.EnsureWritePermission();

		}

		#region Deserialization Constructor

		/// <summary>
		/// Only the entries are restored; kernel, entity and accessor stay null.
		/// </summary>
		public TransactionedDictionary(SerializationInfo info, StreamingContext context)
		{

			this.decorated = (IDictionary<TKey, TValue>)info.GetValue("decorated", typeof(IDictionary<TKey, TValue>));

			this.readUnchecked = true;
		}

		#endregion

		#region Implementation of ISerializable

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Only the inner dictionary is written; no kernel, entity or accessor data is
			// serialized.
			info.AddValue("decorated", this.decorated);
		}

		#endregion
	}
}

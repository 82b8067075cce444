using System;
using System.Collections.Generic;

namespace torneTec.Common.DataFramework.DataKernelInMemory.Entities
{
    /// <summary>
    /// Interface for all classes which can be configured by one or more entity types, such as entity source types
    /// (also termed entity schema), entity mapping types, entity reference types, entity factory types.
    /// </summary>
    public interface IEntityTypeSet : TorneTec.Hbc.Data.IObjectBase
    {
        #region methods

        /// <summary>
        /// Determines whether the given entity type is part of this set.
        /// </summary>
        bool Contains(EntityType entityType);

        /// <summary>
        /// Gets the set of entity types which configures this object.
        /// </summary>
        IEnumerable<EntityType> GetEntityTypes();

        #endregion

        #region events

        /// <summary>
        /// Occurs is the set of entity types which configures this object has changed. Implementers of
        /// this interface must support the event. However, callers of the event should be aware that
        /// there could be implementers which do not fire the event.
        /// </summary>
        event EventHandler<EntityTypeSetChangedEventArgs> Changed;

        #endregion
    }
}

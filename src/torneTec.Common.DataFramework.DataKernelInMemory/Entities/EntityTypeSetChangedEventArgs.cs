/*
 * Event data naming the entity types added to an entity type set; the list is captured once, when
 * the event args are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.DataFramework.DataKernelInMemory.Entities
{
    public class EntityTypeSetChangedEventArgs : EventArgs
    {
        List<EntityType> addedTypes;

        internal EntityTypeSetChangedEventArgs(IEnumerable<EntityType> addedTypes)
        {
            // ToList takes a snapshot, so later changes to the caller's sequence don't show here;
            // a null argument throws ArgumentNullException.
            this.addedTypes = addedTypes.ToList();
        }

        internal IEnumerable<EntityType> AddedEntityTypes
        {
            get { return this.addedTypes; }
        }
    }
}

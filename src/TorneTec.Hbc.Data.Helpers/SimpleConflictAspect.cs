/*
 * Reports conflict types by calling a settable functor on each read of ConflictTypes.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace TorneTec.Hbc.Data.Helpers.Aspect
{
    /// <summary>A conflict aspect whose conflict types come from a functor.</summary>
    public class SimpleConflictAspect : ConflictAspect
    {
        public Functor<IEnumerable<IConflictType2>> ConflictTypesFunctor { get; set; }

        /// <summary>
        /// With no functor set, the list is empty rather than null.
        /// </summary>
        public override IEnumerable<IConflictType2> ConflictTypes =>
            ConflictTypesFunctor == null ? Enumerable.Empty<IConflictType2>() : ConflictTypesFunctor();
    }
}

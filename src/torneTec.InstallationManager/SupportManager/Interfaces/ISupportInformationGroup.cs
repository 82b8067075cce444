/*
 * Selectable group containing support information categories, each of which contains individual
 * items.
 */
using System.Collections.Generic;

namespace torneTec.SupportManager.Interfaces
{
    public interface ISupportInformationGroup : ISelectable
    {
        IEnumerable<ISupportInformationCategory> Categories { get; }
    }
}

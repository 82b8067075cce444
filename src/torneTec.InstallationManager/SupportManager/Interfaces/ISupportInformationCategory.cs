/*
 * Selectable category holding the individual support information items beneath it.
 */
using System.Collections.Generic;

namespace torneTec.SupportManager.Interfaces
{
    public interface ISupportInformationCategory : ISelectable
    {
        IEnumerable<ISupportInformationWrapper> SupportInformations { get; }
    }
}

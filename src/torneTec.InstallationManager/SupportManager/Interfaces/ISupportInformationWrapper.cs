/*
 * Selectable leaf of the support tree that pairs an ICollectSupportInformation collector with text
 * for display, for documentation and for the last display error.
 */
using System;
using torneTec.SessionManagerInterfaces.Support;

namespace torneTec.SupportManager.Interfaces
{
    public interface ISupportInformationWrapper : ISelectable
    {
        String Documentation { get; }
        String DisplayRepresentation { get; }
        String LastDisplayRepresentationError { get; }
        ICollectSupportInformation CollectInformation { get; }

        String UniqueName { get; }

        Boolean IsBasicInformation { get; }
    }
}

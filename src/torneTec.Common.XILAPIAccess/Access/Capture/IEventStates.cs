#region Using directives

using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using System.Collections.ObjectModel;

using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

#endregion

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    /// <summary>
    /// Interface to access last event states.
    /// </summary>
    public interface IEventStates
    {
        #region Methods

        /// <summary>
        /// Returns the occurred <see cref="IEventStateInfo"/>s.
        /// </summary>
        /// <returns>The <see cref="ReadOnlyCollection{EventStateInfo}"/>.</returns>
        ReadOnlyCollection<IEventStateInfo> GetOccurredEvents();

        #endregion
    }
}

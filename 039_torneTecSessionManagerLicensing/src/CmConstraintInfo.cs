using System.Collections.Generic;
using torneTec.SessionManager.Licensing.Gateway;

namespace torneTec.SessionManager.Licensing
{
    /// <summary>
    /// The constraints of one ticket licence, as the gateway reports them; none when the gateway
    /// gave no entry for the licence.
    /// </summary>
    internal class CmConstraintInfo
    {
        private readonly JsonGetConstraintInformation.JsonConstraintInfo wrappedItem;

        internal CmConstraintInfo(JsonGetConstraintInformation.JsonConstraintInfo constraintInfo)
        {
            this.wrappedItem = constraintInfo;
        }

        internal List<JsonGetConstraintInformation.JsonConstraint> Constraints =>
            this.wrappedItem?.Constraints ?? new List<JsonGetConstraintInformation.JsonConstraint>();
    }
}

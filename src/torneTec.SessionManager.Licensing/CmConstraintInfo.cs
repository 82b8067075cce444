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

        /// <summary>
        /// The licence may only be activated on a container that holds a given WibuKey ID: the
        /// constraint of that type names the ID.
        /// </summary>
        internal bool HasWibuKeyIdRequiredConstraint => this.RequiredWibuKeyIdConstraint != null;

        internal string RequiredWibuKeyId => this.RequiredWibuKeyIdConstraint?.Name ?? string.Empty;

        private JsonGetConstraintInformation.JsonConstraint RequiredWibuKeyIdConstraint =>
            this.Constraints.Find(constraint => constraint.ContraintType == "WibuKeyIdRequired");
    }
}

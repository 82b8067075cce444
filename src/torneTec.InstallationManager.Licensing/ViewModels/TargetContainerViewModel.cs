/*
 * Pairs a container type ID with its display name from CmContainer.GetContainerTypeName. CompareTo
 * orders targets by that name, while the IEqualityComparer members compare and hash by ID alone.
 */
using System;
using System.Collections.Generic;
using torneTec.SessionManager.Licensing;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class TargetContainerViewModel : IComparable, IEqualityComparer<TargetContainerViewModel>
    {
        private readonly string actId;

        private readonly string name;

        public TargetContainerViewModel(string actId)
        {
            this.actId = actId;
            this.name = CmContainer.GetContainerTypeName(actId);
        }

        public string CmActId
        {
            get
            {
                return this.actId;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        public int CompareTo(object toBeCompared)
        {
            return string.Compare(this.ToString(), toBeCompared.ToString(), StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Returns false if either side is null, even when both are; GetHashCode gives 0 for a null
        /// object or a null ID.
        /// </summary>
        public bool Equals(TargetContainerViewModel x, TargetContainerViewModel y)
        {
            return y != null && x != null && x.CmActId == y.CmActId;
        }

        public int GetHashCode(TargetContainerViewModel obj)
        {
            return obj?.CmActId?.GetHashCode() ?? 0;
        }
    }
}

/*
 * Wraps one process of a loaded executable as a real-time application part. Identity and build
 * details are read straight from the process object on every access. State, path and liveness come
 * from delegates supplied by the owner, so they follow the owning application rather than the
 * process itself. The two VPU properties turn the process type into display text and into the
 * hardware-type strings that VEOSProcessingUnit searches for.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ComAccess;
using System;
using torneTec.Common.ProductApis.VeosSimulationAccess.Simulation;
using torneTec.PlatformManagement.Automation;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Platforms.Properties;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Read-only view. It holds no state of its own beyond the IP string captured at construction.
    /// </summary>
    internal class VEOSApplicationPart : IRealTimeApplicationPart
    {
        private IApplicationProcess appProc;
        private StateGetter StateGetterFunctor;
        private StringGetter PathGetterFunctor;
        /// <summary>
        /// A null delegate means the part never reports itself as dead.
        /// </summary>
        private Func<bool> isAliveFunctor;

        /// <summary>
        /// Despite its name, ipGet is a plain string stored once. The other getters are stored and
        /// then called on each read, so their values track the owner after construction.
        /// </summary>
        internal VEOSApplicationPart(IApplicationProcess appProc, StateGetter stateGet, StringGetter pathGet, string ipGet, Func<bool> isAliveFunctor)
        {
            this.StateGetterFunctor = stateGet;
            this.PathGetterFunctor = pathGet;
            this.IPAddress = ipGet;
            this.appProc = appProc;
            this.isAliveFunctor = isAliveFunctor;
        }

        #region IApplicationPart implementation

        public bool IsAlive
        {
            // A missing liveness delegate counts as alive.
            get { return this.isAliveFunctor == null || isAliveFunctor(); }
        }

        public ApplicationState ApplicationState
        {
            get
            {
                // The liveness check runs before the state is read. Once the owner is gone,
                // callers get a COMException instead of whatever state the owner would still
                // report.
                if ((this.isAliveFunctor != null) && (!this.isAliveFunctor()))
                {
                    throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.ComExceptionAutomationObjectIsNotAlive);
                }

                return this.StateGetterFunctor();
            }
        }

        public string FullPath
        {
            get { return this.PathGetterFunctor(); }
        }

        /// <summary>
        /// GUID is the process Hash, passed through unchanged.
        /// </summary>
        public string GUID { get { return this.appProc.Hash; } }
        public ulong ID { get { return this.appProc.ApplicationId; } }
        public string IPAddress { get; private set; }
        public string Name { get { return this.appProc.Name; } }
        public double Offset { get { return this.appProc.Offset; } }

        #endregion IApplicationPart implementation

        #region IApplicationPartInfo implementation

        public string Author
        {
            get { return this.appProc.Author; }
        }

        public DateTime BuildTime
        {
            get { return this.appProc.BuildTime; }
        }

        public double Drift
        {
            get { return this.appProc.Drift; }
        }

        public string Description
        {
            get { return this.appProc.Description; }
        }

        #endregion IApplicationPartInfo implementation

        #region Internal and auxiliary properties

        /// <summary>
        /// Localized type label. Any process type other than the three listed yields an empty
        /// string.
        /// </summary>
        public string VPUTypeString
        {
            get
            {
                switch (this.appProc.Type)
                {
                    case ApplicationProcessType.Controller:
                        return Resources.VPU_Controller;

                    case ApplicationProcessType.Environment:
                        return Resources.VPU_Environment;

                    case ApplicationProcessType.VEcu:
                        return Resources.VPU_VEcu;

                    default:
                        return string.Empty;
                }
            }
        }

        public string VPUHardwareType
        {
            get
            {
                // Controller and VEcu both map to "VEcuVPU", while Environment and every other
                // type map to "VPU". These are exactly the two HardwareType values
                // VEOSProcessingUnit.ApplicationParts filters on.
                switch (this.appProc.Type)
                {
                    case ApplicationProcessType.VEcu:
                    case ApplicationProcessType.Controller:
                        return "VEcuVPU";

                    case ApplicationProcessType.Environment:
                        return "VPU";

                    default:
                        return "VPU";
                }
            }
        }

        #endregion Internal and auxiliary properties
    }
}

using System;
using System.Runtime.InteropServices;

using TorneTec.Hbc.Data;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Interfaces;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.SmartPlatforms.Properties;

namespace torneTec.PlatformManagement.Platforms
{

    /// <summary>
    ///   Platform object class DS1202 that uses SmartHardwareNodes and SmartHardwareNodesBuilder for instantiation.
    ///   Provides the platform specific implementations.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DS1202Platform : HybridPlatformBase
    {

        #region ctor

        /// <summary>
        ///   Initializes a new instance of the DS1202Platform class.
        /// </summary>
        public DS1202Platform()
        {
            // Instantiate the automation type.
            automationFacadeType = typeof(DS1202PlatformAutomation);
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="DS1202Platform"/> class with the given <see cref="IPlatformCreationInfo"/> object and name.
        /// </summary>
        /// <param name="creationInfo">A <see cref="IPlatformCreationInfo"/> object to create this platform.</param>
        /// <param name="platformName">The name of the platform.</param>
        /// <exception cref="ArgumentNullException">
        ///   Thrown if <paramref name="creationInfo"/> is null.
        /// </exception>
        public DS1202Platform(IPlatformCreationInfo creationInfo, string platformName) : base(creationInfo, platformName)
        {
            // Instantiate the automation type.
            automationFacadeType = typeof(DS1202PlatformAutomation);
        }

        #endregion

        #region Platform overriden methods / properties

        /// <summary>
        /// Creates a processing unit.
        /// </summary>
        /// <param name="puRegisterInfo">A <see cref="IPlatformRegisterInfo"/> object.</param>
        /// <param name="puObjectBase">The objectBase.</param>
        /// <returns>The new processing unit.</returns>
        protected override ProcessingUnit NewProcessingUnit(IPlatformRegisterInfo puRegisterInfo, IObjectBase puObjectBase)
        {
            // IObjectBase is stored in ProcessingUnit, because it is replaced by PlatformManagement
            // (i.e. the loaded application changes).
            return new DS1202ProcessingUnit(this, puRegisterInfo, puObjectBase, HandleModification);
        }

        /// <inheritdoc />
        public override string PlatformNodes
        {
            get
            {
                // Node layout text comes from resources; a change there changes the hardware tree
                // for every DS1202 platform.
                return Resources.PlatformNodes_DS1202;
            }
        }

        /// <summary>
        /// Gets the platform type.
        /// </summary>
        protected override PlatformType PlatformTypeInternal
        {
            // Must agree with DS1202ProcessingUnit.PlatformType.
            get { return PlatformType.DS1202; }
        }

        /// <summary>
        /// Reads the pi information.
        /// </summary>
        /// <param name="poInformation">The pi information.</param>
        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            object result = null;

            // Only the type string is changed here; every other entry, processor names included,
            // comes from the base.
            if (poInformation == PlatformInformation.PlatformTypeString)
            {
                result = Resources.Ds1202PlatformTypeString;
            }
            else
            {
                result = base.GetPlatformInformationInternal(poInformation);
            }
            return result;
        }

        /// <inheritdoc />
        protected override bool CheckViewIsNetworkView()
        {
            // Only the network view counts; every other view returns false.
            if (platformView != PlatformView.Network)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}

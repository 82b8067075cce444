using System;
using System.Linq;

using TorneTec.Hbc.Data;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.SmartPlatforms.Properties;

namespace torneTec.PlatformManagement.Platforms
{

    /// <summary>
    ///   Processing unit class for DS1202.
    /// </summary>
    public class DS1202ProcessingUnit : ProcessingUnit
    {

        /// <summary>
        ///   Initializes a new instance of the <see cref="ProcessingUnit"/> class with the given owner platform,
        ///   <see cref="IPlatformRegisterInfo"/>, <see cref="IObjectBase"/> and hardware node modified handler.
        /// </summary>
        /// <param name="ownerPlatform">The owner platform.</param>
        /// <param name="registerInfo">The <see cref="IPlatformRegisterInfo"/> object of the processing unit.</param>
        /// <param name="objectBase">The <see cref="IObjectBase"/> object of the processing unit.</param>
        /// <param name="modifyHandler">The handler when the hardware node is modified.</param>
        /// <exception cref="ArgumentNullException">
        ///   Thrown if one of the required arguments is null.
        /// </exception>
        public DS1202ProcessingUnit(IPlatformObject ownerPlatform, IPlatformRegisterInfo registerInfo,
                                      IObjectBase objectBase, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
            : base(ownerPlatform, registerInfo, objectBase, modifyHandler) { }

        #region Overridden properties

        /// <inheritdoc />
        public override PlatformType PlatformType
        {
            // Must agree with DS1202Platform.PlatformTypeInternal.
            get { return PlatformType.DS1202; }
        }

        /// <inheritdoc />
        public override PlatformType ProvidedPlatformType
        {
            get { return PlatformType.DS1202; }
        }

        /// <inheritdoc />
        protected override string TypeDescription
        {
            get
            {
                return Resources.Ds1202PuTypeDescription;
            }
        }

        #endregion

        #region Overridden methods
        /// <inheritdoc />
        public override bool HasPlatformInformation(PlatformInformation poInformation)
        {
            bool result = false;

            // Icon is always reported as available, since GetPlatformInformation always answers
            // it.
            if (poInformation == PlatformInformation.Icon)
            {
                result = true;
            }
            else
            {
                result = base.HasPlatformInformation(poInformation);
            }
            return result;
        }

        /// <inheritdoc />
        public override object GetPlatformInformation(PlatformInformation poInformation)
        {
            object result = null;

            if (poInformation == PlatformInformation.Icon)
            {
                // Icon index 1 is connected, 2 is functional but not connected, 3 is not
                // functional; index 0 is never chosen here.
                if (IsProcessingUnitFunctional)
                {
                    if (IsConnected)
                    {
                        // ElementAtOrDefault returns 0 rather than throwing when the list has
                        // fewer entries than expected.
                        result = Icons.ElementAtOrDefault(1);
                    }
                    else
                    {
                        result = Icons.ElementAtOrDefault(2);
                    }
                }
                else
                {
                    result = Icons.ElementAtOrDefault(3);
                }
            }
            else
            {
                result = base.GetPlatformInformation(poInformation);
            }
            return result;
        }

        #endregion
        #region Override Methods

        protected override void SetDefaultIcons()
        {
            // Order matters: entries 1 to 3 are read by position in GetPlatformInformation, so
            // four entries are needed.
            Icons.Add(100);
            Icons.Add(100);
            Icons.Add(107);
            Icons.Add(106);
        }

        #endregion
    }

}

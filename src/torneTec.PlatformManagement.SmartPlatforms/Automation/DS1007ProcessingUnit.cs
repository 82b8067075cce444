namespace torneTec.PlatformManagement.Platforms.Automation
{
    using System;
    using System.Runtime.InteropServices;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.PlatformObjects.Automation;
    using torneTec.Common.Automation;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

#if NF_AUTOMATION || AUTOMATION_METADATA_GENERATION
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmDS1007ProcessingUnit))]
#endif
    public sealed class DS1007ProcessingUnit : HybridProcessorBoardBase, IPmDS1007ProcessingUnit
    {
        private DS1007Software software;
        private DS1007BoardHardware boardHardware;
        private DS1007Identification identification;
        private IHardwareNode node = null;

        private STAInvoker m_STAInvoker = new STAInvoker();
        public DS1007ProcessingUnit(Func<IHardwareNode> hwNodeGetter)
            : base(hwNodeGetter)
        {
            this.Software = new DS1007Software(hwNodeGetter);
            this.BoardHardware = new DS1007BoardHardware(hwNodeGetter);
            this.Identification = new DS1007Identification(hwNodeGetter);
            node = hwNodeGetter();
        }

        IPmApplicationParts IPmDS1007ProcessingUnit.ApplicationParts
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmApplicationParts> staCall = new STAInvoker.STACallWrapper<IPmApplicationParts>(() => ((IPmDS1007ProcessingUnit)this).ApplicationParts);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return base.ApplicationParts;
            }
        }

        #region IPmDS1007ProcessingUnit

        IPmDS1007HardwareInformation IPmDS1007ProcessingUnit.BoardHardware
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmDS1007HardwareInformation> staCall = new STAInvoker.STACallWrapper<IPmDS1007HardwareInformation>(() => ((IPmDS1007ProcessingUnit)this).BoardHardware);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return this.BoardHardware;
            }
        }

        ConnectionState IPmDS1007ProcessingUnit.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<ConnectionState> staCall = new STAInvoker.STACallWrapper<ConnectionState>(() => ((IPmDS1007ProcessingUnit)this).ConnectionState);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return base.ConnectionState;
            }
        }

        string IPmDS1007ProcessingUnit.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> staCall = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1007ProcessingUnit)this).DisplayName);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return base.DisplayName;
            }
        }

        IPmIOPlatforms IPmDS1007ProcessingUnit.IOPlatforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmIOPlatforms> staCall = new STAInvoker.STACallWrapper<IPmIOPlatforms>(() => ((IPmDS1007ProcessingUnit)this).IOPlatforms);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return base.IOPlatforms;
            }
        }

        IPmDS1007IdentificationInformation IPmDS1007ProcessingUnit.Identification
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {

                    STAInvoker.STACallWrapper<IPmDS1007IdentificationInformation> staCall = new STAInvoker.STACallWrapper<IPmDS1007IdentificationInformation>(() => ((IPmDS1007ProcessingUnit)this).Identification);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return Identification;
            }
        }

        IPmProperties IPmDS1007ProcessingUnit.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> staCall = new STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmDS1007ProcessingUnit)this).Properties);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return Properties;
            }
        }

        IPmDS1007SoftwareInformation IPmDS1007ProcessingUnit.Software
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmDS1007SoftwareInformation> staCall = new STAInvoker.STACallWrapper<IPmDS1007SoftwareInformation>(() => ((IPmDS1007ProcessingUnit)this).Software);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return Software;
            }
        }

        PlatformType IPmDS1007ProcessingUnit.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> staCall = new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmDS1007ProcessingUnit)this).Type);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return base.Type;
            }
        }

        string IPmDS1007ProcessingUnit.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> staCall = new STAInvoker.STACallWrapper<string>(() => ((IPmDS1007ProcessingUnit)this).UniqueName);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return base.UniqueName;
            }
        }
        #endregion
        #region non Property members

        public DS1007Software Software
        {
            get
            {
                ThrowIfNotAccessible();
                return software;
            }
            set
            {
                software = value;
            }
        }

        public DS1007BoardHardware BoardHardware
        {
            get
            {
                ThrowIfNotAccessible();
                return boardHardware;
            }
            set
            {
                boardHardware = value;
            }
        }

        public DS1007Identification Identification
        {
            get
            {
                ThrowIfNotAccessible();
                return identification;
            }
            set
            {
                identification = value;
            }
        }

        public IPmProperties Properties
        {
            get
            {
                return new HardwareNodeBasedPropertiesCollection(node);
            }
        }

        #endregion
    }
}

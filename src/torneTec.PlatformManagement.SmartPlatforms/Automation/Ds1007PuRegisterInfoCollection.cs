using System.Runtime.InteropServices;
using cmn = torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
using torneTec.PlatformManagement.Automation;
using torneTec.Common.Automation;
using System.Collections;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    #region RegisterInfoCollection
#if NF_AUTOMATION || AUTOMATION_METADATA_GENERATION
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmProcessingUnitRegisterInfos))]
#endif
    public class Ds1007PuRegisterInfoCollection : cmn.SmartPURegisterInfoCollection, IPmProcessingUnitRegisterInfos
    {
        private STAInvoker m_STAInvoker = new STAInvoker();

        public Ds1007PuRegisterInfoCollection(PlatformType platformType)
            :base(platformType)
        {
        }

        #region overrides
        public override IPmProcessingUnitRegisterInfo Add()
        {
            return base.Add();
        }
        #endregion

        #region IPmProcessingUnitRegisterInfos

        int IPmProcessingUnitRegisterInfos.Count
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> staCall = new STAInvoker.STACallWrapper<int>(() => ((IPmProcessingUnitRegisterInfos)this).Count);
                    return m_STAInvoker.Call(staCall);
                }
                using (new AutomationFlag(true)) return base.Count;
            }
        }

        IPmProcessingUnitRegisterInfo IPmProcessingUnitRegisterInfos.Add()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfo> staCall = new STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfo>(((IPmProcessingUnitRegisterInfos)this).Add);
                return m_STAInvoker.Call(staCall);
            }
            using (new AutomationFlag(true)) return Add();
        }

        IEnumerator IPmProcessingUnitRegisterInfos.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IEnumerator> staCall = new STAInvoker.STACallWrapper<IEnumerator>(((IPmProcessingUnitRegisterInfos)this).GetEnumerator);
                return m_STAInvoker.Call(staCall);
            }
            using (new AutomationFlag(true)) return base.GetEnumerator();
        }

        IPmProcessingUnitRegisterInfo IPmProcessingUnitRegisterInfos.Item(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfo, int> staCall = new STAInvoker.STACallWrapper<IPmProcessingUnitRegisterInfo, int>(((IPmProcessingUnitRegisterInfos)this).Item);
                return m_STAInvoker.Call(staCall, Index);
            }

            using (new AutomationFlag(true)) return base.Item(Index);
        }
        #endregion

    }
    #endregion
}

/*
 * Builds, once at construction, a COM-visible list of the I/O units under a platform node and
 * serves it by count, index and enumeration. The constructor collects related nodes that have the
 * "Unit" role, keeps those also in the "IOUnit" role, and wraps each in a DS1403IOUnit; later
 * changes in the hardware tree are not reflected. Each explicit interface member marshals through
 * the STAInvoker when needed and otherwise forwards to its public counterpart inside an
 * AutomationFlag scope.
 */
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmUnits))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DS1403IOUnits : IPmUnits
    {
        #region Private Fields

        private STAInvoker m_STAInvoker = new STAInvoker();
        private List<IPmIOUnit> ioUnitList = new List<IPmIOUnit>();

        #endregion Private Fields

        #region Public Constructors

        public DS1403IOUnits(SmartHardwareNode ownerPlatform)
        {
            // A read transaction spans the query, and AddRange forces the lazy Where to run before
            // the transaction is disposed, so every role check happens while it is open.
            using (TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateReadTransactionSafe(torneTec.PlatformManagement.PlatformObjects.Utils.SmartSynchronizer.Instance.Access))
            {
                List<SmartHardwareNode> children = new List<SmartHardwareNode>();
                children.AddRange(torneTec.PlatformManagement.PlatformObjects.Utils.SmartSynchronizer.Instance.ToRelatedHardwareNodes("ToSubsidiary", ownerPlatform, true).Where(x => torneTec.PlatformManagement.PlatformObjects.Utils.SmartSynchronizer.Instance.IsOfRole(x.Source, "Unit")));

                foreach (SmartHardwareNode child in children)
                {
                    if (torneTec.PlatformManagement.PlatformObjects.Utils.SmartSynchronizer.Instance.IsOfRole(child.Source, "IOUnit"))
                    {
                        // Each unit gets a delegate that returns the owning platform captured from
                        // the constructor argument, plus its own child node.
                        ioUnitList.Add(new DS1403IOUnit(() => ownerPlatform, child));
                    }
                }
            }
        }
        #endregion Public Constructors

        #region Public Properties

        public int Count
        {
            get
            {
                return ioUnitList.Count;
            }
        }

        int IPmUnits.Count
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> action = new STAInvoker.STACallWrapper<int>(() => ((IPmUnits)this).Count);
                    return this.m_STAInvoker.Call<int>(action, new object[0]);
                }
                using (new AutomationFlag(true))
                {
                    return Count;
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        public IEnumerator GetEnumerator()
        {
            // Enumerates the list built in the constructor; nothing in this class modifies it
            // afterwards, so the underlying list enumerator is not invalidated mid-walk.
            return new torneTec.Common.Automation.GenericEnumeratorWrapper((IEnumerator)ioUnitList.GetEnumerator());
        }

        IEnumerator IPmUnits.GetEnumerator()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IEnumerator> action = new STAInvoker.STACallWrapper<IEnumerator>(((IPmUnits)this).GetEnumerator);
                return this.m_STAInvoker.Call<IEnumerator>(action, new object[0]);
            }
            using (new AutomationFlag(true))
            {
                return GetEnumerator();
            }
        }

        public object Item(int Index)
        {
            // Index is zero-based; on a List, ElementAt throws ArgumentOutOfRangeException for a
            // negative index or one at or above Count, e.g. Item(2) when there are two units.
            return ioUnitList.ElementAt(Index);
        }

        object IPmUnits.Item(int Index)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<object, int> action = new STAInvoker.STACallWrapper<object, int>(((IPmUnits)this).Item);
                return this.m_STAInvoker.Call<object, int>(action, Index);
            }
            using (new AutomationFlag(true))
            {
                return Item(Index);
            }
        }

        #endregion Public Methods
    }
}

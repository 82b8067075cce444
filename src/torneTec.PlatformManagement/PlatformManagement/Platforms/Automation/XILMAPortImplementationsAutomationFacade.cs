using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Automation;
using torneTec.Common.Types.Automation;
using torneTec.Common.XILAPIAccess.Wrapper;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.Properties;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// A facade that represents automation collection object of type <see cref="IAPIInfo"/>.
    /// </summary>
    /// <seealso cref="torneTec.PlatformManagement.Automation.IPmXILAPIMAPortImplementations" />
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmXILAPIMAPortImplementations))]
    public class XILMAPortImplementationsAutomationFacade : IPmXILAPIMAPortImplementations
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XILMAPortImplementationsAutomationFacade"/> class for the specified collection of <see cref="IAPIInfo"/> objects.
        /// </summary>
        /// <param name="apiInfos">The collection of <see cref="IAPIInfo"/> objects.</param>
        public XILMAPortImplementationsAutomationFacade(IEnumerable<IAPIInfo> apiInfos)
        {
            // Each element is cast to the concrete wrapper type, so a sequence holding any other
            // implementation of the interface throws an invalid cast here.
            foreach (ApiInfo apiInfo in apiInfos)
                this.apiInfos.Add(new XILMAPortImplementationAutomationFacade(apiInfo));
        }
        #endregion
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
        #region Members

        /// <summary>
        /// Filled only by the constructor; the collection is a fixed snapshot and later changes to
        /// the source sequence are not seen.
        /// </summary>
        private readonly IList<IPmXILAPIMAPortImplementation> apiInfos = new List<IPmXILAPIMAPortImplementation>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the number of collection items.
        /// </summary>
        /// <returns>
        /// The number of collection items.
        ///   </returns>
        public int Count
        {
            get { return this.apiInfos.Count; }
        }

        /// <summary>
        /// Gets the automation facade object at the specified position.
        /// </summary>
        /// <param name="Index">
        ///               The index of the automation facade object within this collection.
        ///               </param>
        /// <returns>
        /// The automation facade object at the specified position.
        ///   </returns>
        public IPmXILAPIMAPortImplementation Item(int Index)
        {
            try
            {
                // The parameter is already an int, so this conversion always succeeds and the
                // catch below does not run for an int index.
                int index = (int)Convert.ChangeType(Index, typeof(int));
                // A negative index or one at or beyond Count throws from the list itself and is
                // not translated into the resource message.
                return this.apiInfos[index];
            }
            catch (InvalidCastException)
            {
                throw new ArgumentOutOfRangeException(Resources.Item_Index_is_not_a_nummeric_value_);
            }
        }

        /// <summary>
        /// Gets an enumerator that iterates through the collection elements.
        /// </summary>
        /// <returns>
        /// The enumerator.
        ///   </returns>
        public IEnumerator GetEnumerator()
        {
            // The list enumerator is wrapped so that COM clients receive a non-generic enumerator
            // over the facades.
            return new GenericEnumeratorWrapper(this.apiInfos.GetEnumerator());
        }

        #region IPmXILAPIMAPortImplementations members
        int IPmXILAPIMAPortImplementations.Count
        {
            get
            {
                // Checks whether the caller is on the apartment thread; if not, the call re-enters
                // this member through the invoker.
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<int> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<int>(() => ((IPmXILAPIMAPortImplementations)this).Count);
                    return (int)m_STAInvoker.Call<int>(d);
                }
                else
                    using (var x = new AutomationFlag(true))
                        return Count;
            }
        }

        IPmXILAPIMAPortImplementation IPmXILAPIMAPortImplementations.Item(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Bound to the interface method itself, so the marshalled call lands back in this
                // member and then takes the direct branch.
                torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmXILAPIMAPortImplementation, int> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmXILAPIMAPortImplementation, int>(((IPmXILAPIMAPortImplementations)this).Item);
                return (IPmXILAPIMAPortImplementation)m_STAInvoker.Call<IPmXILAPIMAPortImplementation, int>(d, Index);
            }
            else
                using (var x = new AutomationFlag(true))
                    return Item(Index);
        }

        IEnumerator IPmXILAPIMAPortImplementations.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The enumerator is created on the apartment thread, but later iteration by the
                // client is not routed through the invoker.
                torneTec.Common.Automation.STAInvoker.STACallWrapper<IEnumerator> d = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IEnumerator>(((IPmXILAPIMAPortImplementations)this).GetEnumerator);
                return (IEnumerator)m_STAInvoker.Call<IEnumerator>(d);
            }
            else
                using (var x = new AutomationFlag(true))
                    return GetEnumerator();
        }
        #endregion
        #endregion
    }
}

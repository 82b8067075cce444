/*
 * Exposes a snapshot of a real-time application collection as a COM automation collection of
 * IPmVEOSApplication objects. The constructor copies every element of the source into the base
 * list once, so later additions to the source are not seen. It also installs two delegates on the
 * base. The first maps each stored VEOSExecutableApplication to a new
 * OfflineSimulationApplication; the second matches a string criterion against application names,
 * ignoring case. The explicit interface members re-dispatch through an STAInvoker when required
 * and otherwise call the base members inside an AutomationFlag scope.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using torneTec.Common.Automation;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.Platforms;
    using torneTec.PlatformManagement.Platforms.Properties;
    using torneTec.PlatformManagement.Foundation;
    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

    /// <summary>
    /// Implementation of the Automation Interface <see cref="IPmVEOSApplications"/>.
    /// Represents a typed collection that contains <see cref="IRealTimeApplication"/> objects.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmVEOSApplications))]
    [ComVisible(true)]
    public class VEOSApplications : TypedAutomationCollection<IRealTimeApplication, IPmVEOSApplication>, IPmVEOSApplications
    {
        /// <summary>
        /// Consulted by each explicit member to decide whether to re-dispatch.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();
        public VEOSApplications(IRealTimeApplications rtApps, IPlatformObject owner)
        {
            List<IRealTimeApplication> list = new List<IRealTimeApplication>();
            // The source is walked with its non-generic enumerator and each element is cast; an
            // element that is not an IRealTimeApplication throws InvalidCastException here.
            IEnumerator _enum = rtApps.GetEnumerator();
            while (_enum.MoveNext())
            {
                list.Add((IRealTimeApplication)_enum.Current);
            }
            this.AddRange(list);

            // Elements that are not VEOSExecutableApplication map to null. Each call builds a
            // fresh wrapper, so two lookups of the same element return distinct objects.
            CurrentObjectGetter = delegate (IRealTimeApplication obj)
            {
                VEOSExecutableApplication app = obj as VEOSExecutableApplication;

                if (app != null)
                {
                    OfflineSimulationApplication osApp = new OfflineSimulationApplication(app, owner);
                    return osApp;
                }

                return null;
            };

            MatchSpecificCriteria = delegate (IRealTimeApplication app, object criteria)
            {
                // GetType requires a non-null criterion. Only strings can match: for example,
                // "sim1" matches an application named "SIM1", while an int criterion such as 0
                // returns false from this delegate.
                if (typeof(string) == criteria.GetType() && app.Name.Equals((string)criteria, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            };
        }

        /// <summary>
        /// Counts the snapshot taken in the constructor, including elements the getter maps to
        /// null.
        /// </summary>
        int IPmVEOSApplications.Count
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<Int32> delvar = (STAInvoker.STACallWrapper<Int32>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Int32>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplications.get_Count");
                    return m_STAInvoker.Call<Int32>(delvar);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return base.Count;
                    }
                }
            }
        }
        IEnumerator IPmVEOSApplications.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IEnumerator> delvar = (STAInvoker.STACallWrapper<IEnumerator>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IEnumerator>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplications.GetEnumerator");
                return m_STAInvoker.Call<IEnumerator>(delvar);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return base.GetEnumerator();
                }
            }
        }
        /// <summary>
        /// Gets the application with the particular index.
        /// </summary>
        /// <param name="Index">An object containing the integer index or name of the RTApp.</param>
        /// <returns><see cref="IPmVEOSApplication"/>.</returns>
        IPmVEOSApplication IPmVEOSApplications.Item(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // When re-dispatched, Index travels through the invoker as the delegate's single
                // argument and reaches this same member unchanged.
                STAInvoker.STACallWrapper<IPmVEOSApplication, object> delvar = (STAInvoker.STACallWrapper<IPmVEOSApplication, object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmVEOSApplication, object>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplications.Item");
                return m_STAInvoker.Call<IPmVEOSApplication, object>(delvar, Index);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return base.Item(Index);
                }
            }
        }
        /// <summary>
        /// Checks if the collection contains an application with the specified name.
        /// </summary>
        /// <param name="RTAppName">The name to be looking for.</param>
        /// <returns>True if an application with the specified name has been found, otherwise false.</returns>
        bool IPmVEOSApplications.Contains(string RTAppName)
        {
            // The name is passed to the invoker as the single argument of the bound Contains
            // delegate.
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, string> delvar = (STAInvoker.STACallWrapper<bool, string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool, string>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplications.Contains");
                return m_STAInvoker.Call<bool, string>(delvar, RTAppName);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Casting to object selects the base's object-based Contains instead of
                    // rebinding to this explicit string member.
                    return base.Contains((object)RTAppName);
                }
            }
        }
    }
}

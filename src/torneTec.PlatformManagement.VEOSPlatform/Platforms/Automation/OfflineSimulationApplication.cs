/*
 * Wraps a VEOSExecutableApplication as a COM automation object that exposes its name, path, build
 * time, state, parts and properties, and lets callers start, stop, pause, single-step and unload
 * it. Every public member first checks the wrapped object's IsAlive flag and throws when it is
 * false, though the exception type differs by member. Start, Stop and Unload open a message
 * context on the owner platform's message wrapper and submit info or error messages tagged with
 * the platform's PoName. A false result or a VeosAccessException becomes a thrown exception
 * carrying the context's error text. The explicit IPmVEOSApplication members re-dispatch through
 * an STAInvoker when InvokeRequired is set, and otherwise run the public member inside an
 * AutomationFlag scope.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using System;
    using System.Runtime.InteropServices;

    using torneTec.Common.Automation;
    using torneTec.Common.MessageHandler.MessageWrapper;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.Foundation.Utils;
    using TLSMessageWrapper = torneTec.Common.MessageHandler.MessageWrapper.TLSMessageWrapper;
    using torneTec.PlatformManagement.Platforms;
    using torneTec.PlatformManagement.VEOSPlatform.Messages;
    using torneTec.PlatformManagement.PlatformObjects;
    using torneTec.PlatformManagement.PlatformObjects.Automation;
    using torneTec.PlatformManagement.PlatformObjects.Properties;
    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.Common.ProductApis.VeosSimulationAccess.Exceptions;

    /// <summary>
    /// Implementation of the Automation Interface <see cref="IPmVEOSApplication"/>.
    /// Represents an on-line/off-line executable application and provides
    /// methods to control e.g. start, stop, initialize,... the executable application.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmVEOSApplication))]
    [ComVisible(true)]
    public sealed class OfflineSimulationApplication : IPmVEOSApplication
    {
        /// <summary>
        /// The wrapped application; each member reads its IsAlive flag before delegating to it.
        /// </summary>
        private VEOSExecutableApplication rta;
        /// <summary>
        /// Taken from the owner platform in the constructor; it creates the contexts and receives
        /// every progress and error message.
        /// </summary>
        private IMessageWrapper msgWrapper;
        /// <summary>
        /// Its PoName tags every submitted message; Unload casts it to BasePlatformNG and
        /// Properties casts it to IHardwareTree.
        /// </summary>
        private IPlatformObject ownerPlatform;
        /// <summary>
        /// Per-instance invoker consulted by every explicit interface member to decide whether the
        /// call must be re-dispatched.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Initializes a new instance of the <see cref="OfflineSimulationApplication"/> class.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="VEOSExecutableApplication"/> object on which the implementation
        /// of the Automation Interface <see cref="IPmVEOSApplication"/> will be based on.
        /// </param>
        /// <param name="platform">
        /// The owner <see cref="IPlatformObject"/>.
        /// </param>
        public OfflineSimulationApplication(VEOSExecutableApplication obj, IPlatformObject platform)
        {
            this.rta = obj;
            // The platform must be a BasePlatformNG: any other IPlatformObject throws
            // InvalidCastException here, and a null platform throws NullReferenceException when
            // MessageWrapper is read.
            this.msgWrapper = ((BasePlatformNG)platform).MessageWrapper;
            this.ownerPlatform = platform;
        }

        /// <summary>
        /// BuildDateTime, FullPath and Name throw InvalidOperationException for a dead application,
        /// whereas State throws a COMException with the not-alive resource text.
        /// </summary>
        public DateTime BuildDateTime
        {
            get
            {
                if (this.rta.IsAlive)
                {
                    return this.rta.BuildDateTime;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public string FullPath
        {
            get
            {
                if (this.rta.IsAlive)
                {
                    return this.rta.FullPath;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public string Name
        {
            get
            {
                if (this.rta.IsAlive)
                {
                    return this.rta.Name;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// The "State" entry of the Properties collection reads this getter at the time the
        /// property value is requested.
        /// </summary>
        public ApplicationState State
        {
            get
            {
                if (this.rta.IsAlive)
                {
                    return rta.State;
                }
                else
                {
                    throw new COMException(Resources.ComExceptionAutomationObjectIsNotAlive);
                }
            }
        }

        /// <summary>
        /// Starts the executable application.
        /// </summary>
        public void Start()
        {
            // The guard runs before any context is created, so nothing is submitted for a dead
            // application.
            if (!rta.IsAlive)
            {
                    throw new COMException(Resources.ComExceptionAutomationObjectIsNotAlive);
            }
            // The context opens with an info message naming the path; on failure, the error text
            // read back from context.ContextMessage becomes the thrown message.
            using (IContext context = msgWrapper.CreateContext(BasePlatformNG.NewMessageWithModuleName(new InfoStartingApplication(FullPath), ownerPlatform.PoName)))
            {
                var result = false;
                try
                {
                    result = this.rta.Start();
                }
                catch (VeosAccessException vaException)
                {
                    result = false;
                    this.msgWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new UniversalStringError(vaException.Message), ownerPlatform.PoName));
                }
                // The start-failed error is submitted before throwing. The COMException carries
                // the context's error text if any; otherwise it carries the restart-failed
                // resource formatted with the path.
                if (!result)
                {
                    string msg = TLSMessageWrapper.GetError(context.ContextMessage);
                    this.msgWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ErrorStartingApplicationFailed(), this.ownerPlatform.PoName));
                    if (msg != null)
                    {
                        throw new COMException(msg);
                    }
                    else
                    {
                        throw new COMException(string.Format(Resources.ID_RESTART_RTA_FAILED, this.FullPath));
                    }
                }
                // Reached only when rta.Start returned true.
                this.msgWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoStartingApplicationSucceeded(), ownerPlatform.PoName));
            }
        }

        /// <summary>
        /// Stops the executable application.
        /// </summary>
        public void Stop()
        {
            if (this.rta.IsAlive)
            {
                // Follows the same pattern as Start, with two differences: the exception text is
                // sent with SubmitAndForget, and the fallback without context text throws a plain
                // Exception rather than a COMException.
                using (IContext context = this.msgWrapper.CreateContext(BasePlatformNG.NewMessageWithModuleName(new InfoStoppingApplication(this.FullPath), ownerPlatform.PoName)))
                {
                    bool result = false;
                    try
                    {
                        result = this.rta.Stop();
                    }
                    catch (VeosAccessException vaException)
                    {
                        this.msgWrapper.SubmitAndForget(BasePlatformNG.NewMessageWithModuleName(new UniversalStringError(vaException.Message), ownerPlatform.PoName));
                        result = false;
                    }
                    if (!result)
                    {
                        // A null msg means the context collected no error text, which selects the
                        // resource-based message below.
                        string msg = TLSMessageWrapper.GetError(context.ContextMessage);
                        this.msgWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ErrorStoppingApplicationFailed(), ownerPlatform.PoName));
                        if (msg != null)
                        {
                            throw new COMException(msg);
                        }
                        else
                        {
                            throw new Exception(string.Format(torneTec.PlatformManagement.Platforms.Properties.Resources.IDS_STOP_RTA_FAILED, this.FullPath));
                        }
                    }

                    // Reached only when rta.Stop returned true.
                    this.msgWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoStoppingApplicationSucceeded(), ownerPlatform.PoName));
                }
            }
            else
            {
                throw new COMException(Resources.ComExceptionAutomationObjectIsNotAlive);
            }
        }

        /// <summary>
        /// Pauses the executable application.
        /// </summary>
        public void Pause()
        {
            // A false result surfaces only as a COMException without a message; no message context
            // is opened and nothing is submitted.
            if (this.rta.IsAlive)
            {
                if (!this.rta.Pause())
                {
                    throw new COMException();
                }
            }
            else
            {
                throw new COMException(Resources.ComExceptionAutomationObjectIsNotAlive);
            }
        }

        /// <summary>
        /// Executes a single step on the executable application.
        /// </summary>
        public void SingleStep()
        {
            // Unlike Pause, a false result throws a plain Exception and a dead application throws
            // InvalidOperationException.
            if (this.rta.IsAlive)
            {
                if (!this.rta.SingleStep())
                {
                    throw new Exception();
                }
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Unloads the executable application.
        /// </summary>
        public void Unload()
        {
            if (this.rta.IsAlive)
            {
                using (IContext context = this.msgWrapper.CreateContext(BasePlatformNG.NewMessageWithModuleName(new InfoUnloadingOfflineSimulationApplication(), ownerPlatform.PoName)))
                {
                    // The unload runs inside a VEOSAppUnload transaction on the owner's
                    // FeatureManager, viewed as ITransactionState and scoped to this platform's
                    // PoName.
                    using (TransactionHelperAdvanced th = new TransactionHelperAdvanced(((BasePlatformNG)this.ownerPlatform).FeatureManager as InterfaceDefinitions.PlatformManagement.ITransactionState, InterfaceDefinitions.PlatformManagement.TransactionType.VEOSAppUnload, this.msgWrapper))
                    {
                        var result = false;
                        // If StartTransaction returns false, rta.Unload is never called and result
                        // stays false. The failure branch then cancels the transaction, submits
                        // the failure message and throws.
                        if (th.StartTransaction(new string[] { ownerPlatform.PoName }))
                        {
                            try
                            {
                                result = this.rta.Unload();
                            }
                            catch (VeosAccessException vaException)
                            {
                                result = false;
                                this.msgWrapper.SubmitAndForget(BasePlatformNG.NewMessageWithModuleName(new UniversalStringError(vaException.Message), ownerPlatform.PoName));
                            }
                        }
                        // CancelTransaction runs before the throw, so a failed unload never
                        // reaches FinishTransaction.
                        if (!result)
                        {
                            th.CancelTransaction(new string[] { ownerPlatform.PoName });
                            this.msgWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new UnloadOffSimAppFailed(ownerPlatform.PoName), ownerPlatform.PoName));
                            // The thrown message comes only from the context's collected error
                            // text, with no resource fallback as in Start and Stop.
                            throw new COMException(TLSMessageWrapper.GetError(context.ContextMessage));
                        }
                        // Finish and the success message are reached only when the transaction
                        // started and rta.Unload returned true.
                        th.FinishTransaction(new string[] { ownerPlatform.PoName });
                        this.msgWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoUnloadingOfflineSimulationApplicationSucceeded(), ownerPlatform.PoName));
                    }
                }
            }
            else
            {
                throw new COMException(Resources.ComExceptionAutomationObjectIsNotAlive);
            }
        }

        /// <summary>
        /// Each read builds a new ApplicationParts wrapper over the application's parts and the
        /// owner platform.
        /// </summary>
        public IPmApplicationParts ApplicationParts
        {
            get
            {
                if (this.rta.IsAlive)
                {
                    return new ApplicationParts(this.rta.ApplicationParts, this.ownerPlatform);
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// When the owner is set and the application is alive, the result comes from the owner's
        /// hardware tree instead of the application; a null owner yields null.
        /// </summary>
        public IPmProperties Properties
        {
            get
            {
                if (this.ownerPlatform != null)
                {
                    if (this.rta.IsAlive)
                    {
                        IHardwareNode vahEntityNode = null;

                        // The owner must implement IHardwareTree, since the as-cast result is
                        // dereferenced directly. The lambda keeps nodes whose HardwareType is
                        // exactly "OfflineSimulation".
                        System.Collections.Generic.IEnumerable<IHardwareNode> result = (this.ownerPlatform as IHardwareTree).FindNodes((IHardwareNode x) => { return x.HardwareType == "OfflineSimulation"; });

                        if (result != null)
                        {
                            // Only the first match is used: the loop breaks after one assignment,
                            // so with two matching nodes the second is ignored.
                            foreach (IHardwareNode node in result)
                            {
                                vahEntityNode = node;
                                break;
                            }
                        }

                        // A null search result or an empty one both leave vahEntityNode null and
                        // are reported with the same not-alive COMException.
                        if (vahEntityNode is null)
                        {
                            throw new COMException(Resources.ComExceptionAutomationObjectIsNotAlive);
                        }
                        else
                        {
                            // There are no specific application properties, so we use the hardware node instead.
                            return new HardwareNodeBasedPropertiesCollection(vahEntityNode, delegate (string propName)
                            {
                                // The name comparison ignores case, so "state", "STATE" and
                                // "State" all resolve to a State property, and every other name
                                // resolves to null from this delegate.
                                if (propName.ToLowerInvariant() == "State".ToLowerInvariant())
                                {
                                    return new SmartApplicationProperty(propName, delegate (string name)
                                    {
                                        // Evaluated when the value is read, so it reflects the
                                        // current state and throws COMException if the application
                                        // has died since the collection was built.
                                        return this.State;
                                    });
                                }
                                else
                                {
                                    return null;
                                }
                            });
                        }
                    }
                    else
                    {
                        throw new COMException(Resources.ComExceptionAutomationObjectIsNotAlive);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Every explicit member follows one pattern. When InvokeRequired is true, a delegate bound
        /// by name to this same explicit member is run through the invoker. Otherwise the public
        /// member runs inside an AutomationFlag(true) scope, which is disposed whether it returns
        /// or throws.
        /// </summary>
        ApplicationState IPmVEOSApplication.State
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The string must match the explicit member's name exactly, meaning the
                    // namespace-qualified interface name plus the accessor name, or CreateDelegate
                    // throws ArgumentException; renaming the interface or its namespace means
                    // updating every such string.
                    STAInvoker.STACallWrapper<ApplicationState> delvar = (STAInvoker.STACallWrapper<ApplicationState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<ApplicationState>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.get_State");
                    return m_STAInvoker.Call<ApplicationState>(delvar);
                }
                else
                {
                    // The public State getter still throws COMException for a dead application;
                    // the using block disposes the flag on that path too.
                    using (new AutomationFlag(true))
                    {
                        return this.State;
                    }
                }
            }
        }

        IPmApplicationParts IPmVEOSApplication.ApplicationParts
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The wrapper's type argument must equal the member's return type,
                    // IPmApplicationParts, for the cast after CreateDelegate to succeed.
                    STAInvoker.STACallWrapper<IPmApplicationParts> delvar = (STAInvoker.STACallWrapper<IPmApplicationParts>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmApplicationParts>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.get_ApplicationParts");
                    return m_STAInvoker.Call<IPmApplicationParts>(delvar);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.ApplicationParts;
                    }
                }
            }
        }

        IPmProperties IPmVEOSApplication.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> delvar = (STAInvoker.STACallWrapper<IPmProperties>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmProperties>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.get_Properties");
                    return m_STAInvoker.Call<IPmProperties>(delvar);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Returns null when there is no owner platform, and otherwise the
                        // node-based collection or a COMException.
                        return this.Properties;
                    }
                }
            }
        }

        string IPmVEOSApplication.FullPath
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> delvar = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.get_FullPath");
                    return m_STAInvoker.Call<string>(delvar);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Inside the flag scope, a dead application gives
                        // InvalidOperationException, as for Name and BuildDateTime.
                        return this.FullPath;
                    }
                }
            }
        }

        string IPmVEOSApplication.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> delvar = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.get_Name");
                    return m_STAInvoker.Call<string>(delvar);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.Name;
                    }
                }
            }
        }

        DateTime IPmVEOSApplication.BuildDateTime
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<DateTime> delvar = (STAInvoker.STACallWrapper<DateTime>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<DateTime>), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.get_BuildDateTime");
                    return m_STAInvoker.Call<DateTime>(delvar);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.BuildDateTime;
                    }
                }
            }
        }

        /// <summary>
        /// Void members use STACallWrapperVoid and the result-less Call overload; in the direct
        /// path, exceptions from the public Start leave the flag scope unchanged.
        /// </summary>
        void IPmVEOSApplication.Start()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delvar = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.Start");
                m_STAInvoker.Call(delvar);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.Start();
                }
            }
        }

        void IPmVEOSApplication.Stop()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delvar = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.Stop");
                m_STAInvoker.Call(delvar);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.Stop();
                }
            }
        }

        /// <summary>
        /// Runs the full transaction logic of the public Unload, including cancel on failure,
        /// inside the flag scope.
        /// </summary>
        void IPmVEOSApplication.Unload()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delvar = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.Unload");
                m_STAInvoker.Call(delvar);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.Unload();
                }
            }
        }

        void IPmVEOSApplication.Pause()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delvar = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.Pause");
                m_STAInvoker.Call(delvar);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.Pause();
                }
            }
        }

        /// <summary>
        /// On the direct path, SingleStep's plain Exception and InvalidOperationException propagate
        /// through the flag scope unchanged.
        /// </summary>
        void IPmVEOSApplication.SingleStep()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delvar = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmVEOSApplication.SingleStep");
                m_STAInvoker.Call(delvar);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.SingleStep();
                }
            }
        }
    }
}

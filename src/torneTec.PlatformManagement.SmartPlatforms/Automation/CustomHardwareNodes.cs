/*
 * Exposes hardware nodes to COM automation clients as three classes: a software-information
 * object, a collection of units and a single unit. Every explicit interface member first asks its
 * own STAInvoker whether the call must be marshalled. If so, it wraps itself in a delegate and
 * runs through the invoker; if not, it opens an AutomationFlag scope and forwards to the public
 * member of the same name. The collection builds its unit list once, in its constructor, inside a
 * read transaction. The unit setters write a hardware-node property, read it back and throw a
 * COMException when the stored value differs from the requested one.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Linq;
    using System.Runtime.InteropServices;
    using torneTec.Automation;
    using torneTec.Automation.Attributes;
    using torneTec.Common.Automation;
    using TorneTec.Hbc.Data.Helpers.Helpers;
    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.Foundation;
    using torneTec.PlatformManagement.Foundation.Utils;
    using torneTec.PlatformManagement.PlatformObjects;
    using torneTec.PlatformManagement.PlatformObjects.Automation;
    using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
    using torneTec.PlatformManagement.PlatformObjects.Utils;
    using static torneTec.Common.Automation.STAInvoker;
    using PlatformObjects.IHardwareNodes;

    /// <summary>
    /// Automation class for <c>SoftwareSCALEXIO</c>.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmSCALEXIOSoftwareInformation))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class SCALEXIOSoftware : AccessibleHwNodeAutomationBase, IPmSCALEXIOSoftwareInformation
    {
        #region Fields and Constants

        /// <summary>
        /// Each automation object owns its own invoker, and every explicit member of this class
        /// consults it before doing any work.
        /// </summary>
        STAInvoker m_STAInvoker = new STAInvoker();

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Creates a new instance of <see cref="SoftwareSCALEXIO"/>.
        /// </summary>
        public SCALEXIOSoftware(Func<IHardwareNode> hwNodeGetter)
            : base(hwNodeGetter)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Each explicit getter below repeats one pattern, and only the metadata name string and
        /// the forwarded property change between them.
        /// </summary>
        string IPmSCALEXIOSoftwareInformation.BIOSVersion
        {
            get
            {
                // When marshalling is needed, the invoker calls this same explicit getter again.
                // If InvokeRequired is false on that call, the getter takes the direct path below.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // The string must match the metadata name of this explicit accessor exactly,
                    // namespace included. If the interface is renamed or moved, CreateDelegate
                    // fails at runtime with an ArgumentException instead of at compile time.
                    STACallWrapper<string> method = (STACallWrapper<string>)Delegate.CreateDelegate(typeof(STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation.get_BIOSVersion");
                    return this.m_STAInvoker.Call(method);
                }
                // The using block disposes the flag whether the public getter returns or throws,
                // so the flag never outlives a failing call.
                using (new AutomationFlag(true))
                {
                    return BIOSVersion;
                }

            }
        }
        string IPmSCALEXIOSoftwareInformation.FPGACoreVersion
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> method = (STACallWrapper<string>)Delegate.CreateDelegate(typeof(STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation.get_FPGACoreVersion");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return FPGACoreVersion;
                }

            }
        }
        string IPmSCALEXIOSoftwareInformation.FPGAVersion
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> method = (STACallWrapper<string>)Delegate.CreateDelegate(typeof(STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation.get_FPGAVersion");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return FPGAVersion;
                }

            }
        }
        string IPmSCALEXIOSoftwareInformation.FirmwareVersion
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> method = (STACallWrapper<string>)Delegate.CreateDelegate(typeof(STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation.get_FirmwareVersion");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return FirmwareVersion;
                }

            }
        }
        string IPmSCALEXIOSoftwareInformation.LastFPGAUpdate
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> method = (STACallWrapper<string>)Delegate.CreateDelegate(typeof(STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation.get_LastFPGAUpdate");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return LastFPGAUpdate;
                }

            }
        }
        string IPmSCALEXIOSoftwareInformation.LastFirmwareUpdate
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> method = (STACallWrapper<string>)Delegate.CreateDelegate(typeof(STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation.get_LastFirmwareUpdate");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return LastFirmwareUpdate;
                }

            }
        }

        /// <summary>
        /// Gets the BIOS version.
        /// </summary>
        /// <value>The BIOS version.</value>
        public string BIOSVersion
        {
            get
            {
                // Accessibility is checked before the unconditional throw, so an inaccessible node
                // reports that condition rather than the COMExceptionNoLongerSupported message.
                this.ThrowIfNotAccessible();
                throw new System.Runtime.InteropServices.COMException(String.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
            }
        }

        /// <summary>
        /// Gets the version of the FPGAs code .
        /// </summary>
        /// <value>The version of the FPGAs code .</value>
        public string FPGACoreVersion
        {
            get
            {
                this.ThrowIfNotAccessible();
                throw new System.Runtime.InteropServices.COMException(String.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
            }
        }

        /// <summary>
        /// Gets the version of the FPGA.
        /// </summary>
        /// <value>The version of the FPGA.</value>
        public string FPGAVersion
        {
            get
            {
                this.ThrowIfNotAccessible();
                throw new System.Runtime.InteropServices.COMException(String.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
            }
        }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        /// <value>The firmware version.</value>
        public string FirmwareVersion
        {
            get
            {
                this.ThrowIfNotAccessible();

                // Starting from an empty string, the getter returns "" rather than null when there
                // is no node or no property.
                string value =  string.Empty;

                // hwNodeGetter is called twice, once here and once below. Both calls must yield
                // the same node for the null check to protect the second one.
                if (this.hwNodeGetter() != null)
                {
                    IHardwareProperty property = this.hwNodeGetter().GetProperty("FirmwareVersion");
                    if (property != null)
                    {
                        // A non-string value turns into null through the `as` cast. For example, a
                        // property holding an integer returns null, while a missing property
                        // returns "".
                        value = property.Value as string;
                    }
                }
                
                return value ;
            }
        }


        /// <summary>
        /// Gets the last FPGA update.
        /// </summary>
        /// <value>The last FPGA update.</value>
        public string LastFPGAUpdate
        {
            get
            {
                this.ThrowIfNotAccessible();
                throw new System.Runtime.InteropServices.COMException(String.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
            }
        }

        /// <summary>
        /// Gets the last firmware update.
        /// </summary>
        /// <value>The last firmware update.</value>
        public string LastFirmwareUpdate
        {
            get
            {
                this.ThrowIfNotAccessible();
                throw new System.Runtime.InteropServices.COMException(String.Format(PlatformObjects.Properties.Resources.COMExceptionNoLongerSupported));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Searches depth-first in pre-order and returns the first node whose HardwareType equals
        /// "SmartIOCNETLinkBoard", or null if the subtree has none. For root with children [A, B],
        /// where only B matches, the order is root, then all of A's subtree, then B. The node
        /// argument must not be null, because HardwareType is read from it directly.
        /// </summary>
        private IHardwareNode GetSmartIOCNETLinkBoard(IHardwareNode node)
        {

            IHardwareNode found = null;

            // String == compares ordinally and with case, so "smartiocnetlinkboard" would not
            // match.
            if (node.HardwareType == "SmartIOCNETLinkBoard")
            {
                found = node;
            }
            else
            {
                foreach (IHardwareNode childNode in node.Children)
                {
                    IHardwareNode x = GetSmartIOCNETLinkBoard(childNode);
                    if (x != null)
                    {
                        found = x;
                        // Stopping at the first non-null result makes an earlier sibling win over
                        // any later match.
                        break;
                    }
                }
            }

            return found;

        }


        #endregion
    }

    /// <summary>
    /// Automation class for <c>IOUnits</c>.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmUnits))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class SCALEXIOUnits : IPmUnits
    {
        #region Fields and Constants
        /// <summary>
        /// Used only by the explicit IPmUnits members to decide whether a call must be marshalled.
        /// </summary>
        STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Filled only by the constructor and never changed afterwards. Count, Item and the
        /// enumerator therefore all see the same fixed snapshot.
        /// </summary>
        private List<IPmUnit> ioUnitList = new List<IPmUnit>();

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Creates a new instance of <see cref="IOUnits"/>.
        /// </summary>
        /// <param name="ownerPlatform">The platform containing this unit collection.</param>
        public SCALEXIOUnits(SmartHardwareNode ownerPlatform)
        {
            // The read transaction covers both the relation query and the role checks, so every
            // unit is classified against the same state of the synchronizer.
            using (TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateReadTransactionSafe(SmartSynchronizer.Instance.Access))
            {

                var ius = new List<SmartHardwareNode>();
                // Keeps only the subsidiaries of the platform that have the "Unit" role. Their
                // order follows what ToRelatedHardwareNodes returns, and that order fixes the
                // indexes used by Item.
                ius.AddRange(SmartSynchronizer.Instance.ToRelatedHardwareNodes("ToSubsidiary", ownerPlatform, true).Where(x => SmartSynchronizer.Instance.IsOfRole(x.Source, "Unit")));


                foreach (var unit in ius)
                {
                    // A unit that also has the "IOUnit" role gets the more specific SCALEXIOIOUnit
                    // wrapper. Every other unit gets the plain SCALEXIOUnit.
                    if (SmartSynchronizer.Instance.IsOfRole(unit.Source, "IOUnit"))
                    {                      
                        // Both lambdas capture ownerPlatform, so each unit's hwNodeGetter returns
                        // the platform node, not the unit node. The unit node itself is passed
                        // separately as the second argument.
                        this.ioUnitList.Add(new SCALEXIOIOUnit(()=> ownerPlatform, unit));
                    }
                    else
                    {                       
                        this.ioUnitList.Add(new SCALEXIOUnit(() => ownerPlatform, unit));
                    }
                }

            }
        }
        #endregion

        #region Properties

        int IPmUnits.Count
        {
            get
            {
                // Same marshalling pattern as the other explicit members. Here the delegate
                // returns int, and the name string must match the explicit Count accessor.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<int> method = (STACallWrapper<int>)Delegate.CreateDelegate(typeof(STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmUnits.get_Count");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return Count;
                }

            }
        }
      
        /// <summary>
        /// Gets the number of units.
        /// </summary>
        /// <value>The number of units.</value>
        public int Count
        {
            get
            {
                // Performs no accessibility check. An empty platform gives 0, and the value never
                // changes after construction.
                return this.ioUnitList.Count;
            }
        }
        #endregion

        #region Methods

        IEnumerator IPmUnits.GetEnumerator()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                // A method-group delegate is used here instead of CreateDelegate with a name
                // string. The compiler binds it, so renaming the interface cannot break it
                // silently.
                STACallWrapper<IEnumerator> method = new STACallWrapper<IEnumerator>(((IPmUnits)this).GetEnumerator);
                return this.m_STAInvoker.Call(method);
            }
            using (new AutomationFlag(true))
            {
                return GetEnumerator();
            }

        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>The enumerator for the collection</returns>
        public IEnumerator GetEnumerator()
        {
            // The raw list enumerator is wrapped before it is handed to the caller. The list never
            // changes after construction, so the enumerator cannot be invalidated by a
            // modification.
            return new GenericEnumeratorWrapper(this.ioUnitList.GetEnumerator());
        }
        object IPmUnits.Item(int Index)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                // The two-type wrapper carries Index through the invoker, so the marshalled call
                // receives the same argument.
                STACallWrapper<object, int> method = new STACallWrapper<object, int>(((IPmUnits)this).Item);
                return this.m_STAInvoker.Call(method, Index);
            }
            using (new AutomationFlag(true))
            {
                return Item(Index);
            }

        }

        /// <summary>
        /// Gets the unit at the specified <c>Index</c>.
        /// </summary>
        /// <param name="Index">The index of the unit.</param>
        /// <returns>The unit specified by <c>Index</c>.</returns>
        public object Item(int Index)
        {
            // Index is zero-based, so 0 returns the first unit the constructor added. On a List,
            // ElementAt uses the indexer, and an index below 0 or at or above Count throws
            // ArgumentOutOfRangeException.
            return this.ioUnitList.ElementAt(Index);
        }

        #endregion
    }

    /// <summary>
    /// Automation class for <c>IOUnit</c>.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmUnit))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class SCALEXIOUnit : AccessibleHwNodeAutomationBase, IPmUnit
    {
        #region Fields and Constants
        /// <summary>
        /// Same per-instance invoker used by every explicit IPmUnit member of this class.
        /// </summary>
        STAInvoker m_STAInvoker = new STAInvoker();
        /// <summary>
        /// The unit's own node. All unit properties are read from and written to this node.
        /// </summary>
        private SmartHardwareNode hwNode;
        /// <summary>
        /// Resolved once in the constructor and used only by the setters to obtain the message
        /// wrapper. SetName and SetRackName need it to be a BasePlatform.
        /// </summary>
        private IPlatformObject ownerPlatform;
        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Creates a new instance of <see cref="IOUnit"/>.
        /// </summary>
        /// <param name="hwNodeGetter">A function which can be used to retrieve the relevant intern hardware node .</param>
        /// <param name="hwNode">The hardware node which contains the unit representation .</param>
        public SCALEXIOUnit(Func<IHardwareNode> hwNodeGetter, SmartHardwareNode hwNode)
            : base(hwNodeGetter)
        {
          // hwNodeGetter is invoked right away, so it must already return a node at construction
          // time. If HardwareTree is not an IPlatformObject, ownerPlatform becomes null.
          this.ownerPlatform = hwNodeGetter().HardwareTree as IPlatformObject;
          this.hwNode = hwNode;
        }
        #endregion

        #region Properties

        string IPmUnit.Name
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Same pattern as the software getters. The name string has to name the
                    // explicit IPmUnit.Name accessor.
                    STACallWrapper<string> method = (STACallWrapper<string>)Delegate.CreateDelegate(typeof(STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmUnit.get_Name");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return Name;
                }

            }
        }

        IPmProperties IPmUnit.Properties
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmProperties> method = (STACallWrapper<IPmProperties>)Delegate.CreateDelegate(typeof(STACallWrapper<IPmProperties>), this, "torneTec.PlatformManagement.Automation.IPmUnit.get_Properties");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return Properties;
                }

            }
        }

        string IPmUnit.RackName
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> method = (STACallWrapper<string>)Delegate.CreateDelegate(typeof(STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmUnit.get_RackName");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return RackName;
                }

            }
        }

        string IPmUnit.Type
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> method = (STACallWrapper<string>)Delegate.CreateDelegate(typeof(STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmUnit.get_Type");
                    return this.m_STAInvoker.Call(method);
                }
                using (new AutomationFlag(true))
                {
                    return Type;
                }

            }
        }

        void IPmUnit.SetName(string Name)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                // In a void call, the return after Call stops execution from falling through to a
                // second, direct SetName on the calling thread.
                STACallWrapperVoid<string> method = new STACallWrapperVoid<string>(((IPmUnit)this).SetName);
                this.m_STAInvoker.Call(method, Name);
                return;
            }
            using (new AutomationFlag(true))
            {
                SetName(Name);
                return;
            }

        }

        void IPmUnit.SetRackName(string Name)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                STACallWrapperVoid<string> method = new STACallWrapperVoid<string>(((IPmUnit)this).SetRackName);
                this.m_STAInvoker.Call(method, Name);
                return;
            }
            using (new AutomationFlag(true))
            {
                SetRackName(Name);
                return;
            }

        }

        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        /// <value>The name of the unit.</value>
        public string Name
        {
            get
            {
                this.ThrowIfNotAccessible();

                // Assumes the "Name" property exists on the unit node. A non-string value comes
                // back as null.
                return this.hwNode.GetProperty("Name").Value as string;
            }
        }

        /// <summary>
        /// Sets the name of the unit
        /// </summary>
        /// <param name="Name">The name to be set.</param>
        /// <remarks>
        /// <para>If <paramref name="Name"/> contains any invalid characters the method returns error code <c>0x80044004 (AE_E_INVALID_IDENTIFIER)</c> indicating it has failed.</para>
        /// <para>The name must be unique and valid. The name must not be longer than 63 characters. Allowed are alphabetic upper-case characters (A-Z), numeric characters (0-9). The first character has to be alphabetic.</para>
        /// <para>If <paramref name="Name"/> does already exist the method returns error code <c>0x80044003 (AE_E_INVALID_IDENTIFIER_DUPLICATE)</c> indicating it has failed.</para>
        /// </remarks>
        public void SetName(string Name)
        {
            this.ThrowIfNotAccessible();
            string error = string.Empty;
            // Errors raised while the property is written are collected in this context. They are
            // read before disposal, because the context ends with the using block.
            using (torneTec.Common.MessageHandler.MessageWrapper.IContext ctx = (this.ownerPlatform as BasePlatform).MessageWrapper.CreateContext(new PlatformObjects.Messages.InfoPmAutomationContextMessage("SetName")))
            {
                // The write goes directly to the unit node. Success is judged only by reading the
                // value back afterwards, not by the return of SetProperty.
                this.hwNode.SetProperty("Name", Name);
                // The error text is captured inside the scope. It is used only if the read-back
                // below shows that the write did not take effect.
                error = TLSMessageWrapper.GetError(ctx.ContextMessage);
            }

            // The read-back ignores case. Requesting "rack1" and storing "RACK1" counts as
            // success, while any other stored value means the write was rejected or altered.
            if ((this.hwNode.GetProperty("Name").Value as string).ToUpper() != Name.ToUpper())
            {
                // A specific error from the context is preferred. The generic
                // COMExceptionPropertyCouldNotBeSet text is used only when the context recorded
                // nothing.
                if (!string.IsNullOrEmpty(error))
                {
                    throw new COMException(error);
                }
                else
                {
                    throw new COMException(SmartPlatforms.Properties.Resources.COMExceptionPropertyCouldNotBeSet);
                }
            }
        }

        /// <summary>
        /// Gets the type of the unit.
        /// </summary>
        /// <value>The type of the unit.</value>
        public string Type
        {
            get
            {
                this.ThrowIfNotAccessible();

                // The unit type is taken from the node's "ProductName" property, not from its
                // hardware type.
                return this.hwNode.GetProperty("ProductName").Value as string;
            }
        }

        /// <summary>
        /// Gets the name of the rack.
        /// </summary>
        /// <value>The name of the rack.</value>
        public string RackName
        {
            get
            {
                this.ThrowIfNotAccessible();

                // The rack name is stored in the "MemberOfRack" property, which SetRackName writes
                // and verifies the same way.
                return this.hwNode.GetProperty("MemberOfRack").Value as string;
            }
        }

        /// <summary>
        /// Sets the name of the rack
        /// </summary>
        /// <param name="Name">The name to be set.</param>
        /// <remarks>
        /// <para>If <paramref name="Name"/> contains any invalid characters the method returns error code <c>0x80044004 (AE_E_INVALID_IDENTIFIER)</c> indicating it has failed.</para>
        /// <para>If <paramref name="Name"/> does already exist the method returns error code <c>0x80044003 (AE_E_INVALID_IDENTIFIER_DUPLICATE)</c> indicating it has failed.</para>
        /// </remarks>
        /// <remarks>
        /// The name often corresponds to the assembly in which the unit is installed.
        /// </remarks>
        public void SetRackName(string Name)
        {
            this.ThrowIfNotAccessible();
            string error = string.Empty;

            using (torneTec.Common.MessageHandler.MessageWrapper.IContext ctx = (this.ownerPlatform as BasePlatform).MessageWrapper.CreateContext(new PlatformObjects.Messages.InfoPmAutomationContextMessage("SetRackName")))
            {
                // Mirrors SetName: the write happens under a context named "SetRackName", so the
                // errors it collects belong to this operation.
                this.hwNode.SetProperty("MemberOfRack", Name);
                error = TLSMessageWrapper.GetError(ctx.ContextMessage);
            }

            // Same case-insensitive read-back as SetName. The value must stay the same apart from
            // case for the call to succeed.
            if ((this.hwNode.GetProperty("MemberOfRack").Value as string).ToUpper() != Name.ToUpper())
            {
                if (!string.IsNullOrEmpty(error))
                {
                    throw new COMException(error);
                }
                else
                {
                    throw new COMException(SmartPlatforms.Properties.Resources.COMExceptionPropertyCouldNotBeSet);
                }
            }
        }

        /// <summary>
        /// Gets the collections of properties of the unit.
        /// </summary>
        /// <value>The properties of the unit</value>
        public IPmProperties Properties
        {
            get
            {

                // Each read builds a new collection over the same node and skips the accessibility
                // check. Two reads therefore give distinct objects that both reflect the node's
                // current properties.
                return new HardwareNodeBasedPropertiesCollection(this.hwNode);
            }
        }

        #endregion
    }
}
